/*
 * Lets a supplier price the line items of one purchase enquiry, chosen by the PEID query value,
 * and return them. On the first request Page_Load validates the cookie SessionID, and loadRecords
 * binds the line items, locks finished or DTQ rows and formats money fields. btnClick_Click copies
 * one row's shared values onto later rows with the same data key. submit_Click saves every row
 * through the web service, then emails the enquiry's internal contact and redirects.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using dalsator.co.uk_2018_2.uk.co.briravanengineering.api;
using System.Net;
using System.Net.Mail;
using System.Web.UI.WebControls;

namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class PurchaseEnquiryReturnDetails : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything, including the session check, runs only on the first request. A rebind on
            // postback would replace the supplier's typed values with stored ones before
            // submit_Click or btnClick_Click read them.
            if (!IsPostBack)
            {
                if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)
                {
                    BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
                    using (ws)
                    {
                        if (ws.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
                        {
                            loadRecords(Request.Cookies["UserSettings"]["SessionID"].ToString());
                        }
                        else
                        {
                            Response.Redirect("/Account.aspx");
                        }
                    }
                }
                else
                {
                    Response.Redirect("/Account.aspx");
                }
            }
        }

        protected void loadRecords(String sid)
        {
            // Without a PEID in the query string nothing is bound; a non-numeric PEID makes
            // Convert.ToInt32 throw a FormatException.
            if (Request.QueryString["PEID"] != null)
            {
                BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
                using (ws)
                {
                    DataTable dt = ws.getPurchaseEnquiryLineItems(sid, Convert.ToInt32(Request.QueryString["PEID"]));
                    // With no line items the grid stays unbound and the loop below never runs.
                    if (dt.Rows.Count > 0)
                    {
                        GridView1.DataSource = dt;
                        GridView1.AutoGenerateColumns = false;
                        GridView1.DataBind();
                        // Hide the Line id and action
                        GridView1.Columns[0].Visible = false; // Line Item ID
                        // Columns are hidden after DataBind, and hiding them does not affect
                        // DataKeys, which both handlers read to identify each row. Count - 1 picks
                        // whichever column is last in the markup.
                        GridView1.Columns[GridView1.Columns.Count - 1].Visible = false; // Action
                        
                        foreach (GridViewRow row in GridView1.Rows) // Loop rows in GridView1
                        {
                            Boolean finished = ((CheckBox)row.FindControl("cbFinished")).Checked;

                            Boolean dtq = ((CheckBox)row.FindControl("cbDTQ")).Checked;

                            // A finished row that is not DTQ is fully locked: each input is greyed
                            // and made read-only or disabled, and its cell in columns 8 to 14 is
                            // tinted pink.
                            if (finished && !dtq)
                            {
                                ((TextBox)row.FindControl("txtSet_Batch_Cost")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[8].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtSet_Batch_Cost")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtPrice")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[9].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtPrice")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtCarriage")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[10].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtCarriage")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtOther")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[11].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtOther")).ReadOnly = true;

                                ((CheckBox)row.FindControl("cbFinished")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[12].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)row.FindControl("cbFinished")).Enabled = false;

                                ((CheckBox)row.FindControl("cbDTQ")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[13].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)row.FindControl("cbDTQ")).Enabled = false;

                                ((TextBox)row.FindControl("txtNotes")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[14].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtNotes")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtNotes")).BackColor = System.Drawing.Color.Gainsboro;

                            }
                            else if (dtq)
                            {
                                ((TextBox)row.FindControl("txtSet_Batch_Cost")).BackColor = System.Drawing.Color.Gainsboro;
                                // This branch catches every DTQ row, finished or not, since the
                                // finished-and-not-DTQ case was handled above. Rows that are
                                // neither finished nor DTQ keep their default look and stay
                                // editable.
                                row.Cells[8].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtSet_Batch_Cost")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtPrice")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[9].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtPrice")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtCarriage")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[10].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtCarriage")).ReadOnly = true;

                                ((TextBox)row.FindControl("txtOther")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[11].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtOther")).ReadOnly = true;

                                ((CheckBox)row.FindControl("cbFinished")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[12].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)row.FindControl("cbFinished")).Enabled = false;

                                ((CheckBox)row.FindControl("cbDTQ")).BackColor = System.Drawing.Color.Gainsboro;
                                row.Cells[13].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)row.FindControl("cbDTQ")).Enabled = false;

                                ((TextBox)row.FindControl("txtNotes")).BackColor = System.Drawing.Color.Gainsboro;
                                // Unlike the branch above, notes stay editable on a DTQ row,
                                // though greyed like the locked fields.
                                row.Cells[14].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)row.FindControl("txtNotes")).ReadOnly = false;
                            }

                            ((TextBox)row.FindControl("txtSet_Batch_Cost")).Text = ((TextBox)row.FindControl("txtSet_Batch_Cost")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)row.FindControl("txtSet_Batch_Cost")).Text).ToString("N2");
                            ((TextBox)row.FindControl("txtPrice")).Text = ((TextBox)row.FindControl("txtPrice")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)row.FindControl("txtPrice")).Text).ToString("N2");
                            ((TextBox)row.FindControl("txtCarriage")).Text = ((TextBox)row.FindControl("txtCarriage")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)row.FindControl("txtCarriage")).Text).ToString("N2");
                            ((TextBox)row.FindControl("txtOther")).Text = ((TextBox)row.FindControl("txtOther")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)row.FindControl("txtOther")).Text).ToString("N2");
                        }
                    }
                }
            }
        }

        protected void submit_Click(object sender, EventArgs e)
        {
            // saved ends true only if every row's save call returned true. Because it starts
            // false, an empty grid counts as a failure and leads to Error.aspx.
            Boolean saved = false;
            // Convert.ToInt32 turns a missing PEID into 0 and throws on non-numeric text.
            int peid = Convert.ToInt32(Request.QueryString["PEID"]);
            String sid = Request.Cookies["UserSettings"]["SessionID"].ToString();

            // One client serves every row's save plus the two lookups after the loop. It is
            // disposed on leaving the using block, including via a redirect.
            BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
            using (ws)
            {
                foreach (GridViewRow row in GridView1.Rows) // Loop rows in GridView1
                {
                    int liid = 0; // line item id
                    double setbatchcost = 0;
                    double qty = 0;
                    double price = 0;
                    double carriage = 0;
                    double other = 0;
                    Boolean dtq = false;
                    Boolean finished = false;
                    int leadtimedays = 0;
                    String notes = ((TextBox)row.FindControl("txtNotes")).Text.Trim();

                    // The row's data key identifies the line item. Any field that fails to parse
                    // keeps its 0 default and is saved as 0, so a blank price box is stored as
                    // zero.
                    Int32.TryParse(GridView1.DataKeys[row.RowIndex].Value.ToString(), out liid);
                    // Quantity comes from the display text of column 7, not from an input, so the
                    // supplier cannot change it here.
                    Double.TryParse(row.Cells[7].Text, out qty);
                    // The boxes were shown with N2 grouping, and Double.TryParse's default style
                    // accepts thousands separators, so 1,234.50 parses back as 1234.5 under the
                    // same culture.
                    Double.TryParse(((TextBox)row.FindControl("txtSet_Batch_Cost")).Text.Trim(), out setbatchcost);
                    Double.TryParse(((TextBox)row.FindControl("txtPrice")).Text.Trim(), out price);
                    Double.TryParse(((TextBox)row.FindControl("txtCarriage")).Text.Trim(), out carriage);
                    Double.TryParse(((TextBox)row.FindControl("txtOther")).Text.Trim(), out other);
                    dtq = ((CheckBox)row.FindControl("cbDTQ")).Checked;
                    Int32.TryParse(((TextBox)row.FindControl("txtLeadTimeDays")).Text, out leadtimedays);
                    finished = ((CheckBox)row.FindControl("cbFinished")).Checked;
                    // A button whose caption contains "All" forces finished for every row, so the
                    // whole enquiry is returned as complete regardless of the ticked boxes.
                    if (sender is Button)
                    {
                        if ((sender as Button).Text.Contains("All"))
                        {
                            finished = true;
                        }
                    }

                    // Trace: row 0 gives saved = r0 && (false || true) = r0, and each later row
                    // gives saved = r && saved, so one failed row keeps it false. The service call
                    // sits left of &&, so every row is still sent after a failure.
                    saved = ws.savePurchaseEnquiryLineItem(sid, peid, liid, qty, setbatchcost, price, carriage, other, dtq, finished, notes, leadtimedays) && (saved || row.RowIndex == 0);
                }
                string companyname = ws.getCompanyName(sid);
                string email = ws.getPurchaseEnquiryInternalContactEmail(peid);
                // Mail is attempted only when every row saved and the enquiry has a non-empty
                // contact email; otherwise the user is sent to Error.aspx and nothing is mailed.
                if (saved && email != "")
                {
                    Boolean finishing = false;
                    if (sender is Button)
                    {
                        if ((sender as Button).Text.Contains("All"))
                        {
                            finishing = true;
                        }
                    }
                    MailMessage mm = new MailMessage();
                    mm.To.Add(email);
                    MailAddress ma = new MailAddress("website@portal.example");
                    mm.From = ma;
                    // The branch picks the body wording, either draft saved or completed. The
                    // subject set here is replaced after the branch by a common update-alert
                    // subject.
                    if (!finishing)
                    {
                        mm.Subject = "Purchase Enquiry Draft Saved: PE- " + peid.ToString() + " - " + companyname;
                        // The company name is HTML-encoded in the body because the message is sent
                        // as HTML; the subject is plain text and takes it as is.
                        mm.Body = "This message is to advise that changes have been submitted to Purchase Enquiry " + peid.ToString() + " by " + HttpUtility.HtmlEncode(companyname) + " via the web portal. You can check these changes in DATAHUB.";
                    }
                    else
                    {
                        mm.Subject = "Purchase Enquiry Submission Complete: PE- " + peid.ToString() + " - " + companyname;
                        mm.Body = "Purchase Enquiry " + peid.ToString() + " by " + HttpUtility.HtmlEncode(companyname) + " has now been completed and returned via the web portal. You can check the returned values in DATAHUB.";
                    }
                    // Set email details
                    mm.Subject = "Purchase Enquiry Update Alert: PE- " + peid.ToString() + " - " + companyname;
                    mm.IsBodyHtml = true;
                    SmtpClient smtp = new SmtpClient();
                    // The SMTP host comes from the SmtpHost app setting and the password from an
                    // app setting keyed by the sender address; the port is fixed at 25.
                    smtp.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                    smtp.Port = 25;
                    NetworkCredential AuthenticationInfo = new NetworkCredential("website@portal.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword:website@portal.example"]);
                    // Setting UseDefaultCredentials to false clears the client's credentials, so
                    // it must come before the Credentials assignment below.
                    smtp.UseDefaultCredentials = false;
                    smtp.Credentials = AuthenticationInfo;
                    try
                    {
                        smtp.Send(mm);
                        // The redirect happens only after a successful send. A send failure shows
                        // its message in lblError and leaves the supplier on the page, with the
                        // rows already saved.
                        Response.Redirect("/suppliers/PurchaseEnquiries.aspx");
                    }
                    catch (Exception ex)
                    {
                        lblError.Text = ex.Message;
                        lblError.Visible = true;
                    }
                }
                else { Response.Redirect("/suppliers/Error.aspx"); }
            }
        }

        /// <summary>
        /// Copies the clicked row's carriage, other cost, notes, DTQ flag and lead time onto every
        /// later row whose data key matches; earlier rows are untouched. Example: if rows 1, 3 and
        /// 4 share key 40, a click in row 3 updates row 4 only.
        /// </summary>
        protected void btnClick_Click(object sender, EventArgs e)
        {
            Button linkBtn = (Button)sender;
            // The button sits in a row template, so its NamingContainer is the GridViewRow it was
            // clicked in.
            GridViewRow currentrow = (GridViewRow)linkBtn.NamingContainer;
            int plid = 0;
            Int32.TryParse(GridView1.DataKeys[currentrow.RowIndex].Value.ToString(), out plid);
            // Get current values
            Double carr = 0;
            Double other = 0;

            // Blank or unparseable entries become 0, and both boxes are rewritten in N2 form, so
            // "12.5" shows as "12.50" before being copied.
            if (((TextBox)currentrow.FindControl("txtCarriage")).Text.Trim() != "")
            {
                Double.TryParse(((TextBox)currentrow.FindControl("txtCarriage")).Text, out carr);
            }

            if (((TextBox)currentrow.FindControl("txtOther")).Text.Trim() != "")
            {
                Double.TryParse(((TextBox)currentrow.FindControl("txtOther")).Text, out other);
            }

            ((TextBox)currentrow.FindControl("txtCarriage")).Text = carr.ToString("N2");
            ((TextBox)currentrow.FindControl("txtOther")).Text = other.ToString("N2");

            foreach (GridViewRow row in GridView1.Rows) // Loop rows in GridView1
            {
                // RowIndex increases down the grid, so only rows below the clicked one are
                // changed. Notes are copied trimmed, and lead time is copied as typed.
                if (row != currentrow && row.RowIndex > currentrow.RowIndex)
                {
                    int pl = 0;
                    Int32.TryParse(GridView1.DataKeys[row.RowIndex].Value.ToString(), out pl);
                    if (pl == plid)
                    {

                        ((TextBox)row.FindControl("txtNotes")).Text = ((TextBox)currentrow.FindControl("txtNotes")).Text.Trim();
                        ((TextBox)row.FindControl("txtCarriage")).Text = carr.ToString("N2");
                        ((TextBox)row.FindControl("txtOther")).Text = other.ToString("N2");
                        ((CheckBox)row.FindControl("cbDTQ")).Checked = ((CheckBox)currentrow.FindControl("cbDTQ")).Checked;
                        ((TextBox)row.FindControl("txtLeadTimeDays")).Text = ((TextBox)currentrow.FindControl("txtLeadTimeDays")).Text;
                    }
                }
            }
        }
    }
}
