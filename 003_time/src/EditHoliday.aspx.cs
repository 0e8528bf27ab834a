/*
 * Shows the holidays that apply to a chosen year in a grid, with add, edit, delete and Excel
 * export gated by permissions. On the first request all holidays are loaded into _dtAllHolidays
 * with an added MonthText column, and the year combo is set to the current year. loadHolidaysYear
 * then copies the fixed holidays and those of that year into _dtHolidaysYear; the grid binds to
 * this table and later postbacks rebind from it. Changing the year refilters, and a successful
 * delete reloads the full table and then refilters. Deletion depends on the confirmation answer
 * posted in the confirm_value form field.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using DataLayer;
using time.track.logic;
using Resources = time.track.logic.Resources;

public partial class Configurations_EditHoliday : BasePageExtended
{
    /// <summary>
    /// Localized texts for the delete confirmation, filled by loadLanguageResources on every
    /// request. yes holds the same Confirm text that ImageDeleteHoliday compares the posted answer
    /// against.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (TimeTrackLogic == null)
            {
                RedirectToLoginN();
                return;
            }
            // Texts are set before the read check, as on every request.
            loadLanguageResources();
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsHolidaysRead))
            {
                ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }
            // Without the create right only the New button is hidden.
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsHolidaysCreate))
            {
                ButtonNew.Visible = false;
            }
            if (!IsCallback && !IsPostBack)
            {
                string messagePT = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "PT"), (Shared.Rm_GetString("Search", "PT") + " " + Shared.Rm_GetString("Holidays", "PT"))));
                string messageEN = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "EN"), (Shared.Rm_GetString("Search", "EN") + " " + Shared.Rm_GetString("Holidays", "EN"))));
                string messageFR = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "FR"), (Shared.Rm_GetString("Search", "FR") + " " + Shared.Rm_GetString("Holidays", "FR"))));
                string messageES = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "ES"), (Shared.Rm_GetString("Search", "ES") + " " + Shared.Rm_GetString("Holidays", "ES"))));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                SaveLog(Request.Url.AbsolutePath);

                // The combo is filled from Parameters.Years, and the item whose text equals the
                // current year is selected. If no item matches, this loop selects nothing.
                ASPxComboBoxYear.Items.Clear();
                ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
                for (int i = 0; i < ASPxComboBoxYear.Items.Count; i++)
                {
                    if (ASPxComboBoxYear.Items[i].Text.Equals(DateTime.Now.Year.ToString()))
                    {
                        ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items[i].Index;
                    }
                }

                // LoadInitData must run before loadHolidaysYear, because the latter filters
                // _dtAllHolidays.
                LoadInitData();
                loadHolidaysYear(DateTime.Now.Year);
            }
            if (IsCallback || IsPostBack)
            {
                // Postbacks rebind the already filtered year table without reading the database.
                if (_dtHolidaysYear != null)
                {
                    ASPxGridView1.DataSource = _dtHolidaysYear;
                    ASPxGridView1.DataBind();
                }
            }
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions("", ex, MethodBase.GetCurrentMethod().Name);
            RedirectToLoginN();
        }
    }

    /// <summary>
    /// Load da todas as linguaguens específicas da página
    /// </summary>
    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.Holidays;
        ButtonNew.Text = Resources.Localization.Resx.New;
        ASPxLabel4.Text = Resources.Localization.Resx.Year + ":";

        // Every column is cast to GridViewDataTextColumn and matched by Name. The delete and edit
        // columns are hidden for users lacking the delete or update right respectively.
        for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
        {
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("name"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Name;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("day"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Day;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("MonthText"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Month;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("delete"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Delete;
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsHolidaysDelete))
                {
                    ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Visible = false;
                }
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("edit"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Edit;
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsHolidaysUpdate))
                {
                    ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Visible = false;
                }
            }
        }

        // Summary.Text is assigned again below, so Page02Records is the text that remains.
        ASPxGridView1.SettingsPager.Summary.Text = Resources.Localization.Resx.NoDataForPages;
        ASPxGridView1.SettingsText.GroupPanel = Resources.Localization.Resx.GroupColumns;
        ASPxGridView1.SettingsText.EmptyDataRow = Resources.Localization.Resx.NoData;
        ASPxGridView1.SettingsLoadingPanel.Text = Resources.Localization.Resx.Refresh;
        ASPxGridView1.SettingsPager.AllButton.Text = Resources.Localization.Resx.AllF;
        ASPxGridView1.SettingsPager.Summary.AllPagesText = Resources.Localization.Resx.Page02Records;
        ASPxGridView1.SettingsPager.Summary.Text = Resources.Localization.Resx.Page02Records;
        ASPxGridView1.SettingsPager.NextPageButton.Text = Resources.Localization.Resx.Next;
        ASPxGridView1.SettingsPager.PrevPageButton.Text = Resources.Localization.Resx.Previous;

        delete = Resources.Localization.Resx.DeleteQuestion;
        yes = Resources.Localization.Resx.Confirm;
        no = Resources.Localization.Resx.Cancel;
    }

    // Load Init Data
    private void LoadInitData()
    {
        // The full list is kept in _dtAllHolidays, and each year view is a filtered copy of it, so
        // holidays are read from the database only here.
        _dtAllHolidays = TimeTrackLogic.Logic.DbMethods.getAllHolidays();

        if (_dtAllHolidays != null)
        {
            // MonthText holds the month name: a month value of 3 reads Parameters.Months[2].
            _dtAllHolidays.Columns.Add("MonthText", typeof(string));
            for (int i = 0; i < _dtAllHolidays.Rows.Count; i++)
            {
                // A null or out-of-range month is ignored, which leaves MonthText empty for that
                // row instead of stopping the load.
                try
                {
                    _dtAllHolidays.Rows[i]["MonthText"] = TimeTrackLogic.Logic.Parameters.Months[Convert.ToInt32(_dtAllHolidays.Rows[i]["month"]) - 1].ToString();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Configurations/AddHoliday.aspx");
    }

    protected void ImageEditHoliday_Command(object sender, CommandEventArgs e)
    {
        string idHoliday = e.CommandArgument.ToString();
        Response.Redirect("~/Configurations/AddHoliday.aspx?idHoliday=" + idHoliday);
    }

    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The year comes from the item position, not its text: index + (current year - 10). Index
        // 0 is therefore ten years back and index 10 is the current year. This matches the combo
        // only when Parameters.Years lists years in order starting ten years before the current
        // one.
        loadHolidaysYear(ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10));
    }

    private void loadHolidaysYear(int year)
    {
        try
        {
            if (_dtHolidaysYear == null)
            {
                _dtHolidaysYear = _dtAllHolidays.Copy();
            }
            _dtHolidaysYear.Clear();
            // Boolean true formats as "True", giving for example "fixed = True OR year = Y". Fixed
            // holidays therefore appear in every year, and the others only in their own year.
            string filter = string.Format("fixed = {0} OR year = {1}", true, year);
            DataRow[] select = _dtAllHolidays.Select(filter);
            // The filtered rows become the new _dtHolidaysYear, which both the grid and the Excel
            // export read.
            _dtHolidaysYear = ConvertDataRowToTable(select);
            ASPxGridView1.DataSource = _dtHolidaysYear;
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // A null _dtAllHolidays, for example when getAllHolidays returned nothing, fails
            // inside this try and is only logged.
            time.track.utils.Shared.Log.Error("Error loading holidays for year " + year + ": " + ex.Message, ex);
        }
    }

    private DataTable ConvertDataRowToTable(DataRow[] ar)
    {
        try
        {
            // Clone copies the schema, including MonthText, without any rows; ImportRow then
            // copies each selected row's values. Any error returns null, which leaves the grid
            // without a data source.
            DataTable clone = _dtAllHolidays.Clone();
            foreach (var a in ar)
            {
                clone.ImportRow(a);
            }
            return clone;
        }
        catch (Exception)
        {
            return null;
        }
    }

    protected void ImageDeleteHoliday_Command(object sender, CommandEventArgs e)
    {
        try
        {
            // The dialog's answers arrive comma-separated in confirm_value, and only the last one
            // counts. A missing field throws into the catch below, which shows the delete error.
            string[] values = Request.Form["confirm_value"].Split(',');

            // args[0] is the holiday id, and args[1] is its name, used only in the audit text.
            string[] args = e.CommandArgument.ToString().Split(';');
            // Any answer other than the localized Confirm text leaves the holiday untouched, with
            // no message.
            if (values[values.Length - 1] == Resources.Localization.Resx.Confirm)
            {
                string messagePT = string.Format(Shared.Rm_GetString("Holiday", "PT") + " {0}", args[1]);
                string messageEN = string.Format(Shared.Rm_GetString("Holiday", "EN") + " {0}", args[1]);
                string messageFR = string.Format(Shared.Rm_GetString("Holiday", "FR") + " {0}", args[1]);
                string messageES = string.Format(Shared.Rm_GetString("Holiday", "ES") + " {0}", args[1]);
                // The audit is written before the delete, so it is recorded even when the delete
                // fails.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // A return value of 0 counts as success. The full list is then reloaded and
                // filtered again for the selected year, so the deleted row leaves the grid.
                if (TimeTrackLogic.Logic.DbMethods.delHolidays(args[0]) == 0)
                {
                    ShowAlertBox(Resources.Localization.Resx.HolidaySuccessfullyDeleted, "Success", "");
                    LoadInitData();
                    loadHolidaysYear(ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10));
                }
                else
                {
                    ShowAlertBox(Resources.Localization.Resx.ErrorDeletingHoliday, "Error", "");
                }
            }
        }
        catch (Exception ex)
        {
            ShowAlertBox(Resources.Localization.Resx.ErrorDeletingHoliday, "Error", "");
            time.track.utils.Shared.Log.Error("Error delete holiday: " + ex.Message, ex);
        }
    }

    protected void ImageButtonXLS_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Exports only the holidays of the selected year, exactly as held in _dtHolidaysYear,
            // and nothing when that table is null or empty.
            if (_dtHolidaysYear != null && _dtHolidaysYear.Rows.Count > 0)
            {
                DataTable dtExcel = new DataTable();
                dtExcel.Columns.Add(Resources.Localization.Resx.Day, typeof(string));
                dtExcel.Columns.Add(Resources.Localization.Resx.Month, typeof(string));
                dtExcel.Columns.Add(Resources.Localization.Resx.Name, typeof(string));

                for (int i = 0; i < _dtHolidaysYear.Rows.Count; i++)
                {
                    dtExcel.Rows.Add(_dtHolidaysYear.Rows[i]["day"].ToString(),
                         _dtHolidaysYear.Rows[i]["MonthText"].ToString(),
                        _dtHolidaysYear.Rows[i]["name"].ToString()
                    );
                }

                DownloadExcelFile(Resources.Localization.Resx.Holidays, dtExcel);
            }
        }
        catch (Exception ex)
        {
            // Export errors are logged without showing an alert.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
}
