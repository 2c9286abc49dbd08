/*
 * Shows a purchase order to a supplier who arrives with POID and CID in the query string and no
 * session. The supplier can accept every line at once or move on to the correction page.
 * loadRecords fills the header labels, including external notes, hides okDiv and noDiv when the
 * order is already acknowledged, and binds the line grid, showing the certificate and testing
 * columns when any line needs them. submit_Click marks all lines acknowledged, saves the header
 * and emails the internal contact; submit_Click2 forwards POID and CID to
 * CorrectPurchaseOrderDetailsDirect.aspx.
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
    public partial class PurchaseOrderDetailsDirect : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //now get the records
                loadRecords();
            }
        }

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
                    lblDeliverTo.Text = POHead.Deliver_To.Replace(Environment.NewLine, "<br />");
                    lblInvoiceTo.Text = POHead.Invoice_To.Replace(Environment.NewLine, "<br />");
                    // External notes get the same newline-to-<br /> treatment as the addresses.
                    lblNotes.Text = POHead.External_Notes.Replace(Environment.NewLine, "<br />");
                    lblTransportIn.Text = POHead.Transport_In;
                    lblTransportOut.Text = POHead.Transport_Out;
                    lblContact.Text = POHead.Our_Contact;
                    lblCurrency.Text = POHead.Currency;

                    // The order's details stay visible, but okDiv and noDiv are hidden and the
                    // title label states that it is already acknowledged.
                    if (POHead.Acknowledged)
                    {
                        lblAckTitle.Text = "This order has already been acknowledged.";
                        okDiv.Visible = false;
                        noDiv.Visible = false;
                    }

                    DataTable dt = ws.getPurchaseOrderLineItemsNoSID(Convert.ToInt32(Request.QueryString["CID"]), Convert.ToInt32(Request.QueryString["POID"]));
                    // These column indexes are one higher than on the correction page's grid (5 to
                    // 8 rather than 4 to 7), so each must match this page's own column order. A
                    // column is only ever switched on here, when at least one line's flag reads
                    // "TRUE" in any case.
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["COSHH_Data_Sheets_Required"] != DBNull.Value && dr["COSHH_Data_Sheets_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[7].Visible = true;
                        }
                        if (dr["C_of_C_Required"] != DBNull.Value && dr["C_of_C_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[6].Visible = true;
                        }
                        if (dr["C_of_A_Required"] != DBNull.Value && dr["C_of_A_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[5].Visible = true;
                        }
                        if (dr["Testing_Required"] != DBNull.Value && dr["Testing_Required"].ToString().ToUpper() == "TRUE")
                        {
                            GridView1.Columns[8].Visible = true;
                        }
                    }
                    if (dt.Rows.Count > 0)
                    {
                        GridView1.DataSource = dt;
                        GridView1.AutoGenerateColumns = false;
                        GridView1.DataBind();

                        // Hidden after binding; line ids come from DataKeys in submit_Click.
                        GridView1.Columns[0].Visible = false;

                        //show the prices and totals to two places so they can be totalled
                        foreach (GridViewRow gvr in GridView1.Rows)
                        {
                            ((TextBox)gvr.FindControl("txtPrice")).Text = ((TextBox)gvr.FindControl("txtPrice")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtPrice")).Text).ToString("N2");
                            ((TextBox)gvr.FindControl("txtTotal")).Text = ((TextBox)gvr.FindControl("txtTotal")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtTotal")).Text).ToString("N2");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves every grid line with acknowledge set to true and the fixed note "No Issues
        /// Reported.", without reading anything the supplier changed in the grid.
        /// </summary>
        protected void submit_Click(object sender, EventArgs e)
        {
            //change the status as acknowledged and accepted for all the lines on the PO

            bool Success = false;

            int POID = Convert.ToInt32(Request.QueryString["POID"]);
            int CID = Convert.ToInt32(Request.QueryString["CID"]);

            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 ws = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();

            using (ws)
            {
                foreach (GridViewRow gvr in GridView1.Rows)
                {
                    int poliid = 0;

                    int.TryParse(GridView1.DataKeys[gvr.RowIndex].Value.ToString(), out poliid);

                    // As on the correction page, Success ends true only if every save returned
                    // true, and stays false for an empty grid; the save runs for every row because
                    // it is the left operand.
                    Success = ws.savePurchaseOrderLineItemNoSID(poliid, true, "No Issues Reported.") && (Success || gvr.RowIndex == 0);
                }

                ws.savePurchaseOrderHeaderNoSID(CID, POID);

                // The company name goes unencoded into the plain-text subject and HTML-encoded
                // into the HTML body.
                string companyName = ws.getCompanyNameNoSID(CID);

                string POemail = ws.getPurchaseOrderInternalContactEmail(POID);
                // A failed line save or an empty contact address leads to the error page; the
                // header has already been saved either way.
                if(Success && POemail != "")
                {
                    MailMessage email = new MailMessage();
                    // Set the recepients address
                    email.To.Add(POemail);

                    MailAddress address = new MailAddress("website@supplier-portal.example");
                    email.From = address;

                    email.Subject = "Purchase Order " + POID.ToString() + " (" + companyName + ") Acknowledged and Accepted.";
                    email.Body = "Purchase Order " + POID.ToString() + " has been acknowledged and accepted by tthe supplier, " + HttpUtility.HtmlEncode(companyName) + ". No Issues Reported.";
                    // send emailmessage as HTML
                    email.IsBodyHtml = true;

                    SmtpClient smtp = new SmtpClient();

                    smtp.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"]; //Or your SMTP Server Address
                    smtp.Port = 25;
                    NetworkCredential SMTPUserInfo = new NetworkCredential("website@supplier-portal.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword:website@supplier-portal.example"]);
                    smtp.UseDefaultCredentials = false;
                    smtp.Credentials = SMTPUserInfo;
                    
                    try
                    {
                        smtp.Send(email);
                        Response.Redirect("/suppliers/SubmissionDone.aspx?POID=" + POID.ToString());
                    }

                    catch (Exception ex)
                    {
                        // A send failure shows the exception message, and the return skips the
                        // closing redirect below.
                        lblError.Text = ex.Message;
                        lblError.Visible = true;
                        return;
                    }
                }
                else//error
                {
                    Response.Redirect("/suppliers/Error.aspx");
                }

                
                // Passing false does not end the response at once; CompleteRequest then skips the
                // remaining pipeline events.
                Response.Redirect("/suppliers/SubmissionDone.aspx?POID=" + POID.ToString(), false);
                this.Context.ApplicationInstance.CompleteRequest();

            }

        }

        /// <summary>
        /// POID and CID pass through int, so missing values become 0, and non-numeric ones throw
        /// inside the try and send the supplier to the error page.
        /// </summary>
        protected void submit_Click2(object sender, EventArgs e)
        {
            int POID = 0;
            int CID = 0;

            try
            {
                POID = Convert.ToInt32(Request.QueryString["POID"]);
                CID = Convert.ToInt32(Request.QueryString["CID"]);

                Response.Redirect("/suppliers/CorrectPurchaseOrderDetailsDirect.aspx?POID=" + POID.ToString() + "&CID=" + CID.ToString(), false);
                this.Context.ApplicationInstance.CompleteRequest();
            }
            catch (Exception)
            {
                Response.Redirect("/suppliers/Error.aspx?");
            }

        }
    }

}
