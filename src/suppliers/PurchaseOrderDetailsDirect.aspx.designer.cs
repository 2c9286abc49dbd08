namespace dalsator.co.uk_2018_2.suppliers
{
    public partial class PurchaseOrderDetailsDirect
    {
        protected global::System.Web.UI.WebControls.Label lblDeliverTo;
        protected global::System.Web.UI.WebControls.Label lblInvoiceTo;
        protected global::System.Web.UI.WebControls.Label lblDate;
        protected global::System.Web.UI.WebControls.Label lblTransportOut;
        protected global::System.Web.UI.WebControls.Label lblTransportIn;
        protected global::System.Web.UI.WebControls.Label lblContact;
        protected global::System.Web.UI.WebControls.Label lblCurrency;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lblNotes;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.Label lblAckTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl okDiv;
        protected global::System.Web.UI.WebControls.Button submit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl noDiv;
        protected global::System.Web.UI.WebControls.Button cancel;
    }
}
