/*
 * Streams a PDF for one business document (a quote, sales order, sales invoice, concession,
 * purchase order or purchase enquiry) as a download, after confirming the visitor's session.
 * Page_Load reads the SessionID from the UserSettings cookie, checks it with the remote service,
 * and picks a generator from the DT query-string code with DID as the record ID. Each generator
 * fetches the PDF bytes from the service, writes them to a GUID-named file under the configured
 * temp folder, transmits that file as an attachment, deletes it and ends the response. Requests
 * with no valid session are redirected to /Account.aspx.
 */
namespace dalsator.co.uk_2018_2.customers
{
    using System;

    public class DocumentDownload : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Joined to the file name with plain concatenation, so the setting must end with a path
        /// separator for the file to land inside the folder.
        /// </summary>
        protected static string filePathRoot = System.Configuration.ConfigurationManager.AppSettings["DocumentTempFolder"];
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cookie must exist and hold a non-empty SessionID before the remote session check
            // is even attempted.
            if (Request.Cookies["UserSettings"] != null && Request.Cookies["UserSettings"]["SessionID"] != null && Request.Cookies["UserSettings"]["SessionID"].ToString().Length > 0)
            {
                uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
                using (s)
                {
                    if (s.checkSessionState(Request.Cookies["UserSettings"]["SessionID"].ToString()))
                    {
                        // If DID or DT is missing, or DT matches no case below, nothing is written
                        // and the page renders as normal.
                        if (Request.QueryString["DID"] != null && Request.QueryString["DT"] != null)
                        {
                            // DID is parsed with Convert.ToInt32 inside each case, so a
                            // non-numeric DID throws once a known DT is matched.
                            switch (Request.QueryString["DT"].ToString())
                            {
                                case "Q":
                                    getQuote(Convert.ToInt32(Request.QueryString["DID"]));
                                    break;
                                case "SO":
                                    getSalesOrder(Convert.ToInt32(Request.QueryString["DID"]));
                                    break;
                                case "SI":
                                    getSalesInvoice(Convert.ToInt32(Request.QueryString["DID"]));
                                    break;
                                case "CC":
                                    getConcession(Convert.ToInt32(Request.QueryString["DID"]));
                                    break;
                                case "PO":
                                    getPurchaseOrder(Convert.ToInt32(Request.QueryString["DID"]));
                                    break;
                                case "PE":
                                    getPurchaseEnquiry(Convert.ToInt32(Request.QueryString["DID"]));
                                    break;
                            }
                        }
                    }
                    else
                    {
                        Response.Redirect("/Account.aspx");
                    }
                }
            }
            else
            {
                Response.Redirect("/Account.aspx");
            }
        }
        /// <summary>
        /// Each generator opens its own service client, separate from the one still open in
        /// Page_Load.
        /// </summary>
        protected void getQuote(int Quote_ID)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                byte[] bytes = s.getQuoteAsPDFByteArray(Quote_ID, Request.Cookies["UserSettings"]["SessionID"].ToString());
                Guid g = Guid.NewGuid();
                // A fresh GUID per request keeps concurrent downloads from overwriting each
                // other's temp file.
                string filePath = filePathRoot + g.ToString() + ".pdf";
                System.IO.File.WriteAllBytes(filePath, bytes);
                // Discards any buffered page output so that only the PDF bytes reach the client.
                Response.Clear();
                // The download name is built from the ID, for example Quote_ID 57 gives
                // "Quote-57.pdf".
                string fileToDownLoad = "Quote-" + Quote_ID.ToString() + ".pdf";
                Response.ContentType = "application/pdf";
                Response.AppendHeader("content-disposition", "attachment; filename=" + fileToDownLoad);
                Response.TransmitFile(filePath);
                // Flushing sends the transmitted file to the client before the temp copy is
                // deleted below.
                Response.Flush();
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                // Response.End ends the request here, so no page markup follows the PDF.
                Response.End();
            }
        }
        protected void getSalesOrder(int SO_ID)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                byte[] bytes = s.getSalesOrderAsPDFByteArray(SO_ID, Request.Cookies["UserSettings"]["SessionID"].ToString());
                Guid g = Guid.NewGuid();
                string filePath = filePathRoot + g.ToString() + ".pdf";
                System.IO.File.WriteAllBytes(filePath, bytes);
                Response.Clear();
                // For example, SO_ID 57 downloads as "SOLRIVIO_SO-57.pdf".
                string fileToDownLoad = "SOLRIVIO_SO-" + SO_ID.ToString() + ".pdf";
                Response.ContentType = "application/pdf";
                Response.AppendHeader("content-disposition", "attachment; filename=" + fileToDownLoad);
                Response.TransmitFile(filePath);
                Response.Flush();
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                Response.End();
            }
        }
        protected void getSalesInvoice(int SI_ID)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                // The session ID is passed along with the invoice ID on this call.
                byte[] bytes = s.getSalesInvoiceAsPDFByteArray(SI_ID, Request.Cookies["UserSettings"]["SessionID"].ToString());
                Guid g = Guid.NewGuid();
                string filePath = filePathRoot + g.ToString() + ".pdf";
                System.IO.File.WriteAllBytes(filePath, bytes);
                Response.Clear();
                string fileToDownLoad = "SI-" + SI_ID.ToString() + ".pdf";
                Response.ContentType = "application/pdf";
                Response.AppendHeader("content-disposition", "attachment; filename=" + fileToDownLoad);
                Response.TransmitFile(filePath);
                Response.Flush();
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                Response.End();
            }
        }
        protected void getConcession(int CC_ID)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                // Unlike the other document types, this service call takes only the ID and no
                // session ID.
                byte[] bytes = s.getCustomerConcessionAsPDFByteArray(CC_ID);
                Guid g = Guid.NewGuid();
                string filePath = filePathRoot + g.ToString() + ".pdf";
                System.IO.File.WriteAllBytes(filePath, bytes);
                Response.Clear();
                string fileToDownLoad = "Concession-" + CC_ID.ToString() + ".pdf";
                Response.ContentType = "application/pdf";
                Response.AppendHeader("content-disposition", "attachment; filename=" + fileToDownLoad);
                Response.TransmitFile(filePath);
                Response.Flush();
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                Response.End();
            }
        }
        protected void getPurchaseOrder(int ID)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                byte[] bytes = s.getPurchaseOrderAsPDFByteArray(ID, Request.Cookies["UserSettings"]["SessionID"].ToString());
                Guid g = Guid.NewGuid();
                string filePath = filePathRoot + g.ToString() + ".pdf";
                System.IO.File.WriteAllBytes(filePath, bytes);
                Response.Clear();
                // For example, ID 12 downloads as "PO-12.pdf".
                string fileToDownLoad = "PO-" + ID.ToString() + ".pdf";
                Response.ContentType = "application/pdf";
                Response.AppendHeader("content-disposition", "attachment; filename=" + fileToDownLoad);
                Response.TransmitFile(filePath);
                Response.Flush();
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                Response.End();
            }
        }
        protected void getPurchaseEnquiry(int ID)
        {
            uk.co.briravanengineering.api.BasicHttpsBinding_IService1 s = new uk.co.briravanengineering.api.BasicHttpsBinding_IService1();
            using (s)
            {
                byte[] bytes = s.getPurchaseEnquiryAsPDFByteArray(ID, Request.Cookies["UserSettings"]["SessionID"].ToString());
                Guid g = Guid.NewGuid();
                string filePath = filePathRoot + g.ToString() + ".pdf";
                System.IO.File.WriteAllBytes(filePath, bytes);
                Response.Clear();
                // Follows the same write, transmit, flush, delete and end sequence as the other
                // generators, with a "PE-" file name.
                string fileToDownLoad = "PE-" + ID.ToString() + ".pdf";
                Response.ContentType = "application/pdf";
                Response.AppendHeader("content-disposition", "attachment; filename=" + fileToDownLoad);
                Response.TransmitFile(filePath);
                Response.Flush();
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                Response.End();
            }
        }
    }
}
