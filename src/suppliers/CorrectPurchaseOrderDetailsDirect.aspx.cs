/*
 * Lets a supplier who arrives with POID and CID query values, and no session, report problems with
 * the lines of a purchase order, then emails the order's internal contact a summary. Page_Load
 * binds the header labels and the line grid once, through loadRecords, and turns on the
 * certificate and testing columns when any line asks for them. On postback, submit_Click fetches
 * the lines again and pairs each grid row with the table row at the same index. It saves each
 * line's acknowledgement and notes through the web service, saves the header, and sends an HTML
 * summary before redirecting to a done page or an error page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Net;
using System.Data;
using System.Web.Configuration;

namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class CorrectPurchaseOrderDetailsDirect : System.Web.UI.Page
    {
        /// <summary>
        /// Binds only on the first request; on postback the grid is not rebound, so submit_Click
        /// reads the values the supplier typed rather than fresh service data.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //now get the records
                loadRecords();
            }
        }

        /// <summary>
        /// Does nothing unless POID is present. A missing CID converts to 0, while a non-numeric
        /// POID or CID makes Convert.ToInt32 throw before any label is set.
        /// </summary>
        protected void loadRecords()
        {
            //A PO ID has to be in the query string
            if (Request.QueryString["POID"] != null)
            {
                uk.co.briravanengineering.api.BasicHttpsBinding_IService1 ws = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();

                using (ws)
                {
                    uk.co.briravanengineering.api.PurchaseHeader POHead = ws.getPurchaseOrderHeaderNoSID(Convert.ToInt32(Request.QueryString["CID"]), Convert.ToInt32(Request.QueryString["POID"]));

                    lblDate.Text = POHead.PO_Date.ToShortDateString();
                    // Line breaks in the stored addresses become <br /> so the labels render them
                    // on separate lines.
                    lblDeliverTo.Text = POHead.Deliver_To.Replace(Environment.NewLine, "<br />");
                    lblInvoiceTo.Text = POHead.Invoice_To.Replace(Environment.NewLine, "<br />");
                    lblTransportIn.Text = POHead.Transport_In;
                    lblTransportOut.Text = POHead.Transport_Out;
                    lblContact.Text = POHead.Our_Contact;
                    lblCurrency.Text = POHead.Currency;

                    DataTable dt = ws.getPurchaseOrderLineItemsNoSID(Convert.ToInt32(Request.QueryString["CID"]), Convert.ToInt32(Request.QueryString["POID"]));
                    // Each of the four optional columns is switched on if at least one line has
                    // its flag, and nothing here turns a column off again. A flag counts only when
                    // its text is "TRUE" in any letter case, so DBNull or "False" leaves the
                    // column as the markup set it.
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["COSHH_Data_Sheets_Required"] != DBNull.Value && dr["COSHH_Data_Sheets_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[6].Visible = true;
                        }
                        if (dr["C_of_C_Required"] != DBNull.Value && dr["C_of_C_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[5].Visible = true;
                        }
                        if (dr["C_of_A_Required"] != DBNull.Value && dr["C_of_A_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[4].Visible = true;
                        }
                        if (dr["Testing_Required"] != DBNull.Value && dr["Testing_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[7].Visible = true;
                        }
                        // Marks every line as suppliable in the bound table, so whatever grid
                        // field reads Can_Supply starts as true and the supplier changes only the
                        // lines they cannot supply.
                        dr["Can_Supply"] = true;

                    }
                    // With no lines the grid is never bound, so it shows no rows and submit_Click
                    // later has nothing to loop over.
                    if (dt.Rows.Count > 0)
                    {
                        GridView1.DataSource = dt;
                        GridView1.AutoGenerateColumns = false;
                        GridView1.DataBind();

                        // Column 0 is hidden only after binding; the line id that submit_Click
                        // needs comes from GridView1.DataKeys, not from this column.
                        GridView1.Columns[0].Visible = false;

                        //show the prices and totals to two places so they can be totalled
                        foreach(GridViewRow gvr in GridView1.Rows)
                        {
                            ((TextBox)gvr.FindControl("txtPrice")).Text = ((TextBox)gvr.FindControl("txtPrice")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtPrice")).Text).ToString("N2");
                            ((TextBox)gvr.FindControl("txtTotal")).Text = ((TextBox)gvr.FindControl("txtTotal")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtTotal")).Text).ToString("N2");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the supplier's response for every line and notifies the purchase order's internal
        /// contact. Grid row N is paired with row N of a freshly fetched line table, so the service
        /// must return the same lines in the same order as at load time; otherwise the summary
        /// describes the wrong item, and a grid row past the table's end throws.
        /// </summary>
        protected void submit_Click(object sender, EventArgs e)
        {
            // Stays true only while every line save returns true: row 0 sets it to its own save
            // result, and each later row ANDs its result with the value so far. Saves of true,
            // false, true give true, false, false; with no rows it stays false and the handler
            // redirects to the error page.
            bool Success = false;

            int POID = Convert.ToInt32(Request.QueryString["POID"]);
            int CID = Convert.ToInt32(Request.QueryString["CID"]);

            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 ws = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();

            using (ws)
            {
                DataTable dt = ws.getPurchaseOrderLineItemsNoSID(CID, POID);
                string notes = "";
                foreach (GridViewRow gvr in GridView1.Rows)
                {
                    double oldPrice = 0;
                    // The original unit price comes from the Unit_Price textbox; text that does
                    // not parse leaves it at 0, which formats as "0.00" in the price comparison
                    // below.
                    double.TryParse(((TextBox)gvr.FindControl("Unit_Price")).Text, out oldPrice);

                    int poliid = 0;
                    string lineNotes = "";
                    bool canSupply = false;

                    // A data key that is not an integer leaves poliid at 0.
                    int.TryParse(GridView1.DataKeys[gvr.RowIndex].Value.ToString(), out poliid);

                    canSupply = ((CheckBox)gvr.FindControl("cbCanSupply")).Checked;

                    // Starts true and is cleared by any reported problem: a line that can't be
                    // supplied, a changed date or a changed price.
                    bool acknowledge = true;

                    if (!canSupply)
                    {
                        // lineNotes is the plain text stored with the line; notes is the HTML
                        // summary for the email, where every value the supplier typed is
                        // HTML-encoded before it is added.
                        lineNotes = "Can't Supply - " + ((TextBox)gvr.FindControl("txtNotes")).Text;
                        notes += "<span style='font-size:14px; font-family:Arial;'>Item No: " + HttpUtility.HtmlEncode(dt.Rows[gvr.RowIndex]["Item_No"].ToString()) + ", Delivery Date: " + Convert.ToDateTime(dt.Rows[gvr.RowIndex]["Date_Required"].ToString()).ToShortDateString() + ", Qty: " + HttpUtility.HtmlEncode(dt.Rows[gvr.RowIndex]["Qty"].ToString()) + ", Reason Cant Supply:</span><span style='font-size:14px; font-family:Arial; color:red; font-weight:600'> " + HttpUtility.HtmlEncode(((TextBox)gvr.FindControl("txtNotes")).Text) + Environment.NewLine + "</span>";

                        acknowledge = false;
                    }
                    else
                    {
                        notes += "<span style='font-size:14px; font-family:Arial;'>Item No: " + HttpUtility.HtmlEncode(dt.Rows[gvr.RowIndex]["Item_No"].ToString()) + "<br /> Qty: " + HttpUtility.HtmlEncode(dt.Rows[gvr.RowIndex]["Qty"].ToString()) + "</span>";

                        // Dates are compared as text, the stored date in ToShortDateString form
                        // against what is left in the box. Any textual difference counts as a new
                        // date, including the same day written in another format.
                        if (Convert.ToDateTime(dt.Rows[gvr.RowIndex]["Date_Required"].ToString()).ToShortDateString() != ((TextBox)gvr.FindControl("txtDateRequired")).Text)
                        {
                            // Gives lineNotes such as "New Date: <date>", a newline, the notes and
                            // " - "; the price block below appends to it, so a line with both
                            // changes carries both entries, each followed by the notes text.
                            lineNotes = "New Date: " + ((TextBox)gvr.FindControl("txtDateRequired")).Text + Environment.NewLine + ((TextBox)gvr.FindControl("txtNotes")).Text + " - ";
                            notes += "<br /><span style='font-size:14px; font-family:Arial;'>Original Delivery Date: " + Convert.ToDateTime(dt.Rows[gvr.RowIndex]["Date_Required"].ToString()).ToShortDateString() + ",</span><span style='font-size:14px; font-family:Arial; color:red; font-weight:600;'> New Delivery Date: " + HttpUtility.HtmlEncode(((TextBox)gvr.FindControl("txtDateRequired")).Text) + "</span>";
                            acknowledge = false;
                        }
                        else
                        {
                            notes += "<br /><span style='font-size:14px; font-family:Arial;'> Delivery Date: " + Convert.ToDateTime(dt.Rows[gvr.RowIndex]["Date_Required"].ToString()).ToShortDateString() + "</span>";
                        }

                        // Both sides are N2 strings: a stored 1234.5 gives "1,234.50" where the
                        // culture groups thousands with commas, matching the text loadRecords
                        // wrote. Only an edited price, or one retyped in another format, counts as
                        // changed.
                        if (oldPrice.ToString("N2") != ((TextBox)gvr.FindControl("txtPrice")).Text)
                        {
                            lineNotes += "New Unit Price (£): " + ((TextBox)gvr.FindControl("txtPrice")).Text + Environment.NewLine + ((TextBox)gvr.FindControl("txtNotes")).Text + " - ";
                            notes += "<br /><span style='font-size:14px; font-family:Arial;'>Original Unit Price (£): " + oldPrice.ToString("N2") + ",</span><span style='font-size:14px; font-family:Arial; color:red; font-weight:600;'> New Unit Price (£): " + HttpUtility.HtmlEncode(((TextBox)gvr.FindControl("txtPrice")).Text) + "</span>";
                            acknowledge = false;
                        }
                        // Every suppliable line closes its summary block with its notes and a
                        // blank line; a line that can't be supplied ends its block with a newline
                        // inside the red span instead.
                        notes += "<br /><span style='font-size:14px; font-family:Arial;'>Reasons &amp; Notes: " + HttpUtility.HtmlEncode(((TextBox)gvr.FindControl("txtNotes")).Text) + "</span><br /><br />";
                    }
                    // The save call is the left operand, so it runs for every row even after an
                    // earlier failure. Single quotes in the line notes are doubled before they are
                    // sent.
                    Success = ws.savePurchaseOrderLineItemNoSID(poliid, acknowledge, lineNotes.Replace("'", "''")) && (Success || gvr.RowIndex == 0);


                }

                // The header is saved even when a line save failed; only the email and the
                // redirect depend on Success.
                ws.savePurchaseOrderHeaderNoSID(CID, POID);
                string POemail = ws.getPurchaseOrderInternalContactEmail(POID);
                // Any failed line save or an empty contact address skips the email and goes to the
                // error page.
                if (Success && POemail != "")
                {
                    MailMessage email = new MailMessage();
                    // Set the recepients address
                    email.To.Add(POemail);

                    MailAddress address = new MailAddress("website@supplier-portal.example");
                    email.From = address;

                    email.Subject = "ATTENTION - Purchase Order " + POID.ToString();
                    // The summary built in the loop is appended as it stands; IsBodyHtml makes its
                    // spans and <br /> tags render.
                    email.Body = "<span style='font-size:20px; font-weight:600; font-family:Arial;'>Purchase Order " + POID.ToString() + " has been returned with changes.</span><br /><br /><span style='font-size:14px; font-family:Arial;'> Please check in the Required Deliveries for the changes on this PO. A summary is below: <br><br></span>" + notes;
                    // send emailmessage as HTML
                    email.IsBodyHtml = true;

                    SmtpClient smtp = new SmtpClient();

                    // Host and password come from appSettings; port 25 is fixed, and the named
                    // account's credentials replace the default ones.
                    smtp.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"]; //Or your SMTP Server Address
                    smtp.Port = 25;
                    NetworkCredential SMTPUserInfo = new NetworkCredential("website@supplier-portal.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword:website@supplier-portal.example"]);
                    smtp.UseDefaultCredentials = false;
                    smtp.Credentials = SMTPUserInfo;

                    // The done-page redirect runs only after Send returns; a send failure shows
                    // the exception message in lblError and leaves the supplier on this page.
                    try
                    {
                        smtp.Send(email);
                        Response.Redirect("/suppliers/SubmissionDone.aspx?POID=" + POID.ToString());
                    }

                    catch (Exception ex)
                    {
                        lblError.Text = ex.Message;
                        lblError.Visible = true;
                    }
                }
                else//error
                {
                    Response.Redirect("/suppliers/Error.aspx");
                }

            }

        }
    }
}
