namespace dalsator.co.uk_2018_2
{
    public partial class StartSurvey
    {
        protected global::System.Web.UI.WebControls.Button btnNext;
    }
}
