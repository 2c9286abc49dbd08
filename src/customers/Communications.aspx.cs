/*
 * Customer page code-behind with an empty load handler, so only the markup renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace dalsator.co.uk_2018_2.customers
{
    public partial class Communications : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
