/*
 * Scans every employee for attendance and overtime conditions measured up to yesterday and emails
 * the employee's superiors when a condition is met. ProcessAlertsSAP reads each employee's work
 * summary, absences and extra hours over day, month and year windows, and compares them with fixed
 * thresholds. Each breach calls ProcessEmail with a type string. ProcessEmail resolves the
 * superiors' addresses, picks a Portuguese subject and body for that type, and hands them to
 * Utils.SendEmail. LoadAlertsVariables separately builds three empty, string-typed DataTables held
 * in fields of this partial class.
 */
using System;
using System.ServiceProcess;
using System.Timers;
using time.track.logic;
using time.track.utils;
using Shared = time.track.utils.Shared;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;
using System.Data.OleDb;
using System.Diagnostics;

namespace time.track
{
    partial class timetrackService
    {
       
        #region ALERTS

        /// <summary>
        /// Rebuilds the three report tables from scratch, so a repeated call drops any rows added
        /// since the last call. Every column is typed as string, so callers store ids and flags as
        /// text.
        /// </summary>
        private void LoadAlertsVariables()
        {
            _dtEmployeesReport = new DataTable();

            _dtEmployeesReport.Columns.Add("idEmployees", typeof(string));
            _dtEmployeesReport.Columns.Add("idSuperior", typeof(string));
            _dtEmployeesReport.Columns.Add("sendToEmployees", typeof(string));
            _dtEmployeesReport.Columns.Add("employeesSubjectTemplate", typeof(string));
            _dtEmployeesReport.Columns.Add("employeesBodyTemplate", typeof(string));
            _dtEmployeesReport.Columns.Add("idEmployeesAlerts", typeof(string));
            _dtEmployeesReport.Columns.Add("sendToSuperior", typeof(string));
            _dtEmployeesReport.Columns.Add("superiorSubjectTemplate", typeof(string));
            _dtEmployeesReport.Columns.Add("superiorBodyTemplate", typeof(string));
            _dtEmployeesReport.Columns.Add("report", typeof(string));
            _dtEmployeesReport.Columns.Add("sendToSpecificEmail", typeof(string));

            // Has the same columns as _dtEmployeesReport except idSuperior.
            _dtAccessReport = new DataTable();

            _dtAccessReport.Columns.Add("idEmployees", typeof(string));
            _dtAccessReport.Columns.Add("sendToEmployees", typeof(string));
            _dtAccessReport.Columns.Add("employeesSubjectTemplate", typeof(string));
            _dtAccessReport.Columns.Add("employeesBodyTemplate", typeof(string));
            _dtAccessReport.Columns.Add("idEmployeesAlerts", typeof(string));
            _dtAccessReport.Columns.Add("sendToSuperior", typeof(string));
            _dtAccessReport.Columns.Add("superiorSubjectTemplate", typeof(string));
            _dtAccessReport.Columns.Add("superiorBodyTemplate", typeof(string));
            _dtAccessReport.Columns.Add("report", typeof(string));
            _dtAccessReport.Columns.Add("sendToSpecificEmail", typeof(string));

            //employeesNoSchedule
            _dtEmployeesMissingSchedule = new DataTable();

            // Has four columns, none shared with the two report tables above.
            _dtEmployeesMissingSchedule.Columns.Add("idEmployeesAlerts", typeof(string));
            _dtEmployeesMissingSchedule.Columns.Add("subject", typeof(string));
            _dtEmployeesMissingSchedule.Columns.Add("body", typeof(string));
            _dtEmployeesMissingSchedule.Columns.Add("emails", typeof(string));

            // Seeds exactly one row of four empty strings, so the table is never empty after this
            // method runs.
            _dtEmployeesMissingSchedule.Rows.Add(new object[] { "", "", "", ""});
        }

        /// <summary>
        /// Evaluates each employee over windows that end on yesterday's date and raises up to seven
        /// alert emails per employee, one per rule that fires. A failure inside one employee's
        /// checks is logged and the loop moves on to the next employee.
        /// </summary>
        private void ProcessAlertsSAP()
        {
            try
            {
                // Log lines carry the ClientId prefix only when UseCloud is set; otherwise the
                // prefix is an empty string.
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Start Process alerts SAP " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                // Every window below ends on this date, so a run on the first of a month evaluates
                // the whole previous month, and a run on 1 January evaluates the whole previous
                // year.
                DateTime date = DateTime.Now.AddDays(-1);

                // The identifier and the two false flags are passed through unchanged; each
                // returned row must carry an idEmployees column.
                DataTable dtEmployees = Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false, false);

                for (int i = 0; i < dtEmployees.Rows.Count; i++)
                {
                    try
                    {
                    #region Employee numeric variables

                    string employeeId = dtEmployees.Rows[i]["idEmployees"].ToString();

                    DateTime startDay;
                    DateTime endDay;

                    //Consecutive Lates
                    int consecutiveLatesDays = 0;

                    //Extra Hours
                    DataTable dtExtraHours;

                    int dailyHours;
                    int monthlyHours;
                    int yearlyHours;

                    #endregion

                    #region Consecutive Lates

                    startDay = date.AddDays(-30);

                    // Truncates to midnight so the 30-day lookback starts at the beginning of that
                    // day.
                    startDay = new DateTime(startDay.Year, startDay.Month, startDay.Day, 0, 0, 0);

                    endDay = SharedUtils.GetEndDay(date);

                    DataTable dtResume = Logic.DbMethods.GetWorkResume(startDay, endDay, employeeId, "", false, false, false, false, false, false);

                    // Walks from the last row backwards and counts only the unbroken run of late
                    // rows at the end of the table. Example: flags late, on time, late, late, late
                    // give a count of 3, because the loop stops at the on-time row.
                    for (int j = dtResume.Rows.Count - 1; j >= 0; j--)
                    {
                        if (Convert.ToBoolean(dtResume.Rows[j]["late"]))
                        {
                            consecutiveLatesDays++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Fires on five or more late rows in that trailing run.
                    if (consecutiveLatesDays >= 5) // hardcoded settings
                    {
                        ProcessEmail(employeeId, "ConsecutiveLates");
                    }

                    #endregion

                    #region MonthAbsences

                    // Month-to-date window: with date = 14 May, the window runs from 1 May 00:00
                    // to the end of 14 May as SharedUtils.GetEndDay gives it.
                    startDay = new DateTime(date.Year, date.Month, 1, 0, 0, 0);

                    endDay = SharedUtils.GetEndDay(date);

                    // The fixed reason identifier selects which absences are counted, and each
                    // returned row counts as one absence.
                    DataTable dtAbsences = Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(employeeId, startDay, endDay, "64696ecc-4ffd-4e76-b646-67b947444cbb");

                    // The strict comparison means four or more rows trigger the alert; three rows
                    // do not.
                    if (dtAbsences != null && dtAbsences.Rows.Count > 3) // hardcoded settings
                    {
                        ProcessEmail(employeeId, "MonthFaults");
                    }

                    #endregion

                    #region YearAbsences

                    // Year-to-date window from 1 January of yesterday's year.
                    startDay = new DateTime(date.Year, 1, 1, 0, 0, 0);

                    endDay = SharedUtils.GetEndDay(date);

                    dtAbsences = Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(employeeId, startDay, endDay, "64696ecc-4ffd-4e76-b646-67b947444cbb");

                    // Thirteen or more absence rows in the year trigger the alert.
                    if (dtAbsences != null && dtAbsences.Rows.Count > 12) // hardcoded settings
                    {
                        ProcessEmail(employeeId, "YearFaults");
                    }

                    #endregion

                    #region DayExtraHours

                    // A single-day window covering only yesterday.
                    startDay = new DateTime(
                                   date.Year,
                                   date.Month,
                                   date.Day,
                                   0, 0, 0);

                    endDay = SharedUtils.GetEndDay(date);

                    dailyHours = 2;

                    // The returned table is summed over its quantity column; a null or empty table
                    // skips the check.
                    dtExtraHours = sap.getExtraHours(employeeId, startDay, endDay);

                    if (dtExtraHours != null && dtExtraHours.Rows.Count > 0)
                    {
                        double totalHours = 0;

                        for (int x = 0; x < dtExtraHours.Rows.Count; x++)
                        {
                            // Rows are added as doubles, so fractional quantities are kept.
                            // Example: 1.5 plus 1.0 gives 2.5.
                            totalHours += Convert.ToDouble(dtExtraHours.Rows[x]["quantity"]);
                        }

                        // Strictly greater than 2: a total of exactly 2.0 sends nothing, while 2.5
                        // sends the ExtraHoursDay alert.
                        if (totalHours > dailyHours) // hardcoded setting
                        {
                            ProcessEmail(employeeId, "ExtraHoursDay");
                        }
                    }

                    #endregion

                    #region MonthExtraHours

                    startDay = new DateTime(date.Year, date.Month, 1, 0, 0, 0);

                    endDay = SharedUtils.GetEndDay(date);

                    monthlyHours = 40;

                    dtExtraHours = sap.getExtraHours(employeeId, startDay, endDay);

                    if (dtExtraHours != null && dtExtraHours.Rows.Count > 0)
                    {
                        double totalHours = 0;

                        for (int x = 0; x < dtExtraHours.Rows.Count; x++)
                        {
                            totalHours += Convert.ToDouble(dtExtraHours.Rows[x]["quantity"]);
                        }

                        // Month-to-date total must exceed 40; the window is the same one used for
                        // the monthly absences.
                        if (totalHours > monthlyHours) // hardcoded setting
                        {
                            ProcessEmail(employeeId, "ExtraHoursMonth");
                        }
                    }

                    #endregion

                    #region YearExtraHours

                    startDay = new DateTime(date.Year, 1, 1, 0, 0, 0);

                    endDay = SharedUtils.GetEndDay(date);

                    yearlyHours = 200;

                    dtExtraHours = sap.getExtraHours(employeeId, startDay, endDay);

                    if (dtExtraHours != null && dtExtraHours.Rows.Count > 0)
                    {
                        double totalHours = 0;

                        for (int x = 0; x < dtExtraHours.Rows.Count; x++)
                        {
                            totalHours += Convert.ToDouble(dtExtraHours.Rows[x]["quantity"]);
                        }

                        // Year-to-date total must exceed 200.
                        if (totalHours > yearlyHours) // hardcoded setting
                        {
                            ProcessEmail(employeeId, "ExtraHoursYear");
                        }
                    }

                    #endregion
                    }
                    catch (Exception exEmployee)
                    {
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Error processing alerts for employee " + dtEmployees.Rows[i]["idEmployees"].ToString() + ": ", exEmployee);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only when something fails outside the per-employee try, for example the
                // employee list query.
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error processing alerts: ", ex);
            }
            finally
            {
                // Logged on success and failure alike, so each start line has a matching finish
                // line.
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Finish Process alerts SAP " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        /// <summary>
        /// Builds and sends one alert email about idEmployee to all of that employee's superiors
        /// that have a usable address. Nothing is sent when the employee or the superior list
        /// cannot be loaded, or when type is not one of the six known strings. Any exception is
        /// logged and not rethrown, so the caller's loop continues.
        /// </summary>
        private void ProcessEmail(string idEmployee, string type)
        {
            try
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Employee with ID: " + idEmployee + ", have an alert. Type of alert: " + type + " ");

                DataTable dtEmployee = Logic.DbMethods.getEmployee(idEmployee, true);

                DataTable dtEmployeeSuperior = Logic.DbMethods.GetEmployeeSuperior(idEmployee);

                // Both lookups must return rows: the employee row supplies the name and number for
                // the body, and the superior rows supply the recipients.
                if (dtEmployeeSuperior != null && dtEmployeeSuperior.Rows.Count > 0 && dtEmployee != null && dtEmployee.Rows.Count > 0)
                {
                    string toEmail = "";

                    for (int j = 0; j < dtEmployeeSuperior.Rows.Count; j++)
                    {
                        // Each superior link row is resolved to a full employee record so its
                        // email columns can be read; a superior that cannot be loaded is skipped.
                        DataTable dtSuperior = Logic.DbMethods.getEmployee(dtEmployeeSuperior.Rows[j]["idEmployeesSuperior"].ToString(), true);

                        if (dtSuperior != null && dtSuperior.Rows.Count > 0)
                        {
                            string superiorEmail = dtSuperior.Rows[0]["companyEmail"].ToString();

                            // Falls back to personalEmail when companyEmail is empty or shorter
                            // than 6 characters.
                            if (superiorEmail == "" || superiorEmail.Length < 6)
                            {
                                superiorEmail = dtSuperior.Rows[0]["personalEmail"].ToString();
                            }

                            if (superiorEmail != "" && superiorEmail.Length >= 6)
                            {
                                toEmail = toEmail + superiorEmail + ";";

                                Shared.Log.Debug((UseCloud ? ClientId : "") + " Send mail to: " + superiorEmail);
                            }
                        }
                    }

                    string name = dtEmployee.Rows[0]["name"].ToString();
                    string rhNumber = dtEmployee.Rows[0]["rhEmployeeNumber"].ToString();
                    string subject = "";
                    string body = "";

                    // The type strings must match the ones ProcessAlertsSAP passes. The subject
                    // and body are fixed Portuguese text with the employee's name and
                    // rhEmployeeNumber inserted.
                    switch (type)
                    {
                        case "ConsecutiveLates":

                            subject = "Aviso de atrasos";

                            body = "Bom dia, o funcionário " + name + ", com o número " + rhNumber + " teve atrasos em 5 dias consecutivos!";

                            break;

                        case "MonthFaults":

                            subject = "Aviso de faltas mensais";

                            body = "Bom dia, o funcionário " + name + ", com o número " + rhNumber + " teve 3 faltas injustificadas este mês!";

                            break;

                        case "YearFaults":

                            subject = "Aviso de faltas anuais";

                            body = "Bom dia, o funcionário " + name + ", com o número " + rhNumber + " teve 12 faltas injustificadas este ano!";

                            break;

                        case "ExtraHoursDay":

                            subject = "Aviso de horas extra";

                            body = "Bom dia, o funcionário " + name + ", com o número " + rhNumber + " atingiu o limite de horas extra diárias permitidas por lei!";

                            break;

                        case "ExtraHoursMonth":

                            subject = "Aviso de horas extra";

                            body = "Bom dia, o funcionário " + name + ", com o número " + rhNumber + " atingiu o limite de horas extra mensais permitidas por lei!";

                            break;

                        case "ExtraHoursYear":

                            subject = "Aviso de horas extra";

                            body = "Bom dia, o funcionário " + name + ", com o número " + rhNumber + " atingiu o limite de horas extra anuais permitidas por lei!";

                            break;

                        default:
                            // An unknown type leaves without sending or logging anything beyond
                            // the debug line above.
                            return;
                    }

                    // Sent once with all recipients in one string; the final argument is passed as
                    // an empty string.
                    Utils.SendEmail(Logic, subject, body, toEmail, "");
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error send email: ", ex);
            }
        }


        #endregion ALERTS
    }
}
