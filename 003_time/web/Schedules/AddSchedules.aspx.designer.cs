public partial class Schedules_AddSchedules
{
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxBreakType;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditBreakStart;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditBreakEnd;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditBreakDuration;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditBreakTolerance;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxCountToRemoveLunchHour;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxProccessTimeAndMovs;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
}
