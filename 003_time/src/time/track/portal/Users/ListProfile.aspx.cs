/*
 * Lists the access profiles (roles) in a DevExpress grid with localized captions, leaving out one
 * fixed role, and offers new, edit, copy and Excel export actions. Page_Load first checks for the
 * session logic object and sends the user to login without it. Only on the first non-callback
 * request does it localize the page, bind the grid and write a view audit entry in four languages.
 * Edit and copy both redirect to the profile page, passing the role id under different query keys,
 * and the export builds its table from the same roles as the grid.
 */
using DevExpress.Web;
using System;
using System.Data;
using time.track.logic;
using static time.track.utils.Shared;
using time.track.logic.Resources.Localization;

namespace time.track.portal.Users
{
    public partial class ListProfile : BasePageExtended
    {
        /// <summary>
        /// Role table filled by LoadListProfiles. Page fields are not kept between requests, so on
        /// a postback it is null until it is loaded again.
        /// </summary>
        private DataTable _listProfiles;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Nothing below can run without the session logic object, so the user goes to the
            // login page instead.
            if (TimeTrackLogic == null)
            {
                BasePage.RedirectToLoginN();
            }
            else
            {
                // Localizing, binding and auditing run once, on the initial GET. Postbacks and
                // callbacks skip them.
                if (!IsCallback && !IsPostBack)
                {
                    LoadSettingsResx();

                    LoadListProfiles();

                    // Each message puts the localized "Profiles" word into the localized
                    // "ViewPage" format for one language, so the audit entry carries all four
                    // texts.
                    string messagePT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Profiles", "PT"));
                    string messageEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Profiles", "EN"));
                    string messageFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Profiles", "FR"));
                    string messageES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Profiles", "ES"));

                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
            }
        }

        private void LoadSettingsResx()
        {
            // Settings Text Resx
            ButtonNew.Text = Resx.New;
            LabelPageTitle.Text = Resx.Profiles;

            // Colunas da Grelha
            foreach (GridViewDataColumn dataColumn in GridViewEditService.Columns)
            {
                // Captions are compared with the fixed Portuguese texts from the markup. Only
                // exact matches are replaced, and any other column keeps its caption.
                if (dataColumn.Caption.ToString().Equals("Nome"))
                {
                    dataColumn.Caption = Resx.Name;
                }
                else if (dataColumn.Caption.ToString().Equals("Descrição"))
                {
                    dataColumn.Caption = Resx.Description;
                }
                else if (dataColumn.Caption.ToString().Equals("Editar"))
                {
                    dataColumn.Caption = Resx.Edit;
                }
                else if (dataColumn.Caption.ToString().Equals("Apagar"))
                {
                    dataColumn.Caption = Resx.Delete;
                }
                else if (dataColumn.Caption.ToString().Equals("Copiar"))
                {
                    dataColumn.Caption = Resx.Copy;
                }
            }
        }

        protected void ButtonNew_Click1(object sender, EventArgs e)
        {
            Response.Redirect("~/Users/Profile.aspx");
        }

        private void LoadListProfiles()
        {
            // Ler a Lista dos perfis  
            _listProfiles = TimeTrackLogic.Logic.DbMethods.getAllRoles();

            // A null or empty result leaves the grid unbound.
            if (_listProfiles != null && _listProfiles.Rows.Count > 0)
            {
                // retirar o Super Administrador da lista
                var rowsToRemove = _listProfiles.Select("idRoles = 'd6368de2-7c4b-4ca1-a3a1-9f4d8b74ca2d'");
                // Only the first row matching the fixed role id is removed. If no row matches, the
                // table is bound unchanged.
                if (rowsToRemove.Length != 0)
                {
                    _listProfiles.Rows.Remove(rowsToRemove[0]); // Remove the first row found
                }
                // Grelha
                GridViewEditService.DataSource = _listProfiles;
                // Rows are keyed by idRoles, the same id that the edit and copy buttons pass on.
                GridViewEditService.KeyFieldName = "idRoles";
                GridViewEditService.DataBind();
            }
        }

        protected void ImageEditProfile_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Only the text before the first ';' is used as the role id. An argument without ';'
            // is used whole.
            var parts = e.CommandArgument.ToString().Split(';');
            string argIdProfile = parts[0];
            Response.Redirect("~/Users/Profile.aspx?idRoles=" + argIdProfile);
        }

        protected void ImageButtonXLS_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                // On this postback the field starts null, so the roles are read again, which also
                // rebinds the grid.
                if (_listProfiles == null)
                    LoadListProfiles();

                if (_listProfiles != null && _listProfiles.Rows.Count > 0)
                {
                    // The export holds only name and description, with headers in the current
                    // language, and rows in the same order and with the same filtering as the
                    // grid.
                    DataTable dtResult = new DataTable();

                    // Headers da Tabela
                    dtResult.Columns.Add(Resx.Name, typeof(string));
                    dtResult.Columns.Add(Resx.Description, typeof(string));

                    for (int x = 0; x < _listProfiles.Rows.Count; x++)
                    {
                        dtResult.Rows.Add(_listProfiles.Rows[x]["name"].ToString(),
                            _listProfiles.Rows[x]["description"].ToString());
                    }

                    // download file
                    DownloadExcelFile(Resx.Profiles, dtResult);
                }
            }
            catch (Exception ex)
            {
                // Any failure during export is logged with an empty message and swallowed, so the
                // user gets no file and sees no error.
                Log.Error("", ex);
            }
        }

        protected void ImageButtonCopy_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Parsed the same way as edit, but the id is sent as idCopy rather than idRoles.
            var parts = e.CommandArgument.ToString().Split(';');
            string argIdProfileCopy = parts[0];
            Response.Redirect("~/Users/Profile.aspx?idCopy=" + argIdProfileCopy);
        }
    }
}
