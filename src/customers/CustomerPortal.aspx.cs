/*
 * Shows the signed-in company's name on the customer landing page. It passes the SessionID from
 * the UserSettings cookie to the web service's getCompanyName.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using dalsator.co.uk_2018_2.uk.co.briravanengineering.api;

namespace dalsator.co.uk_2018_2.customers
{
    public partial class CustomerPortal : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // All three checks are needed, because a missing cookie or key would make the ToString
            // calls throw; with an empty ID, lblName is left untouched.
            if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)
            {
                BasicHttpsBinding_IService1 ws = new BasicHttpsBinding_IService1();
                using (ws)
                {
                    lblName.Text = "Logged In As: " + ws.getCompanyName(Request.Cookies["UserSettings"]["SessionID"].ToString());
                    lblName.Visible = true;
                }
            }
        }
    }
}
