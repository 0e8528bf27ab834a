/*
 * Code-behind for a page that creates or edits one department in the time-tracking portal, with
 * mode chosen by the idDepartment query value: "-1" or absent means create, anything else means
 * edit. Page_Load checks the session and the create or update permission, writes a view audit, and
 * on the first request of an edit fills the form through BindDetails. ButtonAdd_Click validates
 * the name, takes the parent from SelectionTree's focused node, calls addDepartment or
 * changeDepartment, and writes a four-language audit entry. For an edit, that entry lists only the
 * fields whose values differ from the row BindDetails loaded into dtDepartment.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.utils;
using DevExpress.Web;
using System.Data;
using time.track.logic;
using Resources = time.track.logic.Resources;
using time.track.logic.Dtos;
using Shared = time.track.logic.Shared;

namespace IRIS_TimetrackPortal.Configurations
{
    public partial class Configurations_AddDepartment : BasePageExtended
    {
        /// <summary>
        /// Set from the query string on every request, postbacks included, before ButtonAdd_Click
        /// reads it. The string "-1" is the create-mode marker that both Page_Load and
        /// ButtonAdd_Click compare against.
        /// </summary>
        public string idDepartment = "-1";

        /// <summary>
        /// Page_Load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception below, including one thrown from BindDetails, reaches the outer catch,
            // which logs it and sends the user to the login page.
            try
            {
                // A null TimeTrackLogic means there is no usable session, so the page redirects
                // before touching any other state.
                if (TimeTrackLogic == null) { BasePage.RedirectToLoginN(); return; }

                // A failure here only logs and falls back to create mode instead of leaving the
                // page.
                try
                {
                    if (Request.QueryString["idDepartment"] != null)
                    {
                        // The value is passed through as text without a format check; BindDetails
                        // hands it straight to getDepartmentsDetails.
                        idDepartment = Request.QueryString["idDepartment"].ToString();
                    }
                }
                catch (System.Exception ex4)
                {
                    time.track.utils.Shared.Log.Error("Error getting idDepartment to add data to form: ", ex4);
                    // Resetting to "-1" makes the permission check below require the create
                    // function rather than the update function.
                    idDepartment = "-1";
                }

                // Labels are loaded before the permission check, so they are set even when access
                // is refused.
                loadLanguageResources();

                // Create mode needs the Create function and edit mode needs the Update function.
                // For example, a user holding only Create who opens the page with idDepartment=abc
                // is refused and gets the alert with the home URL.
                if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsCreate) && idDepartment == "-1") ||
                    (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsDepartmentsUpdate) && idDepartment != "-1"))
                {
                    ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                // Auditing, logging and binding run only on the first GET; postbacks and callbacks
                // keep the values held by the controls.
                if (!IsCallback && !IsPostBack)
                {
                    // Cleared on every first load so that a new department starts with no focused
                    // parent; only BindDetails sets it, for an edit.
                    TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused = null;

                    // Each language string is the localized "ViewPage" format with the localized
                    // "Departments" word placed into it, so one audit row carries all four
                    // translations.
                    string AuditActionPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Departments", "PT"));
                    string AuditActionEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Departments", "EN"));
                    string AuditActionFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Departments", "FR"));
                    string AuditActionES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Departments", "ES"));

                    // Each addSystemAudit call in this page passes its own fixed id string
                    // together with the four texts, the current user id and "Portal".
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859",
                                  AuditActionPT,
                                  AuditActionEN,
                                  AuditActionFR,
                                  AuditActionES,
                                  TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                  "Portal");

                    // The request path is logged only on a first load, never on postbacks.
                    SaveLog(Request.Url.AbsolutePath);

                    // In create mode the form stays empty.
                    if (idDepartment != "-1")
                    {
                        BindDetails(idDepartment);
                    }
                }

            }
            catch (Exception ex)
            {
                TimeTrackLogic.Logic.LogExceptions("", ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                BasePage.RedirectToLoginN();
            }
        }

        /// <summary>
        /// Loads the department row into dtDepartment, audits the view by name, fills the four text
        /// boxes and records the parent as the focused tree node. When no row comes back, nothing
        /// is set and the form stays empty.
        /// </summary>
        private void BindDetails(string idDepartment)
        {
            // Only row 0 of the result is used, here and in the edit branch of ButtonAdd_Click,
            // which reads dtDepartment for the old values.
            dtDepartment = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(idDepartment);
            if (dtDepartment != null && dtDepartment.Rows.Count > 0)
            {
                // Builds text such as the localized "Department" followed by " Sales" when the
                // name column holds Sales.
                string AuditActionPT = string.Format(Shared.Rm_GetString("Department", "PT") + " {0}", dtDepartment.Rows[0]["name"].ToString());
                string AuditActionEN = string.Format(Shared.Rm_GetString("Department", "EN") + " {0}", dtDepartment.Rows[0]["name"].ToString());
                string AuditActionFR = string.Format(Shared.Rm_GetString("Department", "FR") + " {0}", dtDepartment.Rows[0]["name"].ToString());
                string AuditActionES = string.Format(Shared.Rm_GetString("Department", "ES") + " {0}", dtDepartment.Rows[0]["name"].ToString());


                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856",
                              AuditActionPT,
                              AuditActionEN,
                              AuditActionFR,
                              AuditActionES,
                              TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                              "Portal");

                // The default parent label, which is kept when the parent is the fixed root id or
                // its lookup returns no rows.
                string nameFather = Resources.Localization.Resx.AllM;
                ASPxTextBox1.Text = dtDepartment.Rows[0]["name"].ToString();
                ASPxTextBox2.Text = dtDepartment.Rows[0]["description"].ToString();
                ASPxTextBoxCode.Text = dtDepartment.Rows[0]["code"].ToString();
                ASPxTextBoxCss.Text = dtDepartment.Rows[0]["css"].ToString();

                // ToString on the column yields "" for a DBNull value.
                string idFather = dtDepartment.Rows[0]["idFather"].ToString();
                // This fixed id is also the idFather value that ButtonAdd_Click sends when no tree
                // node is focused, so no name lookup is attempted for it.
                if (idFather != "623e6c22-5f51-469d-851e-818b95d5bf33")
                {
                    // A second query that is needed only to show the parent's name.
                    DataTable dt = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(idFather);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        nameFather = dt.Rows[0]["name"].ToString();
                    }
                }

                // Guid.Parse throws when idFather is not in GUID form, for example an empty string
                // from a null column. The throw is caught in Page_Load, which logs it and
                // redirects to login.
                TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused = new TreeDto()
                {
                    Id = Guid.Parse(idFather),
                    Name = nameFather
                };
            }
        }

        /// <summary>
        /// LoadLanguage
        /// </summary>
        private void loadLanguageResources()
        {
            // Assigns localized captions to the title, labels and buttons; Page_Load calls it on
            // every request.
            LabelPageTitle.Text = Resources.Localization.Resx.Departments;
       
            // The leading "*" marks the name as required, which matches the only validation done
            // in ButtonAdd_Click.
            ASPxLabel1.Text = "*" + Resources.Localization.Resx.Name + ":";
            ASPxLabel2.Text = Resources.Localization.Resx.Description + ":";
            ASPxLabel5.Text = Resources.Localization.Resx.Code + ":";
            ButtonSave.Text = Resources.Localization.Resx.Save;

            ASPxLabel3.Text = Resources.Localization.Resx.Department + ":";
            ButtonBack.Text = Resources.Localization.Resx.Return;
        }

        /// <summary>
        /// ButtonAdd_Click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ButtonAdd_Click(object sender, EventArgs e)
        {
            // Rejects only an exactly empty name; a name of spaces passes the check.
            if (ASPxTextBox1.Text.CompareTo(string.Empty) == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
                return;
            }

            // The fixed parent id used when nothing is focused in SelectionTree; BindDetails
            // treats the same id as having no parent name.
            string idFather = "623e6c22-5f51-469d-851e-818b95d5bf33";
            // The parent always comes from the tree's current focus rather than from the row
            // loaded earlier, so an edit with no focused node sends the fixed id.
            TreeDto departmentSelected = SelectionTree.GetFocusedNode();
            if (departmentSelected != null)
                idFather = departmentSelected.Id.ToString();

            // idDepartment was already set by Page_Load on this postback, which is what routes the
            // click to create or change.
            if (idDepartment == "-1")
            {
                // addDepartment reports failure with the string "-1"; any other return counts as
                // success.
                if (TimeTrackLogic.Logic.DbMethods.addDepartment(idFather, ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text, ASPxTextBoxCss.Text) != "-1")
                {
                    #region WriteSystemAudit
                    // The values are joined with " ; " in the order name, description, code, css
                    // and then the tree's displayed text, for example "New Sales ; Desc ; S1 ;  ;
                    // All" when css is empty.
                    string AuditActionPT = Shared.Rm_GetString("NewDepartment", "PT") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxCss.Text + " ; " + SelectionTree.DdNodes.Text;
                    string AuditActionEN = Shared.Rm_GetString("NewDepartment", "EN") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxCss.Text + " ; " + SelectionTree.DdNodes.Text;
                    string AuditActionFR = Shared.Rm_GetString("NewDepartment", "FR") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxCss.Text + " ; " + SelectionTree.DdNodes.Text;
                    string AuditActionES = Shared.Rm_GetString("NewDepartment", "ES") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxCss.Text + " ; " + SelectionTree.DdNodes.Text;

                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855",
                                  AuditActionPT,
                                  AuditActionEN,
                                  AuditActionFR,
                                  AuditActionES,
                                  TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                  "Portal");
                    #endregion

                    // The fields are cleared after the success alert so that another department
                    // can be entered; the parent selection is not reset.
                    ShowAlertBox(Resources.Localization.Resx.DepartmentSuccessfullyAdded, "Success", "");
                    ASPxTextBox1.Text = "";
                    ASPxTextBox2.Text = "";
                    ASPxTextBoxCode.Text = "";
                    ASPxTextBoxCss.Text = "";

                    // Runs only after a successful write, in both the create and change branches.
                    RefreshEmployeesDepartmentsData(false, true);
                }
                else
                {
                    ShowAlertBox(Resources.Localization.Resx.ErrorAddingDepartment, "Error", "");
                }
            }
            else 
            {                
                // changeDepartment signals success with 0, unlike addDepartment, which signals
                // failure with "-1".
                if (TimeTrackLogic.Logic.DbMethods.changeDepartment(idDepartment, idFather, ASPxTextBox1.Text, ASPxTextBox2.Text, ASPxTextBoxCode.Text, ASPxTextBoxCss.Text) == 0)
                {
                    #region WriteSystemAudit
                    // The same diff is built four times, once per language, with the language code
                    // as the only difference. Each changed field adds one "ChangedField" entry
                    // formatted with the field label, the old value and the new value. Fields that
                    // are unchanged add nothing, so an edit with no changes produces only the
                    // "ChangeDepartment" prefix and a space.
                    string partialAuditActionPT = "";



                    string Language = "PT";
                    // Old values come from dtDepartment row 0, and the comparison is an ordinal
                    // string test. For example, name "Sales" to "Sales EU" adds one entry, while
                    // re-saving "Sales" adds none.
                    if (dtDepartment.Rows[0]["name"].ToString() != ASPxTextBox1.Text)
                    {
                        partialAuditActionPT += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Name", Language), dtDepartment.Rows[0]["name"].ToString(), ASPxTextBox1.Text);
                    }
                    if (dtDepartment.Rows[0]["description"].ToString() != ASPxTextBox2.Text)
                    {
                        partialAuditActionPT += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Description", Language), dtDepartment.Rows[0]["description"].ToString(), ASPxTextBox2.Text);
                    }
                    if (dtDepartment.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text)
                    {
                        partialAuditActionPT += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Code", Language), dtDepartment.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text);
                    }
                    if (dtDepartment.Rows[0]["css"].ToString() != ASPxTextBoxCss.Text)
                    {
                        // The CSS label is the literal "CSS" in every language instead of a
                        // resource string.
                        partialAuditActionPT += string.Format(Shared.Rm_GetString("ChangedField", Language), "CSS", dtDepartment.Rows[0]["css"].ToString(), ASPxTextBoxCss.Text);
                    }

                    // Parent change is detected by comparing the stored idFather text with the
                    // chosen id as text.
                    if (dtDepartment.Rows[0]["idFather"].ToString() != idFather)
                    {
                        string originalName = "";
                        // When the old parent was the fixed root id, originalName stays "", not
                        // the AllM label that BindDetails shows.
                        if (dtDepartment.Rows[0]["idFather"].ToString() != "623e6c22-5f51-469d-851e-818b95d5bf33")
                        {
                            DataTable dt = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(dtDepartment.Rows[0]["idFather"].ToString());
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                originalName = dt.Rows[0]["name"].ToString();
                            }
                        }

                        // The new parent's name is taken from SelectionTree.DdNodes.Text, which
                        // TreeDeps_NodeClick updates, rather than looked up by id.
                        partialAuditActionPT += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Department", Language), originalName, SelectionTree.DdNodes.Text);
                    }

                    // The PT diff is built in a separate variable and then prefixed; the other
                    // three languages build in place and prefix afterwards, and both give the same
                    // shape of text.
                    string AuditActionPT = Shared.Rm_GetString("ChangeDepartment", Language) + " " + partialAuditActionPT;

                    // Every language repeats the old-parent query, so a parent change costs up to
                    // four extra lookups.
                    string AuditActionEN = "";
                    Language = "EN";
                    if (dtDepartment.Rows[0]["name"].ToString() != ASPxTextBox1.Text)
                    {
                        AuditActionEN += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Name", Language), dtDepartment.Rows[0]["name"].ToString(), ASPxTextBox1.Text);
                    }
                    if (dtDepartment.Rows[0]["description"].ToString() != ASPxTextBox2.Text)
                    {
                        AuditActionEN += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Description", Language), dtDepartment.Rows[0]["description"].ToString(), ASPxTextBox2.Text);
                    }
                    if (dtDepartment.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text)
                    {
                        AuditActionEN += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Code", Language), dtDepartment.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text);
                    }
                    if (dtDepartment.Rows[0]["css"].ToString() != ASPxTextBoxCss.Text)
                    {
                        AuditActionEN += string.Format(Shared.Rm_GetString("ChangedField", Language), "CSS", dtDepartment.Rows[0]["css"].ToString(), ASPxTextBoxCss.Text);
                    }

                    if (dtDepartment.Rows[0]["idFather"].ToString() != idFather)
                    {
                        string originalName = "";
                        if (dtDepartment.Rows[0]["idFather"].ToString() != "623e6c22-5f51-469d-851e-818b95d5bf33")
                        {
                            DataTable dt = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(dtDepartment.Rows[0]["idFather"].ToString());
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                originalName = dt.Rows[0]["name"].ToString();
                            }
                        }

                        AuditActionEN += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Department", Language), originalName, SelectionTree.DdNodes.Text);
                    }
                    // Prefixing happens after the diff is complete, so it is placed before the
                    // list of changes.
                    AuditActionEN = Shared.Rm_GetString("ChangeDepartment", Language) + " " + AuditActionEN;

                    string AuditActionFR = "";
                    Language = "FR";
                    if (dtDepartment.Rows[0]["name"].ToString() != ASPxTextBox1.Text)
                    {
                        AuditActionFR += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Name", Language), dtDepartment.Rows[0]["name"].ToString(), ASPxTextBox1.Text);
                    }
                    if (dtDepartment.Rows[0]["description"].ToString() != ASPxTextBox2.Text)
                    {
                        AuditActionFR += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Description", Language), dtDepartment.Rows[0]["description"].ToString(), ASPxTextBox2.Text);
                    }
                    if (dtDepartment.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text)
                    {
                        AuditActionFR += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Code", Language), dtDepartment.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text);
                    }
                    if (dtDepartment.Rows[0]["css"].ToString() != ASPxTextBoxCss.Text)
                    {
                        AuditActionFR += string.Format(Shared.Rm_GetString("ChangedField", Language), "CSS", dtDepartment.Rows[0]["css"].ToString(), ASPxTextBoxCss.Text);
                    }

                    if (dtDepartment.Rows[0]["idFather"].ToString() != idFather)
                    {
                        string originalName = "";
                        if (dtDepartment.Rows[0]["idFather"].ToString() != "623e6c22-5f51-469d-851e-818b95d5bf33")
                        {
                            DataTable dt = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(dtDepartment.Rows[0]["idFather"].ToString());
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                originalName = dt.Rows[0]["name"].ToString();
                            }
                        }

                        AuditActionFR += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Department", Language), originalName, SelectionTree.DdNodes.Text);
                    }
                    AuditActionFR = Shared.Rm_GetString("ChangeDepartment", Language) + " " + AuditActionFR;

                    string AuditActionES = "";
                    Language = "ES";
                    if (dtDepartment.Rows[0]["name"].ToString() != ASPxTextBox1.Text)
                    {
                        AuditActionES += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Name", Language), dtDepartment.Rows[0]["name"].ToString(), ASPxTextBox1.Text);
                    }
                    if (dtDepartment.Rows[0]["description"].ToString() != ASPxTextBox2.Text)
                    {
                        AuditActionES += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Description", Language), dtDepartment.Rows[0]["description"].ToString(), ASPxTextBox2.Text);
                    }
                    if (dtDepartment.Rows[0]["code"].ToString() != ASPxTextBoxCode.Text)
                    {
                        AuditActionES += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Code", Language), dtDepartment.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text);
                    }
                    if (dtDepartment.Rows[0]["css"].ToString() != ASPxTextBoxCss.Text)
                    {
                        AuditActionES += string.Format(Shared.Rm_GetString("ChangedField", Language), "CSS", dtDepartment.Rows[0]["css"].ToString(), ASPxTextBoxCss.Text);
                    }

                    if (dtDepartment.Rows[0]["idFather"].ToString() != idFather)
                    {
                        string originalName = "";
                        if (dtDepartment.Rows[0]["idFather"].ToString() != "623e6c22-5f51-469d-851e-818b95d5bf33")
                        {
                            DataTable dt = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(dtDepartment.Rows[0]["idFather"].ToString());
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                originalName = dt.Rows[0]["name"].ToString();
                            }
                        }

                        AuditActionES += string.Format(Shared.Rm_GetString("ChangedField", Language), Shared.Rm_GetString("Department", Language), originalName, SelectionTree.DdNodes.Text);
                    }
                    AuditActionES = Shared.Rm_GetString("ChangeDepartment", Language) + " " + AuditActionES;                   

                    // A single audit row stores all four language versions of the change
                    // description.
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857",
                                  AuditActionPT,
                                  AuditActionEN,
                                  AuditActionFR,
                                  AuditActionES,
                                  TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                  "Portal");
                    #endregion

                    // After an edit, EditDepartment.aspx is passed as the alert's third argument,
                    // whereas the create branch passes "".
                    ShowAlertBox(Resources.Localization.Resx.SuccessfullyModifiedDepartment, "Success", "EditDepartment.aspx");

                    RefreshEmployeesDepartmentsData(false, true);
                }
                else
                {
                    ShowAlertBox(Resources.Localization.Resx.ErrorChangingDepartment, "Error", "");
                }               
            }
        }

        /// <summary>
        /// ButtonBack_Click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ButtonBack_Click(object sender, EventArgs e)
        {
            // Leaves without saving; any unsaved values in the form are lost.
            Page.Response.Redirect("~/Configurations/EditDepartment.aspx");
        }

        protected void TreeDeps_NodeClick(object source, TreeViewNodeEventArgs e)
        {
            // Copies the clicked node's caption into the drop-down text, which the audit strings
            // in ButtonAdd_Click later read as the parent's name.
            SelectionTree.DdNodes.Text = e.Node.Text;
        }
    }
}
