/*
 * Shows the signed-in customer's sales invoices in a grid, each with a link to download its PDF
 * through DocumentDownload.aspx. Access depends on the cookie SessionID passing the remote session
 * check. Otherwise the visitor is sent to /Account.aspx.
 */
namespace dalsator.co.uk_2018_2.customers
{
    using System;
    using System.Data;

    public class SalesInvoices : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.GridView GridView1;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cookie and a non-empty SessionID must both be present before the service is
            // asked whether the session is valid.
            if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)
            {
                uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
                using (s)
                {
                    if (s.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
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
        /// <summary>
        /// The sid is passed straight to the service. With no rows returned, the grid is left
        /// unbound.
        /// </summary>
        protected void loadRecords(string sid)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                DataTable dt = s.getCustomerInvoices(sid);
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("link", typeof(System.String));
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Column 0 supplies the invoice ID, so ID 8 gives
                        // "/customers/DocumentDownload.aspx?DT=SI&DID=8".
                        dr["link"] = "/customers/DocumentDownload.aspx?DT=SI&DID=" + dr[0].ToString();
                    }
                    GridView1.DataSource = dt;
                    // Automatic columns are turned off, so only the grid's own declared columns
                    // are shown.
                    GridView1.AutoGenerateColumns = false;
                    GridView1.DataBind();
                }
            }
        }
    }
}
