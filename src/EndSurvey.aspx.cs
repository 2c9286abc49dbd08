/*
 * Finishes a survey. The final comment is stored against the company and survey taken from the
 * query string, and then an HTML summary email is built and sent. The summary joins today's
 * answers for that company and survey with their question text. It turns each 0 to 4 score into a
 * word and ends with the stored comment. btnNext_Click must insert the comment before calling
 * sendEmail, because the email reads the comment back from tblComments.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Net.Mail;

namespace dalsator.co.uk_2018_2
{
    public partial class EndSurvey : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            // Survey is parsed to a 16-bit integer, so a missing or non-numeric value throws
            // before anything is stored.
            int survey = System.Convert.ToInt16(Request.QueryString["Survey"].ToString());
            string companyID = Request.QueryString["companyID"].ToString();

            //WRITE SURVEY TO DB
            string connectionLine = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString;
            SqlConnection myConnection = new SqlConnection(connectionLine);
            string myQuery;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            try
            {
                // Double and single quotes in the comment become spaces; for example, it's "fine"
                // becomes it s  fine .
                string str = txtComment.Text.Replace('"', ' ');
                str = str.Replace("'", " ");
                myQuery = "INSERT INTO tblComments (company_id,comment,survey) VALUES (@companyID,@comment," + survey.ToString() + ")";
                myCommand.CommandText = myQuery;
                myCommand.Parameters.AddWithValue("@companyID", companyID);
                myCommand.Parameters.AddWithValue("@comment", str);
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                myConnection.Close();
                myConnection.Dispose();
                // The email goes out only after the insert succeeds, since sendEmail reads this
                // comment back. An exception thrown by sendEmail is caught below and shown on the
                // button.
                sendEmail();
                btnNext.Text = "Answers Posted";
                btnNext.Enabled = false;
            }
            catch (Exception ex)
            {
                myCommand.Dispose();
                myConnection.Close();
                myConnection.Dispose();
                // The error message appears on the button, which stays enabled so the visitor can
                // try again.
                btnNext.Text = "Error! Answers Not Posted. " + ex.Message;
            }
        }
        /// <summary>
        /// Builds and sends the summary email. The query string must still carry Survey, companyID
        /// and companyName.
        /// </summary>
        public void sendEmail()
        {
            int survey = System.Convert.ToInt16(Request.QueryString["Survey"].ToString());
            string companyID = Request.QueryString["companyID"].ToString();
            string companyName = Request.QueryString["companyName"].ToString();
            string htmlBody;
            htmlBody = "<p>The following customer/supplier has answered survey " + survey + ". You will have to lookup the customer/supplier name in DATAHUB using the company ID to check validity.</p>";
            htmlBody = htmlBody + "<p>Company ID: " + HttpUtility.HtmlEncode(companyID) + "<br />Company Name: " + HttpUtility.HtmlEncode(companyName) + "<br />Date: " + DateTime.Now.ToShortDateString() + "<br /><br />The answers given are shown in the table below...</p>";
            htmlBody += "<table width='600px' border='1' cellpadding='10px'>";
            htmlBody += "<tr>";
            htmlBody += "<td width='450px'><b>Question</b></td>";
            htmlBody += "<td><b>Answer</b></td>";

            // MultipleActiveResultSets lets the question lookup run on the same connection while
            // the answers reader is still open.
            string connectionLine = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString + ";MultipleActiveResultSets=True";
            SqlConnection myConnection = new SqlConnection(connectionLine);
            SqlCommand myCommand = new SqlCommand();
            SqlCommand myQuestionCommand = new SqlCommand();
            SqlDataReader myQuestionReader = null;
            SqlDataReader myReader = null;
            myCommand.Connection = myConnection;
            myQuestionCommand.Connection = myConnection;
            myCommand.CommandText = "SELECT * FROM tblAnswers " +
                    " WHERE tblAnswers.company_id = @companyID AND tblAnswers.survey = @survey" +
                    " AND tblAnswers.[date] = @date";
            myCommand.Parameters.AddWithValue("@companyID", companyID);
            myCommand.Parameters.AddWithValue("@survey", survey);
            // Only answers whose date matches today's short date string are included, so answers
            // saved on an earlier day are left out.
            myCommand.Parameters.AddWithValue("@date", DateTime.Now.ToShortDateString());
            double total = 0;
            double maxTotal = 0;            
            myConnection.Open();
            try
            {
                myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    // The question_no and page of each answer row select its question text, and
                    // only the first match is used.
                    myQuestionCommand.CommandText = "SELECT TOP 1 question_text FROM tblQuestions " +
                        " WHERE question_no =" + myReader["question_no"].ToString() + " AND page = " + myReader["page"].ToString(); 
                    
                    try
                    {
                        myQuestionReader =  myQuestionCommand.ExecuteReader();
                        myQuestionReader.Read();
                        htmlBody = htmlBody + "<tr><td>" + myQuestionReader["question_text"].ToString() + "</td>";
                        string myString = "0";
                        // total counts answered questions and maxTotal sums their scores. For
                        // example, answers 4, 2 and 0 give total 2 and maxTotal 6, with the 0
                        // shown as Not Answered. Any value outside 0 to 4 shows as 0.
                        switch (myReader["answer"].ToString())
                        {
                            case "4":
                                myString = "Excellent";
                                total++;
                                maxTotal +=4;
                                break;
                            case "3":
                                myString = "Good";
                                total++;
                                maxTotal +=3;
                                break;
                            case "2":
                                myString = "Satisfactory";
                                total++;
                                maxTotal +=2;
                                break;
                            case "1":
                                myString = "Poor";
                                total++;
                                maxTotal ++;
                                break;
                            case "0":
                                myString = "Not Answered";
                                break;

                        }
                        htmlBody = htmlBody + "<td>" + myString + "</td></tr>";
                        myQuestionReader.Close();
                    }
                    catch (Exception ex)
                    {
                        // A failed question lookup still adds a row, with the error in place of
                        // the question text and the raw answer value beside it.
                        htmlBody = htmlBody + "<tr><td>Error: " + ex.Message + "</td>";
                        htmlBody = htmlBody + "<td>" + myReader["answer"].ToString() + "</td></tr>";
                        if (myQuestionReader != null)
                        {
                            myQuestionReader.Close();
                        }
                    }
                    

                }
                myReader.Close();

            }
            catch (Exception ex)
            {
                // If the answers query itself fails, one error row is added and the email is still
                // built.
                htmlBody = htmlBody + "<tr><td>Error: " + ex.Message + "</td>";
                htmlBody += "<td></td></tr>";  
                if (myReader != null)
                {
                    myReader.Close();
                }
            }

            htmlBody += "</table><br /><br />";
            htmlBody += "<p>They left the following comment: <br />";
            
            // The command keeps its @companyID and @survey parameters from the answers query, so
            // only the text needs to change.
            myCommand.CommandText = "SELECT * FROM tblComments " +
                " WHERE survey= @survey" +
                " AND company_id=@companyID";

            myReader = myCommand.ExecuteReader();
            // Only the first comment row returned is read, so if several comments exist for this
            // company and survey, just that one appears in the email.
            myReader.Read();
            htmlBody += HttpUtility.HtmlEncode(myReader["comment"].ToString());
            htmlBody += "</p>";
            myReader.Close();
            myCommand.Dispose();
            myQuestionCommand.Dispose();
            myConnection.Close();

            MailMessage mailMessage = new MailMessage();
            mailMessage.IsBodyHtml = true;
            mailMessage.From = new MailAddress("admin@briravanengineering.example");
            mailMessage.Subject = "BRIRAVAN ENGINEERING SURVEY COMPLETED! From " + companyID;
            
            mailMessage.Body = htmlBody;
            
            mailMessage.To.Add("quality@briravanengineering.example");
            mailMessage.To.Add("admin@bri-tec.example");

            SmtpClient smtpClient = new SmtpClient();

            smtpClient.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];

            // The SMTP host and the password for the sending account come from appSettings, and
            // the port is fixed at 25.
            smtpClient.Port = 25;

            System.Net.NetworkCredential networkCredential = new System.Net.NetworkCredential("webmail@briravanengineering.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword:webmail@briravanengineering.example"]);

            smtpClient.UseDefaultCredentials = false;

            smtpClient.Credentials = networkCredential;
            // Send failures are swallowed, so the visitor still sees Answers Posted even when no
            // email went out.
            try
            {
                smtpClient.Send(mailMessage);
            }
            catch { }
        }
    }
}
