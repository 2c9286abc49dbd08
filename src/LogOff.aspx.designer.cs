namespace dalsator.co.uk_2018_2
{
    public partial class LogOff
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
