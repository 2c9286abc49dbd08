/*
 * Lets a supplier pick purchase orders to invoice. Page_Load validates the SessionID cookie with
 * the web service and binds the supplier's orders to GridView1 only on the first request, so
 * checkbox choices survive the postback. btnNext_Click then gathers the ticked order IDs and
 * redirects to the invoice details page with them in the query string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using dalsator.co.uk_2018_2.uk.co.briravanengineering.api;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Web.UI.WebControls;

namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class InvoicePurchaseOrders : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)
            {
                BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
                using (ws)
                {
                    if (ws.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
                    {
                        if (!IsPostBack)
                        {
                            loadRecords(Request.Cookies["UserSettings"]["SessionID"].ToString());
                        }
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

        protected void loadRecords(String sid)
        {
            BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
            using (ws)
            {
                DataTable dt = ws.getSupplierInvoicePurchaseOrders(sid);
                if (dt.Rows.Count > 0)
                {
                    GridView1.DataSource = dt;
                    GridView1.AutoGenerateColumns = false;
                    GridView1.DataBind();
                }
            }
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            // No null check is made here because click handlers run after Page_Load, whose
            // redirects end the response when the cookie or session is invalid.
            String sid = Request.Cookies["UserSettings"]["SessionID"].ToString();
            
            String pos = "";
            

            foreach (GridViewRow row in GridView1.Rows) // Loop rows in GridView1
            {
                int po = 0; // PO ID
                Boolean select = ((CheckBox)row.FindControl("cbSelected")).Checked;

                if (select)
                {
                    // Cell 0 holds the order ID; text that fails to parse leaves po at 0, which is
                    // still appended.
                    Int32.TryParse(row.Cells[0].Text, out po);
                    pos += po + ",";
                }
            }

            if (pos.Length > 0)
            {
                // Example: ticking orders 12 and 15 builds pos "12,15," and redirects with
                // ?pos=12,15,-122. With nothing ticked, pos stays empty and the user stays on the
                // page.
                Response.Redirect("/suppliers/InvoicePurchaseOrderDetails.aspx?pos=" + pos + "-122", true);
            }
        }
    }
}
