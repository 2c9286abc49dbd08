namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class InvoicePurchaseOrders
    {
        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Button btnNext;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl nextPage;
    }
}
