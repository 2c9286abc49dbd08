namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class SupplierPortal
    {
        protected global::System.Web.UI.WebControls.Label lblName;
    }
}
