/*
 * Saves one survey page of three rated questions and moves on. Survey, page, company ID and
 * company name come from the query string. Each question's four radio buttons map to scores 1 to
 * 4, and any unanswered question stops the save and shows the error label. Each answer updates the
 * row for that survey, page, question, company and today's date, or is inserted with the page
 * title if no such row exists. The on_last_page flag of the page's question 1 then picks the next
 * RunSurvey page or EndSurvey.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace dalsator.co.uk_2018_2
{
    public partial class RunSurvey : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            int survey = System.Convert.ToInt16(Request.QueryString["Survey"].ToString());
            int page = System.Convert.ToInt16(Request.QueryString["Page"].ToString());
            string companyID = Request.QueryString["companyID"].ToString();
            string companyName = Request.QueryString["companyName"].ToString();
            // answers[i] holds the score for question i+1, with 0 meaning no button was checked.
            int[] answers = new int[3];
            answers[0] = 0;
            answers[1] = 0;
            answers[2] = 0;

            // The tests run in order, so if more than one button of a question were checked, the
            // highest score would be kept.
            if (Q1R1.Checked){
                answers[0] = 1;
            }
            if (Q1R2.Checked)
            {
                answers[0] = 2;
            }
            if (Q1R3.Checked)
            {
                answers[0] = 3;
            }
            if (Q1R4.Checked)
            {
                answers[0] = 4;
            }

            if (Q2R1.Checked)
            {
                answers[1] = 1;
            }
            if (Q2R2.Checked)
            {
                answers[1] = 2;
            }
            if (Q2R3.Checked)
            {
                answers[1] = 3;
            }
            if (Q2R4.Checked)
            {
                answers[1] = 4;
            }

            if (Q3R1.Checked)
            {
                answers[2] = 1;
            }
            if (Q3R2.Checked)
            {
                answers[2] = 2;
            }
            if (Q3R3.Checked)
            {
                answers[2] = 3;
            }
            if (Q3R4.Checked)
            {
                answers[2] = 4;
            }

            // All three questions must be answered. The button stays enabled so the visitor can
            // complete the page and resubmit.
            if ((answers[0] == 0) || (answers[1] == 0) || (answers[2] == 0) )
            {                
                errorLabel.Visible = true;                
            }
            else
            {
                SurveyControl sControl = new SurveyControl();                
                // The page title is looked up once and stored with each inserted answer. If the
                // lookup fails, the error text is stored instead.
                string pageHeader = sControl.writeHeader(page, survey);
                int counter = 0;
                //WRITE SURVEY TO DB
                foreach (int answer in answers)
                {
                    // Each answer gets its own connection and command, so parameters added for one
                    // answer never carry over to the next.
                    string connectionLine = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString;
                    SqlConnection myConnection = new SqlConnection(connectionLine);
                    SqlCommand myCommand = new SqlCommand();
                    SqlDataReader myReader = null;
                    myCommand.Connection = myConnection;
                    myConnection.Open();
                    try
                    {
                        // question_no is counter + 1, so answers[0], [1] and [2] are saved as
                        // questions 1, 2 and 3.
                        myCommand.CommandText = "SELECT * FROM tblAnswers WHERE survey=" + survey.ToString() +
                               " AND page = " + page.ToString() +
                               " AND question_no = " + (counter + 1).ToString() + " AND company_id= @companyID" +
                               " AND [date]=@date";
                        myCommand.Parameters.AddWithValue("@companyID", companyID);
                        // Matching on today's short date means a resubmission on the same day
                        // overwrites the earlier answer instead of adding a row.
                        myCommand.Parameters.AddWithValue("@date", DateTime.Now.ToShortDateString());
                        myReader = myCommand.ExecuteReader();
                        if (myReader.Read())
                        {
                            // The reader must be closed before the same connection can run the
                            // update.
                            myReader.Close();
                            myCommand.CommandText = "UPDATE tblAnswers SET answer=" + answer.ToString()
                                + " WHERE survey = " + survey.ToString() +
                                   " AND page = " + page.ToString() +
                                   " AND question_no = " + (counter + 1).ToString() + " AND company_id= @companyID" +
                                   " AND [date]=@date";
                            myCommand.ExecuteNonQuery();
                        }
                        else
                        {
                            myReader.Close();
                            myCommand.CommandText = "INSERT INTO tblAnswers (survey,page,company_id,question_no,answer,[date],company_name,page_title) VALUES (" + survey.ToString()
                                + "," + page.ToString() + ",@companyID," + (counter + 1).ToString() + "," + answer.ToString()
                                + ",@date,@companyName,@pageHeader)";
                            // Company name and page title are added only for the insert, the one
                            // statement that uses them.
                            myCommand.Parameters.AddWithValue("@companyName", companyName);
                            myCommand.Parameters.AddWithValue("@pageHeader", pageHeader);
                            myCommand.ExecuteNonQuery();
                        }
                        myConnection.Close();
                        myCommand.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // Any database error appears on the button and ends the click with no
                        // redirect. Answers already saved for earlier questions remain in the
                        // table.
                        btnNext.Text = ex.Message;
                        myConnection.Close();
                        myCommand.Dispose();
                        return;
                    }
                    counter++;
                }
                // page ends...redirect
                
                //check to see whether this is the last page..
                int lastPage = 0;
                string connectionLine2 = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString;
                SqlConnection myConnection2 = new SqlConnection(connectionLine2);
                SqlCommand myCommand2 = new SqlCommand();
                SqlDataReader myReader2 = null;
                myCommand2.Connection = myConnection2;
                myConnection2.Open();
                try
                {
                    myCommand2.CommandText = "SELECT * FROM tblQuestions WHERE survey=" + survey.ToString() + " AND page = " + page.ToString();
                    myCommand2.CommandText += " AND question_no = 1";
                    myReader2 = myCommand2.ExecuteReader();
                    // lastPage is 0 to continue, 1 for the last page, and -1 when no row matches
                    // or the read fails, because reading a column after a false Read throws.
                    myReader2.Read();
                    // The flag is compared as the string True, so any other value, including
                    // False, continues to the next page.
                    if (myReader2["on_last_page"].ToString() == "True")
                    {
                        lastPage = 1;
                    }
                }                
                catch
                {
                    lastPage = -1;
                }
                if (myReader2 != null)
                {
                    myReader2.Close();
                }
                myCommand2.Dispose();
                myConnection2.Close();
                if (lastPage == 0)
                {
                    page++;
                    // For example, page 2 of survey 1 redirects to Page=3, with the same company
                    // values URL-encoded again.
                    Response.Redirect("/RunSurvey.aspx?Survey=" + survey.ToString() + "&Page=" + page.ToString() + "&companyID=" + HttpUtility.UrlEncode(companyID) + "&companyName=" + HttpUtility.UrlEncode(companyName), true);
                }
                else if  (lastPage == 1)
                {
                    Response.Redirect("/EndSurvey.aspx?Survey=" + survey.ToString()  + "&companyID=" + HttpUtility.UrlEncode(companyID) + "&companyName=" + HttpUtility.UrlEncode(companyName), true);
                }
                else
                {
                    btnNext.Text = "There has been an error! Please start again!";
                    btnNext.Enabled = false;
                }
            }
        }
    }
}
