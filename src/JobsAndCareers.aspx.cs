/*
 * Writes the live job posts to the page. getJobPosts loads every row of the job posts table marked
 * Live, most recently updated first. It writes each row straight into the response as a bordered
 * block headed by its subject. fillDataTable fills the caller's table over a new connection and
 * returns the error message on failure or an empty string on success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Net.Security;
using System.Net.Mail;
using System.Data.OleDb;
using System.Web.Mail;

namespace dalsator.co.uk_2018_2
{
    public partial class JobsAndCareers : System.Web.UI.Page
    {
        private static string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["BriravanEngineering"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void getJobPosts()
        {
            DataTable dt = new DataTable();

            fillDataTable(dt, "SELECT * FROM tblWebsiteJobsPosts WHERE Live = 1 ORDEr BY Last_Updated DESC");
            // The heading, which reads Our Latest News, is written only when at least one post
            // exists.
            if (dt.Rows.Count > 0)
            {
                Response.Write("<h1 style='margin: 0 auto 0 auto'>Our Latest News...</h1> " + System.Environment.NewLine);
            }
            foreach (DataRow dr in dt.Rows)
            {
                string myString = "";
                myString += "<div style='clear: both; padding: 10px 30px 10px 30px; border:1px solid grey; width: 100%; margin: 10px 0px 10px 0px;'>" + System.Environment.NewLine;
                myString += "<h2 style = 'clear:both'>" + dr["Subject"].ToString() + "</h2> " + System.Environment.NewLine;
                // Body tags are stripped and spans are turned into divs, so the stored HTML nests
                // as block content inside each box.
                myString += dr["Body"].ToString().Replace("<body>", "").Replace("</body>", "").Replace("<span", "<div").Replace("</span>", "</div>");
                myString += "</div>" + System.Environment.NewLine;
                Response.Write(myString + System.Environment.NewLine);
            }

        }

        private string fillDataTable(DataTable dt, string SQL)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                try
                {
                    cn.Open();
                    using (SqlDataAdapter da = new SqlDataAdapter(SQL, cn))
                    {
                        dt.Clear();
                        da.Fill(dt);
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return "";
        }

    }

}
