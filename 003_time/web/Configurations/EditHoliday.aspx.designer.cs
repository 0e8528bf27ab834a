public partial class Configurations_EditHoliday
{
    protected global::System.Web.UI.WebControls.Label LabelPageTitle;
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel4;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
}
