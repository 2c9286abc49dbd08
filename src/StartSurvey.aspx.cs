/*
 * Starts a survey: clicking Next forwards the URL-encoded Survey, companyID and companyName values
 * to page 1 of RunSurvey, along with today's date with its slashes turned into dashes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace dalsator.co.uk_2018_2
{
    public partial class StartSurvey : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            // If any of the three values is missing, the click does nothing and the visitor stays
            // on this page.
            if (Request.QueryString["companyID"] == null || Request.QueryString["Survey"] == null || Request.QueryString["companyName"] == null)
            {
                return;
            }
            string companyID = Request.QueryString["companyID"].ToString();
            Response.Redirect("/RunSurvey.aspx?Survey=" + HttpUtility.UrlEncode(Request.QueryString["Survey"].ToString()) + "&Page=1&companyID="
                + HttpUtility.UrlEncode(companyID) + "&companyName=" + HttpUtility.UrlEncode(Request.QueryString["companyName"].ToString())
                + "&Date=" + DateTime.Now.ToShortDateString().Replace("/","-"), true);
        }
    }
}
