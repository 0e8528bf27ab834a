/*
 * Lists the configured devices in a grid, leaving out the one device that LoadInitData removes. A
 * user with the right permissions can open the add page, export the list to Excel, or queue
 * restart and import commands. Page_Load checks the session and the read right and applies
 * localized texts. On the first request it writes an audit entry and loads the device table; on
 * later postbacks and callbacks it only rebinds the grid from the stored _dtDevices. The row
 * buttons pass "id;label" command arguments, which the handlers split, audit and turn into queued
 * commands through CreateCommand.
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

public partial class Configurations_EditDevice : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without a logic object there is no user context for permission checks or audits, so
            // the user is sent to login before anything else uses it.
            if (TimeTrackLogic == null)
            {
                RedirectToLoginN();
                return;
            }
            // Captions are applied on every request and before the permission check, so page texts
            // and grid headers follow the current language.
            loadLanguageResources();
            // Missing the read right ends the request here, and the alert receives the employee's
            // home URL as its third argument.
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesRead))
            {
                ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }
            // Without the create right only the New button is hidden; the list itself is still
            // shown.
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesCreate))
            {
                ButtonNew.Visible = false;
            }
            // First request only: the page view is audited, the URL is logged and the device table
            // is loaded once.
            if (!IsCallback && !IsPostBack)
            {
                // Each message is the localized ViewPage template filled with "Search" plus the
                // lowercased "Devices" text, built once per language because addSystemAudit takes
                // one text for each of PT, EN, FR and ES.
                string messagePT = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "PT"), (Shared.Rm_GetString("Search", "PT") + " " + Shared.Rm_GetString("Devices", "PT").ToLower())));
                string messageEN = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "EN"), (Shared.Rm_GetString("Search", "EN") + " " + Shared.Rm_GetString("Devices", "EN").ToLower())));
                string messageFR = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "FR"), (Shared.Rm_GetString("Search", "FR") + " " + Shared.Rm_GetString("Devices", "FR").ToLower())));
                string messageES = string.Format("{0}", String.Format(Shared.Rm_GetString("ViewPage", "ES"), (Shared.Rm_GetString("Search", "ES") + " " + Shared.Rm_GetString("Devices", "ES").ToLower())));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                SaveLog(Request.Url.AbsolutePath);

                LoadInitData();
            }
            // Postbacks and callbacks rebind from _dtDevices instead of calling getAllDevices
            // again, so paging, sorting and row commands work from the table loaded on the first
            // request.
            if (IsCallback || IsPostBack)
            {
                if (_dtDevices != null)
                {
                    ASPxGridView1.DataSource = _dtDevices;
                    ASPxGridView1.DataBind();
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while loading is logged under the method name and ends on the login page
            // rather than on a partly built page.
            TimeTrackLogic.Logic.LogExceptions("", ex, MethodBase.GetCurrentMethod().Name);
            RedirectToLoginN();
        }
    }

    /// <summary>
    /// Load da todas as linguaguens específicas da página
    /// </summary>
    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.Devices;
        ButtonNew.Text = Resources.Localization.Resx.New;

        // Columns are matched by Name, and every column is cast to GridViewDataTextColumn. A
        // column of another type would throw here, and Page_Load's catch would then send the user
        // to login.
        for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
        {
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("name"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Name;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("edit"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.Edit;
                // The edit column is hidden, not removed, for users without the update right.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDevicesUpdate))
                {
                    ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Visible = false;
                }
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("ipAddress"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.IpAdress;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("serialNumber"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.SerialNumber;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("lastCommunication"))
            {
                ((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Caption = Resources.Localization.Resx.LastCommunication;
            }
        }

        // Summary.Text is assigned again further down, so the Page02Records text is the one that
        // remains.
        ASPxGridView1.SettingsPager.Summary.Text = Resources.Localization.Resx.NoDataForPages;
        ASPxGridView1.SettingsText.GroupPanel = Resources.Localization.Resx.GroupColumns;
        ASPxGridView1.SettingsText.EmptyDataRow = Resources.Localization.Resx.NoData;
        ASPxGridView1.SettingsLoadingPanel.Text = Resources.Localization.Resx.Refresh;
        ASPxGridView1.SettingsPager.AllButton.Text = Resources.Localization.Resx.AllF;
        ASPxGridView1.SettingsPager.Summary.AllPagesText = Resources.Localization.Resx.Page02Records;
        ASPxGridView1.SettingsPager.Summary.Text = Resources.Localization.Resx.Page02Records;
        ASPxGridView1.SettingsPager.NextPageButton.Text = Resources.Localization.Resx.Next;
        ASPxGridView1.SettingsPager.PrevPageButton.Text = Resources.Localization.Resx.Previous;
    }

    // Load Init Data
    private void LoadInitData()
    {
        // The result is kept in _dtDevices, so later postbacks and the Excel export work from this
        // same table.
        _dtDevices = TimeTrackLogic.Logic.DbMethods.getAllDevices();

        // Remove Server from the list
        DataRow[] result = _dtDevices.Select("idDevices = \'" + "1b427d1e-48e0-43b4-b960-30020af78eaa" + "\'");
        // Only the first matching row is removed, and an empty match leaves the table as it was
        // loaded.
        if (result.Length != 0)
        {
            _dtDevices.Rows.Remove(result[0]);
        }

        ASPxGridView1.DataSource = _dtDevices;
        ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Configurations/AddDevice.aspx");
    }

    protected void ImageEditDevice_Command(object sender, CommandEventArgs e)
    {
        string idDevice = e.CommandArgument.ToString();
        // The row's device id is appended as idDevice to the same page that ButtonNew opens.
        Response.Redirect("~/Configurations/AddDevice.aspx?idDevice=" + idDevice);
    }

    protected void ImageButtonXLS_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Nothing is downloaded when there is no table or when it has no rows.
            if (_dtDevices != null && _dtDevices.Rows.Count > 0)
            {
                // The export table uses localized captions as column names and stores every value
                // through ToString, so a DBNull lastCommunication becomes an empty cell.
                DataTable dtExcel = new DataTable();
                dtExcel.Columns.Add(Resources.Localization.Resx.Name, typeof(string));
                dtExcel.Columns.Add(Resources.Localization.Resx.IpAdress, typeof(string));
                dtExcel.Columns.Add(Resources.Localization.Resx.SerialNumber, typeof(string));
                dtExcel.Columns.Add(Resources.Localization.Resx.LastCommunication, typeof(string));

                for (int i = 0; i < _dtDevices.Rows.Count; i++)
                {
                    dtExcel.Rows.Add(_dtDevices.Rows[i]["name"].ToString(),
                        _dtDevices.Rows[i]["ipAddress"].ToString(),
                        _dtDevices.Rows[i]["serialNumber"].ToString(),
                        _dtDevices.Rows[i]["lastCommunication"].ToString()
                    );
                }

                DownloadExcelFile(Resources.Localization.Resx.Devices, dtExcel);
            }
        }
        catch (Exception ex)
        {
            // Export errors are only logged, and the user sees no alert.
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

    protected void ImageRestartDevice_Command(object sender, CommandEventArgs e)
    {
        // The argument is expected as "deviceId;label": args[0] addresses the command and args[1]
        // only names the device in texts. An argument without ';' makes args[1] out of range.
        string[] args = e.CommandArgument.ToString().Split(';');
        // The same restart text fills all four language slots of the audit.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", Resources.Localization.Resx.Restart + " " + args[1], Resources.Localization.Resx.Restart + " " + args[1], Resources.Localization.Resx.Restart + " " + args[1], Resources.Localization.Resx.Restart + " " + args[1], TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // The restart is stored as a command record for the device, with an empty parameter string
        // and the current user's id. The alert reports that it was saved, not that the device
        // restarted.
        TimeTrackLogic.Logic.DbMethods.CreateCommand(args[0], "19023c07-3c3b-4a30-b17f-63a8ed6d419e", "", TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), Resources.Localization.Resx.Restart + " " + args[1]);
        ShowAlertBox(Resources.Localization.Resx.InformationSavedDatabase, "Info", "");
    }

    protected void ASPxButtonImportMobileMovements_Click(object sender, EventArgs e)
    {
        // One import command is queued for each enabled user, all addressed to the device id that
        // LoadInitData removes from the grid. Each user's own id goes where the other handlers
        // pass the current user's. A null or empty list queues nothing, but the alert is still
        // shown.
        DataTable dtEmps = TimeTrackLogic.Logic.DbMethods.GetAllUsersEnable();
        if (dtEmps != null && dtEmps.Rows.Count > 0)
        {
            foreach (DataRow row in dtEmps.Rows)
            {
                TimeTrackLogic.Logic.DbMethods.CreateCommand("1b427d1e-48e0-43b4-b960-30020af78eaa", "de90a658-eff5-4202-8e63-53bea3e7a8f3", "", row["idUsers"].ToString(), "Importar movimentos mobile do utilizador: " + row["employeeName"]?.ToString());
            }
        }
        ShowAlertBox(Resources.Localization.Resx.InformationSavedDatabase, "Info", "");
    }

    protected void ImageImportMovements_Command(object sender, CommandEventArgs e)
    {
        string[] args = e.CommandArgument.ToString().Split(';');
        // The audit text is fixed Portuguese wording plus the label from the argument, repeated in
        // every language slot.
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", "Importar movimentos do terminal " + args[1], "Importar movimentos do terminal " + args[1], "Importar movimentos do terminal " + args[1], "Importar movimentos do terminal " + args[1], TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // Queued with the parameter string "false"; the stored description leaves out the label
        // that the audit includes.
        TimeTrackLogic.Logic.DbMethods.CreateCommand(args[0], "e14d30a5-ec57-4c23-b450-ffffbb0a9078", "false", TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Importar movimentos do terminal");
        ShowAlertBox(Resources.Localization.Resx.InformationSavedDatabase, "Info", "");
    }

    protected void ImageImportEmployees_Command(object sender, CommandEventArgs e)
    {
        string[] args = e.CommandArgument.ToString().Split(';');
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", "Importar utilizadores do terminal " + args[1], "Importar utilizadores do terminal " + args[1], "Importar utilizadores do terminal " + args[1], "Importar utilizadores do terminal " + args[1], TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        // Queued with the parameter string "15|true|true", which is passed through unchanged.
        TimeTrackLogic.Logic.DbMethods.CreateCommand(args[0], "f080e568-b1bc-48ad-a13e-3d2baeed800f", "15|true|true", TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Importar utilizadores do terminal " + args[1]);
        ShowAlertBox(Resources.Localization.Resx.InformationSavedDatabase, "Info", "");
    }
}
