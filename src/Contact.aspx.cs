/*
 * Handles the contact form. The posted reCAPTCHA token is checked first, and only a passing check
 * lets the name, email, telephone and message be HTML-encoded into an HTML email sent over SMTP.
 * The SMTP host and password come from appSettings, and the port is fixed at 25. ReCaptcha2 both
 * calls the verify service and is the shape its JSON reply is deserialised into, so its Success
 * property carries the verdict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Net;
using System.Data.OleDb;


namespace dalsator.co.uk_2018_2
{
    public partial class Contact : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnSend_Click(object sender, EventArgs e)
        {
            // The reCAPTCHA widget posts its token under this form field. If the field is absent
            // the value is null, which Validate rejects.
            string response = Request.Form["g-Recaptcha-Response"];
            bool valid = ReCaptcha2.Validate(response);

            if (!valid)
            {
                btnSend.Text = "Sorry, reCAPTCHA failed! Please try again!";                                
            }
            else
            {
                //COMPOSE THE EMAIL MESSAGE AND SEND
                MailMessage myMail = new MailMessage();
                myMail.To.Add("enquiries@briravanengineering.example");
                MailAddress from = new MailAddress("webmail@briravanengineering.example");
                myMail.From = from;
                myMail.Subject = "Website Message: " + name.Text;
                myMail.IsBodyHtml = true;
                string body = "Message from: " + HttpUtility.HtmlEncode(name.Text) + "<br /> Reply Email: " + HttpUtility.HtmlEncode(emailad.Text) + "<br />Telephone: " + HttpUtility.HtmlEncode(tel.Text) + "<br /><br />" + HttpUtility.HtmlEncode(message.Text);
                myMail.Body = body;
                SmtpClient mySmtpClient = new SmtpClient();
                mySmtpClient.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];

                mySmtpClient.Port = 25;

                System.Net.NetworkCredential networkCredential = new System.Net.NetworkCredential("webmail@briravanengineering.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword:webmail@briravanengineering.example"]);

                mySmtpClient.UseDefaultCredentials = false;

                mySmtpClient.Credentials = networkCredential;

                try
                {
                    mySmtpClient.Send(myMail);
                    // After a send the button is disabled and the captcha hidden, so the same
                    // message is not resubmitted from the rendered page.
                    btnSend.Text = "Message sent.";
                    btnSend.Enabled = false;
                    recap2.Visible = false;
                }
                catch (Exception ex)
                {
                    btnSend.Text = "Could not send your message! ";
                    // The exception message is JavaScript-encoded before it is written into the
                    // alert script.
                    Response.Write("<script>window.alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
                }
            }
        }

        public class ReCaptcha2
        {
            public static string secretKey = "YOUR_RECAPTCHA_SECRET_KEY";
            public bool Success { get; set; }
            public List<string> ErrorCodes { get; set; }

            public static bool Validate(string encodedResponse)
            {
                // An empty or null token fails at once, without calling the verify service.
                if (string.IsNullOrEmpty(encodedResponse)) return false;

                var client = new System.Net.WebClient();
                if (string.IsNullOrEmpty(secretKey)) return false;
                var googleReply = client.DownloadString(
                    string.Format(
                    System.Configuration.ConfigurationManager.AppSettings["ReCaptchaVerifyUrl"] + "?secret={0}&response={1}",
                    secretKey, encodedResponse));

                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

                // JavaScriptSerializer matches JSON keys to properties by name, so the reply's
                // success value fills Success.
                var reCaptcha = serializer.Deserialize<ReCaptcha2>(googleReply);

                return reCaptcha.Success;
            }
        }
    }
}
