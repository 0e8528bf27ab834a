/*
 * Creates a new monthly scale profile or edits an existing one, storing its name, description,
 * code, two flags and its department links. The mode comes from idScalesEdit: "-1" means create,
 * and any other value means edit the profile with that id. Page_Load checks the login and the
 * permissions, and on the first request it writes an audit entry; in edit mode BindDetails then
 * fills the form from the cached Profiles table and keeps the row in dtProfile. The save handler
 * checks permissions again, writes the profile, writes a four-language audit, rewrites the
 * department links through saveProfileDepartments and reloads the cached Profiles table.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web;
using time.track.logic;
using time.track.utils;
using time.track.logic.Resources.Localization;
using System.Collections.Generic;
using time.track.logic.Dtos;
using DataLayer;
using static time.track.utils.Shared;
using static time.track.logic.Shared;
using System.Data.SqlTypes;

public partial class Schedules_AddMonthScale : BasePageExtended
{

    /// <summary>
    /// Runs on every request, postbacks included. The order matters: the session check comes first,
    /// then the labels are localized, then permissions are checked, and only then does first-load
    /// work run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A null TimeTrackLogic means there is no usable session, so nothing below can run;
            // the user is sent to the login page and the handler stops.
            if (TimeTrackLogic == null)
            {
                BasePage.RedirectToLoginN();
                return;
            }

            // Runs before the permission check, so the labels are localized even when the alert
            // below is shown.
            loadLanguageResources();

            // The permission depends on the mode: creating ("-1") needs the Create function, and
            // anything else needs Update. A null idScalesEdit is not "-1", so it falls into the
            // Update branch.
            if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesCreate) && idScalesEdit == "-1") ||
                (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesUpdate) && idScalesEdit != "-1"))
            {
                // After the alert, the user is sent to the employee's HomeUrl instead of being
                // left on a page they cannot use.
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            // This block runs only on the first GET, not on partial callbacks or postbacks, so the
            // audit entry is written once per visit.
            if (!IsCallback && !IsPostBack)
            {
                // Clears the department selection shared through EmployeeDetails so that a
                // selection left over from an earlier page does not carry over. In edit mode,
                // BindDetails then replaces it.
                TimeTrackLogic.Logic.EmployeeDetails.ListTreeCustomEmployeesSelected = null;

                #region SALVAR LOG

                // Builds the same audit text in Portuguese, English, French and Spanish, because
                // addSystemAudit takes one description per language.
                string descPT = string.Format(Rm_GetString("ViewPage", "PT"), Rm_GetString("MonthlyPlan", "PT")),
                       descEN = string.Format(Rm_GetString("ViewPage", "EN"), Rm_GetString("MonthlyPlan", "EN")),
                       descFR = string.Format(Rm_GetString("ViewPage", "FR"), Rm_GetString("MonthlyPlan", "FR")),
                       descES = string.Format(Rm_GetString("ViewPage", "ES"), Rm_GetString("MonthlyPlan", "ES"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", descPT, descEN, descFR, descES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                SaveLog(Request.Url.AbsolutePath);

                #endregion

                // Form fields are filled only in edit mode; a null id is skipped here even though
                // the permission check above treated it as edit.
                if (idScalesEdit != "-1" && idScalesEdit != null)
                {
                    BindDetails(idScalesEdit);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during loading is logged under this method's name and ends the visit
            // at the login page; for example, a DBNull flag column in BindDetails ends up here.
            TimeTrackLogic.Logic.LogExceptions("", ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            BasePage.RedirectToLoginN();
        }
    }

    /// <summary>
    /// Loads one profile from the cached Profiles table into the form and records that it was
    /// opened. It keeps the matched rows in dtProfile, which the edit branch of ButtonAdd_Click
    /// later compares against to log which fields changed. If no row matches, the form stays empty
    /// and nothing is audited.
    /// </summary>
    private void BindDetails(string idProfile)
    {
        // The id is placed inside a quoted DataTable filter expression, so the lookup finds rows
        // whose idProfile equals that text.
        dtProfile = TimeTrackLogic.Logic.Parameters.AllAuxTab.Profiles.Select(string.Format("idProfile = '{0}'", idProfile));
        if (dtProfile != null && dtProfile.Length > 0)
        {
            #region SALVAR LOG

            string descPT = string.Format(Rm_GetString("MonthlyScale0", "PT"), dtProfile[0]["name"].ToString()),
                   descEN = string.Format(Rm_GetString("MonthlyScale0", "EN"), dtProfile[0]["name"].ToString()),
                   descFR = string.Format(Rm_GetString("MonthlyScale0", "FR"), dtProfile[0]["name"].ToString()),
                   descES = string.Format(Rm_GetString("MonthlyScale0", "ES"), dtProfile[0]["name"].ToString());

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856", descPT, descEN, descFR, descES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            #endregion

            // The three text boxes map in order to name, description and code, the same order
            // ButtonAdd_Click passes them to addProfile and changeProfile.
            ASPxTextBox1.Text = dtProfile[0]["name"].ToString();
            ASPxTextBox2.Text = dtProfile[0]["description"].ToString();
            ASPxTextBox3.Text = dtProfile[0]["code"].ToString();
            // Convert.ToBoolean throws on a DBNull column value, and that exception reaches the
            // catch in Page_Load.
            ASPxCheckBoxAvailable.Checked = Convert.ToBoolean(dtProfile[0]["availableToAllDepartments"]);
            ASPxCheckBoxAtive.Checked = Convert.ToBoolean(dtProfile[0]["enabled"]);

            // A fresh list is created even when the profile is available to all departments; in
            // that case it stays empty.
            TimeTrackLogic.Logic.EmployeeDetails.ListTreeCustomEmployeesSelected = new List<TreeDto>();

            // Department links are loaded only for restricted profiles, matching
            // saveProfileDepartments, which inserts links only when the check box is clear.
            if (!ASPxCheckBoxAvailable.Checked)
            {
                DataTable dtProfileDepartments = TimeTrackLogic.Logic.DbMethods.GetProfileDepartments(idProfile);
                for (int i = 0; i < dtProfileDepartments.Rows.Count; i++)
                {
                    // Looks up each linked department in the cached Departments table to get its
                    // display name. A link whose department is not in the cache is skipped rather
                    // than added without a name.
                    DataRow[] rows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Departments.Select(string.Format("idDepartment = '{0}'", dtProfileDepartments.Rows[i]["idDepartment"].ToString()));

                    if (rows.Length > 0)
                    {
                        // Guid.Parse throws if the stored idDepartment is not a GUID string, which
                        // again ends in Page_Load's catch.
                        TimeTrackLogic.Logic.EmployeeDetails.ListTreeCustomEmployeesSelected.Add(
                            new TreeDto
                            {
                                Id = Guid.Parse(dtProfileDepartments.Rows[i]["idDepartment"].ToString()),
                                Name = rows[0]["name"].ToString()
                            }
                        );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills label and button captions from the resource class for the current culture; the
    /// asterisk marks Name as the one required field, which is the only field ButtonAdd_Click
    /// checks.
    /// </summary>
    private void loadLanguageResources()
    {
        ASPxLabel1.Text = "*" + Resx.Name + ":";
        ASPxLabel2.Text = Resx.Description + ":";
        ASPxLabel3.Text = Resx.Code + ":";
        ASPxCheckBoxAtive.Text = Resx.ActiveM;
        ASPxCheckBoxAvailable.Text = Resx.availableToAllDepartments;
        ASPxLabelDepartamento.Text = Resx.Departments + ":";
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Return;
    }

    /// <summary>
    /// Save handler for both modes. It checks permissions again because a postback can arrive
    /// without Page_Load's redirect having been followed, requires a name, and then branches on
    /// idScalesEdit into the create or update path.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesCreate) && idScalesEdit == "-1") ||
            (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalScalesUpdate) && idScalesEdit != "-1"))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // Only an exactly empty name is rejected; a name made only of spaces passes.
        if (ASPxTextBox1.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }


        if (idScalesEdit == "-1")
        {
            // addProfile returns the new profile's id, or "-1" on failure; the third argument is
            // always passed as an empty string.
            String idProfile = TimeTrackLogic.Logic.DbMethods.addProfile(ASPxTextBox1.Text, ASPxTextBox2.Text, "", ASPxTextBox3.Text, ASPxCheckBoxAvailable.Checked, ASPxCheckBoxAtive.Checked);
            if (idProfile != "-1")
            {
                // The four branches cover every combination of the two check boxes, and each one
                // appends the label of each checked flag. For example, name Night, empty
                // description, code N1, tree text Sales, available checked and active clear gives
                // "<AddedMonthlyScale> Night ;  ; N1 ; Sales ; <availableToAllDepartments>".
                if (ASPxCheckBoxAvailable.Checked && ASPxCheckBoxAtive.Checked)
                {
                    string descPT1 = Rm_GetString("AddedMonthlyScale", "PT") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "PT") + " ; " + Rm_GetString("ActiveM", "PT"),
                           descEN1 = Rm_GetString("AddedMonthlyScale", "EN") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "EN") + " ; " + Rm_GetString("ActiveM", "EN"),
                           descFR1 = Rm_GetString("AddedMonthlyScale", "FR") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "FR") + " ; " + Rm_GetString("ActiveM", "FR"),
                           descES1 = Rm_GetString("AddedMonthlyScale", "ES") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "ES") + " ; " + Rm_GetString("ActiveM", "ES");


                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descPT1, descEN1, descFR1, descES1, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                else if (ASPxCheckBoxAvailable.Checked && !ASPxCheckBoxAtive.Checked)
                {
                    string descPT1 = Rm_GetString("AddedMonthlyScale", "PT") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "PT"),
                           descEN1 = Rm_GetString("AddedMonthlyScale", "EN") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "EN"),
                           descFR1 = Rm_GetString("AddedMonthlyScale", "FR") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "FR"),
                           descES1 = Rm_GetString("AddedMonthlyScale", "ES") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("availableToAllDepartments", "ES");

                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descPT1, descEN1, descFR1, descES1, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }
                else if (!ASPxCheckBoxAvailable.Checked && ASPxCheckBoxAtive.Checked)
                {
                    string descPT1 = Rm_GetString("AddedMonthlyScale", "PT") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("ActiveM", "PT"),
                           descEN1 = Rm_GetString("AddedMonthlyScale", "EN") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("ActiveM", "EN"),
                           descFR1 = Rm_GetString("AddedMonthlyScale", "FR") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("ActiveM", "FR"),
                           descES1 = Rm_GetString("AddedMonthlyScale", "ES") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text + " ; " + Rm_GetString("ActiveM", "ES");


                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descPT1, descEN1, descFR1, descES1, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                }
                else
                {
                    // With both flags clear, the text ends at the selected-department text, with
                    // no flag labels.
                    string descPT1 = Rm_GetString("AddedMonthlyScale", "PT") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text,
                           descEN1 = Rm_GetString("AddedMonthlyScale", "EN") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text,
                           descFR1 = Rm_GetString("AddedMonthlyScale", "FR") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text,
                           descES1 = Rm_GetString("AddedMonthlyScale", "ES") + " " + ASPxTextBox1.Text + " ; " + ASPxTextBox2.Text + " ; " + ASPxTextBox3.Text + " ; " + SelectionTree.DdNodes.Text;

                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", descPT1, descEN1, descFR1, descES1, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                }

                // The success alert is queued before the departments are saved.
                // saveProfileDepartments swallows its own errors, so a failed link write still
                // leaves this message in place.
                ShowAlertBox(Resx.MonthlyPlanSuccessfullyAdded, "Success", "");
                // Links are written with the id returned by addProfile, so they attach to the new
                // row.
                saveProfileDepartments(idProfile);
                // Reloads the cached Profiles table so that later lookups, such as BindDetails on
                // another visit, see the new or changed profile.
                TimeTrackLogic.Logic.Parameters.AllAuxTab.Profiles = TimeTrackLogic.Logic.DbMethods.getAllProfiles(TimeTrackLogic.Logic.Parameters.AllAuxTab.ListDepartments);
                // Only the three text boxes are cleared for a further entry; the check boxes and
                // the tree selection keep their state.
                ASPxTextBox1.Text = "";
                ASPxTextBox2.Text = "";
                ASPxTextBox3.Text = "";
            }
            else
            {
                ShowAlertBox(Resx.ErrorAddingMonthlyPlan, "Error", "");
            }
        }
        else
        {
            // changeProfile is treated as successful only when it returns 0; any other value shows
            // the error alert and skips both the audit and the department rewrite.
            if (TimeTrackLogic.Logic.DbMethods.changeProfile(idScalesEdit, ASPxTextBox1.Text, ASPxTextBox2.Text, "", ASPxTextBox3.Text, ASPxCheckBoxAvailable.Checked, ASPxCheckBoxAtive.Checked) == 0)
            {

                #region SALVAR LOG

                // Builds one change list per language by comparing each field in dtProfile, the
                // row loaded by BindDetails, against the posted values. Each differing field adds
                // one ChangedField entry with the field label, the old value and the new value.
                string descPT = "", descEN = "", descFR = "", descES = "";
                string lang = "PT";

                // Example: if the stored name is Day and the box now holds Night, one ChangedField
                // entry is appended with the Name label, Day and Night; equal values add nothing.
                if (dtProfile[0]["name"].ToString() != ASPxTextBox1.Text)
                {
                    descPT += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Name", lang), dtProfile[0]["name"].ToString(), ASPxTextBox1.Text);
                }

                if (dtProfile[0]["description"].ToString() != ASPxTextBox2.Text)
                {
                    descPT += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Description", lang), dtProfile[0]["description"].ToString(), ASPxTextBox2.Text);
                }

                if (dtProfile[0]["code"].ToString() != ASPxTextBox3.Text)
                {
                    descPT += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Code", lang), dtProfile[0]["code"].ToString(), ASPxTextBox3.Text);

                }

                if (Convert.ToBoolean(dtProfile[0]["availableToAllDepartments"]) != ASPxCheckBoxAvailable.Checked)
                {
                    // Flags are compared as booleans but logged as text, using the column's
                    // ToString and the check box's True or False.
                    descPT += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("availableToAllDepartments", lang), dtProfile[0]["availableToAllDepartments"].ToString(), ASPxCheckBoxAvailable.Checked.ToString());
                }
                if (Convert.ToBoolean(dtProfile[0]["enabled"]) != ASPxCheckBoxAtive.Checked)
                {
                    descPT += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("ActiveM", lang), dtProfile[0]["enabled"].ToString(), ASPxCheckBoxAtive.Checked.ToString());
                }


                // When no field differs, the description is just the MonthlyScaleChanged prefix
                // followed by a space.
                string descPT1 = Rm_GetString("MonthlyScaleChanged", lang) + " " + descPT;
                // lang is switched before each pass, so the same comparisons are repeated with
                // English, French and Spanish labels.
                lang = "EN";

                if (dtProfile[0]["name"].ToString() != ASPxTextBox1.Text)
                {
                    descEN += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Name", lang), dtProfile[0]["name"].ToString(), ASPxTextBox1.Text);
                }
                if (dtProfile[0]["description"].ToString() != ASPxTextBox2.Text)
                {
                    descEN += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Description", lang), dtProfile[0]["description"].ToString(), ASPxTextBox2.Text);
                }

                if (dtProfile[0]["code"].ToString() != ASPxTextBox3.Text)
                {
                    descEN += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Code", lang), dtProfile[0]["code"].ToString(), ASPxTextBox3.Text);
                }

                if (Convert.ToBoolean(dtProfile[0]["availableToAllDepartments"]) != ASPxCheckBoxAvailable.Checked)
                {
                    descEN += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("availableToAllDepartments", lang), dtProfile[0]["availableToAllDepartments"].ToString(), ASPxCheckBoxAvailable.Checked.ToString());
                }
                if (Convert.ToBoolean(dtProfile[0]["enabled"]) != ASPxCheckBoxAtive.Checked)
                {
                    descEN += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("ActiveM", lang), dtProfile[0]["enabled"].ToString(), ASPxCheckBoxAtive.Checked.ToString());
                }

                string descEN1 = Rm_GetString("MonthlyScaleChanged", lang) + " " + descEN;

                lang = "FR";

                if (dtProfile[0]["name"].ToString() != ASPxTextBox1.Text)
                {
                    descFR += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Name", lang), dtProfile[0]["name"].ToString(), ASPxTextBox1.Text);

                }

                if (dtProfile[0]["description"].ToString() != ASPxTextBox2.Text)
                {
                    descFR += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Description", lang), dtProfile[0]["description"].ToString(), ASPxTextBox2.Text);

                }
                if (dtProfile[0]["code"].ToString() != ASPxTextBox3.Text)
                {
                    descFR += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Code", lang), dtProfile[0]["code"].ToString(), ASPxTextBox3.Text);

                }
                if (Convert.ToBoolean(dtProfile[0]["availableToAllDepartments"]) != ASPxCheckBoxAvailable.Checked)
                {
                    descFR += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("availableToAllDepartments", lang), dtProfile[0]["availableToAllDepartments"].ToString(), ASPxCheckBoxAvailable.Checked.ToString());
                }
                if (Convert.ToBoolean(dtProfile[0]["enabled"]) != ASPxCheckBoxAtive.Checked)
                {
                    descFR += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("ActiveM", lang), dtProfile[0]["enabled"].ToString(), ASPxCheckBoxAtive.Checked.ToString());
                }

                string descFR1 = Rm_GetString("MonthlyScaleChanged", lang) + " " + descFR;
                lang = "ES";

                if (dtProfile[0]["name"].ToString() != ASPxTextBox1.Text)
                {
                    descES += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Name", lang), dtProfile[0]["name"].ToString(), ASPxTextBox1.Text);
                }

                if (dtProfile[0]["description"].ToString() != ASPxTextBox2.Text)
                {
                    descES += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Description", lang), dtProfile[0]["description"].ToString(), ASPxTextBox2.Text);

                }
                if (dtProfile[0]["code"].ToString() != ASPxTextBox3.Text)
                {
                    descES += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("Code", lang), dtProfile[0]["code"].ToString(), ASPxTextBox3.Text);

                }
                if (Convert.ToBoolean(dtProfile[0]["availableToAllDepartments"]) != ASPxCheckBoxAvailable.Checked)
                {
                    descES += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("availableToAllDepartments", lang), dtProfile[0]["availableToAllDepartments"].ToString(), ASPxCheckBoxAvailable.Checked.ToString());

                }
                if (Convert.ToBoolean(dtProfile[0]["enabled"]) != ASPxCheckBoxAtive.Checked)
                {
                    descES += string.Format(Rm_GetString("ChangedField", lang), Rm_GetString("ActiveM", lang), dtProfile[0]["enabled"].ToString(), ASPxCheckBoxAtive.Checked.ToString());
                }

                string descES1 = Rm_GetString("MonthlyScaleChanged", lang) + " " + descES;


                // Uses a different audit identifier from the create path, so additions and changes
                // are recorded as separate audit kinds.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", descPT1, descEN1, descFR1, descES1, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                #endregion

                // On success the alert also names EditMonthPlane.aspx as its target page, unlike
                // the create path, which stays on this page.
                ShowAlertBox(Resx.MonthlyPlanSuccessfullyChanged, "Success", "EditMonthPlane.aspx");
                // Department links are rewritten for the edited id: old links are marked deleted
                // and the current selection is inserted.
                saveProfileDepartments(idScalesEdit);
                TimeTrackLogic.Logic.Parameters.AllAuxTab.Profiles = TimeTrackLogic.Logic.DbMethods.getAllProfiles(TimeTrackLogic.Logic.Parameters.AllAuxTab.ListDepartments);
            }
            else
            {
                ShowAlertBox(Resx.ErrorChangingMonthlyPlan, "Error", "");
            }
        }
    }

    /// <summary>
    /// Returns to the monthly plan list without saving anything.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect(("~/Schedules/EditMonthPlane.aspx"));
    }

    /// <summary>
    /// Enables the department dropdown only when the profile is not available to all departments,
    /// matching the rule that links are loaded and saved only in that case.
    /// </summary>
    protected void ASPxCheckBoxAvailable_CheckedChanged(object sender, EventArgs e)
    {
        (SelectionTree.DdNodes).Enabled = !ASPxCheckBoxAvailable.Checked;
    }

    /// <summary>
    /// Replaces a profile's department links in a single batch. All active links are marked deleted
    /// first; then, only for a restricted profile, one row is inserted per selected tree node. A
    /// profile available to all departments therefore ends with no active links, and an empty
    /// selection has the same result.
    /// </summary>
    private void saveProfileDepartments(string idProfile)
    {
        try
        {
            // Doubles any single quote so the id stays inside its quoted SQL literal; a null id
            // becomes an empty string.
            string safeIdProfile = (idProfile ?? "").Replace("'", "''");
            // SET DATEFORMAT ymd makes SQL Server read the date strings in the batch as year,
            // month, day.
            string query = "SET DATEFORMAT ymd ";

            //INATIVAR OS DEFINIDOS
            query += string.Format("UPDATE [ProfileDepartments] SET deletedAt = '{0}' WHERE deletedAt IS NULL AND idProfile = '{1}'; ", Utils.DateTimeNowToString(), safeIdProfile);

            if (!ASPxCheckBoxAvailable.Checked)
            {
                // Each selected node's DataItem is cast to TreeDto, and its Id is stored as
                // idDepartment.
                foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    query += string.Format(
                    @"
                    INSERT INTO [ProfileDepartments] (idProfile, idDepartment, createdAt) VALUES ('{0}', '{1}', '{2}');"
                    , safeIdProfile, ((TreeDto)node.DataItem).Id.ToString(), Utils.DateTimeNowToString());
                }
            }
            // The delete-marking and all the inserts are sent together in one ExecuteQueries call.
            TimeTrackLogic.Logic.DbMethods.ExecuteQueries(query, false);
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the caller's success alert and cache reload
            // still happen.
            Log.Error("", ex);
        }
    }
}
