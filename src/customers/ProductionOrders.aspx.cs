/*
 * Lists a customer's production orders. On every request, including postbacks, Page_Load checks
 * the UserSettings cookie's SessionID with the web service. It then either sends the user to
 * /Account.aspx or has loadRecords fetch the orders and bind them to GridView1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using dalsator.co.uk_2018_2.uk.co.briravanengineering.api;

namespace dalsator.co.uk_2018_2.customers
{
    public partial class ProductionOrders : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)
            {
                BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
                using (ws)
                {
                    // A cookie that is present but rejected by checkSessionState gets the same
                    // redirect as a missing one.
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

        protected void loadRecords(String sid)
        {
            BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
            using (ws)
            {
                // A fresh service client is opened here rather than reusing Page_Load's. With zero
                // rows the grid is not bound and renders nothing. Columns come from the markup
                // because auto-generation is turned off.
                DataTable dt = ws.getCustomerProductionOrders(sid);
                if (dt.Rows.Count > 0)
                {
                    GridView1.DataSource = dt;
                    GridView1.AutoGenerateColumns = false;
                    GridView1.DataBind();
                }
            }
        }
    }
}
