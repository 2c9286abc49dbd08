namespace dalsator.co.uk_2018_2
{
    public partial class RunSurvey
    {
        protected global::System.Web.UI.WebControls.Label errorLabel;
        protected global::System.Web.UI.WebControls.RadioButton Q1R1;
        protected global::System.Web.UI.WebControls.RadioButton Q1R2;
        protected global::System.Web.UI.WebControls.RadioButton Q1R3;
        protected global::System.Web.UI.WebControls.RadioButton Q1R4;
        protected global::System.Web.UI.WebControls.RadioButton Q2R1;
        protected global::System.Web.UI.WebControls.RadioButton Q2R2;
        protected global::System.Web.UI.WebControls.RadioButton Q2R3;
        protected global::System.Web.UI.WebControls.RadioButton Q2R4;
        protected global::System.Web.UI.WebControls.RadioButton Q3R1;
        protected global::System.Web.UI.WebControls.RadioButton Q3R2;
        protected global::System.Web.UI.WebControls.RadioButton Q3R3;
        protected global::System.Web.UI.WebControls.RadioButton Q3R4;
        protected global::System.Web.UI.WebControls.Button btnNext;
    }
}
