/*
 * Builds survey text from the Survey_DB questions table. writeSurvay returns fixed intro HTML for
 * survey 1 and a not-selected message for any other number, without touching the database.
 * writeTitle, writeHeader and writeQuestion each open their own connection and read the first
 * matching tblQuestions row. They return, in turn, the title with its completion percentage as
 * HTML, the bare title, or the numbered question text. On any error they return an error string
 * instead of throwing.
 */
using System;
using System.Web;
using System.Data.SqlClient;

/// <summary>
/// Holds no state, so a new instance can be created wherever a lookup is needed, as RunSurvey does.
/// </summary>
public class SurveyControl
{
	public SurveyControl()
	{
	}

    public string writeSurvay(int survey,int page)
    {
        
        if (survey == 1)
        {
            return "<h1>Customer Satisfaction Survey</h1>" + "<br /><br /><p class='bodyText'>Dear Customer/Supplier,</p>"
                    + "<br /><br /><p>Briravan Engineering Ltd (referred to as WEL in this survey) values all its customers and suppliers and is" 
+ @"
                    committed in providing the best possible service and standard of work. We would therefore kindly ask you to take 5 minutes of your time to complete a short questionnaire.
                    </p><br /><br /><p>Please click the next button to continue...</p>";
        }
        else
        {
            return "<h1>No Survey Selected!</h1><br /><br /><p>You may have reached this page by error, or have not selected a survey to complete.</p>";
        }
    }
    public string writeTitle(int page, int survey)
    {
        string connectionLine = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString;
        SqlConnection myConnection = new SqlConnection(connectionLine);
        // No question number is given, so the first row returned for that survey and page supplies
        // both values.
        string myQuery = "SELECT page_title, percent_complete FROM tblQuestions WHERE survey = " + survey.ToString() + " AND page = " + page.ToString();
        SqlCommand myCommand = new SqlCommand(myQuery);
        SqlDataReader myReader = null;
        myCommand.Connection = myConnection;
        try
        {
            myConnection.Open();
            myReader = myCommand.ExecuteReader();
            // If no row matches, Read returns false and the column lookup throws; the catch then
            // returns the error heading.
            myReader.Read();
            string page_title = myReader["page_title"].ToString();
            string percent_complete = myReader["percent_complete"].ToString();
            myReader.Dispose();
            myConnection.Close();
            myCommand.Dispose();
            // For example, title Quality and percent_complete 50 give a centred Quality heading
            // followed by a small (50% complete) line.
            return "<h1 style='text-align:center'>"+page_title+"</h1><br /><h2 style='text-align:center; font-size:10px;'>("+percent_complete+"% complete)</h2>";
        } catch (Exception)
        {
            myConnection.Close();
            myCommand.Dispose();
            // Errors return error HTML instead of throwing, so the calling page still renders.
            return "<h1>Error! Please start again!</h1>";
        }
    }
    public string writeHeader(int page, int survey)
    {
        string connectionLine = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString;
        SqlConnection myConnection = new SqlConnection(connectionLine);
        string myQuery = "SELECT page_title, percent_complete FROM tblQuestions WHERE survey = " + survey.ToString() + " AND page = " + page.ToString();
        SqlCommand myCommand = new SqlCommand(myQuery);
        SqlDataReader myReader = null;
        myCommand.Connection = myConnection;
        try
        {
            myConnection.Open();
            myReader = myCommand.ExecuteReader();
            myReader.Read();
            string page_title = myReader["page_title"].ToString();

            myReader.Dispose();
            myConnection.Close();
            myCommand.Dispose();
            // Returns the bare title, which RunSurvey stores with each inserted answer. On error,
            // this error text is returned and would be stored the same way.
            return page_title;
        }
        catch (Exception)
        {
            myConnection.Close();
            myCommand.Dispose();
            return "Error! Please start again!";
        }
    }
    public string writeQuestion(int question, int page, int survey)
    {
        string connectionLine = System.Configuration.ConfigurationManager.ConnectionStrings["Survey_DB"].ConnectionString;
        SqlConnection myConnection = new SqlConnection(connectionLine);
        string myQuery = "SELECT * FROM tblQuestions WHERE survey = " + survey.ToString() + " AND page = " + page.ToString() + " AND question_no = " + question.ToString();
        SqlCommand myCommand = new SqlCommand(myQuery);
        SqlDataReader myReader = null;
        myCommand.Connection = myConnection;
        try
        {
            myConnection.Open();
            myReader = myCommand.ExecuteReader();
            myReader.Read();
            string question_text = myReader["question_text"].ToString();
            myReader.Dispose();
            myConnection.Close();
            myCommand.Dispose();
            // For example, question 2 with the text On time delivery? returns 2. On time delivery?
            return (question.ToString() + ". " + question_text);
        }
        catch (Exception)
        {
            myConnection.Close();
            myCommand.Dispose();
            return "Error! Please start again!";
        }
    }
}
