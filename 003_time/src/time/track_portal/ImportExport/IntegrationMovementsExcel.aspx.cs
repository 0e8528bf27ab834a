/*
 * Imports punch movements from an uploaded Excel sheet: the user downloads a four-column template,
 * uploads it, previews the first worksheet in a grid and then imports each row as a movement for
 * the employee given by number. UploadFile saves and parses the upload into dtExcel, and Page_Load
 * rebinds that table on postbacks. ButtonImport_Click then resolves employee, date, task code and
 * punch type for each row before adding the movement. A failing row does not stop the import; its
 * index is collected into one of six lists by failure kind, and all are reported together after
 * the loop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DevExpress.Web;
using time.track.utils;
using ExcelDataReader;
using static time.track.utils.Shared;


namespace time.track_portal.ImportExport
{
    public partial class IntegrationMovementsExcel : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every later step dereferences TimeTrackLogic, so a new session or a missing logic
            // object redirects straight to login.
            if (Session.IsNewSession || TimeTrackLogic == null) { RedirectToLoginN(); return; }

            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            loadLanguageResources();


            // The exportation module licence is checked only for on-premises installs. Returning
            // here leaves the grid unbound for this request.
            if (!TimeTrackLogic.IsCloud() && !TimeTrackLogic.fLicence.ModuleExportation)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ModuleNotPurchased, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);

                return;
            }

            // Runs on the first request only: it audits the page view, fills the month and year
            // pickers and prepares the temp path. Because LoadData does not clear the month list,
            // running it once keeps the months from being appended again on each postback.
            if (!IsCallback && !IsPostBack)
            {
                string descIT = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), "Microsoft excel");
                string descEN = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), "Microsoft excel");
                string descFR = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), "Microsoft excel");
                string descES = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), "Microsoft excel");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", descIT, descEN, descFR, descES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                LoadData();

                UpdateTempPath();

                return;
            }

            // On postbacks the grid is rebound from dtExcel so an uploaded sheet stays visible
            // between requests.
            if (dtExcel != null)
            {
                ASPxGridView1.Visible = true;
                ASPxGridView1.DataSource = dtExcel;
                ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabelMonth.Text = time.track.logic.Resources.Localization.Resx.Month + ":";
            ASPxLabelYear.Text = time.track.logic.Resources.Localization.Resx.Year + ":";
            ButtonUploadDocument.Text = time.track.logic.Resources.Localization.Resx.Load;
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Import;
        }

        /// <summary>
        /// Preselects the current month by zero-based index; in March, Month is 3, so index 2 is
        /// selected. The year picker is set to index 10, so Parameters.Years needs at least eleven
        /// entries.
        /// </summary>
        private void LoadData()
        {
            ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);

            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);

            ASPxComboBoxYear.SelectedIndex = 10;
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {

            // Only a header row, or no table at all, means nothing to import.
            if (dtExcel == null || dtExcel.Rows.Count <= 1) { ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoUsersToImportPlease, "Error", ""); return; }

            try
            {
                Log.Debug("Proccess excel file");
                // Each list holds zero-based row indices for one failure kind, in this order:
                // invalid employee number, unknown employee, unknown task, unparseable date,
                // unmapped punch type, failed insert.
                List<int> lstErr1 = new List<int>();
                List<int> lstErr2 = new List<int>();
                List<int> lstErr3 = new List<int>();
                List<int> lstErr4 = new List<int>();
                List<int> lstErr5 = new List<int>();
                List<int> lstErr6 = new List<int>();

                // Unlike the reasons import, this loop starts at 0. The header row is expected to
                // fail the employee-number parse and is then skipped by the i != 0 check below.
                // Reported indices are the sheet line minus one, so the first data line is
                // reported as 1.
                for (int i = 0; i < dtExcel.Rows.Count; i++)
                {

                    // Column 1 must parse as an integer employee number. The rest of the row is
                    // read only once that employee is found.
                    if (int.TryParse(dtExcel.Rows[i][1].ToString(), out int nEmployee))
                    {

                        DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(nEmployee);

                        if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                        {

                            string codeTask = dtExcel.Rows[i][0].ToString();
                            string punchTime = dtExcel.Rows[i][2].ToString();
                            string punchType = dtExcel.Rows[i][3].ToString();

                            // DateTime.TryParse uses the server's current culture, so the date
                            // text must be in a format that culture accepts.
                            if (DateTime.TryParse(punchTime, out DateTime pTime))
                            {

                                string idEmployee = dtEmployee.Rows[0]["idEmployees"].ToString();

                                // A row is skipped when the day is locked for that employee, or
                                // when the target is the importing user's own employee and the day
                                // is locked to employees. Each such row shows a warning but goes
                                // into no error list, so the summary can still report success.
                                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployee, pTime) ||
                                 (idEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, pTime)))
                                {
                                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", ""); continue;
                                }

                                DataTable dtTask = TimeTrackLogic.Logic.DbMethods.getTaskManagementByCode(codeTask);

                                // Codes 0 to 10 are accepted without a task match; any other code
                                // must be found by getTaskManagementByCode.
                                if (codeTask == "0" || codeTask == "1" || codeTask == "2" || codeTask == "3" || codeTask == "4" || codeTask == "5" || codeTask == "6" || codeTask == "7" || codeTask == "8" || codeTask == "9" || codeTask == "10" || (dtTask != null && dtTask.Rows.Count > 0))
                                {
                                    string idType = "";
                                    
                                    // Valid punch types depend on the code. Codes 0 to 10 accept
                                    // punch types 0 to 3, each mapped to its own movement type id,
                                    // while task codes accept only 0 and 1; anything else leaves
                                    // idType empty. For example, task code 25 with punch type 2
                                    // gives an empty idType, and the row goes to lstErr5.
                                    if (codeTask == "0" || codeTask == "1" || codeTask == "2" || codeTask == "3" || codeTask == "4" || codeTask == "5" || codeTask == "6" || codeTask == "7" || codeTask == "8" || codeTask == "9" || codeTask == "10")
                                    {
                                        idType = punchType == "0" ? "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" :
                                            (punchType == "1" ? "15fdeb65-f005-4af2-bce3-b65007b2044a" :
                                            (punchType == "2" ? "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" :
                                            punchType == "3" ? "0570cc01-35b1-4060-a64b-dc047fcb5276" : ""));
                                    }
                                    else
                                    {
                                        idType = punchType == "0" ? "84d060d0-e5a8-45f9-b867-5f3553d9418c" :
                                           (punchType == "1" ? "414bd01e-d4f4-4873-a2f2-30b748b36440" : "");
                                    }

                                    if (idType != "")
                                    {

                                        // addMoviment signals failure by returning "-1". The row
                                        // is then recorded in lstErr6 and the loop continues.
                                        if (TimeTrackLogic.Logic.DbMethods.addMoviment(pTime, dtEmployee.Rows[0]["idEmployees"].ToString(), idType, "1b427d1e-48e0-43b4-b960-30020af78eaa", "", TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                                           "Importação de movimento através do excel de tarefas", codeTask, "", "", true, true, false, true, 0, true, "") == "-1")
                                        {

                                            Log.Debug(String.Format("Error add movement, row: {0}", i));
                                            lstErr6.Add(i);
                                        }

                                    }
                                    else
                                    {
                                        Log.Debug(String.Format("Movement type with code {0}, not found, row: {1}", punchType, i));
                                        lstErr5.Add(i);
                                    }
                                }
                                else
                                {
                                    Log.Debug(String.Format("Task with code {0}, not found, row: {1}", codeTask, i));
                                    lstErr3.Add(i);
                                }
                            }
                            else
                            {
                                Log.Debug(String.Format("Cannot parse date {0}, row: {1}", punchTime, i));
                                lstErr4.Add(i);
                            }
                        }
                        else
                        {
                            Log.Debug(String.Format("Employee with number {0}, not found, row: {1}", nEmployee, i));
                            lstErr2.Add(i);
                        }
                    }
                    else
                    {
                        // Row 0 is treated as the header whatever it holds. A non-numeric column 1
                        // there is ignored, but a numeric one is imported like any other row.
                        if (i != 0) // ignore header line
                        {
                            Log.Debug(String.Format("Number of employee not valid: {0}, row: {1}", dtExcel.Rows[i][1], i));
                            lstErr1.Add(i);

                        }
                    }
                }

                // Success is shown only when all six lists are empty. Otherwise an info box is
                // followed by one error box per non-empty list, each joining its indices with
                // commas, e.g. rows 3 and 7 with bad dates give "Linhas com data inválida 3, 7".
                if (lstErr1.Count == 0 && lstErr2.Count == 0 && lstErr3.Count == 0 && lstErr4.Count == 0 && lstErr5.Count == 0 && lstErr6.Count == 0)
                {
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted, "Success", "");
                }
                else
                {
                    ShowAlertBox("Processo concluído, no entanto foram encontrados os seguintes erros", "Info", "");

                    if (lstErr1.Count > 0) { ShowAlertBox("Linhas com número inválido: " + string.Join(", ", lstErr1), "Error", ""); }

                    if (lstErr2.Count > 0) { ShowAlertBox("Linhas com funcionário não encontrado: " + string.Join(", ", lstErr2), "Error", ""); }

                    if (lstErr3.Count > 0) { ShowAlertBox("Linhas com tarefa não encontrada: " + string.Join(", ", lstErr3), "Error", ""); }

                    if (lstErr4.Count > 0) { ShowAlertBox("Linhas com data inválida " + string.Join(", ", lstErr4), "Error", ""); }

                    if (lstErr5.Count > 0) { ShowAlertBox("Linhas com tipo de movimento inválido: " + string.Join(", ", lstErr5), "Error", ""); }

                    if (lstErr6.Count > 0) { ShowAlertBox("Linhas com erro ao adicionar movimento: " + string.Join(", ", lstErr6), "Error", ""); }

                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining rows. Movements added for earlier rows are not
                // undone here, and the collected error lists are not shown.
                Log.Error("Error import movements from excel", ex);

                ShowAlertBox(time.track.logic.Resources.Localization.Resx.AnErrorOccurredImportProcessMakeSure, "Error", "");
            }

        }

        protected void UploadFile(object sender, EventArgs e)
        {
            string file;
            // Only the last segment of the client-supplied name is kept, so any directory parts
            // are discarded before joining with tempPath.
            file = Path.GetFileName(FileUploadDocument.FileName ?? "");

            string path = Path.Combine(tempPath, file);

            // The file is saved only if the resolved path lies directly in the temp folder. A
            // rejected upload just returns, with a debug log only.
            if (!IsInTempFolder(path))
            {
                Log.Debug("Invalid file name: " + file);
                return;
            }

            FileUploadDocument.SaveAs(path);

            Label1.Visible = true;

            try
            {
                // Enabled ahead of parsing; the catch disables it again and clears dtExcel, so a
                // failed read cannot be imported.
                ButtonImport.Enabled = true;

                Log.Debug("Process file: " + file);

                // Matches .xls anywhere in the name, which also covers .xlsx. Other files are
                // saved but not parsed, leaving dtExcel unchanged.
                if (file.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    using (var stream = File.Open(path, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (var reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // With default settings the header stays as row 0, and columns are
                            // named Column0, Column1 and so on. The import loop and the grid
                            // columns rely on both.
                            var result = reader.AsDataSet();

                            if (result.Tables.Count > 0)
                            {
                                dtExcel = result.Tables[0];

                                // Columns are rebuilt on every upload, so a sheet with a different
                                // column count replaces the previous layout. FieldName must match
                                // the AsDataSet column names.
                                ASPxGridView1.Columns.Clear();
                                for (int i = 0; i < dtExcel.Columns.Count; i++)
                                {
                                    string strCaption = "Coluna " + i;
                                    GridViewDataColumn gridCol = new GridViewDataColumn() { Caption = strCaption, FieldName = "Column" + i, Visible = true };
                                    ASPxGridView1.Columns.Add(gridCol);
                                }

                                ASPxGridView1.Visible = true;
                                ASPxGridView1.DataSource = dtExcel;
                                ASPxGridView1.DataBind();

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error open: " + ex.Message, ex);

                dtExcel = null;
                ButtonImport.Enabled = false;
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.AnErrorOccurredImportProcessMakeSure, "Error", "");
            }

        }

        /// <summary>
        /// Resolves both paths fully and compares directories without regard to case or trailing
        /// separators. Any path that resolves outside the temp folder itself returns false.
        /// </summary>
        private bool IsInTempFolder(string path)
        {
            string baseDir = Path.GetFullPath(tempPath + @"\").TrimEnd('\\', '/');
            string fileDir = Path.GetDirectoryName(Path.GetFullPath(path)) ?? "";
            return string.Equals(fileDir.TrimEnd('\\'), baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Column 0 is typed int and the rest are strings. The import reads all four by position
        /// and converts each with ToString, so only the column order matters to it.
        /// </summary>
        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("Código da tarefa", typeof(int));
                dt.Columns.Add("Nº Funcionário", typeof(string));
                dt.Columns.Add("Data - Hora", typeof(string));
                dt.Columns.Add("Entrada/Saída", typeof(string));

                DownloadExcelFile(time.track.logic.Resources.Localization.Resx.ExcelFile, dt);
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
        }
    }
}
