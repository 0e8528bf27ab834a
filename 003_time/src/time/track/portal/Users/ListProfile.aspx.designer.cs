namespace time.track.portal.Users
{
    public partial class ListProfile
    {
        protected global::System.Web.UI.WebControls.Panel MainPanel;
        protected global::System.Web.UI.WebControls.Image ImageTitle;
        protected global::System.Web.UI.WebControls.Label LabelPageTitle;
        protected global::DevExpress.Web.ASPxButton ButtonNew;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::DevExpress.Web.ASPxGridViewExporter ASPxGridViewExporter1;
        protected global::DevExpress.Web.ASPxGridView GridViewEditService;
        protected global::System.Web.UI.WebControls.ImageButton ImageButtonXLS;
        protected Export btnExport;
    }
}
