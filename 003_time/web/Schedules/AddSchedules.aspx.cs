/*
 * On the first load it fills the break-type combo, builds a table of the breaks of the schedule in
 * ?idSchedules= and keeps it in sessionDataTableBreaks. Every load, postbacks included, binds the
 * grid to that session table. ValidateFields2 checks the controls and sets HasError; breakIsValid
 * tests a break against the session table. Both rely on a first load having run in the same
 * session.
 */
using System;
using System.Data;
using DevExpress.Web;
using time.track.logic;
using static time.track_portal.Schedules;

/// <summary>
/// The parts of the breaks editor that the first commit lacks: the breaks of the schedule (?idSchedules=) in the session table,
/// shown in times of day (HH:mm), and the checks that the change handler calls.
/// </summary>
public partial class Schedules_AddSchedules
{
    /// <summary>
    /// Set by ValidateFields2: true when no break type is chosen or the end is not after the start.
    /// </summary>
    protected bool HasError;

    /// <summary>
    /// Shorthands that read TimeTrackLogic.Logic from the session on each use.
    /// </summary>
    DataLayer.DataLayer DbMethods => TimeTrackLogic.Logic.DbMethods;
    Core Core => TimeTrackLogic.Logic.Core;
    time.track.logic.Dtos.EmployeeDetailsDto EmployeeDetails => TimeTrackLogic.Logic.EmployeeDetails;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            breakTypes = DbMethods.getAllBreakTypes();
            foreach (DataRow type in breakTypes.Rows)
            {
                ASPxComboBoxBreakType.Items.Add(new ListEditItem { Text = type["name"].ToString(), Value = type["idBreakType"].ToString() });
            }
            ASPxComboBoxBreakType.SelectedIndex = 0;
            DataTable breaks = new DataTable();
            foreach (string column in new[] { "id", "breakTypeString", "exitHour", "entryHour", "duration", "breakType", "tolerance" })
            {
                breaks.Columns.Add(column);
            }
            // The two flags are typed bool so the grid gets real booleans; the seven columns above
            // hold strings.
            breaks.Columns.Add("countToRemoveLunchHour", typeof(bool));
            breaks.Columns.Add("proccessTimeAndMovs", typeof(bool));
            foreach (DataRow row in DbMethods.getSchedulesBreaks(Request.QueryString["idSchedules"] ?? "").Rows)
            {
                // Looks the name up in the already-loaded types; an unknown type id leaves the
                // name empty.
                DataRow[] type = breakTypes.Select(string.Format("idBreakType = '{0}'", row["breakType"]));
                // Times become HH:mm text, empty when not a DateTime (for example DBNull);
                // tolerance starts empty; a flag that is not a bool becomes false.
                breaks.Rows.Add(row["idBreaks"].ToString(), type.Length > 0 ? type[0]["name"] : "", Time(row["exitHour"]), Time(row["entryHour"]), Time(row["duration"]), row["breakType"].ToString(), "",
                    row["countToRemoveLunchHour"] is bool count && count, row["proccessTimeAndMovs"] is bool process && process);
            }
            sessionDataTableBreaks = breaks;
        }
        // Runs on postbacks too, so the grid shows the session copy rather than re-reading the
        // database.
        ASPxGridView1.DataSource = sessionDataTableBreaks;
        ASPxGridView1.DataBind();
    }

    static string Time(object value)
    {
        return value is DateTime time ? time.ToString("HH:mm") : "";
    }

    void ValidateFields2()
    {
        // Example: start 12:00 and end 12:00 give HasError true, since the end must be strictly
        // later.
        HasError = ASPxComboBoxBreakType.SelectedItem == null || ASPxTimeEditBreakEnd.DateTime <= ASPxTimeEditBreakStart.DateTime;
        if (HasError)
        {
            ShowAlertBox(string.Join(" / ", time.track.logic.Resources.Localization.Resx.Type, Shared.Rm_GetString("StartTime", "EN"), Shared.Rm_GetString("EndTime", "EN")), "Warning");
        }
    }

    // False when the break overlaps another break of the schedule.
    bool breakIsValid(Break newBreak)
    {
        foreach (DataRow row in sessionDataTableBreaks.Rows)
        {
            // Strict comparisons, so intervals overlap only when each starts before the other
            // ends. An existing 12:00-13:00 break against a new 12:30-13:30 one fails; a new
            // 13:00-14:00 break only touches it and passes. Rows with the break's own id, and rows
            // whose times are empty or don't parse, are skipped.
            if (row["id"].ToString() != newBreak.Id && TimeSpan.TryParse(row["exitHour"].ToString(), out TimeSpan exit) && TimeSpan.TryParse(row["entryHour"].ToString(), out TimeSpan entry)
                && newBreak.Exit.TimeOfDay < entry && exit < newBreak.Entry.TimeOfDay)
            {
                return false;
            }
        }
        return true;
    }

    string convertDateTimeToHHMM(DateTime date)
    {
        return date.ToString("HH:mm");
    }
}
