/*
 * Code-behind for a static content page; its load handler is empty, so only the markup renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Net.Security;
using System.Net.Mail;
using System.Data.OleDb;
using System.Web.Mail;

namespace dalsator.co.uk_2018_2
{
    public partial class CompanyHistory : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
