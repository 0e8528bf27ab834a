/*
 * Code-behind for a page that creates or edits one cost center and records an audit entry for each
 * view, load and save. Page_Load reads the id from the query string into idCostCenter, where "-1"
 * means create mode and any other value means edit mode. It checks the matching permission and, on
 * a first request only, binds the stored row. BindDetails keeps that row in dtCostCenterDetails
 * and sets TreeDepartmentFocused to the parent node; ButtonAdd_Click later compares the form
 * against that row and takes the parent from SelectionTree's focused node.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using Resources = time.track.logic.Resources;
using time.track.logic.Dtos;
using time.track.utils;
using Shared = time.track.logic.Shared;

public partial class AuxiliaryTables_CostCenterDetails : BasePageExtended
{
    /// <summary>
    /// Starts at "-1" (create mode) and is replaced by the raw query-string value when present, so
    /// any other value, valid or not, puts the page in edit mode.
    /// </summary>
    public string idCostCenter = "-1";

    /// <summary>
    /// The outer catch logs the exception and redirects to login, so a failure anywhere below,
    /// including in BindDetails, ends the request there instead of showing a half-filled form.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try {
            if (TimeTrackLogic == null) {
                BasePage.RedirectToLoginN();
                return;
            }

            // A failure while reading the id falls back to "-1", so the page opens in create mode
            // rather than aborting.
            try {
                if (Request.QueryString["idCostCenter"] != null) {
                    idCostCenter = Request.QueryString["idCostCenter"].ToString();
                }
            }
            catch (Exception ex) {
                time.track.utils.Shared.Log.Error("Error getting idCostCenter to add data to form: ", ex);
                idCostCenter = "-1";
            }

            // Runs on every request, postbacks included, so the labels and buttons get their
            // localized text each time.
            loadLanguageResources();

            // Create mode needs the create function and edit mode needs the update function. For
            // example, with no id in the URL and no create right, the user gets the alert pointing
            // to their home URL and nothing is bound.
            if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterCreate) && idCostCenter == "-1") ||
                (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterUpdate) && idCostCenter != "-1"))
            {
                ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            // Limited to the first GET. Page_Load runs before button events, so rebinding on a
            // postback would overwrite the text the user just typed before ButtonAdd_Click reads
            // it; it would also repeat the audit entries.
            if (!IsCallback && !IsPostBack)
            {
                // Cleared so that create mode starts with no parent focused; in edit mode
                // BindDetails sets it again.
                TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused = null;

                // Each language gets its own audit text: the "ViewPage" template formatted with
                // that language's word for cost center.
                string msgPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("CostCenter", "PT"));
                string msgEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("CostCenter", "EN"));
                string msgFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("CostCenter", "FR"));
                string msgES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("CostCenter", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                SaveLog(Request.Url.AbsolutePath);

                if (idCostCenter != "-1")
                {
                    BindDetails(idCostCenter);
                }
            }
        }
        catch (Exception ex)
        {
            TimeTrackLogic.Logic.LogExceptions("", ex, MethodInfo.GetCurrentMethod().Name);
            BasePage.RedirectToLoginN();
        }
    }


    #region Private Methods
    /// <summary>
    /// Loads the row into dtCostCenterDetails, which ButtonAdd_Click reads in edit mode to find
    /// which fields changed. It fills the three text boxes and records the parent node. An empty or
    /// null result leaves the form blank and adds no audit entry.
    /// </summary>
    private void BindDetails(string idCostCenter)
    {
        dtCostCenterDetails = TimeTrackLogic.Logic.DbMethods.GetAllCostCenterByID(idCostCenter);

        if (dtCostCenterDetails != null && dtCostCenterDetails.Rows.Count > 0)
        {
            string msgPT = string.Format(Shared.Rm_GetString("CostCenter", "PT") + " {0}", dtCostCenterDetails.Rows[0]["name"].ToString());
            string msgEN = string.Format(Shared.Rm_GetString("CostCenter", "EN") + " {0}", dtCostCenterDetails.Rows[0]["name"].ToString());
            string msgFR = string.Format(Shared.Rm_GetString("CostCenter", "FR") + " {0}", dtCostCenterDetails.Rows[0]["name"].ToString());
            string msgES = string.Format(Shared.Rm_GetString("CostCenter", "ES") + " {0}", dtCostCenterDetails.Rows[0]["name"].ToString());
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856", msgPT, msgEN, msgFR, msgES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Shown as the parent name when the parent is the fixed root id or when the parent
            // lookup returns no row.
            string nodeName = Resources.Localization.Resx.AllM;
            ASPxTextBox1.Text = dtCostCenterDetails.Rows[0]["name"].ToString();
            ASPxTextBox2.Text = dtCostCenterDetails.Rows[0]["description"].ToString();
            ASPxTextBoxCode.Text = dtCostCenterDetails.Rows[0]["code"].ToString();

            string idNode = dtCostCenterDetails.Rows[0]["idParent"].ToString();

            // This fixed id is the same one ButtonAdd_Click uses as the parent when no node is
            // focused. Only other ids are looked up as cost-center rows to get a display name.
            if (idNode != "623e6c22-5f51-469d-851e-818b95d5bf32")
            {
                DataTable dtNodeNameByID = TimeTrackLogic.Logic.DbMethods.GetAllCostCenterByID(idNode);
                if (dtNodeNameByID != null && dtNodeNameByID.Rows.Count > 0)
                {
                    nodeName = dtNodeNameByID.Rows[0]["name"].ToString();
                }
            }

            // Guid.Parse throws if idParent is not a GUID; Page_Load's catch handles that and
            // redirects to login.
            TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused = new TreeDto
            {
                Id = Guid.Parse(idNode),
                Name = nodeName
            };
        }
    }

    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.CostCenter;
        ASPxLabel1.Text = "*" + Resources.Localization.Resx.Name + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.Description + ":";
        ASPxLabel5.Text = Resources.Localization.Resx.Code + ":";
        ButtonSave.Text = Resources.Localization.Resx.Save;
        ASPxLabel3.Text = Resources.Localization.Resx.CostCenter + ":";
        ButtonBack.Text = Resources.Localization.Resx.Return;
    }
    #endregion

    #region Events
    /// <summary>
    /// In create mode this inserts a row, clears the fields and stays on the page. In edit mode it
    /// updates the row, and the success alert is given CostCenterList.aspx as its third argument,
    /// while the add path passes an empty one.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // Only an exactly empty name is rejected; a name made only of spaces passes this check.
        if (ASPxTextBox1.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }

        // Stays the parent when SelectionTree has no focused node.
        string idCostCenterParente = "623e6c22-5f51-469d-851e-818b95d5bf32";

        TreeDto selectedDepartment = SelectionTree.GetFocusedNode();
        if (selectedDepartment != null)
        {
            idCostCenterParente = selectedDepartment.Id.ToString();
        }

        // The duplicate-name check uses the cached cost-center table and is skipped when that
        // table is null or has no rows.
        if (TimeTrackLogic.Logic.Parameters.AllAuxTab.CostCenter != null && TimeTrackLogic.Logic.Parameters.AllAuxTab.CostCenter.Rows.Count > 0)
        {
            if (idCostCenter == "-1")
            {
                // Single quotes are doubled for DataTable filter syntax, so O'Brien becomes name =
                // 'O''Brien'.
                DataRow[] dataRows = TimeTrackLogic.Logic.Parameters.AllAuxTab.CostCenter.Select(string.Format("name = '{0}'", ASPxTextBox1.Text.Replace("'", "''")));
                if (dataRows != null && dataRows.Length > 0)
                {
                    ShowAlertBox(Resources.Localization.Resx.TheNameForThisCostCenterAlreadyExists, "Warning", "");
                    return;
                }
            }
            else
            {
                // Leaves out the row being edited, so saving with an unchanged name is not
                // reported as a duplicate of itself.
                DataRow[] dataRows = TimeTrackLogic.Logic.Parameters.AllAuxTab.CostCenter.Select(string.Format("name = '{0}' AND idCostCenter <> '{1}'", ASPxTextBox1.Text.Replace("'", "''"), idCostCenter.Replace("'", "''")));
                if (dataRows != null && dataRows.Length > 0)
                {
                    ShowAlertBox(Resources.Localization.Resx.TheNameForThisCostCenterAlreadyExists, "Warning", "");
                    return;
                }
            }
        }

        if (idCostCenter == "-1")
        {
            // AddCentrosCusto returning "-1" is treated as failure; any other value counts as
            // success.
            if (TimeTrackLogic.Logic.DbMethods.AddCentrosCusto(idCostCenterParente, ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text) != "-1")
            {
                // The fourth value is the dropdown text that TreeDeps_NodeClick fills, which is
                // the label of the chosen parent node.
                string msgPT = string.Format(Shared.Rm_GetString("NewCostCenter", "PT") + " {0} ; {1} ; {2} ; {3}", ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text, SelectionTree.DdNodes.Text);
                string msgEN = string.Format(Shared.Rm_GetString("NewCostCenter", "EN") + " {0} ; {1} ; {2} ; {3}", ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text, SelectionTree.DdNodes.Text);
                string msgFR = string.Format(Shared.Rm_GetString("NewCostCenter", "FR") + " {0} ; {1} ; {2} ; {3}", ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text, SelectionTree.DdNodes.Text);
                string msgES = string.Format(Shared.Rm_GetString("NewCostCenter", "ES") + " {0} ; {1} ; {2} ; {3}", ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text, SelectionTree.DdNodes.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", msgPT, msgEN, msgFR, msgES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // Called only after the database call reports success, in both the add and change
                // paths.
                RefreshCostCenterTasksData(false, true);

                ShowAlertBox(Resources.Localization.Resx.DataSavedSuccessfully, "Success", "");

                ASPxTextBox1.Text = "";
                ASPxTextBox2.Text = "";
                ASPxTextBoxCode.Text = "";
            }
            else
            {
                ShowAlertBox(Resources.Localization.Resx.ErrorAddingCostCenter, "Error", "");
            }
        }
        else
        {
            // Compares the two ids as strings and blocks saving a cost center as its own parent.
            if (idCostCenter == idCostCenterParente)
            {
                ShowAlertBox("Não é possível um centro de custo ser pai de ele próprio!", "Warning", "");
                return;
            }

            // ChangeCentrosCusto returning 0 is treated as success; any other value shows the
            // error alert.
            if (TimeTrackLogic.Logic.DbMethods.ChangeCentrosCusto(idCostCenter, idCostCenterParente, ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text) == 0)
            {
                string auxPT = "";
                string lang = "PT";
                // Each language's text lists only the fields that differ from the row BindDetails
                // loaded, using the "ChangedField" template with field name, old value and new
                // value. For example, if only the name changed from A to B, the text holds one
                // segment for the name. A change of parent is not compared here.
                if (dtCostCenterDetails.Rows[0]["name"].ToString() != ASPxTextBox1.Text) { auxPT = auxPT + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Name", lang), dtCostCenterDetails.Rows[0]["name"].ToString(), ASPxTextBox1.Text); }
                if (dtCostCenterDetails.Rows[0]["description"].ToString() != ASPxTextBox2.Text) { auxPT = auxPT + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Description", lang), dtCostCenterDetails.Rows[0]["description"].ToString(), ASPxTextBox2.Text); }
                if (dtCostCenterDetails.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text) { auxPT = auxPT + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Code", lang), dtCostCenterDetails.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text); }
                string msgPT = string.Format(Shared.Rm_GetString("ChangeCostCenter", lang) + " {0}", auxPT);

                string auxEN = "";
                lang = "EN";
                if (dtCostCenterDetails.Rows[0]["name"].ToString() != ASPxTextBox1.Text) { auxEN = auxEN + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Name", lang), dtCostCenterDetails.Rows[0]["name"].ToString(), ASPxTextBox1.Text); }
                if (dtCostCenterDetails.Rows[0]["description"].ToString() != ASPxTextBox2.Text) { auxEN = auxEN + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Description", lang), dtCostCenterDetails.Rows[0]["description"].ToString(), ASPxTextBox2.Text); }
                if (dtCostCenterDetails.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text) { auxEN = auxEN + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Code", lang), dtCostCenterDetails.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text); }
                string msgEN = string.Format(Shared.Rm_GetString("ChangeCostCenter", lang) + " {0}", auxEN);

                string auxFR = "";
                lang = "FR";
                if (dtCostCenterDetails.Rows[0]["name"].ToString() != ASPxTextBox1.Text) { auxFR = auxFR + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Name", lang), dtCostCenterDetails.Rows[0]["name"].ToString(), ASPxTextBox1.Text); }
                if (dtCostCenterDetails.Rows[0]["description"].ToString() != ASPxTextBox2.Text) { auxFR = auxFR + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Description", lang), dtCostCenterDetails.Rows[0]["description"].ToString(), ASPxTextBox2.Text); }
                if (dtCostCenterDetails.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text) { auxFR = auxFR + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Code", lang), dtCostCenterDetails.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text); }
                string msgFR = string.Format(Shared.Rm_GetString("ChangeCostCenter", lang) + " {0}", auxFR);

                string auxES = "";
                lang = "ES";
                if (dtCostCenterDetails.Rows[0]["name"].ToString() != ASPxTextBox1.Text) { auxES = auxES + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Name", lang), dtCostCenterDetails.Rows[0]["name"].ToString(), ASPxTextBox1.Text); }
                if (dtCostCenterDetails.Rows[0]["description"].ToString() != ASPxTextBox2.Text) { auxES = auxES + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Description", lang), dtCostCenterDetails.Rows[0]["description"].ToString(), ASPxTextBox2.Text); }
                if (dtCostCenterDetails.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text) { auxES = auxES + string.Format(Shared.Rm_GetString("ChangedField", lang), Shared.Rm_GetString("Code", lang), dtCostCenterDetails.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text); }
                string msgES = string.Format(Shared.Rm_GetString("ChangeCostCenter", lang) + " {0}", auxES);

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", msgPT, msgEN, msgFR, msgES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                RefreshCostCenterTasksData(false, true);

                ShowAlertBox(Resources.Localization.Resx.CostCentersSuccessfullyChanged, "Success", "CostCenterList.aspx");
            }
            else
            {
                ShowAlertBox(Resources.Localization.Resx.ErrorChangingCostCenter, "Error", "");
            }
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        // The ~ resolves against the application root, so the redirect does not depend on where
        // this page sits.
        Page.Response.Redirect("~/AuxiliaryTables/CostCenterList.aspx");
    }

    protected void TreeDeps_NodeClick(object source, TreeViewNodeEventArgs e)
    {
        // Copies the clicked node's label into the dropdown text, which the add path writes into
        // its audit message as the parent.
        SelectionTree.DdNodes.Text = e.Node.Text;
    }
    #endregion
}
