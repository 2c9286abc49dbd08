namespace dalsator.co.uk_2018_2.customers
{
    public partial class ProductionOrders
    {
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
