/*
 * Shared page helpers that session-backed pages inherit to gate access, record audits, localize
 * and permission-gate grid columns and buttons, export data, and reload cached lookup trees.
 * Almost everything reads or writes state held under TimeTrackLogic, such as the logged-in user,
 * permission checks, the auxiliary tables and the selected tree items, so that state must be
 * loaded before these helpers run. Audit calls pass through AddSystemAudit, which builds one
 * description per culture (PT, EN, FR, ES) from resource strings. Exports write a file to
 * ExcelPath and then open it in a new browser window.
 */
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using static time.track.logic.Utils;
using logic = time.track.logic;
using Shared = time.track.logic.Shared;
using Enums = time.track.utils.Enums;

public class BasePageExtended : BasePage
    {

        /// <summary>
        /// Handler for an UpdatePanel's Unload event. It casts the sender, so it only works when
        /// wired to an UpdatePanel.
        /// </summary>
        protected void UpdatePanel_Unload(object sender, EventArgs e)
        {
            RegisterUpdatePanel((UpdatePanel)sender);
        }

        protected void RegisterUpdatePanel(UpdatePanel panel)
        {
            // The ScriptManager member is reached by reflection because it is non-public. If the
            // lookup finds nothing, the ?. operator skips the call without error.
            var sm = ScriptManager.GetCurrent(Page);
            // this method registers a panel as though it were inside an UpdatePanel
            typeof(ScriptManager).GetMethod("System.Web.UI.IScriptManagerInternal.RegisterUpdatePanel", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(sm, new object[] { panel });
        }

        protected bool ValidateUserAccess(string requiredOid = "")
        {
            // A missing logic object or a fresh session is treated as logged out, and the user is
            // sent to login before any permission check runs.
            if (TimeTrackLogic == null || Session == null || Session.IsNewSession)
            {
                RedirectToLoginN();
                Response.End();
                return false;
            }

            // An empty requiredOid skips the permission check, so only the session test applies. A
            // non-empty one must be one of the user's functions.
            if (!string.IsNullOrEmpty(requiredOid) && !TimeTrackLogic.Logic.FunctionExists(requiredOid))
            {
                ShowAlertBox(logic.Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                // Response.End stops the page, and false tells callers not to continue.
                Response.End();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds an audit entry in four cultures. For each, the pageKey resource text fills the
        /// placeholder of that culture's "ViewPage" format string. The entry is recorded for the
        /// current user, and the request path is then logged.
        /// </summary>
        protected void AddViewPageAudit(string pageKey)
        {
            var dtoPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString(pageKey, "PT"));
            var dtoEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString(pageKey, "EN"));
            var dtoFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString(pageKey, "FR"));
            var dtoES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString(pageKey, "ES"));

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", dtoPT, dtoEN, dtoFR, dtoES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            SaveLog(Request.Url.AbsolutePath);
        }

        public void AddConsultReportAudit(string pageKey, DateTime startDate, DateTime endDate)
        {
            // Nothing is audited when the selection is empty.
            if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeEmployeesSelected.Count > 0)
            {
                // Only employee entries are kept. Selecting employees 12 and 40 plus a department
                // gives "12, 40". A selection of departments alone still audits, with an empty
                // list.
                var args = string.Join(", ", TimeTrackLogic.Logic.EmployeeDetails.ListTreeEmployeesSelected
                    .Where(item => item.Type == Enums.TreeChildType.Employee)
                    .Select(item => item.Number));

                // Only the PT arguments are passed, so EN, FR and ES reuse them through the
                // fallback in AddSystemAudit.
                AddSystemAudit(pageKey,
                    "4a6e396f-1d89-4f5d-b315-097aa408b859",
                    TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                    new object[] { args, SharedUtils.DateTimeToStringOnlyDate(startDate), SharedUtils.DateTimeToStringOnlyDate(endDate) }
                    );
            }
        }
        /// <summary>
        /// Formats the resourceKey string for each culture with that culture's arguments and stores
        /// all four texts as one audit of the given type. If a resource has more placeholders than
        /// there are arguments, string.Format throws a FormatException.
        /// </summary>
        protected void AddSystemAudit(string resourceKey, string auditType, string userId, object[] argsPT = null, object[] argsEN = null, object[] argsFR = null, object[] argsES = null)
        {
            string GenerateDescription(string culture, object[] args) => string.Format(Shared.Rm_GetString(resourceKey, culture), args);

            // Default to empty arrays if not provided
            argsPT = argsPT ?? new object[] { };
            // With argsPT defaulted to an empty array first, every culture ends up with a non-null
            // array.
            argsEN = argsEN ?? argsPT; // Fallback to PT if EN not provided
            argsFR = argsFR ?? argsPT; // Fallback to PT if FR not provided
            argsES = argsES ?? argsPT; // Fallback to PT if ES not provided

            var dtoPT = GenerateDescription("PT", argsPT);
            var dtoEN = GenerateDescription("EN", argsEN);
            var dtoFR = GenerateDescription("FR", argsFR);
            var dtoES = GenerateDescription("ES", argsES);

            TimeTrackLogic.Logic.Core.addSystemAudit(auditType, dtoPT, dtoEN, dtoFR, dtoES, userId, "Portal");
        }

        /// <summary>
        /// Sets the grid's built-in texts from the resource class for the current culture, then
        /// captions and gates its columns. The edit and delete function ids control column
        /// visibility.
        /// </summary>
        protected void ConfigureGridResources(ASPxGridView gridView, string editOid, string deleteOid)
        {
            gridView.SettingsText.GroupPanel = logic.Resources.Localization.Resx.GroupColumns;
            gridView.SettingsPager.Summary.Text = logic.Resources.Localization.Resx.NoDataForPages;
            gridView.SettingsText.EmptyDataRow = logic.Resources.Localization.Resx.NoData;
            gridView.SettingsLoadingPanel.Text = logic.Resources.Localization.Resx.Refresh;
            gridView.SettingsPager.AllButton.Text = logic.Resources.Localization.Resx.AllF;
            gridView.SettingsPager.Summary.AllPagesText = logic.Resources.Localization.Resx.Page02Records;
            gridView.SettingsPager.NextPageButton.Text = logic.Resources.Localization.Resx.Next;
            gridView.SettingsPager.PrevPageButton.Text = logic.Resources.Localization.Resx.Previous;

            UpdateGridViewColumnsCaptions(gridView, editOid, deleteOid);
        }

        /// <summary>
        /// Columns are matched by their Name, not their field name. Unknown names keep their
        /// designer captions.
        /// </summary>
        void UpdateGridViewColumnsCaptions(ASPxGridView gridView, string editOid, string deleteOid)
        {
            foreach (GridViewDataTextColumn column in gridView.Columns.OfType<GridViewDataTextColumn>())
            {
                switch (column.Name)
                {
                    case "edit":
                        column.Caption = logic.Resources.Localization.Resx.Edit;
                        // Visibility changes only when an id is supplied. An empty id leaves the
                        // column as designed, while a supplied id hides the column unless the user
                        // has that function.
                        if (!string.IsNullOrEmpty(editOid))
                            column.Visible = TimeTrackLogic.Logic.FunctionExists(editOid);
                        break;
                    case "delete":
                        column.Caption = logic.Resources.Localization.Resx.Delete;
                        if (!string.IsNullOrEmpty(deleteOid))
                            column.Visible = TimeTrackLogic.Logic.FunctionExists(deleteOid);
                        break;
                    case "btEnableDisable":
                        column.Caption = logic.Resources.Localization.Resx.EnableDisable;
                        // The enable/disable column shares the edit permission.
                        if (!string.IsNullOrEmpty(editOid))
                            column.Visible = TimeTrackLogic.Logic.FunctionExists(editOid);
                        break;
                    case "number":
                        column.Caption = logic.Resources.Localization.Resx.Number;
                        break;
                    case "department":
                        column.Caption = logic.Resources.Localization.Resx.Department;
                        break;
                    case "name":
                        column.Caption = logic.Resources.Localization.Resx.Name;
                        break;
                    case "city":
                        column.Caption = logic.Resources.Localization.Resx.City;
                        break;
                    case "profileName":
                        column.Caption = logic.Resources.Localization.Resx.MonthlyPlan;
                        break;
                    case "rhEmployeeNumber":
                        column.Caption = logic.Resources.Localization.Resx.ErpCode;
                        break;
                    case "costCenter":
                        column.Caption = logic.Resources.Localization.Resx.CostCenter;
                        break;
                }
            }

            // Date columns get a second pass because the text-column loop does not pick them up.
            foreach (GridViewDataDateColumn column in gridView.Columns.OfType<GridViewDataDateColumn>())
            {
                switch (column.Name)
                {
                    case "dateBirth":
                        column.Caption = logic.Resources.Localization.Resx.Birthdate;
                        break;
                    case "date":
                        column.Caption = logic.Resources.Localization.Resx.Date;
                        break;
                    case "startDate":
                        column.Caption = logic.Resources.Localization.Resx.StartDate;
                        break;
                    case "endDate":
                        column.Caption = logic.Resources.Localization.Resx.EndDate;
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike the grid helpers, this always applies the permission check, with no empty-id
        /// shortcut.
        /// </summary>
        protected void ConfigureButtonVisibility(ASPxButton button, string requiredOid)
        {
            button.Visible = TimeTrackLogic.Logic.FunctionExists(requiredOid);
        }

        public void DownloadFile(string nameForFile, DataTable export, string fileType)
        {
            // Spaces become underscores, and a timestamp formatted as yyyy-MM-dd_HHmmss is
            // appended. "Team hours" exported as "PDF" becomes "Team_hours_<timestamp>.pdf". Two
            // exports with the same name in the same second target the same path.
            nameForFile = nameForFile.Replace(" ", "_");
            // Any fileType other than "pdf", in any letter case, falls back to xlsx.
            string fileExtension = fileType.Equals("pdf", StringComparison.OrdinalIgnoreCase) ? "pdf" : "xlsx";
            var fullFilePath = Path.Combine(TimeTrackLogic.ExcelPath, $"{nameForFile}_{DateTime.Now:yyyy-MM-dd_HHmmss}.{fileExtension}");

            time.track.utils.Shared.Log.Debug("FileName: " + fullFilePath);

            if (fileExtension == "xlsx")
            {
                GenerateExcelFile(TimeTrackLogic.Logic, fullFilePath, export);
            }
            else if (fileExtension == "pdf")
            {
                GeneratePdfFile(TimeTrackLogic.Logic, fullFilePath, export);
            }

            // The window opens only if the generator actually produced the file.
            if (File.Exists(fullFilePath))
            {
                // The URL is ExcelUrl followed directly by the file name. So ExcelUrl must already
                // end with a separator and serve the ExcelPath folder.
                var url = TimeTrackLogic.ExcelUrl + Path.GetFileName(fullFilePath);
                // The fixed "OpenWindow" key means that if this registers twice in one request,
                // only the first script is kept.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", $"window.open('{url}','_blank');", true);
            }
        }

        public void DownloadExcelFile(string nameForFile, DataTable export)
        {
            DownloadFile(nameForFile, export, "xlsx");
        }

        public void DownloadPdfFile(string nameForFile, DataTable export)
        {
            DownloadFile(nameForFile, export, "pdf");
        }

        /// <summary>
        /// Nodes whose data item is not a TreeDto are dropped. The default None returns every type,
        /// and any other value keeps only that type.
        /// </summary>
        public List<TreeDto> GetSelectedItems(ASPxTreeList treeList,  Enums.TreeChildType type = Enums.TreeChildType.None)
        {
            return treeList
                .GetSelectedNodes()
                .Select(node => node.DataItem as TreeDto)
                .Where(dto => dto != null && (type == Enums.TreeChildType.None || dto.Type == type))
                .ToList();
        }

        /// <summary>
        /// Reloads the requested tables for the current user, then rebuilds both department trees
        /// from AllAuxTab. The rebuild happens even when both flags are false.
        /// </summary>
        public void RefreshEmployeesDepartmentsData(bool loadEmployees, bool loadDepartments)
        {
            if (loadEmployees)
            {
                TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), false, false);
            }

            if (loadDepartments)
            {
                TimeTrackLogic.Logic.Parameters.AllAuxTab.Departments = TimeTrackLogic.Logic.DbMethods.getAllDepartments(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
                // Must follow the fetch above, since the list is derived from the just-loaded
                // Departments. The admin flag is passed along to it.
                TimeTrackLogic.Logic.Parameters.AllAuxTab.LoadListDepartments(TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin);
            }

            (TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartments, TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployees) = Utils.GetDepartmentsEmployeesTree(TimeTrackLogic.Logic);
        }

        /// <summary>
        /// Optionally reloads cost centers for the user, then always rebuilds the cost-center and
        /// task trees from the cached tables.
        /// </summary>
        public void RefreshCostCenterTasksData(bool loadTasks, bool loadCostCenters)
        {
            if (loadCostCenters)
            {
                TimeTrackLogic.Logic.Parameters.AllAuxTab.CostCenter = TimeTrackLogic.Logic.DbMethods.GetAllCentrosCusto(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString());
            }

            (TimeTrackLogic.Logic.EmployeeDetails.ListTreeCostCenter, TimeTrackLogic.Logic.EmployeeDetails.ListTreeCostCenterTasks) = Utils.GetCostCenterTask(TimeTrackLogic.Logic);
        }

        public void UpdateTempPath()
        {
            // Each call points tempPath at a new folder named with a random 8-character string
            // under TempPath, and creates that folder.
            tempPath = Path.Combine(TimeTrackLogic.TempPath, Utils.RandomString(8));
            Utils.EnsureDirectoryExists(tempPath);
        }

        public void BindGridDataTable(ASPxGridView grid)
        {
            // Binds only when the shared table has rows. A null or empty table leaves the grid's
            // previous data source untouched.
            if (TimeTrackLogic.GridDataTable?.Rows.Count > 0)
            {
                grid.DataSource = TimeTrackLogic.GridDataTable;
                grid.DataBind();
            }
        }
    }
