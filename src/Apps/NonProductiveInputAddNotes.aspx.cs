/*
 * Records a shop-floor time booking against stage 0 of a production order for one person, and can
 * also list work-centre buttons that link to NonProductiveInputMoreDetails1.aspx. When the query
 * string carries button, pid and wc, Page_Load calls changeStatus, which closes the person's open
 * tblSFDCEntries rows, gathers pay, cost, charge and work-centre rates, and inserts a new open
 * entry, then redirects back to NonProductiveInput.aspx. Without wc, writeButtons renders one link
 * per available direct work centre. All database access goes through three private helpers that
 * open a new connection per call and turn exceptions into sentinel return values.
 */
namespace dalsator.co.uk_2018_2.Apps
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class NonProductiveInputAddNotes : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Read once from configuration when the type is first used, and shared by every request
        /// and helper on this page.
        /// </summary>
        private static string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["BriravanEngineeringShopFloor"].ConnectionString;

        /// <summary>
        /// All three parameters must be present for a booking to be made. With any of them missing
        /// the page just renders, which is when writeButtons has something to show.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["button"] != null && Request.QueryString["pid"] != null && Request.QueryString["wc"] != null)
            {
                // pid is parsed with Convert.ToInt32, so a non-numeric value throws a
                // FormatException before any database work starts.
                changeStatus(Request.QueryString["button"].ToString(), Convert.ToInt32(Request.QueryString["pid"]), Request.QueryString["wc"].ToString());
                // This line is only reached when changeStatus found a routing row. The else branch
                // there ends the response first.
                Response.Redirect("NonProductiveInput.aspx?pid=" + Request.QueryString["pid"].ToString());
            }
        }
        /// <summary>
        /// Needs only button and pid, not wc, and writes raw HTML straight into the response stream
        /// at the point where it is called.
        /// </summary>
        protected void writeButtons()
        {
            if (Request.QueryString["button"] != null && Request.QueryString["pid"] != null)
            {
                DataTable dt = new DataTable();
                // The helper's error text is ignored, so a failed query renders no buttons rather
                // than an error.
                fillDataTable(dt, "SELECT tblWorkCentres.WC_Code, tblWorkCentres.Description FROM tblWorkCentres WHERE tblWorkCentres.Currently_Available=1 AND tblWorkCentres.Direct = 1 ORDER BY  tblWorkCentres.WC_Code  ASC");
                foreach (DataRow dr in dt.Rows)
                {
                    Response.Write("<div class='container'>" + Environment.NewLine);
                    // The button value gets a "B" prefix, so button=42 produces button=B42.
                    // changeStatus later strips every "B" again.
                    Response.Write("<a href='NonProductiveInputMoreDetails1.aspx?button=B" + HttpUtility.UrlEncode(Request.QueryString["button"].ToString()) + "&pid=" + HttpUtility.UrlEncode(Request.QueryString["pid"].ToString()) + "&wc=" + HttpUtility.UrlEncode(dr["WC_Code"].ToString()) + "'>" + Environment.NewLine);
                    // The work-centre code and description are HTML-encoded for both the element
                    // id and the visible text.
                    Response.Write("<div id='B" + HttpUtility.HtmlAttributeEncode(dr["WC_Code"].ToString()) + "' class='buttonClass1'><div class='tx'>" + HttpUtility.HtmlEncode(dr["WC_Code"].ToString()) + "<br>" + HttpUtility.HtmlEncode(dr["Description"].ToString()) + "</div></div>" + Environment.NewLine);
                    Response.Write("</a>" + Environment.NewLine);
                    Response.Write("</div>" + Environment.NewLine);
                }
            }
        }
        /// <summary>
        /// proID arrives with one or more "B" prefixes and is used as the production order ID. pid
        /// identifies the person, and wc is stored as the work centre of the new entry.
        /// </summary>
        protected void changeStatus(string proID, int pid, string wc)
        {
            DateTime date = DateTime.Now;
            DataTable dt = new DataTable();
            // Replace removes every "B", so "B42" becomes "42". TOP 1 means the table holds at
            // most one row, so the check below only separates found from not found.
            fillDataTable(dt, "SELECT TOP 1 * FROM tblProductionOrderRoutingRoutings INNER JOIN tblProductionOrderHeaders ON tblProductionOrderHeaders.PRO_ID = tblProductionOrderRoutingRoutings.PRO_ID WHERE tblProductionOrderRoutingRoutings.PRO_ID = @PRO_ID  AND tblProductionOrderRoutingRoutings.Stage = 0", new SqlParameter("@PRO_ID", proID.Replace("B", "")));
            if (dt.Rows.Count == 1)
            {
                DataRow dr = dt.Rows[0];
                // Closing open entries before the insert means only rows that were already running
                // get an end time. The timestamp text follows the server's current culture.
                String SQL = "UPDATE tblSFDCEntries SET End_Time = '" + date.ToString() + "' WHERE End_Time IS NULL AND (Second_MC = 0 or Second_MC IS NULL) AND Entered_By = @Entered_By";
                // Entered_By is matched against the raw pid query-string text, while the insert
                // below writes the parsed integer.
                executeNonQuery(SQL, new SqlParameter("@Entered_By", Request.QueryString["pid"].ToString()));
                // This takes the most recent pay row starting strictly before today, so a rate
                // whose From_Date is today is not used until the next day. If there is no row or
                // the query fails, the result is null and the rate stays 0.
                var payRate = executeScalar("SELECT TOP 1 Amount FROM tblPersonnelPayHistory WHERE Personnel_ID = " + pid.ToString() + " AND From_Date < '" + DateTime.Now.Date.ToShortDateString() + "' ORDER BY From_Date DESC");
                double pHr = 0;
                if (payRate != null)
                {
                    pHr = Convert.ToDouble(payRate);
                }
                // The rate is looked up for the routing's own Work_Center_ID. This is not the wc
                // argument, which is what the insert stores as Work_Centre.
                var workCentreRate = executeScalar("SELECT TOP 1 Hourly_Rate FROM tblWorkCentres WHERE WC_Code = @WC_Code", new SqlParameter("@WC_Code", dr["Work_Center_ID"].ToString()));
                double cHr = 0;
                if (workCentreRate != null)
                {
                    cHr = Convert.ToDouble(workCentreRate);
                }
                var costRate = executeScalar("SELECT TOP 1 Hourly_Cost_Rate FROM tblPersonnel WHERE Personnel_ID = " + pid);
                double pcHr = 0;
                if (costRate != null)
                {
                    pcHr = Convert.ToDouble(costRate);
                }
                var chargeRate = executeScalar("SELECT TOP 1 Hourly_Charge_Out_Rate FROM tblPersonnel WHERE Personnel_ID = " + pid);
                double pChHr = 0;
                if (chargeRate != null)
                {
                    pChHr = Convert.ToDouble(chargeRate);
                }
                // The new row is left open (no End_Time), at Stage 0, with zero quantity and
                // machine number. Created_On and Booking_Date both hold today's short date.
                SQL = "INSERT INTO tblSFDCEntries (PRO_Routing_ID, Entered_By, Created_On, Booking_Date, Start_Time, Work_Centre, Hourly_Pay_Rate ,Hourly_Cost_Rate ,Hourly_Charge_Rate, Work_Centre_Hourly_Rate,PRO_ID, Stage, Stage_Description, Qty_Complete, Machine_No) VALUES (@Routing_ID," + pid + ",'" + date.ToShortDateString() + "','" + date.ToShortDateString() + "','" + date.ToString() + "',@Work_Centre," + pHr.ToString() + "," + pcHr.ToString() + "," + pChHr.ToString() + "," + cHr.ToString() + ", @PRO_ID,0,@Stage_Description,0,0)";
                executeNonQuery(SQL, new SqlParameter("@Routing_ID", dr["Routing_ID"]), new SqlParameter("@Work_Centre", wc), new SqlParameter("@PRO_ID", dr["PRO_ID"]), new SqlParameter("@Stage_Description", dr["Description"].ToString()));
            }
            else
            {
                // Response.End stops the request here, so Page_Load's redirect does not run and
                // the browser only sees the alert.
                Response.Write("<script>alert('Error!');</script>");
                Response.End();
            }
        }
        /// <summary>
        /// Clears dt and fills it from the query. It returns an empty string on success or the
        /// exception message on any failure, in which case dt may be left empty.
        /// </summary>
        private String fillDataTable(DataTable dt, String SQL, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlDataAdapter sda = new SqlDataAdapter(SQL, conn))
                    {
                        sda.SelectCommand.Parameters.AddRange(parameters);
                        dt.Clear();
                        sda.Fill(dt);
                    }
                    return "";
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
        }
        /// <summary>
        /// Returns the affected row count, or -1 if opening the connection or running the command
        /// throws.
        /// </summary>
        private int executeNonQuery(String SQL, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(SQL, conn);
                cmd.Parameters.AddRange(parameters);
                try
                {
                    conn.Open();
                    int retVal = cmd.ExecuteNonQuery();
                    conn.Close();
                    return retVal;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Returns the first column of the first row. It returns null when the query yields no rows
        /// or throws, which is why each caller defaults its rate to 0 on null.
        /// </summary>
        private object executeScalar(String SQL, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(SQL, conn);
                cmd.Parameters.AddRange(parameters);
                try
                {
                    conn.Open();
                    object retObj = cmd.ExecuteScalar();
                    conn.Close();
                    return retObj;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
