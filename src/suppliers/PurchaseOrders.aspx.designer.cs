namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class PurchaseOrders
    {
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
