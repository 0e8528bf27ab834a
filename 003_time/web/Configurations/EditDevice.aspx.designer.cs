public partial class Configurations_EditDevice
{
    protected global::System.Web.UI.WebControls.Label LabelPageTitle;
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
}
