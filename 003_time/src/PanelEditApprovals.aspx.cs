/*
 * Lets an approver review and act on one employee's pending time records, spread over five grid
 * tabs: movements, absences, vacations, extra hours and hours packages. On the first request the
 * page checks the session and the read permission, writes a page-view audit entry and then calls
 * LoadInitData, which queries each record type and keeps the results in the sessionDataTable*
 * tables. On every later postback or callback, Page_Load binds those same tables to the grids
 * again, so that selection, paging and editing work against the rows first loaded. Each approve or
 * delete handler follows the same steps: it reads the selected keys, finds each row in its cached
 * table, skips locked days, writes an audit entry, updates the database, sends notifications, may
 * run a recalculation, and reloads everything through LoadInitData. Extra-hours rows are edited in
 * memory through ASPxGridViewExtraHours_RowUpdating and only reach the database when
 * ButtonSave_Click runs.
 */
using DataLayer;
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using Localization = time.track.logic.Resources.Localization;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.utils.Shared;

public partial class PanelEditApprovals : BasePageExtended
{
    /// <summary>
    /// Texto do title da página
    /// </summary>
    protected string textMoviments = "Aprovações";

    /// <summary>
    /// Confirmation texts for the approve and delete actions. They are protected so the page markup
    /// can read them. loadLanguageResources fills them again on every request, so they always
    /// follow the current UI language.
    /// </summary>
    protected string questionApprove = "";
    protected string questionDelete = "";
    /// <summary>
    /// Public texts for the delete confirmation and its confirm and cancel buttons. They are set at
    /// the end of loadLanguageResources on every request. Before Page_Load runs they are null.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    /// <summary>
    /// Runs in a fixed order: check the session, apply localized texts, check the permission, then
    /// do either the first-load work or the rebinding. A failed check returns early, so no grid
    /// gets data unless both checks pass.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // With no TimeTrackLogic there is no logged-in context, so the page sends the user to
            // login and stops before touching any control.
            if (TimeTrackLogic == null)
            {
                BasePage.RedirectToLoginN();
                return;
            }

            // Runs before the permission check and on every request, including callbacks. This way
            // captions and confirmation strings are in the current language even when the page
            // then only shows the warning.
            loadLanguageResources();

            // Only users who have this function identifier may see the page. Otherwise the alert
            // gets the employee's HomeUrl as its third argument, where the other alerts pass an
            // empty string, and Page_Load returns before any data is loaded or bound.
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesRead))
            {
                ShowAlertBox(Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            // Audit, access log and data loading happen only on a plain GET. Postbacks reuse the
            // cached tables, so database queries are not repeated on each grid callback.
            if (!IsCallback && !IsPostBack)
            {
                // Builds the same audit text in the four supported languages. The ViewPage format
                // string gets the translated Vacations word as its argument, and addSystemAudit
                // then stores the four texts together.
                String recordDescriptionPT = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("Vacations", "PT"));
                String recordDescriptionEN = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("Vacations", "EN"));
                String recordDescriptionFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("Vacations", "FR"));
                String recordDescriptionES = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("Vacations", "ES"));
                // The audit entry carries the current user's IdUsers and the source "Portal".
                // ButtonSave_Click uses the same audit identifier constant for its change records.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", recordDescriptionPT, recordDescriptionEN, recordDescriptionFR, recordDescriptionES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                SaveLog(Request.Url.AbsolutePath);

                LoadInitData();
            }


            // An ASPxGridView bound in code needs its DataSource set again on every round trip.
            // Without it, paging, sorting, row selection and GetSelectedFieldValues in the button
            // handlers would find no rows. The tables used here are the ones LoadInitData stored
            // on the first request or after the last action.
            if (IsCallback || IsPostBack)
            {
                // Each table is checked on its own: a query that returned null in LoadInitData
                // leaves its table unset, and only that grid stays unbound.
                if (sessionDataTableApprovals != null)
                {
                    ASPxGridView1.DataSource = sessionDataTableApprovals;
                    ASPxGridView1.DataBind();
                }

                if (sessionDataTableAbsences != null)
                {
                    ASPxGridViewAbsences.DataSource = sessionDataTableAbsences;
                    ASPxGridViewAbsences.DataBind();
                }

                if (sessionDataTableVacations != null)
                {
                    ASPxGridViewVacations.DataSource = sessionDataTableVacations;
                    ASPxGridViewVacations.DataBind();
                }

                if (sessionDataTableExtraHours != null)
                {
                    ASPxGridViewExtraHours.DataSource = sessionDataTableExtraHours;
                    ASPxGridViewExtraHours.DataBind();
                }
                if (sessionDataTablePackageHours != null)
                {
                    ASPxGridViewPackageHours.DataSource = sessionDataTablePackageHours;
                    ASPxGridViewPackageHours.DataBind();
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure during load, including inside LoadInitData, is logged under the method
            // name and ends the session view with a redirect to login, not a partial page.
            TimeTrackLogic.Logic.LogExceptions("", ex, MethodBase.GetCurrentMethod().Name);
            RedirectToLoginN();
        }

    }

    /// <summary>
    /// Sets every user-visible text that the code controls: the five tab titles, the save button,
    /// the confirmation strings, the pager and empty-row texts of the five grids, and the captions
    /// of known columns. The tab indexes 0 to 4 must match the tab order in the markup: Movements,
    /// Absences, Vacations, ExtraHours and PackageHours.
    /// </summary>
    private void loadLanguageResources()
    {
        ASPxPageControl1.TabPages[0].Text = Localization.Resx.Movements;
        ASPxPageControl1.TabPages[1].Text = Localization.Resx.Absences;
        ASPxPageControl1.TabPages[2].Text = Localization.Resx.Vacations;
        ASPxPageControl1.TabPages[3].Text = Localization.Resx.ExtraHours;
        ASPxPageControl1.TabPages[4].Text = Localization.Resx.PackageHours;
        ButtonSave.Text = Localization.Resx.Save;

        questionApprove = Localization.Resx.WantApproveSelectedRecords;
        questionDelete = Localization.Resx.WantDeleteSelectedRecords;

        // Summary.Text is assigned again a few lines below. The value set last, Page02Records, is
        // the one the pager shows. The same pattern repeats for every grid.
        ASPxGridView1.SettingsPager.Summary.Text = Localization.Resx.NoDataForPages;
        ASPxGridView1.SettingsText.GroupPanel = Localization.Resx.GroupColumns;
        ASPxGridView1.SettingsText.EmptyDataRow = Localization.Resx.NoData;
        ASPxGridView1.SettingsLoadingPanel.Text = Localization.Resx.Refresh;
        ASPxGridView1.SettingsPager.AllButton.Text = Localization.Resx.AllF;
        ASPxGridView1.SettingsPager.Summary.AllPagesText = Localization.Resx.Page02Records;
        ASPxGridView1.SettingsPager.Summary.Text = Localization.Resx.Page02Records;
        ASPxGridView1.SettingsPager.NextPageButton.Text = Localization.Resx.Next;
        ASPxGridView1.SettingsPager.PrevPageButton.Text = Localization.Resx.Previous;
        // Columns are matched by the exact runtime type name and then by their Name, not by index,
        // so reordering columns in the markup keeps the captions right. A column whose type name
        // differs, or whose Name is not listed, keeps the caption from the markup.
        for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
        {
            // The type-name test guards the cast that follows. A GridViewDataDateColumn reaching
            // the text-column cast would throw.
            if (ASPxGridView1.Columns[i].GetType().Name.ToString().Equals("GridViewDataTextColumn"))
            {
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("movimentType"))
                {
                    ASPxGridView1.Columns[i].Caption = Localization.Resx.Type;
                }

                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("mtName"))
                {
                    ASPxGridView1.Columns[i].Caption = Localization.Resx.Description;
                }

                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("justification"))
                {
                    ASPxGridView1.Columns[i].Caption = Localization.Resx.Justification;
                }
            }
            if (ASPxGridView1.Columns[i].GetType().Name.ToString().Equals("GridViewDataDateColumn"))
            {
                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridView1.Columns[i]).Name.Equals("date"))
                {
                    ASPxGridView1.Columns[i].Caption = Localization.Resx.Date;
                }
            }
        }

        // Same grid texts as for the movements grid. In this grid the idReasons column shows the
        // reason type and justify is captioned as the description.
        ASPxGridViewAbsences.SettingsPager.Summary.Text = Localization.Resx.NoDataForPages;
        ASPxGridViewAbsences.SettingsText.GroupPanel = Localization.Resx.GroupColumns;
        ASPxGridViewAbsences.SettingsText.EmptyDataRow = Localization.Resx.NoData;
        ASPxGridViewAbsences.SettingsLoadingPanel.Text = Localization.Resx.Refresh;
        ASPxGridViewAbsences.SettingsPager.AllButton.Text = Localization.Resx.AllF;
        ASPxGridViewAbsences.SettingsPager.Summary.AllPagesText = Localization.Resx.Page02Records;
        ASPxGridViewAbsences.SettingsPager.Summary.Text = Localization.Resx.Page02Records;
        ASPxGridViewAbsences.SettingsPager.NextPageButton.Text = Localization.Resx.Next;
        ASPxGridViewAbsences.SettingsPager.PrevPageButton.Text = Localization.Resx.Previous;
        for (int i = 0; i < ASPxGridViewAbsences.Columns.Count; i++)
        {
            if (ASPxGridViewAbsences.Columns[i].GetType().Name.ToString().Equals("GridViewDataTextColumn"))
            {
                // The column named idReasons gets the Type caption. The absence handlers also read
                // the idReasons and nameReason fields from the cached rows.
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewAbsences.Columns[i]).Name.Equals("idReasons"))
                {
                    ASPxGridViewAbsences.Columns[i].Caption = Localization.Resx.Type;
                }

                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewAbsences.Columns[i]).Name.Equals("justify"))
                {
                    ASPxGridViewAbsences.Columns[i].Caption = Localization.Resx.Description;
                }
            }
            if (ASPxGridViewAbsences.Columns[i].GetType().Name.ToString().Equals("GridViewDataDateColumn"))
            {
                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewAbsences.Columns[i]).Name.Equals("startDate"))
                {
                    ASPxGridViewAbsences.Columns[i].Caption = Localization.Resx.StartDate;
                }

                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewAbsences.Columns[i]).Name.Equals("endDate"))
                {
                    ASPxGridViewAbsences.Columns[i].Caption = Localization.Resx.EndDate;
                }
            }
        }

        // The vacations grid has only its start and end date columns recaptioned. Any other
        // vacation column keeps its markup caption.
        ASPxGridViewVacations.SettingsPager.Summary.Text = Localization.Resx.NoDataForPages;
        ASPxGridViewVacations.SettingsText.GroupPanel = Localization.Resx.GroupColumns;
        ASPxGridViewVacations.SettingsText.EmptyDataRow = Localization.Resx.NoData;
        ASPxGridViewVacations.SettingsLoadingPanel.Text = Localization.Resx.Refresh;
        ASPxGridViewVacations.SettingsPager.AllButton.Text = Localization.Resx.AllF;
        ASPxGridViewVacations.SettingsPager.Summary.AllPagesText = Localization.Resx.Page02Records;
        ASPxGridViewVacations.SettingsPager.Summary.Text = Localization.Resx.Page02Records;
        ASPxGridViewVacations.SettingsPager.NextPageButton.Text = Localization.Resx.Next;
        ASPxGridViewVacations.SettingsPager.PrevPageButton.Text = Localization.Resx.Previous;
        for (int i = 0; i < ASPxGridViewVacations.Columns.Count; i++)
        {
            if (ASPxGridViewVacations.Columns[i].GetType().Name.ToString().Equals("GridViewDataDateColumn"))
            {
                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewVacations.Columns[i]).Name.Equals("startDate"))
                {
                    ASPxGridViewVacations.Columns[i].Caption = Localization.Resx.StartDate;
                }

                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewVacations.Columns[i]).Name.Equals("endDate"))
                {
                    ASPxGridViewVacations.Columns[i].Caption = Localization.Resx.EndDate;
                }
            }
        }

        // Extra-hours grid texts. Its approval, compensation, fundament and observation columns
        // are the fields that ASPxGridViewExtraHours_RowUpdating writes and ButtonSave_Click
        // saves.
        ASPxGridViewExtraHours.SettingsPager.Summary.Text = Localization.Resx.NoDataForPages;
        ASPxGridViewExtraHours.SettingsText.GroupPanel = Localization.Resx.GroupColumns;
        ASPxGridViewExtraHours.SettingsText.EmptyDataRow = Localization.Resx.NoData;
        ASPxGridViewExtraHours.SettingsLoadingPanel.Text = Localization.Resx.Refresh;
        ASPxGridViewExtraHours.SettingsPager.AllButton.Text = Localization.Resx.AllF;
        ASPxGridViewExtraHours.SettingsPager.Summary.AllPagesText = Localization.Resx.Page02Records;
        ASPxGridViewExtraHours.SettingsPager.Summary.Text = Localization.Resx.Page02Records;
        ASPxGridViewExtraHours.SettingsPager.NextPageButton.Text = Localization.Resx.Next;
        ASPxGridViewExtraHours.SettingsPager.PrevPageButton.Text = Localization.Resx.Previous;
        for (int i = 0; i < ASPxGridViewExtraHours.Columns.Count; i++)
        {
            if (ASPxGridViewExtraHours.Columns[i].GetType().Name.ToString().Equals("GridViewDataTextColumn"))
            {
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewExtraHours.Columns[i]).Name.Equals("extraHoursAproved"))
                {
                    ASPxGridViewExtraHours.Columns[i].Caption = Localization.Resx.Approved;
                }

                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewExtraHours.Columns[i]).Name.Equals("compensation"))
                {
                    ASPxGridViewExtraHours.Columns[i].Caption = Localization.Resx.Compensation;
                }

                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewExtraHours.Columns[i]).Name.Equals("fundament"))
                {
                    ASPxGridViewExtraHours.Columns[i].Caption = Localization.Resx.Fundament;
                }

                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewExtraHours.Columns[i]).Name.Equals("validationObs"))
                {
                    ASPxGridViewExtraHours.Columns[i].Caption = Localization.Resx.Observations;
                }
            }
            if (ASPxGridViewExtraHours.Columns[i].GetType().Name.ToString().Equals("GridViewDataDateColumn"))
            {
                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewExtraHours.Columns[i]).Name.Equals("date"))
                {
                    ASPxGridViewExtraHours.Columns[i].Caption = Localization.Resx.Date;
                }

                // The extraHours column is a date column in this grid. RowUpdating compares its
                // value as text to find the row being edited.
                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewExtraHours.Columns[i]).Name.Equals("extraHours"))
                {
                    ASPxGridViewExtraHours.Columns[i].Caption = Localization.Resx.ExtraHours;
                }
            }
        }

        ASPxGridViewPackageHours.SettingsPager.Summary.Text = Localization.Resx.NoDataForPages;
        ASPxGridViewPackageHours.SettingsText.GroupPanel = Localization.Resx.GroupColumns;
        ASPxGridViewPackageHours.SettingsText.EmptyDataRow = Localization.Resx.NoData;
        ASPxGridViewPackageHours.SettingsLoadingPanel.Text = Localization.Resx.Refresh;
        ASPxGridViewPackageHours.SettingsPager.AllButton.Text = Localization.Resx.AllF;
        ASPxGridViewPackageHours.SettingsPager.Summary.AllPagesText = Localization.Resx.Page02Records;
        ASPxGridViewPackageHours.SettingsPager.Summary.Text = Localization.Resx.Page02Records;
        ASPxGridViewPackageHours.SettingsPager.NextPageButton.Text = Localization.Resx.Next;
        ASPxGridViewPackageHours.SettingsPager.PrevPageButton.Text = Localization.Resx.Previous;
        // Inside the text-column branch an else-if is used, because a column can match only one of
        // total and totalHours. totalHours is the string column that LoadInitData adds to the
        // table.
        for (int i = 0; i < ASPxGridViewPackageHours.Columns.Count; i++)
        {
            if (ASPxGridViewPackageHours.Columns[i].GetType().Name.ToString().Equals("GridViewDataTextColumn"))
            {
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewPackageHours.Columns[i]).Name.Equals("total"))
                {
                    ASPxGridViewPackageHours.Columns[i].Caption = Localization.Resx.TotalMinutes;
                }
                else if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridViewPackageHours.Columns[i]).Name.Equals("totalHours"))
                {
                    ASPxGridViewPackageHours.Columns[i].Caption = Localization.Resx.TotalInHours;
                }
            }
            if (ASPxGridViewPackageHours.Columns[i].GetType().Name.ToString().Equals("GridViewDataDateColumn"))
            {
                if (((DevExpress.Web.GridViewDataDateColumn)ASPxGridViewPackageHours.Columns[i]).Name.Equals("date"))
                {
                    ASPxGridViewPackageHours.Columns[i].Caption = Localization.Resx.Date;
                }
            }
        }

        // Texts for the delete confirmation dialog, exposed through the public fields declared at
        // the top.
        delete = Localization.Resx.DeleteQuestion;
        yes = Localization.Resx.Confirm;
        no = Localization.Resx.Cancel;
}

    /// <summary>
    /// Queries the five record sets for idEmployeeEdit, stores each one in its cached table and
    /// binds it to its grid. The first load calls it, and so does every approve or delete handler
    /// afterwards, so the grids show current data. It has no try block of its own, so a query or
    /// conversion failure goes to the caller's catch.
    /// </summary>
    private void LoadInitData()
    {
        // Users without AdminApprovalBool can never use the admin approval path: the checkbox is
        // cleared and disabled. Every approve handler then takes the branch that goes through the
        // approval chain.
        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
        {
            ASPxCheckBoxAdminApproval.Checked = false;
            ASPxCheckBoxAdminApproval.Enabled = false;
        }

        // These start as DateTime.MinValue. If no treated work-resume row is found, every query
        // below runs with that minimum date as its range or day.
        DateTime interStart = new DateTime();
        DateTime interEnd = new DateTime();
        DateTime startDay = new DateTime();

        // The string "-1" means no work-resume record was chosen. Otherwise the record's day and
        // its start and end of day define the window for all five queries.
        if (idExceptionTrated != "-1")
        {
            DataRow[] dRow = dtResultTreatment.Select(string.Format("idWorkResume = '{0}'", idExceptionTrated));
            // When the filter matches nothing, the three dates keep their defaults and the queries
            // still run. The grids then show whatever those queries return for the minimum date.
            if (dRow != null && dRow.Length>0)
            {
                // startDay drives the vacation, extra-hours and package queries, while interStart
                // and interEnd bound the movement and absence queries. Both come from the same
                // row, so all tabs refer to the same working day.
                startDay = Convert.ToDateTime(dRow[0]["date"]);
                interStart = Convert.ToDateTime(dRow[0]["startOfDay"]);
                interEnd = Convert.ToDateTime(dRow[0]["endOfDay"]);
            }
        }


        // Movements in the interStart to interEnd window, queried with an empty last argument. A
        // null result leaves the previous cached table and the grid's current binding as they
        // were.
        DataTable dtTmpA = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsFromintervalToApproveAdmin(idEmployeeEdit, interStart, interEnd, "");
        if (dtTmpA != null)
        {
            sessionDataTableApprovals = dtTmpA;
            ASPxGridView1.DataSource = sessionDataTableApprovals;
            ASPxGridView1.DataBind();
        }

        // Absences in the same interval as the movements, so both tabs cover the same span of the
        // chosen day.
        DataTable dtTmpB = TimeTrackLogic.Logic.DbMethods.GetAbsencesToApproveAdminByDate(idEmployeeEdit, interStart, interEnd);
        if (dtTmpB != null)
        {
            sessionDataTableAbsences = dtTmpB;
            ASPxGridViewAbsences.DataSource = sessionDataTableAbsences;
            ASPxGridViewAbsences.DataBind();
        }


        // Vacations are selected by the single day startDay, not by the interval.
        DataTable dtTmpC = TimeTrackLogic.Logic.DbMethods.GetVacationsToApproveAdminByDate(idEmployeeEdit, startDay);
        if (dtTmpC != null)
        {
            sessionDataTableVacations = dtTmpC;
            ASPxGridViewVacations.DataSource = sessionDataTableVacations;
            ASPxGridViewVacations.DataBind();
        }

        // The window runs from midnight of startDay to one second before the next midnight. For
        // example, a startDay of D 14:30 gives D 00:00:00 to D 23:59:59, so the whole calendar day
        // is included whatever time startDay carries.
        DataTable dtTmpD = TimeTrackLogic.Logic.DbMethods.GetWorkResume(startDay.Date, startDay.Date.AddDays(1).AddSeconds(-1), idEmployeeEdit, "", false, false, false, true, false, false);
        if (dtTmpD != null)
        {
            sessionDataTableExtraHours = dtTmpD;
            ASPxGridViewExtraHours.DataSource = sessionDataTableExtraHours;
            ASPxGridViewExtraHours.DataBind();
        }



        // Hours packages for the same whole-day window as the extra hours.
        DataTable data = TimeTrackLogic.Logic.DbMethods.GetHoursPackageToApprove(idEmployeeEdit, startDay.Date, startDay.Date.AddDays(1).AddSeconds(-1));
        if (data != null)
        {
            // totalHours is added for display only. Each call adds it to the newly returned table,
            // so no column exists twice.
            data.Columns.Add("totalHours", typeof(String));
            foreach (DataRow row in data.Rows)
            {
                // total holds minutes and is shown as hours and minutes. For example, 135 minutes
                // is a TimeSpan of 2:15 and is written as "02:15". The hh specifier shows only the
                // hours part, so 1500 minutes (1 day 1 hour) is written as "01:00". A null total
                // makes Convert.ToInt32 throw, and the caller's catch handles it.
                TimeSpan timeSpan = TimeSpan.FromMinutes(Convert.ToInt32(row["total"]));
                row["totalHours"] = timeSpan.ToString(@"hh\:mm");
            }
            sessionDataTablePackageHours = data;
            ASPxGridViewPackageHours.DataSource = sessionDataTablePackageHours;
            ASPxGridViewPackageHours.DataBind();
        }

    }

    /// <summary>
    /// Stores the command argument of the clicked row image in idApprovalsTreatment. It then asks
    /// the browser to run the client function showPanel once the response is loaded. Because the
    /// script key is "showPanel", registering it twice in one request adds it only once.
    /// </summary>
    protected void ImageEditProfile_Command(object sender, CommandEventArgs e)
    {
        idApprovalsTreatment = e.CommandArgument.ToString();
        ScriptManager.RegisterStartupScript(
        this,
        this.GetType(),
        "showPanel",
        "showPanel();",
        true);
    }

    /// <summary>
    /// Approves the selected movements. Each record goes either through the admin approval, when
    /// the checkbox is ticked, or through the approval chain. Each record is handled in its own try
    /// block, so one failure is logged and the loop goes on. The handler then notifies each
    /// affected employee once, reports the count, may run a recalculation, and reloads all tabs.
    /// </summary>
    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        {
            // Returns the idMoviments values of all selected rows. These keys are matched against
            // the cached table, not against a fresh query, so the row data is as it was when last
            // loaded.
            List<Object> keyList = ASPxGridView1.GetSelectedFieldValues("idMoviments");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouHaveToChooseTheDataToApprove, "Warning", "");
                return;
            }

            int count = 0;
            bool hasRecordsWithoutPermission = false;
            // Employees are collected once each, however many of their records get approved. This
            // keeps notifications at one pair per employee.
            List<String> lstEmployeesIds = new List<string>();
            foreach (Object keyValue in keyList)
            {
                // A key missing from the cached table, for example because the table was reloaded
                // since selection, is skipped without any message.
                DataRow[] dr = sessionDataTableApprovals.Select(string.Format("idMoviments = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idMoviment = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployees"].ToString();

                    try
                    {
                        DateTime date = Convert.ToDateTime(dr[0]["date"]);
                        // A record is skipped when its day is locked for that employee. It is also
                        // skipped when the approver is the record's own employee and the day is
                        // locked for employees. The warning is raised once for each locked record,
                        // and the loop moves on.
                        if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, date) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                        {
                            ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                            continue;
                        }

                        // getEmployee must return a row: Rows[0] on an empty table throws, the
                        // inner catch logs it, and the record is skipped before any approval is
                        // written.
                        DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                        // The audit entry is written before the update, so it exists even when the
                        // update below returns a negative result. The audit identifier here is
                        // shared with the other approve handlers.
                        String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("DateMovementApprovedForEmployee", "PT"), date, employee.Rows[0]["name"]);
                        String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("DateMovementApprovedForEmployee", "EN"), date, employee.Rows[0]["name"]);
                        String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("DateMovementApprovedForEmployee", "FR"), date, employee.Rows[0]["name"]);
                        String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("DateMovementApprovedForEmployee", "ES"), date, employee.Rows[0]["name"]);
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        // With the admin checkbox ticked, the approval chain is bypassed and
                        // updateMovimentApprovedAdmin is called directly. Any result of zero or
                        // more counts as success.
                        if (ASPxCheckBoxAdminApproval.Checked)
                        {
                            //Valida a aprovação a fazer pelo admin
                            if (TimeTrackLogic.Logic.DbMethods.updateMovimentApprovedAdmin(idMoviment, true) >= 0)
                            {
                                count++;
                                if (!lstEmployeesIds.Contains(idEmployees))
                                {
                                    lstEmployeesIds.Add(idEmployees);
                                }
                            }
                        }
                        else
                        {
                            // flagCanApprove stays true for users with AdminApprovalBool who left
                            // the checkbox unticked. Those users go straight to
                            // updateMovimentApproved without any chain check.
                            bool flagCanApprove = true;
                            if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                            {
                                // CheckApprovedOrNot decides whether this approver's approval
                                // completes the record, using the role flag and the user's
                                // AutomaticApproval setting. AddOrUpdateApprovals then records
                                // this approver's decision. A result of -2 skips the record
                                // entirely, including CheckTrackingRequests, and marks that some
                                // records were left over.
                                flagCanApprove = TimeTrackLogic.Logic.Core.CheckApprovedOrNot(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool, "moviments", idMoviment, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployees, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
                                if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("moviments", idMoviment, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployees, flagCanApprove, true) == -2)
                                {
                                    hasRecordsWithoutPermission = true;
                                    continue;
                                }
                            }

                            // A false flag means the record still needs another approval: it is
                            // not marked approved or counted, but the informational message will
                            // say so. CheckTrackingRequests still runs for it.
                            if (!flagCanApprove)
                            {
                                hasRecordsWithoutPermission = true;
                            }
                            else
                            {
                                if (TimeTrackLogic.Logic.DbMethods.updateMovimentApproved(idMoviment, true) >= 0)
                                {
                                    count++;
                                    if (!lstEmployeesIds.Contains(idEmployees))
                                    {
                                        lstEmployeesIds.Add(idEmployees);
                                    }
                                }
                            }
                        }
                        // Runs for every record that passed the lock check and the -2 test,
                        // whether or not it was approved or counted. The approve handlers pass
                        // true then false as the two flags, and the delete handlers pass the
                        // opposite.
                        TimeTrackLogic.Logic.Core.CheckTrackingRequests(idMoviment, "moviments", idEmployees, true, false, "");
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error("", ex);
                    }
                }
            }


            // Each employee gets two notifications, one for each alert identifier. Both carry the
            // Approved text and a link to that employee's movements page for today's date.
            for (int i = 0; i < lstEmployeesIds.Count; i++)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Approved, "Employees/EmployeeMovements.aspx?idEmployee=" + lstEmployeesIds[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement, "");
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "9b2888f4-b719-4c9c-9201-3964eab4e3e6", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Approved, "Employees/EmployeeMovements.aspx?idEmployee=" + lstEmployeesIds[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement, "");
            }

            // The count covers only records actually updated. With count 3 and some pending
            // records, the text reads the approved prefix, " 3 ", the movement word, and then the
            // note about records needing another approval.
            if (hasRecordsWithoutPermission)
                ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedM + " " + count + " " + Localization.Resx.NewSMovementS + Localization.Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Info", "");
            else
                ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedM + " " + count + " " + Localization.Resx.NewSMovementS, "Success", "");

            // The recalculation always targets idEmployeeEdit and dateEmployeeEdit, whichever
            // employees or dates the processed records had.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            // Reloading replaces every cached table and rebinds every grid, so all tabs show the
            // state after this action.
            LoadInitData();

        }
        catch (Exception ex)
        {
            // Errors outside the per-record block, such as a null cached table, are only logged:
            // the user sees no message and nothing is reloaded.
            Shared.Log.Error("", ex);
        }
    }
    /// <summary>
    /// Deletes the selected movements by marking each one ignored, after the same lock check as
    /// approval. There is no approval-chain check. Employees are notified with the Disapproved
    /// text.
    /// </summary>
    protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> keyList = ASPxGridView1.GetSelectedFieldValues("idMoviments");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustChooseTheDataToDelete, "Warning", "");
                return;
            }

            int count = 0;
            List<String> lstEmployeesIds = new List<string>();
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTableApprovals.Select(string.Format("idMoviments = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idMoviment = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployees"].ToString();

                    // Here the lock check sits outside any per-record try. A conversion or lookup
                    // failure therefore leaves the loop through the outer catch, and the remaining
                    // selected records are not processed.
                    DateTime date = Convert.ToDateTime(dr[0]["date"].ToString());
                    #region validação
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, date) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        continue;
                    }
                    #endregion

                    // Only the audit step is wrapped, so a failing employee lookup or audit call
                    // is logged and the record is still marked ignored.
                    try
                    {
                        DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                        String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("DateMovimentForEmployee", "PT"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("DateMovimentForEmployee", "EN"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("DateMovimentForEmployee", "FR"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("DateMovimentForEmployee", "ES"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error("", ex);
                    }

                    // Deletion means setMovimentIgnored(idMoviment, true). Any result of zero or
                    // more counts the record and registers its employee for notification.
                    if (TimeTrackLogic.Logic.DbMethods.setMovimentIgnored(idMoviment, true) >= 0)
                    {
                        count++;
                        if (!lstEmployeesIds.Contains(idEmployees))
                        {
                            lstEmployeesIds.Add(idEmployees);
                        }
                    }
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idMoviment, "moviments", idEmployees, false, true, "");
                }
            }

            for (int i = 0; i < lstEmployeesIds.Count; i++)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "Employees/EmployeeMovements.aspx?idEmployee=" + lstEmployeesIds[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement, "");
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "9b2888f4-b719-4c9c-9201-3964eab4e3e6", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "Employees/EmployeeMovements.aspx?idEmployee=" + lstEmployeesIds[i] + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Movement, "");
            }

            // Unlike the approve handlers, this always reports Success, because there is no path
            // for records awaiting another approval.
            ShowAlertBox(Localization.Resx.ProcessConcludedHaveBeenDeleted + " " + count + " " + Localization.Resx.Movements, "Success", "");
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Approves the selected absences, using the text in SendA as the justification stored with
    /// each approval. The flow is the same as for movements, but the lock check, employee lookup
    /// and audit run outside a per-record try, so a failure there stops the remaining records.
    /// </summary>
    protected void ASPxButtonApproveSelectedAbsences_Click(object sender, EventArgs e)
    {
        string justificationOfDelete = SendA.Value.ToString();
        // An empty justification is replaced by the fixed Portuguese text "Ausência aprovada ", so
        // the approval is never stored with an empty reason.
        if (string.IsNullOrEmpty(justificationOfDelete))
        {
            justificationOfDelete = "Ausência aprovada ";
        }

        try
        {
            List<Object> keyList = ASPxGridViewAbsences.GetSelectedFieldValues("idAbsences");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustChooseTheAbsencesToApprove, "Warning", "");
                return;
            }

            int count = 0;
            bool hasRecordsWithoutPermission = false;
            List<String> lstEmployeesIds = new List<string>();
            List<String> lstReasonNames = new List<string>();
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTableAbsences.Select(string.Format("idAbsences = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idAbsence = keyValue.ToString();
                    // The absences table uses idEmployee and nameReason, while the movements and
                    // vacations tables use idEmployees. The column names must match what the
                    // absence query returns.
                    string idEmployees = dr[0]["idEmployee"].ToString();
                    string idReason = dr[0]["idReasons"].ToString();
                    string nameReason = dr[0]["nameReason"].ToString();
                    string startDateAbsence = dr[0]["startDate"].ToString();
                    string endDateAbsence = dr[0]["endDate"].ToString();

                    // Only the absence's start date is checked for a lock. An absence that begins
                    // on an open day and runs into a locked one passes.
                    DateTime date = Convert.ToDateTime(startDateAbsence);
                    #region validação
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, date) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        continue;
                    }
                    #endregion

                    DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                    String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceApprovedEmployee", "PT"), startDateAbsence, endDateAbsence, employee.Rows[0]["name"]);
                    String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceApprovedEmployee", "EN"), startDateAbsence, endDateAbsence, employee.Rows[0]["name"]);
                    String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceApprovedEmployee", "FR"), startDateAbsence, endDateAbsence, employee.Rows[0]["name"]);
                    String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceApprovedEmployee", "ES"), startDateAbsence, endDateAbsence, employee.Rows[0]["name"]);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");


                    // The admin path passes the justification and the reason id to
                    // updateAbsencesApprovedAdmin, just as the chain path does to
                    // updateAbsencesApproved.
                    if (ASPxCheckBoxAdminApproval.Checked)
                    {
                        //Valida a aprovação a fazer pelo admin
                        if (TimeTrackLogic.Logic.DbMethods.updateAbsencesApprovedAdmin(idAbsence, true, justificationOfDelete, idReason) >= 0)
                        {
                            count++;
                            // Reason names are added only when an employee is first seen, so the
                            // two lists keep the same indexes. For example, an employee with
                            // absences for reasons A then B is notified with reason A only.
                            if (!lstEmployeesIds.Contains(idEmployees))
                            {
                                lstEmployeesIds.Add(idEmployees);
                                lstReasonNames.Add(nameReason);
                            }
                        }
                    }
                    else
                    {
                        bool flagCanApprove = true;
                        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                        {
                            // The same approval-chain logic as for movements, here with the table
                            // name "absences". A -2 from AddOrUpdateApprovals skips the record,
                            // including its tracking-request check.
                            flagCanApprove = TimeTrackLogic.Logic.Core.CheckApprovedOrNot(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool, "absences", idAbsence, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployees, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
                            if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("absences", idAbsence, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployees, flagCanApprove, true) == -2)
                            {
                                hasRecordsWithoutPermission = true;
                                continue;
                            }
                        }

                        if (!flagCanApprove)
                        {
                            hasRecordsWithoutPermission = true;
                        }
                        else
                        {
                            if (TimeTrackLogic.Logic.DbMethods.updateAbsencesApproved(idAbsence, true, justificationOfDelete, idReason) >= 0)
                            {
                                count++;
                                if (!lstEmployeesIds.Contains(idEmployees))
                                {
                                    lstEmployeesIds.Add(idEmployees);
                                    lstReasonNames.Add(nameReason);
                                }
                            }
                        }
                    }
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idAbsence, "absences", idEmployees, true, false, "");
                }
            }

            // Each notification carries the employee's first counted reason name. The link's
            // idEmployee parameter is idEmployeeEdit, not the notified employee's id.
            for (int i = 0; i < lstEmployeesIds.Count; i++)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Approved, "WorkFlow/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Absence, lstReasonNames[i]);
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Approved, "WorkFlow/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Absence, lstReasonNames[i]);
            }

            if (hasRecordsWithoutPermission)
                ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedF + " " + count + " " + Localization.Resx.NewAbsences + Localization.Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Info", "");
            else
                ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedF + " " + count + " " + Localization.Resx.NewAbsences, "Success", "");

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }
    /// <summary>
    /// Deletes the selected absences through deleteEmployeeAbsencesWithJustification, storing the
    /// SendA text as given, with no default. There is no approval-chain step, and notifications use
    /// the Disapproved text together with each employee's first reason name.
    /// </summary>
    protected void ASPxButtonDeleteSelectedAbsences_Click(object sender, EventArgs e)
    {
        string justificationOfDelete = SendA.Value.ToString();
        try
        {
            List<Object> keyList = ASPxGridViewAbsences.GetSelectedFieldValues("idAbsences");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustChooseAbsencesToDelete, "Warning", "");
                return;
            }

            int count = 0;
            List<String> lstEmployeesIds = new List<string>();
            List<String> lstReasonNames = new List<string>();
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTableAbsences.Select(string.Format("idAbsences = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idAbsence = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployee"].ToString();
                    string reasonName = dr[0]["nameReason"].ToString();
                    // startDate is converted to a DateTime for the lock check, while endDate stays
                    // the row's text. The audit text therefore formats them differently.
                    DateTime startDate = Convert.ToDateTime(dr[0]["startDate"]);
                    string endDate = dr[0]["endDate"].ToString();

                    #region validação
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, startDate) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, startDate)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        continue;
                    }
                    #endregion

                    DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                    String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), startDate, endDate, employee.Rows[0]["name"]);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    // Success is a result of zero or more. The employee and reason are registered
                    // only the first time, keeping both lists aligned by index for the alert loop.
                    if (TimeTrackLogic.Logic.DbMethods.deleteEmployeeAbsencesWithJustification(idEmployees, idAbsence, justificationOfDelete) >= 0)
                    {
                        count++;
                        if (!lstEmployeesIds.Contains(idEmployees))
                        {
                            lstEmployeesIds.Add(idEmployees);
                            lstReasonNames.Add(reasonName);
                        }
                    }
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idAbsence, "absences", idEmployees, false, true, "");
                }
            }
            for (int i = 0; i < lstEmployeesIds.Count; i++)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "WorkFlow/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Absence, lstReasonNames[i]);
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "WorkFlow/FormConsultAbsences.aspx?idEmployee=" + idEmployeeEdit + "&date=" + DateTime.Now.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Localization.Resx.Absence, lstReasonNames[i]);
            }

            ShowAlertBox(Localization.Resx.ProcessConcludedHaveBeenDeleted + " " + count + " " + Localization.Resx.Absences + "!", "Success", "");
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Approves the selected vacations, storing the SendB text as the justification, with no
    /// default. The flow matches the absence approval, with a lock check on the start date only.
    /// </summary>
    protected void ASPxButtonApproveSelectedVacations_Click(object sender, EventArgs e)
    {
        string justificationOfDelete = SendB.Value.ToString();
        try
        {
            List<Object> keyList = ASPxGridViewVacations.GetSelectedFieldValues("idVacations");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouHaveToChooseTheHolidaysToApprove, "Warning", "");
                return;
            }

            int count = 0;
            bool hasRecordsWithoutPermission = false;
            List<String> lstEmployeesIds = new List<string>();
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTableVacations.Select(string.Format("idVacations = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idVacation = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployees"].ToString();
                    DateTime startDate = Convert.ToDateTime(dr[0]["startDate"]);
                    string endDate = dr[0]["endDate"].ToString();

                    #region validação
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, startDate) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, startDate)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        continue;
                    }
                    #endregion

                    DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                    String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("VacationsApprovedEmployee", "PT"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("VacationsApprovedEmployee", "EN"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("VacationsApprovedEmployee", "FR"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("VacationsApprovedEmployee", "ES"), startDate, endDate, employee.Rows[0]["name"]);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    // flagCanApprove is declared outside the branches because
                    // CheckTrackingRequests receives it. The admin path and users with
                    // AdminApprovalBool pass true, and a chain refusal passes false. The movement
                    // and absence approvals always pass true instead.
                    bool flagCanApprove = true;
                    if (ASPxCheckBoxAdminApproval.Checked)
                    {
                        //Valida a aprovação a fazer pelo admin
                        if (TimeTrackLogic.Logic.DbMethods.updateVacationsApprovedAdmin(idVacation, justificationOfDelete, true) >= 0)
                        {
                            count++;
                            if (!lstEmployeesIds.Contains(idEmployees))
                            {
                                lstEmployeesIds.Add(idEmployees);
                            }
                        }
                    }
                    else
                    {
                        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AdminApprovalBool)
                        {
                            flagCanApprove = TimeTrackLogic.Logic.Core.CheckApprovedOrNot(TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool, "vacations", idVacation, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployees, TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval, false, true);
                            if (TimeTrackLogic.Logic.Core.AddOrUpdateApprovals("vacations", idVacation, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployees, flagCanApprove, true) == -2)
                            {
                                hasRecordsWithoutPermission = true;
                                continue;
                            }
                        }

                        if (!flagCanApprove)
                        {
                            hasRecordsWithoutPermission = true;
                        }
                        else
                        {
                            if (TimeTrackLogic.Logic.DbMethods.updateVacationsApproved(idVacation, justificationOfDelete, true) >= 0)
                            {
                                count++;
                                if (!lstEmployeesIds.Contains(idEmployees))
                                {
                                    lstEmployeesIds.Add(idEmployees);
                                }
                            }
                        }
                    }
                    // Reached for every vacation that passed the lock check and was not stopped by
                    // a -2 result. Its fourth argument is the approval outcome described above.
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacation, "vacations", idEmployees, flagCanApprove, false, "");
                }
            }
            // Two notifications per approved employee, each linking to that employee's vacations
            // page for the current year.
            for (int i = 0; i < lstEmployeesIds.Count; i++)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Approved, "WorkFlow/Vacations.aspx?idEmployee=" + lstEmployeesIds[i] + "&year=" + DateTime.Now.Year, "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "");
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "48dedf33-5a46-4842-a112-01c15a3f46bb", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Approved, "WorkFlow/Vacations.aspx?idEmployee=" + lstEmployeesIds[i] + "&year=" + DateTime.Now.Year, "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "");
            }

            if (hasRecordsWithoutPermission)
                ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedF + " " + count + " " + Localization.Resx.NewVacationS + Localization.Resx.ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval, "Info", "");
            else
                ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedF + " " + count + " " + Localization.Resx.NewVacationS, "Success", "");

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }
    /// <summary>
    /// Deletes the selected vacations through deleteEmployeeVacationsWithJustification with the
    /// SendB text. There is no approval-chain step, and each affected employee gets three
    /// Disapproved notifications instead of two.
    /// </summary>
    protected void ASPxButtonDeleteSelectedVacations_Click(object sender, EventArgs e)
    {
        string justificationOfDelete = SendB.Value.ToString();
        try
        {
            List<Object> keyList = ASPxGridViewVacations.GetSelectedFieldValues("idVacations");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouHaveToChooseTheHolidaysToEliminate, "Warning", "");
                return;
            }

            int count = 0;
            List<String> lstEmployeesIds = new List<string>();
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTableVacations.Select(string.Format("idVacations = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idVacation = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployees"].ToString();
                    DateTime startDate = Convert.ToDateTime(dr[0]["startDate"]);
                    string endDate = dr[0]["endDate"].ToString();

                    #region validação
                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, startDate) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, startDate)))
                    {
                        ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                        continue;
                    }
                    #endregion

                    DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                    String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToEmployee", "PT"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToEmployee", "EN"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToEmployee", "FR"), startDate, endDate, employee.Rows[0]["name"]);
                    String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("VacationsToEmployee", "ES"), startDate, endDate, employee.Rows[0]["name"]);
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    // Counting and employee registration follow the same rule as the other
                    // handlers: a result of zero or more counts, and each employee is listed once.
                    if (TimeTrackLogic.Logic.DbMethods.deleteEmployeeVacationsWithJustification(idEmployees, idVacation, justificationOfDelete) >= 0)
                    {
                        count++;
                        if (!lstEmployeesIds.Contains(idEmployees))
                        {
                            lstEmployeesIds.Add(idEmployees);
                        }
                    }
                    TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacation, "vacations", idEmployees, false, true, "");
                }
            }
            for (int i = 0; i < lstEmployeesIds.Count; i++)
            {
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "f2c5c798-6c3f-45f2-b943-00db280ca1a1", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "WorkFlow/Vacations.aspx?idEmployee=" + lstEmployeesIds[i] + "&year=" + DateTime.Now.Year, "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "");
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "48dedf33-5a46-4842-a112-01c15a3f46bb", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "WorkFlow/Vacations.aspx?idEmployee=" + lstEmployeesIds[i] + "&year=" + DateTime.Now.Year, "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "");
                // The third alert identifier is sent only when vacations are deleted. The approval
                // handler sends just the first two.
                TimeTrackLogic.Logic.Core.needToSendAlert(lstEmployeesIds[i], "08d8268f-7d1f-4cc5-9380-0238302a9f21", DateTime.Now, "", "", "", "", "", "", Localization.Resx.Disapproved, "WorkFlow/Vacations.aspx?idEmployee=" + lstEmployeesIds[i] + "&year=" + DateTime.Now.Year, "", TimeTrackLogic.PortalUrl, Localization.Resx.Vacations, "");
            }

            ShowAlertBox(Localization.Resx.ProcessConcludedHaveBeenDeleted + " " + count + " " + Localization.Resx.Vacations + "!", "Success", "");
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Saves every row of the cached extra-hours table, edited or not, using the values RowUpdating
    /// wrote into it. For each row it reads the current database row, describes any differences in
    /// four languages for the audit log, and then writes the row. There is no lock check,
    /// recalculation or reload. A failure stops the loop: rows already written stay saved, and an
    /// error message is shown.
    /// </summary>
    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (sessionDataTableExtraHours == null || sessionDataTableExtraHours.Rows.Count == 0)
            {
                ShowAlertBox(Localization.Resx.ThereIsNoDataToSave, "Error", "");
                return;
            }

            for (int i = 0; i < sessionDataTableExtraHours.Rows.Count; i++)
            {
                string idWorkResume = sessionDataTableExtraHours.Rows[i]["idWorkResume"].ToString();
                // A value that cannot be converted to a boolean, such as DBNull, counts as not
                // approved. The same rule is applied to the database value below, so both sides
                // compare alike.
                bool aproved = false;
                try
                {
                    aproved = Convert.ToBoolean(sessionDataTableExtraHours.Rows[i]["extraHoursAproved"]);
                }
                catch
                {
                    aproved = false;
                }
                string comments = sessionDataTableExtraHours.Rows[i]["validationObs"].ToString();
                string compensation = sessionDataTableExtraHours.Rows[i]["compensation"].ToString();
                string fundament = sessionDataTableExtraHours.Rows[i]["fundament"].ToString();

                DateTime day = Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"]).Date;
                // Queries the work resume of that employee for the row's whole day and picks the
                // row with the same idWorkResume. If none matches, no audit is written, but the
                // save below still runs.
                DataRow[] drow = TimeTrackLogic.Logic.DbMethods.GetWorkResume(day, day.AddDays(1).AddSeconds(-1), sessionDataTableExtraHours.Rows[i]["idEmployee"].ToString()).Select(string.Format("idWorkResume = '{0}'", idWorkResume));
                if (drow.Length != 0)
                {
                    string value1 = "";
                    string value2 = "";
                    string value3 = "";
                    string value4 = "";

                    bool _aproved = false;
                    try
                    {
                        _aproved = Convert.ToBoolean(drow[0]["extraHoursAproved"]);
                    }
                    catch
                    {
                        _aproved = false;
                    }
                    string _comments = drow[0]["validationObs"].ToString();
                    string _compensation = drow[0]["compensation"].ToString();
                    string _fundament = drow[0]["fundament"].ToString();

                    // Each changed field appends one localized "old value, new value" sentence to
                    // all four language buffers. With approval going from false to true, each
                    // buffer gains the ApprovalOldValueNewValue text filled with NotApproved and
                    // Approved.
                    if (_aproved != aproved)
                    {
                        string _laux1PT = _aproved ? time.track.logic.Shared.Rm_GetString("Approved", "PT") : time.track.logic.Shared.Rm_GetString("NotApproved", "PT");
                        string _laux1EN = _aproved ? time.track.logic.Shared.Rm_GetString("Approved", "EN") : time.track.logic.Shared.Rm_GetString("NotApproved", "EN");
                        string _laux1FR = _aproved ? time.track.logic.Shared.Rm_GetString("Approved", "FR") : time.track.logic.Shared.Rm_GetString("NotApproved", "FR");
                        string _laux1ES = _aproved ? time.track.logic.Shared.Rm_GetString("Approved", "ES") : time.track.logic.Shared.Rm_GetString("NotApproved", "ES");
                        string _laux2PT = aproved ? time.track.logic.Shared.Rm_GetString("Approved", "PT") : time.track.logic.Shared.Rm_GetString("NotApproved", "PT");
                        string _laux2EN = aproved ? time.track.logic.Shared.Rm_GetString("Approved", "EN") : time.track.logic.Shared.Rm_GetString("NotApproved", "EN");
                        string _laux2FR = aproved ? time.track.logic.Shared.Rm_GetString("Approved", "FR") : time.track.logic.Shared.Rm_GetString("NotApproved", "FR");
                        string _laux2ES = aproved ? time.track.logic.Shared.Rm_GetString("Approved", "ES") : time.track.logic.Shared.Rm_GetString("NotApproved", "ES");
                        value1 += string.Format(time.track.logic.Shared.Rm_GetString("ApprovalOldValueNewValue", "PT"), _laux1PT, _laux2PT);
                        value2 += string.Format(time.track.logic.Shared.Rm_GetString("ApprovalOldValueNewValue", "EN"), _laux1EN, _laux2EN);
                        value3 += string.Format(time.track.logic.Shared.Rm_GetString("ApprovalOldValueNewValue", "FR"), _laux1FR, _laux2FR);
                        value4 += string.Format(time.track.logic.Shared.Rm_GetString("ApprovalOldValueNewValue", "ES"), _laux1ES, _laux2ES);
                    }

                    if (_compensation != compensation)
                    {
                        value1 += string.Format(time.track.logic.Shared.Rm_GetString("CompensantionOldValueNewValue", "PT"), _compensation, compensation);
                        value2 += string.Format(time.track.logic.Shared.Rm_GetString("CompensantionOldValueNewValue", "EN"), _compensation, compensation);
                        value3 += string.Format(time.track.logic.Shared.Rm_GetString("CompensantionOldValueNewValue", "FR"), _compensation, compensation);
                        value4 += string.Format(time.track.logic.Shared.Rm_GetString("CompensantionOldValueNewValue", "ES"), _compensation, compensation);
                    }

                    if (_fundament != fundament)
                    {
                        value1 += string.Format(time.track.logic.Shared.Rm_GetString("FundamentOldValueNewValue", "PT"), _fundament, fundament);
                        value2 += string.Format(time.track.logic.Shared.Rm_GetString("FundamentOldValueNewValue", "EN"), _fundament, fundament);
                        value3 += string.Format(time.track.logic.Shared.Rm_GetString("FundamentOldValueNewValue", "FR"), _fundament, fundament);
                        value4 += string.Format(time.track.logic.Shared.Rm_GetString("FundamentOldValueNewValue", "ES"), _fundament, fundament);
                    }

                    if (_comments != comments)
                    {
                        value1 += string.Format(time.track.logic.Shared.Rm_GetString("NotesOldValueNewValue", "PT"), _comments, comments);
                        value2 += string.Format(time.track.logic.Shared.Rm_GetString("NotesOldValueNewValue", "EN"), _comments, comments);
                        value3 += string.Format(time.track.logic.Shared.Rm_GetString("NotesOldValueNewValue", "FR"), _comments, comments);
                        value4 += string.Format(time.track.logic.Shared.Rm_GetString("NotesOldValueNewValue", "ES"), _comments, comments);
                    }

                    // The four buffers are built under the same conditions, so an empty Portuguese
                    // buffer means nothing changed. In that case no audit entry is written.
                    if (value1 != "")
                    {
                        // The employee is written as the row's number and name joined by " - ",
                        // and the date as yyyy-MM-dd, followed by the list of changes.
                        String recordDescriptionPT = string.Format(time.track.logic.Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "PT"), sessionDataTableExtraHours.Rows[i]["number"].ToString()+" - "+ sessionDataTableExtraHours.Rows[i]["name"].ToString() , (Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"])).ToString("yyyy-MM-dd"), value1);
                        String recordDescriptionEN = string.Format(time.track.logic.Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "EN"), sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(), (Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"])).ToString("yyyy-MM-dd"), value2);
                        String recordDescriptionFR = string.Format(time.track.logic.Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "FR"), sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(), (Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"])).ToString("yyyy-MM-dd"), value3);
                        String recordDescriptionES = string.Format(time.track.logic.Shared.Rm_GetString("TheEmployeeOvertimeRecordHasBeenChanged", "ES"), sessionDataTableExtraHours.Rows[i]["number"].ToString() + " - " + sessionDataTableExtraHours.Rows[i]["name"].ToString(), (Convert.ToDateTime(sessionDataTableExtraHours.Rows[i]["date"])).ToString("yyyy-MM-dd"), value4);

                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", recordDescriptionPT, recordDescriptionEN, recordDescriptionFR, recordDescriptionES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    }
                }
                // Called for every row, including rows with no differences and rows not found in
                // the fresh query, so unchanged values are written back as they are.
                TimeTrackLogic.Logic.DbMethods.changeWorkResumeExtraHoursApprovedAndComents(idWorkResume, aproved, comments, compensation, fundament);

            }
            // Success is reported only after every row has been written. The catch below shows the
            // error message instead.
            ShowAlertBox(Localization.Resx.DataSavedSuccessfully, "Success", "");
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error: " + ex.Message, ex);
            ShowAlertBox(Localization.Resx.ErrorSavingData, "Error", "");
        }
    }


    /// <summary>
    /// Approves the selected hours-package records with UpdateHoursPackageResumeApproved. There is
    /// no approval chain, no admin checkbox and no notifications. Each record has its own try
    /// block, so one failure is logged and the rest go on.
    /// </summary>
    protected void ASPxButtonApproveSelectedPackageHours_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> keyList = ASPxGridViewPackageHours.GetSelectedFieldValues("idHoursPackageResume");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouHaveToChooseTheDataToApprove, "Warning", "");
                return;
            }

            int count = 0;
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTablePackageHours.Select(string.Format("idHoursPackageResume = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idHoursPackageResume = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployee"].ToString();
                    try
                    {
                        DateTime date = Convert.ToDateTime(dr[0]["date"]);
                        if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, date) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                        {
                            ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                            continue;
                        }

                        DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                        String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "PT"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "EN"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "FR"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "ES"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        // The call passes the record id, employee, date, true and a fixed
                        // identifier constant. The delete handler below calls the same method with
                        // a different constant. Any result of zero or more counts.
                        if (TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeApproved(idHoursPackageResume, idEmployees, date, true, "28e78659-e182-484f-9a16-3db0aaffd012") >= 0)
                        {
                            count++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error("", ex);
                    }
                }
            }
            // Always reports Success with the number of updated records, because this tab has no
            // pending-approval path.
            ShowAlertBox(Localization.Resx.ApprovalCompletedApprovedM + " " + count + " " + Localization.Resx.NewRegistrationS, "Success", "");

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();

        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }
    /// <summary>
    /// Deletes the selected hours-package records. It mirrors the approve handler and differs only
    /// in the audit identifier and the last constant passed to UpdateHoursPackageResumeApproved.
    /// The audit text uses the same PackageHoursApprovedEmployee resource key as approval.
    /// </summary>
    protected void ASPxButtonDeleteSelectedPackageHours_Click(object sender, EventArgs e)
    {
        try
        {
            List<Object> keyList = ASPxGridViewPackageHours.GetSelectedFieldValues("idHoursPackageResume");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustChooseTheDataToDelete, "Warning", "");
                return;
            }

            int count = 0;
            foreach (Object keyValue in keyList)
            {
                DataRow[] dr = sessionDataTablePackageHours.Select(string.Format("idHoursPackageResume = '{0}'", keyValue.ToString()));
                if (dr.Length != 0)
                {
                    string idHoursPackageResume = keyValue.ToString();
                    string idEmployees = dr[0]["idEmployee"].ToString();
                    try
                    {
                        DateTime date = Convert.ToDateTime(dr[0]["date"]);
                        if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, date) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, date)))
                        {
                            ShowAlertBox(Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                            continue;
                        }

                        DataTable employee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);
                        String recordMenuPT = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "PT"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuEN = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "EN"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuFR = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "FR"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        String recordMenuES = string.Format(time.track.logic.Shared.Rm_GetString("PackageHoursApprovedEmployee", "ES"), date.ToString("yyyy-MM-dd"), employee.Rows[0]["name"]);
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", recordMenuPT, recordMenuEN, recordMenuFR, recordMenuES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                        // The boolean argument is true here as well. The constant is the only
                        // value that tells this call apart from the approval call.
                        if (TimeTrackLogic.Logic.DbMethods.UpdateHoursPackageResumeApproved(idHoursPackageResume, idEmployees, date, true, "68ede2c3-9336-47dd-96c3-5f966c6eca6e") >= 0)
                        {
                            count++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error("", ex);
                    }
                }
            }
            // Reports the deleted count followed by the localized Data word.
            ShowAlertBox(Localization.Resx.ProcessConcludedHaveBeenDeleted + " " + count + " " + Localization.Resx.Data, "Success", "");

            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
            {
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit, true, false, null);
            }
            LoadInitData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    /// <summary>
    /// Takes over the grid's inline update: the edit is cancelled and the event marked handled, so
    /// the grid does not write to its data source. The new values go into the cached extra-hours
    /// table, and they reach the database only when ButtonSave_Click runs.
    /// </summary>
    protected void ASPxGridViewExtraHours_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // Cancelar edição normal
        ASPxGridViewExtraHours.CancelEdit();
        // Without e.Cancel the grid would try to apply the update to its data source itself.
        e.Cancel = true;

        // Rows are matched by value, not by a key: the date text before its first space must
        // match, and so must the extraHours text. For example, "D 00:00:00" and "D 08:00:00" both
        // reduce to "D". Every cached row matching both tests receives the new values.
        for (int i=0;i<sessionDataTableExtraHours.Rows.Count;i++)
        {
            if (sessionDataTableExtraHours.Rows[i]["date"].ToString().Split(' ')[0] == e.NewValues["date"].ToString().Split(' ')[0]
                && sessionDataTableExtraHours.Rows[i]["extraHours"].ToString() == e.NewValues["extraHours"].ToString() )
            {
                // The approval flag is stored as a boolean. Null compensation, fundament and
                // observation values become empty strings, so ButtonSave_Click can call ToString
                // on them and compare them as text.
                sessionDataTableExtraHours.Rows[i]["extraHoursAproved"]= Convert.ToBoolean(e.NewValues["extraHoursAproved"]);
                if (e.NewValues["compensation"]==null)
                    sessionDataTableExtraHours.Rows[i]["compensation"] = "";
                else
                    sessionDataTableExtraHours.Rows[i]["compensation"] = e.NewValues["compensation"].ToString();
                if (e.NewValues["fundament"] == null)
                    sessionDataTableExtraHours.Rows[i]["fundament"] = "";
                else
                    sessionDataTableExtraHours.Rows[i]["fundament"] = e.NewValues["fundament"].ToString();
                if (e.NewValues["validationObs"] == null)
                    sessionDataTableExtraHours.Rows[i]["validationObs"] = "";
                else
                    sessionDataTableExtraHours.Rows[i]["validationObs"] = e.NewValues["validationObs"].ToString();
            }
        }
    }
}
