namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class InvoicePurchaseOrderDetails
    {
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btnNotSure;
        protected global::System.Web.UI.WebControls.Button btnNext;
    }
}
