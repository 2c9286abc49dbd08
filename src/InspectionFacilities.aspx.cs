/*
 * Code-behind for a static content page; its load handler runs no code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace dalsator.co.uk_2018_2
{
    public partial class InspectionFacilities : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
