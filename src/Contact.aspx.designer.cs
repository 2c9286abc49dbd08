namespace dalsator.co.uk_2018_2
{
    public partial class Contact
    {
        protected global::System.Web.UI.WebControls.TextBox name;
        protected global::System.Web.UI.WebControls.TextBox emailad;
        protected global::System.Web.UI.WebControls.TextBox tel;
        protected global::System.Web.UI.WebControls.TextBox message;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl recap2;
        protected global::System.Web.UI.WebControls.Button btnSend;
    }
}
