/*
 * Lets a visitor change their password through the remote service. On load, a SessionID cookie
 * that the service no longer accepts sends the visitor to the login page. A visitor with no cookie
 * at all can still use the form. A successful change redirects to the log-off page, which marks
 * the session cookie expired, so the user must log in again with the new password.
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
    public partial class ChangePassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)//Page has been called when logged in
            {
                using (uk.co.briravanengineering.api.BasicHttpsBinding_IService1 myService = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1())
                {
                    if (myService.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
                    {
                        //do nothing on page..
                    }
                    else
                    {
                        Response.Redirect("/Account.aspx");
                    }
                }
            }
            else//Not logged in!
            {
                //do nothing on page..
            }
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 webService = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            // The service reports the outcome as a bool. False clears all three text boxes and
            // shows the wrong-credentials text in the error label.
            bool passwordChanged = webService.changePassword(username.Text, password.Text, newPassword.Text);
            if (passwordChanged)
            {
                Response.Redirect("/LogOff.aspx");
            }
            else
            {
                username.Text = "";
                password.Text = "";
                newPassword.Text = "";
                logonError.Text = "User not found or wrong credentials given!";
                logonError.Visible = true;
            }
        }
    }
}
