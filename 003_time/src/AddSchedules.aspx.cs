/*
 * Handles the edit and delete buttons for the list of breaks on a daily schedule page. The breaks
 * live in a DataTable held in sessionDataTableBreaks and shown in ASPxGridView1. Editing takes the
 * single selected grid row, checks the new times against the other breaks, rewrites the matching
 * table row and records an audit entry; deleting removes the focused row and also records an audit
 * entry. Both handlers find the row by comparing column 0 of each table row with the grid's id
 * value as strings, and both rebind the grid after changing the table. Audit messages are built
 * separately for PT, EN, FR and ES and passed together to Core.addSystemAudit.
 */
using DevExpress.Web;
using System;
using System.Data;
using static time.track_portal.Schedules;
using System.Collections.Generic;
using DataLayer;
using System.Web;
using time.track.logic;
using System.Linq;

public partial class Schedules_AddSchedules : BasePageExtended
{
  #region Events
  /// <summary>
  /// Validates the form, requires exactly one selected row, then updates the matching session row
  /// in place. Each early exit shows a warning and leaves the table and grid unchanged.
  /// </summary>
  protected void ButtonChange_Click(object sender, EventArgs e)
  {
    // The rest of the handler runs only when HasError is false after this call.
    ValidateFields2();

    if (!HasError)
    {
      // Get the selected breaks
      List<object> selectedBreaksIds = ASPxGridView1.GetSelectedFieldValues(new string[] { "id" });

      // Check that exactly one break is selected
      if (selectedBreaksIds.Count == 0)
      {
        ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustChooseLineToEdit, "Warning");
        return;
      }

      if (selectedBreaksIds.Count > 1)
      {
        ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouCanOnlySelectOneRecordToUpdate, "Warning");
        return;
      }
      // The selected key is compared as a string against column 0 of each session row; if no row
      // matches, the loop ends with no update, audit or message.
      string breakId = selectedBreaksIds[0].ToString();

      // Get the list off all breaks in the session table            
      for (int i = 0; i < sessionDataTableBreaks.Rows.Count; i++)
      {
        // Check if the break already exists to edit it
        if ((sessionDataTableBreaks.Rows[i][0]).ToString() == breakId)
        {
          // Reloads all break types to turn the combo box value into a display name; column 0
          // holds the type id and column 1 its name. If no row matches, breakTypeName stays empty
          // and is still stored.
          breakTypes = DbMethods.getAllBreakTypes();
          string breakTypeId = (ASPxComboBoxBreakType.SelectedItem.Value).ToString();
          string breakTypeName = string.Empty;
          // Get the selected break name
          for (int j = 0; j < breakTypes.Rows.Count; j++)
          {
            if (breakTypes.Rows[j][0].ToString() == breakTypeId)
            {
              breakTypeName = breakTypes.Rows[j][1].ToString();
              break;
            }
          }

          // Parse the new break            
          DateTime exitTimeDt = ASPxTimeEditBreakStart.DateTime;
          DateTime entryTimeDt = ASPxTimeEditBreakEnd.DateTime;
          DateTime durationDt = ASPxTimeEditBreakDuration.DateTime;
          // The Break object is built only for the overlap check; the table row is updated from
          // the separate HH:MM strings below.
          Break newBreak = new Break(breakId, breakTypeId, breakTypeName, durationDt, exitTimeDt, entryTimeDt);

          // Validate that the time of the new break doesn't overlap with any other break
          if (!breakIsValid(newBreak))
          {
            // An overlapping break stops the edit before any row value or audit text is produced.
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThePauseYouWantToAddIsSuperimposedOnAnExisting,
              "Warning");
            return;
          }          

          // Convert the duration into a HH:MM format
          string durationMin = convertDateTimeToHHMM(durationDt);
          // Times are turned into strings first because the change checks below compare them with
          // the stored column values as text, so a stored start of 12:00 against a new 12:30
          // counts as a change.
          string exitTime = convertDateTimeToHHMM(exitTimeDt);
          string entryTime = convertDateTimeToHHMM(entryTimeDt);

          
          // aux collects one ChangedField fragment per differing column (1 type, 2 start, 3 end, 4
          // duration), formatted with the field label, the old value and the new value. These
          // comparisons read the row before it is overwritten, so they must stay above the
          // assignments.
          string aux = "";
          string langPT = "PT";
          // The type is compared by its displayed combo box text, not by its id.
          if ((sessionDataTableBreaks.Rows[i][1]).ToString() != ASPxComboBoxBreakType.SelectedItem.Text.ToString())
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langPT), Shared.Rm_GetString("Type", langPT),sessionDataTableBreaks.Rows[i][1].ToString(),
              ASPxComboBoxBreakType.SelectedItem.Text.ToString());
          }
          if ((sessionDataTableBreaks.Rows[i][2]).ToString() != exitTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langPT), Shared.Rm_GetString("StartTime", langPT),sessionDataTableBreaks.Rows[i][2].ToString(),
             exitTime);
          }
          if ((sessionDataTableBreaks.Rows[i][3]).ToString() != entryTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langPT), Shared.Rm_GetString("EndTime", langPT), sessionDataTableBreaks.Rows[i][3].ToString(),
              entryTime);
          }
          if ((sessionDataTableBreaks.Rows[i][4]).ToString() != durationMin)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langPT), Shared.Rm_GetString("Duration", langPT),  sessionDataTableBreaks.Rows[i][4].ToString(),
            durationMin);
          }
          // If no field differs, the message is just the PauseChanged text followed by a space.
          string pauseChangedPT = Shared.Rm_GetString("PauseChanged", langPT) + " " + aux;

          // The same four comparisons repeat for each language so every audit text lists the same
          // changed fields in its own wording; aux is cleared between languages.
          aux = "";
          string langEN = "EN";

          if ((sessionDataTableBreaks.Rows[i][1]).ToString() != ASPxComboBoxBreakType.SelectedItem.Text.ToString())
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langEN), Shared.Rm_GetString("Type", langEN) , sessionDataTableBreaks.Rows[i][1].ToString(), 
              ASPxComboBoxBreakType.SelectedItem.Text.ToString());
          }
          if ((sessionDataTableBreaks.Rows[i][2]).ToString() != exitTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langEN), Shared.Rm_GetString("StartTime", langEN), sessionDataTableBreaks.Rows[i][2].ToString(),
                exitTime);
          }
          if ((sessionDataTableBreaks.Rows[i][3]).ToString() != entryTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langEN), Shared.Rm_GetString("EndTime", langEN), sessionDataTableBreaks.Rows[i][3].ToString(),
              entryTime);
          }
          if ((sessionDataTableBreaks.Rows[i][4]).ToString() != durationMin)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langEN), Shared.Rm_GetString("Duration", langEN), sessionDataTableBreaks.Rows[i][4].ToString(),
             durationMin);
          }
          string pauseChangedEN = Shared.Rm_GetString("PauseChanged", langEN) + " " + aux;

          aux = "";
          string langFR = "FR";

          if ((sessionDataTableBreaks.Rows[i][1]).ToString() != ASPxComboBoxBreakType.SelectedItem.Text.ToString())
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langFR), Shared.Rm_GetString("Type", langFR) , sessionDataTableBreaks.Rows[i][1].ToString(),
               ASPxComboBoxBreakType.SelectedItem.Text.ToString());
          }
          if ((sessionDataTableBreaks.Rows[i][2]).ToString() != exitTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField",langFR), Shared.Rm_GetString("StartTime", langFR), sessionDataTableBreaks.Rows[i][2].ToString(),
               exitTime);
          }
          if ((sessionDataTableBreaks.Rows[i][3]).ToString() != entryTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langFR), Shared.Rm_GetString("EndTime", langFR), sessionDataTableBreaks.Rows[i][3].ToString(),
              entryTime);
          }
          if ((sessionDataTableBreaks.Rows[i][4]).ToString() != durationMin)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langFR), Shared.Rm_GetString("Duration", langFR), sessionDataTableBreaks.Rows[i][4].ToString(),
             durationMin);
          }
          string pauseChangedFR = Shared.Rm_GetString("PauseChanged", langFR) + " " + aux;


          aux = "";
          string langES = "ES";
          if ((sessionDataTableBreaks.Rows[i][1]).ToString() != ASPxComboBoxBreakType.SelectedItem.Text.ToString())
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langES), Shared.Rm_GetString("Type", langES), sessionDataTableBreaks.Rows[i][1].ToString(),
              ASPxComboBoxBreakType.SelectedItem.Text.ToString());
          }
          if ((sessionDataTableBreaks.Rows[i][2]).ToString() != exitTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField",langES), Shared.Rm_GetString("StartTime", langES),sessionDataTableBreaks.Rows[i][2].ToString(),
             exitTime);
          }
          if ((sessionDataTableBreaks.Rows[i][3]).ToString() != entryTime)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langES), Shared.Rm_GetString("EndTime", langES), sessionDataTableBreaks.Rows[i][3].ToString(),
            entryTime);
          }
          if ((sessionDataTableBreaks.Rows[i][4]).ToString() != durationMin)
          {
            aux += string.Format(Shared.Rm_GetString("ChangedField", langES),Shared.Rm_GetString("Duration", langES), sessionDataTableBreaks.Rows[i][4].ToString(),
            durationMin);
          }
          string pauseChangedES = Shared.Rm_GetString("PauseChanged", langES) + " " + aux;

          // Change the changed attributes
          sessionDataTableBreaks.Rows[i][("breakType")] = breakTypeId;
          // Here the breakType column gets the id while breakTypeString gets the looked-up name,
          // unlike the text comparison used for the audit.
          sessionDataTableBreaks.Rows[i][("breakTypeString")] = breakTypeName;
          sessionDataTableBreaks.Rows[i][("duration")] = durationMin;
          sessionDataTableBreaks.Rows[i][("exitHour")] = exitTime;
          sessionDataTableBreaks.Rows[i][("entryHour")] = entryTime;
          // Tolerance and the two check boxes are written without being compared, so changes to
          // them do not appear in the audit text.
          sessionDataTableBreaks.Rows[i][("tolerance")] = convertDateTimeToHHMM(ASPxTimeEditBreakTolerance.DateTime);
          sessionDataTableBreaks.Rows[i][("countToRemoveLunchHour")] = ASPxCheckBoxCountToRemoveLunchHour.Checked;
          sessionDataTableBreaks.Rows[i][("proccessTimeAndMovs")] = ASPxCheckBoxProccessTimeAndMovs.Checked;

          
          // The grid is bound to a copy of the table rather than to the session table itself.
          ASPxGridView1.DataSource = sessionDataTableBreaks.Copy();
          ASPxGridView1.DataBind();

          // Recorded under the current user with source Portal; edit and delete pass different
          // audit identifiers.
          Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", pauseChangedPT, pauseChangedEN,
           pauseChangedFR, pauseChangedES, EmployeeDetails.User.IdUsers.ToString(), "Portal");
          ShowAlertBox(time.track.logic.Resources.Localization.Resx.PauseSuccessfullyChanged, "Success");
          // Stops after the first matching row, so at most one row is changed.
          break;
        }
      }
    }
  }

  /// <summary>
  /// Deletes the focused grid row, not the checked selection used by the edit handler.
  /// </summary>
  protected void ButtonDelete_Click(object sender, EventArgs e)
  {
    // Get the selected break
    string breakId = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" })?.ToString();

    // Get the list off all breaks in the session table
    DataTable lstAllBreaks = sessionDataTableBreaks;

    // Get the index of the break to be deleted
    for (int i = 0; i < lstAllBreaks.Rows.Count; i++)
    {
      if (lstAllBreaks.Rows[i][0].ToString() == breakId)
      {
        // The audit text is built from the row's breakType column, which holds the type id, and is
        // built before the row is removed.
        string pauseDeletedPT = string.Format(Shared.Rm_GetString("PauseDeleted", "PT"), lstAllBreaks.Rows[i]["breakType"].ToString());
        string pauseDeletedEN = string.Format(Shared.Rm_GetString("PauseDeleted", "EN"), lstAllBreaks.Rows[i]["breakType"].ToString());
        string pauseDeletedFR = string.Format(Shared.Rm_GetString("PauseDeleted", "FR"), lstAllBreaks.Rows[i]["breakType"].ToString());
        string pauseDeletedES = string.Format(Shared.Rm_GetString("PauseDeleted", "ES"), lstAllBreaks.Rows[i]["breakType"].ToString());
        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", pauseDeletedPT, pauseDeletedEN,
          pauseDeletedFR, pauseDeletedES, EmployeeDetails.User.IdUsers.ToString(), "Portal");
        /// Delete the break from table and the session attribute
        lstAllBreaks.Rows.RemoveAt(i);
        // The grid is rebound to the same table object, which is then assigned back to the session
        // property.
        ASPxGridView1.DataSource = lstAllBreaks;
        ASPxGridView1.DataBind();
        sessionDataTableBreaks = lstAllBreaks;
        // Resets the remembered selection and moves focus to the first row, since the deleted
        // row's index no longer points at a valid break.
        sessionSelBreakId = "0";
        ASPxGridView1.FocusedRowIndex = 0;

        // Show success alert
        ShowAlertBox(time.track.logic.Resources.Localization.Resx.ThePause + " " + 
          time.track.logic.Resources.Localization.Resx.WasSuccessfullyEliminated, "Success");

        // With no breaks left, the Save button asks for confirmation through a browser confirm
        // dialog; when breaks remain, the prompt is removed.
        if (sessionDataTableBreaks.Rows.Count == 0)
          ButtonSave.Attributes.Add("onclick", "return confirm('" +
            time.track.logic.Resources.Localization.Resx.YouWantToAddADailyScheduleWithoutABreak + "');");
        else ButtonSave.Attributes.Remove("onclick");
      }
    }
  }
  #endregion
}
