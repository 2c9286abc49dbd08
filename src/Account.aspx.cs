/*
 * Runs the login page. On load, a SessionID in the UserSettings cookie that the remote service
 * still accepts sends the visitor straight to the customer portal. Logging in exchanges the typed
 * username and password for a session ID from the same service. That ID is stored in the cookie
 * for one day, and the visitor is redirected to the customer or supplier portal according to the
 * chosen radio button.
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
    public partial class Account : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any error while checking the session is swallowed, so the login form is still shown.
            try
            {
                if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)//Page has been called when logged in
                {
                    using (uk.co.briravanengineering.api.BasicHttpsBinding_IService1 myService = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1())
                    {
                        if (myService.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
                        {
                            Response.Redirect("./customers/CustomerPortal.aspx");
                        }
                        else
                        {
                            //do nothing on page..
                        }
                    }
                }
                else//Not logged in! Do nothing.
                {
                    //do nothing on page..
                }
            }
            catch
            {
                //do nothing on page..
            }
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 webService = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            string sessionId = webService.loginSessionID(username.Text, password.Text);
            // An empty session ID is treated as rejected credentials, so both fields are cleared
            // and the error label is shown.
            if (sessionId != "") 
            {
                Response.Cookies["UserSettings"]["SessionID"] = sessionId;
                Response.Cookies["UserSettings"].Expires = DateTime.Now.AddDays(1d);
                // The radio button only picks the portal; the same session ID is stored either
                // way.
                if (rbCustomer.Checked)
                {
                    Response.Redirect("./customers/CustomerPortal.aspx");
                }
                else
                {
                    Response.Redirect("./suppliers/SupplierPortal.aspx");
                }
            }
            else
            {
                username.Text = "";
                password.Text = "";
                logonError.Visible = true;
            }
        }
    }
}
