namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class PurchaseEnquiryReturnDetails
    {
        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Label lblError;

        protected global::System.Web.UI.WebControls.Button submit;

        protected global::System.Web.UI.WebControls.Button Button3;
    }
}
