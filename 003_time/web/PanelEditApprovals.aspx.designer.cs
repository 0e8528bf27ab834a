public partial class PanelEditApprovals
{
    protected global::System.Web.UI.WebControls.HiddenField SendA;
    protected global::System.Web.UI.WebControls.HiddenField SendB;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxAdminApproval;
    protected global::DevExpress.Web.ASPxPageControl ASPxPageControl1;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::DevExpress.Web.ASPxGridView ASPxGridViewAbsences;
    protected global::DevExpress.Web.ASPxGridView ASPxGridViewVacations;
    protected global::DevExpress.Web.ASPxGridView ASPxGridViewExtraHours;
    protected global::DevExpress.Web.ASPxGridView ASPxGridViewPackageHours;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
}
