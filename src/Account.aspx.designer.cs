namespace dalsator.co.uk_2018_2
{
    public partial class Account
    {
        protected global::System.Web.UI.WebControls.Label logonError;
        protected global::System.Web.UI.WebControls.RadioButton rbCustomer;
        protected global::System.Web.UI.WebControls.RadioButton rbSupplier;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox username;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox password;
        protected global::System.Web.UI.WebControls.Button btnLogin;
    }
}
