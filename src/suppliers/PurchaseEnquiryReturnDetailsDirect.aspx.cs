/*
 * Lets a supplier price the lines of a purchase enquiry, identified by the PEID and CID query
 * values, and return them through the web service. On first load, loadRecords fetches the lines,
 * shows the testing and certificate columns that any line needs, binds the grid and locks rows
 * already finished or marked DTQ. submit_Click reads every grid row back and saves each one
 * through the service. It then emails the enquiry's internal contact and redirects to a done page,
 * or goes to an error page when saving fails or the contact email is empty. btnClick_Click copies
 * one row's shared values into later rows with the same data key, on the page only, without
 * saving.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using dalsator.co.uk_2018_2.uk.co.briravanengineering.api;
using System.Net;
using System.Net.Mail;
using System.Net.Security;

namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class PurchaseEnquiryReturnDetailsDirect : System.Web.UI.Page
    {
        /// <summary>
        /// Binds only on the first request. On postbacks the grid keeps its view-state values, so
        /// the supplier's edits are what submit_Click reads; rebinding here would replace them with
        /// the stored values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                loadRecords();
            }
        }

        /// <summary>
        /// Fetches the enquiry lines, picks the optional columns, binds the grid, then sets each
        /// row's editability and number format.
        /// </summary>
        protected void loadRecords()
        {
            // Only PEID is checked. A missing CID passes Convert.ToInt32 a null string, which
            // gives 0, so the service is asked for company 0.
            if (Request.QueryString["PEID"] != null)
            {
               
                BasicHttpsBinding_IService1 serv = new BasicHttpsBinding_IService1();
                // The using block disposes the service proxy even if the call or the binding
                // throws.
                using(serv)
                {
                    DataTable dt = serv.getPurchaseEnquiryLineItemsNoSID(Convert.ToInt32(Request.QueryString["CID"]), Convert.ToInt32(Request.QueryString["PEID"]));
                    // An empty table leaves the grid unbound, so the page shows no lines and no
                    // row styling runs.
                    if (dt.Rows.Count > 0)
                    {
                        // Columns are only ever switched on here, never off, so a column appears
                        // if at least one row needs it. For example, two rows with C_of_A_Required
                        // "False" and "True" make column 3 visible. Comparing the upper-cased text
                        // matches both a boolean True and the string "true".
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr["Testing_Required"] != DBNull.Value && dr["Testing_Required"].ToString().ToUpper() == "TRUE")
                            {
                                GridView1.Columns[6].Visible = true;
                            }
                            if (dr["C_of_C_Required"] != DBNull.Value && dr["C_of_C_Required"].ToString().ToUpper() == "TRUE")
                            {
                                GridView1.Columns[4].Visible = true;
                            }
                            if (dr["C_of_A_Required"] != DBNull.Value && dr["C_of_A_Required"].ToString().ToUpper() == "TRUE")
                            {
                                GridView1.Columns[3].Visible = true;
                            }
                            if (dr["C_of_C_MP_Required"] != DBNull.Value && dr["C_of_C_MP_Required"].ToString().ToUpper() == "TRUE")
                            {
                                GridView1.Columns[5].Visible = true;
                            }
                        }
                        // Column visibility is set before DataBind so the rendered rows use the
                        // final column set.
                        GridView1.DataSource = dt;
                        GridView1.AutoGenerateColumns = false;
                        GridView1.DataBind();
                        // The first and last columns are hidden after binding. The row key is
                        // still read later through DataKeys, so submit_Click does not depend on
                        // these columns.
                        GridView1.Columns[0].Visible = false;
                        GridView1.Columns[GridView1.Columns.Count - 1].Visible = false;

                        foreach (GridViewRow gvr in GridView1.Rows)
                        {
                            bool isfinished = ((CheckBox)gvr.FindControl("cbFinished")).Checked;
                            bool isdtq = ((CheckBox)gvr.FindControl("cbDTQ")).Checked;
                            // A finished row that is not DTQ has cells 8 to 14 shaded and every
                            // input locked, notes included. A DTQ row gets the same locking in the
                            // next branch, except that notes stay editable. Rows that are neither
                            // stay fully editable.
                            if (isfinished && !isdtq)
                            {
                                ((TextBox)gvr.FindControl("txtSet_Batch_Cost")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[8].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtSet_Batch_Cost")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtPrice")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[9].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtPrice")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtCarriage")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[10].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtCarriage")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtOther")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[11].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtOther")).ReadOnly = true;
                                ((CheckBox)gvr.FindControl("cbFinished")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[12].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)gvr.FindControl("cbFinished")).Enabled = false;
                                ((CheckBox)gvr.FindControl("cbDTQ")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[13].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)gvr.FindControl("cbDTQ")).Enabled = false;
                                ((TextBox)gvr.FindControl("txtNotes")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[14].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtNotes")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtNotes")).BackColor = System.Drawing.Color.Gainsboro;
                            }
                            else if (isdtq)
                            {
                                ((TextBox)gvr.FindControl("txtSet_Batch_Cost")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[8].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtSet_Batch_Cost")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtPrice")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[9].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtPrice")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtCarriage")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[10].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtCarriage")).ReadOnly = true;
                                ((TextBox)gvr.FindControl("txtOther")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[11].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtOther")).ReadOnly = true;
                                ((CheckBox)gvr.FindControl("cbFinished")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[12].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)gvr.FindControl("cbFinished")).Enabled = false;
                                ((CheckBox)gvr.FindControl("cbDTQ")).BackColor = System.Drawing.Color.Gainsboro;
                                gvr.Cells[13].BackColor = System.Drawing.Color.LightPink;
                                ((CheckBox)gvr.FindControl("cbDTQ")).Enabled = false;
                                ((TextBox)gvr.FindControl("txtNotes")).BackColor = System.Drawing.Color.Gainsboro;
                                // Unlike the finished branch, ReadOnly is false here, so the notes
                                // box of a DTQ row can still be edited.
                                gvr.Cells[14].BackColor = System.Drawing.Color.LightPink;
                                ((TextBox)gvr.FindControl("txtNotes")).ReadOnly = false;
                            }

                            ((TextBox)gvr.FindControl("txtSet_Batch_Cost")).Text = ((TextBox)gvr.FindControl("txtSet_Batch_Cost")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtSet_Batch_Cost")).Text).ToString("N2");
                            ((TextBox)gvr.FindControl("txtPrice")).Text = ((TextBox)gvr.FindControl("txtPrice")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtPrice")).Text).ToString("N2");
                            ((TextBox)gvr.FindControl("txtCarriage")).Text = ((TextBox)gvr.FindControl("txtCarriage")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtCarriage")).Text).ToString("N2");
                            ((TextBox)gvr.FindControl("txtOther")).Text = ((TextBox)gvr.FindControl("txtOther")).Text == "" ? "0.00" : Convert.ToDouble(((TextBox)gvr.FindControl("txtOther")).Text).ToString("N2");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the save buttons. Every row is saved in grid order, and then one notification
        /// email is sent for the whole enquiry.
        /// </summary>
        protected void submit_Click(object sender, EventArgs e)
        {
            bool isSaved = false;
            // A missing query value converts to 0 here too; no check stops the save.
            int PEID = Convert.ToInt32(Request.QueryString["PEID"]);
            int CID = Convert.ToInt32(Request.QueryString["CID"]);
            BasicHttpsBinding_IService1 serv = new BasicHttpsBinding_IService1();
            using(serv)
            {
                foreach (GridViewRow gvr in GridView1.Rows)
                {

                    // Each value starts at zero. TryParse also sets its output to 0 when the text
                    // does not parse, so bad input is saved as 0 rather than raising an error.
                    int PELineID = 0;
                    double setBatchCost = 0.00;
                    double qty = 0.00;
                    double unitPrice = 0.00;
                    double carriage = 0.00;
                    double other = 0.00;
                    bool DTQ = false;
                    int LeadTime = 0;
                    bool isFinished = false;

                    string notes = ((TextBox)gvr.FindControl("txtNotes")).Text.Trim();
                    // The line id comes from the grid's DataKeys, not from a visible cell.
                    Int32.TryParse(GridView1.DataKeys[gvr.RowIndex].Value.ToString(), out PELineID);
                    // Quantity is read from the text of bound cell 7, not from an input. A blank
                    // bound cell renders as "&nbsp;", which fails to parse and gives 0.
                    Double.TryParse(gvr.Cells[7].Text, out qty);
                    Double.TryParse(((TextBox)gvr.FindControl("txtSet_Batch_Cost")).Text.Trim(), out setBatchCost);
                    Double.TryParse(((TextBox)gvr.FindControl("txtPrice")).Text.Trim(), out unitPrice);
                    Double.TryParse(((TextBox)gvr.FindControl("txtCarriage")).Text.Trim(), out carriage);
                    Double.TryParse(((TextBox)gvr.FindControl("txtOther")).Text.Trim(), out other);
                    DTQ = ((CheckBox)gvr.FindControl("cbDTQ")).Checked;
                    Int32.TryParse(((TextBox)gvr.FindControl("txtLeadTimeDays")).Text, out LeadTime);
                    isFinished = ((CheckBox)gvr.FindControl("cbFinished")).Checked;
                    // A button whose text contains "All" marks every row finished whatever its
                    // checkbox shows. Other buttons save each checkbox as it stands.
                    if (sender is Button)
                    {
                        Button btn = (Button)sender;
                        if (btn.Text.Contains("All"))
                        {
                            isFinished = true;
                        }
                    }
                    // The service call runs first, so every row is saved even after a failure. Row
                    // 0 ignores the earlier flag, and each later row needs it to be true. With
                    // results true, false, true the flag ends false. With no rows it stays false
                    // and the user goes to the error page.
                    isSaved = serv.savePurchaseEnquiryLineItemNoSID(CID, PEID, PELineID, qty, setBatchCost, unitPrice, carriage, other, DTQ, isFinished, notes, LeadTime) && (isSaved || gvr.RowIndex == 0);
                }
                // The company name and contact email are looked up once, after all rows are
                // processed, for use in the message.
                string spCompName = serv.getCompanyNameNoSID(CID);
                string email = serv.getPurchaseEnquiryInternalContactEmail(PEID);
                // Mail is sent only when every row saved and a contact email exists; otherwise the
                // user is sent to the error page.
                if (isSaved && email != "")
                {
                    // isSubmit repeats the "All" test from the loop, so the wording matches what
                    // was saved: completed with "All", draft otherwise.
                    bool isSubmit = false;
                    if (sender is Button)
                    {
                        Button btn = (Button)sender;
                        if (btn.Text.Contains("All"))
                        {
                            isSubmit = true;
                        }
                    }
                    MailMessage message = new MailMessage();

                    message.To.Add(email);
                    MailAddress fromEmail = new MailAddress("website@portal-mail.example");
                    message.From = fromEmail;
                    if(!isSubmit)
                    {
                        message.Subject = "Purchase Enquiry Draft Saved: PE- " + PEID.ToString() + " - " + spCompName;
                        message.Body = "This message is to advise that changes have been submitted to Purchase Enquiry " + PEID.ToString() + " by " + spCompName + " via the web portal. You can check these changes in DATAHUB.";
                    }
                    else
                    {
                        message.Subject = "Purchase Enquiry Submission Complete: PE- " + PEID.ToString() + " - " + spCompName;
                        message.Body = "Purchase Enquiry " + PEID.ToString() + " by " + spCompName + " has now been completed and returned via the web portal. You can check the returned values in DATAHUB.";
                    }
                    
                    message.Subject = "Purchase Enquiry Update Alert: PE- " + PEID.ToString() + " - " + spCompName;
                    // The body is marked as HTML, although the text built above is plain
                    // sentences.
                    message.IsBodyHtml = true;
                    SmtpClient smtp = new SmtpClient();

                    // The SMTP host and password come from appSettings, while port 25 is fixed in
                    // code. Default credentials are turned off so the explicit credentials are
                    // used.
                    smtp.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                    smtp.Port = 25;
                    NetworkCredential networkCredential = new NetworkCredential("website@portal-mail.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword:website@portal-mail.example"]);
                    smtp.UseDefaultCredentials = false;
                    smtp.Credentials = networkCredential;
                    // The redirect to the done page runs only after Send returns. A send failure
                    // shows its message in lblError and the user stays on this page.
                    try
                    {
                        smtp.Send(message);
                        Response.Redirect("/suppliers/SubmissionDone.aspx?PEID=" + PEID.ToString());
                    }
                    catch (Exception ex)
                    {
                        lblError.Text = ex.Message;
                        lblError.Visible = true;
                    }
                }
                else
                {
                    Response.Redirect("/suppliers/Error.aspx");
                }
            }
            
        }

        /// <summary>
        /// Handles a per-row button. It spreads that row's carriage, other cost, notes, DTQ flag
        /// and lead time to later rows with the same line key. Nothing is saved until submit_Click
        /// runs.
        /// </summary>
        protected void btnClick_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // The button's naming container is the grid row it sits in, which gives both the row
            // index and its controls.
            GridViewRow gvr = (GridViewRow)btn.NamingContainer;
            int PELineID = 0;
            Int32.TryParse(GridView1.DataKeys[gvr.RowIndex].Value.ToString(), out PELineID);
            double carriage = 0.00, other = 0.00;
            // Blank or unparsable amounts become 0 and are written back as "0.00", so the source
            // row and the copies show the same formatted value.
            if (((TextBox)gvr.FindControl("txtCarriage")).Text.Trim() != "")
            {
                Double.TryParse(((TextBox)gvr.FindControl("txtCarriage")).Text, out carriage);
            }
            if (((TextBox)gvr.FindControl("txtOther")).Text.Trim() != "")
            {
                Double.TryParse(((TextBox)gvr.FindControl("txtOther")).Text, out other);
            }
            ((TextBox)gvr.FindControl("txtCarriage")).Text = carriage.ToString("N2");
            ((TextBox)gvr.FindControl("txtOther")).Text = other.ToString("N2");
            // Only rows below the clicked one are changed. For example, with rows 0, 1 and 2 keyed
            // 10, 10 and 11, clicking row 0 updates row 1 only, and clicking row 1 updates
            // nothing.
            foreach (GridViewRow gv in GridView1.Rows)
            {
                if (gv != gvr && (gv.RowIndex > gvr.RowIndex))
                {
                    int PELineID_next = 0;
                    Int32.TryParse(GridView1.DataKeys[gv.RowIndex].Value.ToString(), out PELineID_next);
                    // The match uses the data key, so rows sharing a key stay in step once this
                    // has run.
                    if (PELineID_next == PELineID)
                    {
                        ((TextBox)gv.FindControl("txtNotes")).Text = ((TextBox)gvr.FindControl("txtNotes")).Text.Trim();
                        ((TextBox)gv.FindControl("txtCarriage")).Text = carriage.ToString("N2");
                        ((TextBox)gv.FindControl("txtOther")).Text = other.ToString("N2");
                        ((CheckBox)gv.FindControl("cbDTQ")).Checked = ((CheckBox)gvr.FindControl("cbDTQ")).Checked;
                        ((TextBox)gv.FindControl("txtLeadTimeDays")).Text = ((TextBox)gvr.FindControl("txtLeadTimeDays")).Text;
                    }
                }
            }
        }
    }
}
