/*
 * Logs the visitor off on load by overwriting the cookie's SessionID with the word Expired, then
 * redirects to the home page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace dalsator.co.uk_2018_2
{
    public partial class LogOff : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cookies["UserSettings"]["SessionID"] = "Expired";
            Response.Redirect("/Default.aspx");
        }
    }
}
