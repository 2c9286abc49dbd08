/*
 * Lets a logged-in supplier pick which purchase orders an invoice covers, then passes the chosen
 * ids and their summed totals on to the invoice details page. Page_Load checks the SessionID in
 * the UserSettings cookie with the web service and sends the user to /Account.aspx when it is
 * missing or not valid. Otherwise loadRecords binds the orders listed in the pos query value.
 * GridView1_DataBound writes price and total as two-place text, which btnNext_Click parses back
 * when it adds up the ticked rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class InvoicePurchaseOrderDetails : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //first we check to see if the usersetings cookie is present
                if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)//if active redirect to new PO page
                {
                    uk.co.briravanengineering.api.BasicHttpsBinding_IService1 ws = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();

                    using (ws)
                    {
                        if (ws.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
                        {
                            //now we actually laod the values
                            loadRecords(Request.Cookies["UserSettings"]["SessionID"].ToString());
                        }
                        else
                        {
                            // nottsure - just show expired state on account page, as if they have come from the inital email link no system message will be shown.
                            Response.Redirect("/Account.aspx");
                        }
                    }
                }
                else
                {
                    //not sure - just show expired state on account page, as if they have come from the inital email link no system message will be shown.
                    Response.Redirect("/Account.aspx");
                }
            }
        }

        /// <summary>
        /// pos must be a comma-separated list of integers: "12,15" gives {12, 15}. An empty entry,
        /// as from a trailing comma, or a non-number makes Convert.ToInt32 throw. Without pos the
        /// grid stays unbound.
        /// </summary>
        protected void loadRecords(string sid)
        {
            //we need the purchaseorders that we want from the query string
            if (Request.QueryString["pos"] != null)
            {
                string[] PurchaseOrders = Request.QueryString["pos"].ToString().Split(',');
                int[] PurchaseOrdersID = new int[PurchaseOrders.Length];

                for (int i = 0; i < PurchaseOrders.Length; i++)
                {
                    PurchaseOrdersID[i] = Convert.ToInt32(PurchaseOrders[i]);
                }

                uk.co.briravanengineering.api.BasicHttpsBinding_IService1 ws = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();

                using (ws)
                {
                    DataTable dt = ws.getSupplierInvoicePurchaseOrderDetails(sid, PurchaseOrdersID);

                    if (dt.Rows.Count > 0)
                    {
                        GridView1.DataSource = dt;
                        GridView1.AutoGenerateColumns = false;
                        GridView1.DataBind();

                        // Hidden only after binding; btnNext_Click takes each order id from
                        // DataKeys instead.
                        GridView1.Columns[0].Visible = false;
                    }

                }



            }


        }

        /// <summary>
        /// Collects the ticked rows, taking ids from DataKeys and totals from txtTotal, whose parse
        /// accepts the thousands separators that N2 formatting adds. Ticking ids 5 and 9 with
        /// totals "100.00" and "20.50" redirects with pods=5,9,-122 and v=120.50, the id list's
        /// trailing comma running into the fixed suffix. The minus sign is stripped from the sum,
        /// so -30 is sent as 30.00. With nothing ticked there is no redirect and the page simply
        /// posts back.
        /// </summary>
        protected void btnNext_Click(object sender, EventArgs e)
        {
            //update the pos

            string sid = Request.Cookies["UserSettings"]["SessionID"].ToString();
            string validPOS = "";
            double validvalues = 0;


            foreach(GridViewRow gvr in GridView1.Rows)
            {
                int poid = 0;
                bool tick = false;
                double thiscalc = 0;
                tick = ((CheckBox)gvr.FindControl("cbSelected")).Checked;

                if (tick)
                {
                    // A key that is not an integer adds 0 to the id list, and txtTotal text that
                    // does not parse adds 0 to the sum.
                    int.TryParse(GridView1.DataKeys[gvr.RowIndex].Value.ToString(), out poid);
                    double.TryParse(((TextBox)gvr.FindControl("txtTotal")).Text, out thiscalc);

                    validvalues += thiscalc;
                    validPOS += poid + ",";

                }
            }

            if (validPOS.Length > 0)
            {
                Response.Redirect("/suppliers/InvoicePurchaseOrdersInvoiceDetails.aspx?pods=" + validPOS + "-122" + "&v=" + validvalues.ToString("N2").Replace("-", ""), true);
            }


        }

        protected void btnNotSure_Click(object sender, EventArgs e)
        {
            // Sends only the fixed pods value, with no selected orders and no v value.
            Response.Redirect("/suppliers/InvoicePurchaseOrdersInvoiceDetails.aspx?pods=-420", true);
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
                        
        }

        /// <summary>
        /// Rewrites each row's price and total as N2 text: empty or unparseable text becomes
        /// "0.00", and 1234.5 becomes "1,234.50" where the culture groups thousands with commas.
        /// </summary>
        protected void GridView1_DataBound(object sender, EventArgs e)
        {
            foreach (GridViewRow row in GridView1.Rows)
            {
                double calc = 0;
                double price = 0;

                double.TryParse(((TextBox)row.FindControl("txtPrice")).Text, out price);
                double.TryParse(((TextBox)row.FindControl("txtTotal")).Text, out calc);

                ((TextBox)row.FindControl("txtTotal")).Text = calc.ToString("N2");
                ((TextBox)row.FindControl("txtPrice")).Text = price.ToString("N2");

            }
        }
    }
}
