/*
 * Lets a user download an empty four-column reasons template, upload a filled-in Excel sheet,
 * preview its first worksheet in a grid and then import each data row as a reason. UploadFile
 * saves the upload into the temp folder, reads the sheet into dtExcel and builds one grid column
 * per sheet column. Page_Load rebinds that same dtExcel on later postbacks so the preview
 * persists, and ButtonImport_Click walks it to insert or update reasons. An upload must therefore
 * come before the import, and the sheet's columns must keep the template order: code, name,
 * description, abbreviation.
 */
using System;
using System.Data;
using System.IO;
using DevExpress.Web;
using time.track.utils;
using ExcelDataReader;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    public partial class IntegrationExcelReasons : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything below dereferences TimeTrackLogic, so a fresh session or a missing logic
            // object redirects before any control is touched.
            if (Session.IsNewSession || TimeTrackLogic == null) { RedirectToLoginN(); return; }

            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            loadLanguageResources();

            // Only on-premises installs need the exportation module licence; cloud installs skip
            // the check. Returning here leaves the grid unbound for this request.
            if (!TimeTrackLogic.IsCloud() && !TimeTrackLogic.fLicence.ModuleExportation)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ModuleNotPurchased, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);

                return;
            }

            // Runs on the first GET only. It writes one view-page audit entry, localized four
            // ways, and prepares the temp path that UploadFile later joins with the file name.
            if (!IsCallback && !IsPostBack)
            {
                string descIT = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), "Microsoft excel");
                string descEN = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), "Microsoft excel");
                string descFR = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), "Microsoft excel");
                string descES = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), "Microsoft excel");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", descIT, descEN, descFR, descES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                UpdateTempPath();

                return;
            }

            // On a postback with an uploaded sheet, the grid is rebound from dtExcel so the
            // preview stays visible. With no upload yet, the grid is left as declared.
            if (dtExcel != null)
            {
                ASPxGridView1.Visible = true;
                ASPxGridView1.DataSource = dtExcel;
                ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            ButtonUploadDocument.Text = time.track.logic.Resources.Localization.Resx.Load;
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Import;
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {

            // A count of one means only the header row came through, so there is nothing to
            // import.
            if (dtExcel == null || dtExcel.Rows.Count <= 1) { ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoUsersToImportPlease, "Error", ""); return; }

            try
            {
                Log.Debug("Proccess excel file");

                for (int i = 1; i < dtExcel.Rows.Count; i++) // row 0 is the template's header
                {
                    string code = dtExcel.Rows[i][0].ToString();
                    string name = dtExcel.Rows[i][1].ToString();
                    string description = dtExcel.Rows[i][2].ToString();
                    string abbreviation = dtExcel.Rows[i][3].ToString();

                    // The reason code is the match key. If a reason with this code exists, its
                    // first match has name, description and abbreviation overwritten from the
                    // sheet; otherwise a new reason is created.
                    DataTable dt = TimeTrackLogic.Logic.DbMethods.getReasonsByCode(code); if (dt != null && dt.Rows.Count > 0)
                    {
                        TimeTrackLogic.Logic.DbMethods.UpdateReasonsCode(dt.Rows[0]["idReasons"].ToString(), name, description, code, abbreviation);
                    }
                    else
                    {
                        // Only name, description, code and abbreviation come from the sheet. Every
                        // other flag, colour and number is fixed for all imported reasons.
                        TimeTrackLogic.Logic.DbMethods.addReasons(name, description, code, "White", "Blue", 0, 0, true, false, false, false, false,
                        false, false, false, false, false, false, false, false, false, false, false, true, false, true, false, false, false,
                        false, false, "White", "Blue", false, false, false, 0, true, "", 0, 0, false, false, abbreviation, false, false, false, false, false);
                    }
                }

                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted, "Success", "");
            }
            catch (Exception ex)
            {
                // An exception stops the remaining rows. Rows handled before it are not undone
                // here.
                Log.Error("Error import movements from excel", ex);

                ShowAlertBox(time.track.logic.Resources.Localization.Resx.AnErrorOccurredImportProcessMakeSure, "Error", "");
            }

        }

        protected void UploadFile(object sender, EventArgs e)
        {
            string file;
            // GetFileName keeps only the last segment of the client-supplied name, so directory
            // parts are dropped before the name is joined to tempPath.
            file = Path.GetFileName(FileUploadDocument.FileName ?? "");

            string path = Path.Combine(tempPath, file);

            // The combined path must resolve to a file directly inside the temp folder. Otherwise
            // the upload is dropped, with only a debug log and no message to the user.
            if (!IsInTempFolder(path))
            {
                Log.Debug("Invalid file name: " + file);
                return;
            }

            FileUploadDocument.SaveAs(path);

            Label1.Visible = true;

            try
            {
                // The button is enabled before parsing and switched off again in the catch. A read
                // failure therefore leaves the import disabled and dtExcel cleared.
                ButtonImport.Enabled = true;

                Log.Debug("Process file: " + file);

                // This is a substring test, so .xlsx files and any name containing .xls pass.
                // Other files are saved but not parsed, and dtExcel keeps whatever it held.
                if (file.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // Without configuration, AsDataSet treats the header as an ordinary
                            // row and names columns Column0, Column1 and so on. That is why the
                            // import skips row 0 and why the grid fields below use that naming.
                            DataSet result = reader.AsDataSet();

                            if (result.Tables.Count > 0)
                            {
                                dtExcel = result.Tables[0];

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
        /// Compares the resolved directory of path with the resolved tempPath, ignoring case and
        /// trailing separators. For example, a file name of report.xlsx resolves into tempPath
        /// itself and passes, while a path resolving to any other directory fails.
        /// </summary>
        private bool IsInTempFolder(string path)
        {
            string baseDir = Path.GetFullPath(tempPath + @"\").TrimEnd('\\', '/');
            string fileDir = Path.GetDirectoryName(Path.GetFullPath(path)) ?? "";
            return string.Equals(fileDir.TrimEnd('\\'), baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Produces the blank sheet users fill in. Its column order is exactly the positional order
        /// ButtonImport_Click reads, so reordering one requires reordering the other.
        /// </summary>
        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("Código", typeof(string));
                dt.Columns.Add("Nome", typeof(string));
                dt.Columns.Add("Descrição", typeof(string));
                dt.Columns.Add("Abreviatura", typeof(string));

                DownloadExcelFile(time.track.logic.Resources.Localization.Resx.ExcelFile, dt);
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
        }
    }
}
