namespace dalsator.co.uk_2018_2
{
    public partial class EndSurvey
    {
        protected global::System.Web.UI.WebControls.TextBox txtComment;
        protected global::System.Web.UI.WebControls.Button btnNext;
    }
}
