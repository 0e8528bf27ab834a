public partial class AuxiliaryTables_CostCenterDetails
{
    protected global::System.Web.UI.WebControls.Panel MainPanel;

    protected global::System.Web.UI.WebControls.Image ImageTitle;

    protected global::System.Web.UI.WebControls.Label LabelPageTitle;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBox1;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel5;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxCode;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;

    protected global::DevExpress.Web.ASPxTextBox ASPxTextBox2;

    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;

    protected global::time.track.portal.Users.SelectionTree SelectionTree;

    protected global::DevExpress.Web.ASPxButton ButtonBack;

    protected global::DevExpress.Web.ASPxButton ButtonSave;
}
