namespace dalsator.co.uk_2018_2.customers
{
    public partial class CustomerPortal
    {
        protected global::System.Web.UI.WebControls.Label lblName;
    }
}
