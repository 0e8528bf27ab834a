/*
 * Queues alert e-mails and SMS, records multilingual audit entries, picks report cell colours,
 * refreshes the yearly vacation summary, flags days with an odd number of movements, starts report
 * recalculation, processes pending task scans, and adds scheduled movements when an
 * out-of-schedule movement is rejected. Each part is a member of the partial Core class. Database
 * access goes through _logic.DbMethods, and settings come from _logic.Parameters. needToSendAlert
 * does not send anything itself. It fills templates through Utils.replaceStringTemplates and
 * queues messages through AddAlertsEmail and AddAlertsSMS. Every method except GetColorForCell
 * wraps its work in try/catch and only logs failures, adding the client id in cloud mode, so
 * errors never reach the caller.
 */
using log4net;
using System.Collections;
using time.track.logic.Dtos;
using System;
using System.Data;

namespace time.track.logic
{
    /// <summary>
    /// Logic from methods from core
    /// </summary>
    public partial class Core
    {


        /// <summary>
        /// Verifica se é necessario enviar alerta (email ou sms)
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <param name="idAlertsType"></param>
        /// <param name="occurrenceDate"></param>
        /// <param name="movimentFailure"></param>
        /// <param name="alertLimit"></param>
        /// <param name="hoursTotal"></param>
        /// <param name="daysTotal"></param>
        /// <param name="documentType"></param>
        /// <param name="idGeneral"></param>
        /// <param name="strApprovedDeleted"></param>
        public void needToSendAlert(string idEmployee, string idAlertsType, DateTime occurrenceDate, string movimentFailure, string alertLimit, string hoursTotal, string daysTotal, string documentType, string idGeneral, string strApprovedDeleted, string urlPath, string listOfDates, string timetrackPortalURL, string absencesVacationsMovements = "", string reasonName = "")
        {
            // Any exception stops the remaining alert rows and is only logged. Messages queued
            // before the failure stay queued.
            try
            {
                // MailBox is called unconditionally, before the alert configuration is read, so it
                // runs even when the employee has no alert rows of this type.
                MailBox(idEmployee, idAlertsType, occurrenceDate, strApprovedDeleted);
                //-------------------------------------------------
                // Verificar se é necessario enviar alerta
                //-------------------------------------------------
                DataTable dt = _logic.DbMethods.getEmployeesAlertsByEmployeeAndType(idEmployee, idAlertsType);
                // Each row is one configured alert for this employee and alert type. With no rows,
                // nothing else happens after MailBox.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The employee row is loaded once and reused for every alert row. It supplies
                    // both the template placeholders and the employee's own contact data.
                    DataTable dtEmployee = _logic.DbMethods.getEmployee(idEmployee, true);
                    if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                    {
                        // Each alert row goes through three independent blocks: the employee, the
                        // superiors and the fixed specific recipients. Any combination of them can
                        // apply to one row.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            //--------------------------- Colaborador ------------------
                            if (Convert.ToBoolean(dt.Rows[i]["sendToEmployees"]) || Convert.ToBoolean(dt.Rows[i]["sendToEmployeesSMS"]))
                            {
                                // The body built here is used both as the e-mail body and as the
                                // SMS text. That is why subject and body are both built when
                                // either channel is enabled.
                                string employeesSubjectTemplateReplace = Utils.replaceStringTemplates(dtEmployee, dt.Rows[i]["employeesSubjectTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, "", absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                string employeesBodyTemplateReplace = Utils.replaceStringTemplates(dtEmployee, dt.Rows[i]["employeesBodyTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, "", absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                if (Convert.ToBoolean(dt.Rows[i]["sendToEmployees"]))
                                {
                                    string employeeEmail = dtEmployee.Rows[0]["companyEmail"].ToString();
                                    if (employeeEmail == "" || employeeEmail.Length < 6)
                                    {
                                        employeeEmail = dtEmployee.Rows[0]["personalEmail"].ToString();
                                    }
                                    // When both addresses fail the length test, no e-mail is
                                    // queued for the employee and no error is raised.
                                    if (employeeEmail != "" && employeeEmail.Length >= 6)
                                    {
                                        // The e-mail is queued against the alert row id, and the
                                        // row's mergeEmailsIntoOne flag is passed through
                                        // unchanged.
                                        _logic.DbMethods.AddAlertsEmail(dt.Rows[i]["idEmployeesAlerts"].ToString(), employeeEmail, employeesSubjectTemplateReplace, employeesBodyTemplateReplace, "", false, false, Convert.ToBoolean(dt.Rows[i]["mergeEmailsIntoOne"]));
                                    }
                                }

                                if (Convert.ToBoolean(dt.Rows[i]["sendToEmployeesSMS"]))
                                {
                                    // Phones follow the same rule as e-mails: the company mobile
                                    // is used unless it is empty or shorter than six characters,
                                    // then the personal mobile, and nothing is queued if both
                                    // fail.
                                    string employeePhone = dtEmployee.Rows[0]["companyMobilePhone"].ToString();
                                    if (employeePhone == "" || employeePhone.Length < 6)
                                    {
                                        employeePhone = dtEmployee.Rows[0]["personalMobilePhone"].ToString();
                                    }
                                    if (employeePhone != "" && employeePhone.Length >= 6)
                                    {
                                        _logic.DbMethods.AddAlertsSMS(dt.Rows[i]["idEmployeesAlerts"].ToString(), employeePhone, employeesBodyTemplateReplace, false);
                                    }
                                }
                            }
                            //------------------------ Superior --------------------------------
                            if (Convert.ToBoolean(dt.Rows[i]["sendToSuperior"]) || Convert.ToBoolean(dt.Rows[i]["sendToSuperiorSMS"]))
                            {

                                // idGeneral can hold several ids separated by semicolons. A
                                // trailing semicolon is removed and the rest joined with "','", so
                                // "a;b;" becomes "a','b". Because the parameter itself is
                                // rewritten, later alert rows see it without semicolons and skip
                                // this block.
                                if (idGeneral.Contains(";"))
                                {
                                    if (idGeneral.EndsWith(";"))
                                    {
                                        idGeneral = idGeneral.Remove(idGeneral.Length - 1);
                                    }
                                    idGeneral = idGeneral.Replace(";", "','");
                                }

                                // The result can hold several superiors. Each row carries a level,
                                // a typeOfLevel and contact fields, all read in the loop below.
                                DataTable dtEmployeeSuperior = _logic.DbMethods.GetEmployeeSuperior(idEmployee);
                                if (dtEmployeeSuperior != null && dtEmployeeSuperior.Rows.Count > 0)
                                {
                                    DataTable dtApprovalById = null;
                                    // Level filtering only applies when ApprovalByLevels and
                                    // ApprovalLevelUp are both on and an approval id was given.
                                    // Otherwise dtApprovalById stays null and every superior
                                    // passes this first check.
                                    if (_logic.Parameters.ParametersDto.ApprovalByLevels && _logic.Parameters.ParametersDto.ApprovalLevelUp && idGeneral != "")
                                    {
                                        dtApprovalById = _logic.DbMethods.GetApprovalsById(idGeneral);
                                        if (dtApprovalById != null && dtApprovalById.Rows.Count > 0)
                                        {
                                            // Only the first approval row's typeOfApproval is
                                            // tested. If by-level approval is off for that type,
                                            // or extra-hours approval is not required, the filter
                                            // is dropped and every superior stays eligible.
                                            string type = dtApprovalById.Rows[0]["typeOfApproval"].ToString();
                                            if ((type == "vacations" && !_logic.Parameters.ParametersDto.ApprovalByLevelsVacations
                                                || (type == "absences" && !_logic.Parameters.ParametersDto.ApprovalByLevelsAbsences)
                                                || (type == "moviments" && !_logic.Parameters.ParametersDto.ApprovalByLevelsMoviments)
                                                || (type == "extraHours" && !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired)))
                                            {
                                                dtApprovalById = null;
                                            }
                                        }
                                    }

                                    string superiorSubjectTemplateReplace = Utils.replaceStringTemplates(dtEmployee, dt.Rows[i]["superiorSubjectTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, "", absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                    string superiorBodyTemplateReplace = Utils.replaceStringTemplates(dtEmployee, dt.Rows[i]["superiorBodyTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, "", absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                    string superiorEmails = "";
                                    // Superior e-mail addresses are collected into one
                                    // semicolon-separated list and queued after the loop. SMS
                                    // messages are queued for each superior inside the loop.
                                    for (int j = 0; j < dtEmployeeSuperior.Rows.Count; j++)
                                    {
                                        bool send = true;
                                        // With the filter active, a superior is kept only if its
                                        // level is exactly one above some approval row's
                                        // levelOfApproval. For example, approval rows at levels 0
                                        // and 2 admit superiors at levels 1 and 3.
                                        if (dtApprovalById != null)
                                        {
                                            send = false;

                                            foreach (DataRow dr in dtApprovalById.Rows)
                                            {
                                                if (Convert.ToInt32(dtEmployeeSuperior.Rows[j]["level"]) == Convert.ToInt32(dr["levelOfApproval"]) + 1)
                                                {
                                                    send = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (send)
                                        {
                                            string typeOfLevel = dtEmployeeSuperior.Rows[j]["typeOfLevel"].ToString();
                                            // This condition is true unless typeOfLevel contains
                                            // all three digits 0, 1 and 2. A superior whose
                                            // typeOfLevel holds all three skips the per-alert-type
                                            // check and keeps its current send value.
                                            if (!typeOfLevel.Contains("0") || !typeOfLevel.Contains("1") || !typeOfLevel.Contains("2"))
                                            {
                                                // Seven fixed alert type ids each map to one digit:
                                                // two map to "0", three map to "1" and two map to
                                                // "2". For those types, the superior is kept only if
                                                // typeOfLevel contains that digit as a substring, so
                                                // "1;2" passes a "1" alert but fails a "0" alert.
                                                // Other alert types leave send unchanged.
                                                if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc" || idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6" || idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb" || idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190" || idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03" || idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567" || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f21")
                                                {
                                                    send = false;
                                                    string level = "";
                                                    if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc" || idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190")
                                                    {
                                                        level = "0";
                                                    }
                                                    else if (idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb" || idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567" || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f21")
                                                    {
                                                        level = "1";
                                                    }
                                                    else if (idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6" || idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03")
                                                    {
                                                        level = "2";
                                                    }
                                                    if (level != "")
                                                    {
                                                        if (typeOfLevel.Contains(level))
                                                        {
                                                            send = true;
                                                        }
                                                        else
                                                        {
                                                            send = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (send)
                                        {
                                            // Only superiors who passed both checks contribute an
                                            // address or receive an SMS.
                                            if (Convert.ToBoolean(dt.Rows[i]["sendToSuperior"]))
                                            {
                                                string employeeEmail = dtEmployeeSuperior.Rows[j]["companyEmail"].ToString();
                                                if (employeeEmail == "" || employeeEmail.Length < 6)
                                                {
                                                    employeeEmail = dtEmployeeSuperior.Rows[j]["personalEmail"].ToString();
                                                }
                                                if (employeeEmail != "" && employeeEmail.Length >= 6)
                                                {
                                                    superiorEmails += employeeEmail + ";";
                                                }
                                            }
                                            if (Convert.ToBoolean(dt.Rows[i]["sendToSuperiorSMS"]))
                                            {
                                                string superiorPhone = dtEmployeeSuperior.Rows[j]["companyMobilePhone"].ToString();
                                                if (superiorPhone == "" || superiorPhone.Length < 6)
                                                {
                                                    superiorPhone = dtEmployeeSuperior.Rows[j]["personalMobilePhone"].ToString();
                                                }
                                                if (superiorPhone != "" && superiorPhone.Length >= 6)
                                                {
                                                    // Each eligible superior gets a separate SMS
                                                    // containing the superior body text.
                                                    _logic.DbMethods.AddAlertsSMS(dt.Rows[i]["idEmployeesAlerts"].ToString(), superiorPhone, superiorBodyTemplateReplace, false);
                                                }
                                            }
                                        }
                                    }
                                    // All collected superior addresses go into a single queued
                                    // e-mail for this alert row. Nothing is queued when no
                                    // superior had a valid address.
                                    if (superiorEmails != "")
                                    {
                                        _logic.DbMethods.AddAlertsEmail(dt.Rows[i]["idEmployeesAlerts"].ToString(), superiorEmails, superiorSubjectTemplateReplace, superiorBodyTemplateReplace, "", false, false, Convert.ToBoolean(dt.Rows[i]["mergeEmailsIntoOne"]));
                                    }
                                }
                            }
                            // This block runs whenever the row has a specific e-mail or SMS value,
                            // regardless of the employee and superior flags. Its subject and body
                            // are filled from the row's superiorSubjectTemplate and
                            // superiorBodyTemplate columns.
                            if (dt.Rows[i]["sendToSpecificEmail"].ToString() != "" || dt.Rows[i]["sendToSpecificSMS"].ToString() != "")
                            {
                                string specificSubjectTemplateReplace = Utils.replaceStringTemplates(dtEmployee, dt.Rows[i]["superiorSubjectTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, "", absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                string specificBodyTemplateReplace = Utils.replaceStringTemplates(dtEmployee, dt.Rows[i]["superiorBodyTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, "", absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                if (dt.Rows[i]["sendToSpecificEmail"].ToString() != "")
                                {
                                    // The specific e-mail value is passed as stored, with no
                                    // splitting and no length test, unlike the employee and
                                    // superior addresses.
                                    _logic.DbMethods.AddAlertsEmail(dt.Rows[i]["idEmployeesAlerts"].ToString(), dt.Rows[i]["sendToSpecificEmail"].ToString(), specificSubjectTemplateReplace, specificBodyTemplateReplace, "", false, false, Convert.ToBoolean(dt.Rows[i]["mergeEmailsIntoOne"]));
                                }
                                if (dt.Rows[i]["sendToSpecificSMS"].ToString() != "")
                                {
                                    // The SMS field is split on semicolons, and empty pieces (such
                                    // as the one after a trailing semicolon) are skipped. Each
                                    // remaining number gets its own queued SMS.
                                    foreach (string specificPhone in dt.Rows[i]["sendToSpecificSMS"].ToString().Split(';'))
                                    {
                                        if (specificPhone != "")
                                        {
                                            _logic.DbMethods.AddAlertsSMS(dt.Rows[i]["idEmployeesAlerts"].ToString(), specificPhone, specificBodyTemplateReplace, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log prefix carries the client id only in cloud mode, so log lines from
                // different clients can be told apart.
                time.track.utils.Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error process alert: ", ex);
            }
        }

        /// <summary>
        /// Writes one audit row with text in four languages. The audit type's resources key is
        /// looked up in the cached SystemAuditType table, and each language's resource string is
        /// used as a format into which the matching description is placed.
        /// </summary>
        public void addSystemAudit(string oid, string descriptionPT, string descriptionEN, string descriptionFR, string descriptionES, string user, string app)
        {
            try
            {
                // Esta variável não deve ser mostrada
                if (user == "4a4ba34f-3395-4544-843c-db227dd9c1fc")
                {
                    // Calls made with this one fixed user id return without recording anything.
                    return;
                }

                string resources = "";
                // oid is inserted directly into the DataTable filter expression. If no audit type
                // matches, resources stays empty and that empty key is used for all four lookups.
                DataRow[] drSystemAuditType = _logic.Parameters.AllAuxTab.SystemAuditType.Select(string.Format("idSystemAuditType = '{0}'", oid));
                if (drSystemAuditType != null && drSystemAuditType.Length > 0)
                {
                    resources = drSystemAuditType[0]["resources"].ToString();
                }

                // The entry is stamped with DateTime.Now at insert time. A resource string that
                // uses a placeholder other than {0} makes string.Format throw FormatException,
                // which the catch below logs.
                _logic.DbMethods.insertSystemAudit(user, oid, DateTime.Now, string.Format(Shared.Rm_GetString(resources, "PT"), descriptionPT), string.Format(Shared.Rm_GetString(resources, "EN"), descriptionEN), string.Format(Shared.Rm_GetString(resources, "FR"), descriptionFR), string.Format(Shared.Rm_GetString(resources, "ES"), descriptionES), app);
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error add system audit: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Chooses a report cell colour from the start of the cell text. The text is lower-cased
        /// and stripped of spaces first, so "F. 3" and "f.3" hit the same rule. Rules are tested in
        /// the order written and the first match returns.
        /// </summary>
        public System.Drawing.Color GetColorForCell(string cellText, bool backColor)
        {
            string text = cellText.ToLower();
            text = text.Replace(" ", "");
            // Texts starting "f." use the vacation colours from the parameters, given as HTML
            // colour strings and converted with ColorTranslator.FromHtml. This test runs before
            // "f-", so each prefix keeps its own rule.
            if (text.StartsWith("f."))
            {
                if (backColor)
                {
                    return System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsBackColor);
                }
                else
                {
                    return System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsTextColor);
                }
            }
            // "j-" and "i-" texts keep a white background and get their own fixed text colour.
            if (text.StartsWith("j-"))
            {
                if (backColor)
                {
                    return System.Drawing.Color.FromArgb(255, 255, 255);
                }
                else
                {
                    return System.Drawing.Color.FromArgb(124, 146, 202);
                }
            }
            if (text.StartsWith("i-"))
            {
                if (backColor)
                {
                    return System.Drawing.Color.FromArgb(255, 255, 255);
                }
                else
                {
                    return System.Drawing.Color.FromArgb(231, 78, 52);
                }
            }
            // From "h-" onward, each prefix returns the same colour whether a background or a text
            // colour was requested.
            if (text.StartsWith("h-"))
            {
                return System.Drawing.Color.FromArgb(234, 132, 62);
            }
            if (text.StartsWith("f-"))
            {
                return System.Drawing.Color.FromArgb(234, 216, 79);
            }
            if (text.StartsWith("a-"))
            {
                return System.Drawing.Color.FromArgb(124, 146, 202);
            }
            // Only the exact text "e" matches here, not a prefix, so "e1" falls through to the
            // defaults.
            if (text == "e")
            {
                return System.Drawing.Color.FromArgb(176, 99, 168);
            }
            // Any unmatched text gets a white background or black text.
            if (backColor)
            {
                return System.Drawing.Color.White;
            }
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Refresh vacations resume and calulate available.
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <param name="year"></param>
        /// <param name="notes"></param>
        public void RefreshVacationsResume(string idEmployee, int year, string notes)
        {
            // Counts the vacation days used in the year and writes that figure into the year's
            // vacation summary row. The summary row is created through CalcVacationsResume when it
            // does not exist yet.
            try
            {
                double numberOfVacations = 0;
                DataTable dtAllVacations = _logic.DbMethods.GetEmployeeAllVacationsYear(idEmployee, year);
                for (int iVac = 0; iVac < dtAllVacations.Rows.Count; iVac++)
                {
                    // The numberDays values of all vacation records of the year are summed as
                    // doubles. GetDouble is given 0 as its fallback.
                    numberOfVacations += global::SharedUtils.GetDouble(dtAllVacations.Rows[iVac]["numberDays"], 0);
                }

                // Absences that discount vacations are added on top of the vacation days. A null
                // table is skipped.
                DataTable dtDiscountVacations = _logic.DbMethods.GetEmployeeAbsencesDiscountVacations(idEmployee, year, -1);
                if (dtDiscountVacations != null)
                {
                    foreach (DataRow dr in dtDiscountVacations.Rows)
                    {
                        TimeSpan Duration = new TimeSpan(Convert.ToInt32(dr["hours"]), Convert.ToInt32(dr["minutes"]), 0);
                        // Each such absence counts as one full day when it lasts more than 300
                        // minutes and as half a day otherwise. For example, 5h00 adds 0.5 and 5h01
                        // adds 1.
                        if (Duration.TotalMinutes > 300)
                        {
                            numberOfVacations += 1;
                        }
                        else
                        {
                            numberOfVacations += 0.5;
                        }
                    }
                }
                DataTable dtVacationsResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);
                // When the year has no summary row, CalcVacationsResume is run and the summary is
                // read again. If it is still missing, nothing is updated.
                if (dtVacationsResume == null || dtVacationsResume.Rows.Count == 0)
                {
                    CalcVacationsResume(idEmployee, year);
                    dtVacationsResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);
                }
                if (dtVacationsResume != null && dtVacationsResume.Rows.Count > 0)
                {
                    // Only the computed count is new. Total, older and code are copied from the
                    // existing row, and notes keep their stored value when the caller passes "-1".
                    _logic.DbMethods.UpdateVacationsResume(dtVacationsResume.Rows[0]["idVacationsResume"].ToString(), idEmployee, year, global::SharedUtils.GetDouble(dtVacationsResume.Rows[0]["total"], 0), numberOfVacations,
                        global::SharedUtils.GetDouble(dtVacationsResume.Rows[0]["older"], 0), dtVacationsResume.Rows[0]["code"].ToString(), notes == "-1" ? dtVacationsResume.Rows[0]["notes"].ToString() : notes);
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error refresh vacations resume" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Calculate and validate if employee has exceptions. Exist exceptions there are added in a table for be able to set all corrections.
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <param name="date"></param>
        /// <param name="todayMoviments"></param>
        /// <returns></returns>
        public bool CheckExceptions(string idEmployee, DateTime date, DataTable todayMoviments)
        {
            //---------------------
            // Verificar se exitem exceções
            //---------------------
            try
            {
                // An odd count means a movement without its pair; three movements give 3 % 2 = 1.
                // The exception is stored against the first movement's id with a fixed exception
                // type, and true tells the caller that an exception exists.
                if (todayMoviments.Rows.Count % 2 != 0)
                {
                    time.track.utils.Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "ApplicationCore (resumeWorkHours) - unable to calculate work hours because exist exceptions not trated.");
                    _logic.DbMethods.addException(date, idEmployee, todayMoviments.Rows[0]["idMoviments"].ToString(), "24c92363-f52f-44f1-b8c0-c10a09961cd8", 1, "O funcionário tem movimentos ímpares!");
                    return true;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            // False is returned for an even count, including zero. It is also returned after a
            // logged error, which includes a null table.
            return false;
        }

        /// <summary>
        /// Report recalc data.
        /// </summary>
        /// <param name="selectedIdEmployees"></param>
        public void ReportRecalData(ArrayList selectedIdEmployees, DateTime startDate, DateTime endDate)
        {
            try
            {
                // A thin wrapper that runs RecalcData over the selected employees and date range,
                // always with the same fixed leading and flag arguments.
                RecalcData(null, "", startDate, endDate, true, true, selectedIdEmployees);
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Fetches the pending task movements and hands each row to the overload below.
        /// </summary>
        public void processTaskMoviments()
        {
            try
            {
                DataTable dtTaskManagementMoviments = _logic.DbMethods.GetTaskMoviments(1, "");
                if (dtTaskManagementMoviments != null && dtTaskManagementMoviments.Rows.Count > 0)
                {
                    time.track.utils.Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Task moviments not trated: " + dtTaskManagementMoviments.Rows.Count.ToString());
                    for (int i = 0; i < dtTaskManagementMoviments.Rows.Count; i++)
                    {
                        // The overload catches its own exceptions, so one failing row does not
                        // stop the loop. The row's date is converted with Convert.ToDateTime.
                        processTaskMoviments(dtTaskManagementMoviments.Rows[i]["idTaskManagementMoviments"].ToString(), dtTaskManagementMoviments.Rows[i]["cardNumber"].ToString(), dtTaskManagementMoviments.Rows[i]["taskNumber"].ToString(), Convert.ToDateTime(dtTaskManagementMoviments.Rows[i]["date"]), dtTaskManagementMoviments.Rows[i]["ip"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        public void processTaskMoviments(string idTaskManagementMoviments, string cardNumber, string taskNumber, DateTime date, string ip)
        {
            try
            {
                // The raw and cleaned task numbers are both logged at debug level, so a failed
                // lookup can be traced back to the scanned value.
                time.track.utils.Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "taskNumber before: " + taskNumber);
                // Utils.GetNumbers is applied and any "%" removed before the task number is used
                // for lookup or creation.
                taskNumber = Utils.GetNumbers(taskNumber).Replace("%", "");
                time.track.utils.Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "taskNumber after: " + taskNumber);

                // Fixed default device and cost-centre ids are used unless a device is registered
                // for the ip. In that case, that device's id and cost centre replace the defaults.
                string idDevice = "1b427d1e-48e0-43b4-b960-30020af78eaa";
                string centerCost = "623e6c22-5f51-469d-851e-818b95d5bf32";
                DataTable dtDeviceByIp = _logic.DbMethods.GetDeviceByIp(ip);
                if (dtDeviceByIp != null && dtDeviceByIp.Rows.Count > 0)
                {
                    idDevice = dtDeviceByIp.Rows[0]["idDevices"].ToString();
                    centerCost = dtDeviceByIp.Rows[0]["idCostCenter"].ToString();
                }

                // The employee is resolved by card number. An unknown card marks the queue row
                // with status 2 and nothing else is done.
                DataTable dtEmployee = _logic.DbMethods.GetEmployeeFromCardNumberWithoutUser(cardNumber);
                if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                {
                    string code = "";
                    // The task is resolved by code first, then by barcode (taking that task's own
                    // code). Failing both, a new task is created from the task number, and a "-1"
                    // result means creation failed and leaves code empty.
                    DataTable dtTaskManagement = _logic.DbMethods.getTaskManagementByCode(taskNumber);
                    if (dtTaskManagement != null && dtTaskManagement.Rows.Count > 0)
                    {
                        code = taskNumber;
                    }
                    else
                    {
                        dtTaskManagement = _logic.DbMethods.getTaskManagementByBarcodeNumber(taskNumber);
                        if (dtTaskManagement != null && dtTaskManagement.Rows.Count > 0)
                        {
                            code = dtTaskManagement.Rows[0]["code"].ToString();
                        }
                        else
                        {
                            if (_logic.DbMethods.AddOrUpdateTaskManagement("-1", taskNumber, taskNumber, "0c478f84-30b1-4ee7-a636-295799c9be24", 1, taskNumber, "", "", "00000000-0000-0000-0000-000000000000", 0, 0, 0, 0.0, centerCost, taskNumber, "", DateTime.Now.Date, "", "", null, "", "", "", "", "", "", "", "", "", "", false) != "-1")
                            {
                                code = taskNumber;
                            }
                        }
                    }
                    // When no code could be resolved, the queue row gets no status update.
                    if (code != "")
                    {
                        // The movement uses the employee's number, id and name with the resolved
                        // code. The queue row is marked with status 1 only when NewMoviment
                        // returns true.
                        if (_logic.Core.NewMoviment(idDevice, 0, date, Convert.ToInt32(dtEmployee.Rows[0]["number"]), 0, false, code, false, -1, dtEmployee.Rows[0]["idEmployees"].ToString(), dtEmployee.Rows[0]["name"].ToString(), null, null))
                        {
                            _logic.DbMethods.UpdateTaskManagementMoviments(idTaskManagementMoviments, 1);
                        }
                    }
                }
                else
                {
                    _logic.DbMethods.UpdateTaskManagementMoviments(idTaskManagementMoviments, 2);
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// When the option is on, a rejected movement that falls outside the schedule leads to a
        /// new movement at the scheduled time. This happens only if the matching tolerance window
        /// has no other movement.
        /// </summary>
        public void CheckRejectedMovementsOutsideScheduleCreateMovementOnSchedule(string idEmployees, string idMoviments, DataTable dtMovements)
        {
            try
            {

                // The global parameter applies unless the employee has differentParameters set. In
                // that case, a row named like the parameter overrides it, and if several rows
                // match, the last one wins.
                bool rejectedMovementsOutsideScheduleCreateMovementOnSchedule = _logic.Parameters.ParametersDto.RejectedMovementsOutsideScheduleCreateMovementOnSchedule;
                DataTable dtEmployee = _logic.DbMethods.getEmployee(idEmployees, false);
                if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                {
                    if (Convert.ToBoolean(dtEmployee.Rows[0]["differentParameters"]))
                    {
                        DataTable dtEmployeeParameters = _logic.DbMethods.GetEmployeesParameters(idEmployees);
                        if (dtEmployeeParameters != null && dtEmployeeParameters.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtEmployeeParameters.Rows.Count; i++)
                            {
                                if (dtEmployeeParameters.Rows[i]["name"].ToString() == "rejectedMovementsOutsideScheduleCreateMovementOnSchedule")
                                {
                                    rejectedMovementsOutsideScheduleCreateMovementOnSchedule = global::SharedUtils.GetBool(dtEmployeeParameters.Rows[i]["value"], false);
                                }
                            }
                        }
                    }
                }
                if (rejectedMovementsOutsideScheduleCreateMovementOnSchedule)
                {
                    // The movement is looked up by id in the supplied table, not re-read from the
                    // database. If it is absent, nothing happens.
                    DataRow[] drMovements = dtMovements.Select(string.Format("idMoviments = '{0}'", idMoviments));
                    if (drMovements.Length > 0)
                    {
                        DateTime movementDate = Convert.ToDateTime(drMovements[0]["date"]);
                        string moimentType = drMovements[0]["movimentType"].ToString();
                        DataTable dtSchedule;
                        bool HasHorarioGenerico, HasLimitedScheduleCompositions;
                        // Processing needs HasEmployeeSchedule to return true with at least one
                        // schedule row. Only the first schedule row is used.
                        if (_logic.Core.HasEmployeeSchedule(idEmployees, movementDate, out dtSchedule, out HasHorarioGenerico, out HasLimitedScheduleCompositions) && dtSchedule != null && dtSchedule.Rows.Count > 0)
                        {
                            if (dtSchedule.Rows[0]["idSchedules"].ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af") // Não é horário flexivel
                            {
                                Schedules schedule = new Schedules(_logic, dtSchedule.Rows[0]["idSchedules"].ToString());
                                // The schedule day starts at HourToChangeDay on the movement date,
                                // or one day earlier when StartPreviousDay is set. It ends one
                                // second before the next start, so a 04:00 change hour on 10 May
                                // gives 10 May 04:00 to 11 May 03:59:59.
                                DateTime HourToChangeDayWithDate = new DateTime(movementDate.Year, movementDate.Month, movementDate.Day, 0, 0, 0);
                                HourToChangeDayWithDate = new DateTime(movementDate.Year, movementDate.Month, movementDate.Day, 0, 0, 0);
                                HourToChangeDayWithDate = HourToChangeDayWithDate.AddHours(schedule.SchedulesDto.HourToChangeDay.Hour).AddMinutes(schedule.SchedulesDto.HourToChangeDay.Minute);
                                if (schedule.SchedulesDto.StartPreviousDay)
                                {
                                    HourToChangeDayWithDate = HourToChangeDayWithDate.AddDays(-1);
                                }
                                DateTime EndDate = HourToChangeDayWithDate.AddDays(1).AddSeconds(-1);
                                // The entry time is placed on the movement date, then moved by one
                                // day so that it falls inside the schedule day. With a day
                                // starting at 04:00, an entry at 02:00 moves to the next day.
                                DateTime date = new DateTime(movementDate.Year, movementDate.Month, movementDate.Day, schedule.SchedulesDto.EntryHour.Hour, schedule.SchedulesDto.EntryHour.Minute, schedule.SchedulesDto.EntryHour.Second);
                                if (date < HourToChangeDayWithDate)
                                    date = date.AddDays(1);
                                if (date > EndDate)
                                    date = date.AddDays(-1);

                                // The entry tolerance window runs from StartEntryHour before the
                                // entry time to StopEntryHour after it. Entry 08:00 with 01:00 and
                                // 00:30 gives 07:00 to 08:30.
                                DateTime date1 = date.AddHours(-schedule.SchedulesDto.StartEntryHour.Hour).AddMinutes(-schedule.SchedulesDto.StartEntryHour.Minute).AddSeconds(-schedule.SchedulesDto.StartEntryHour.Second);
                                DateTime date2 = date.AddHours(schedule.SchedulesDto.StopEntryHour.Hour).AddMinutes(schedule.SchedulesDto.StopEntryHour.Minute).AddSeconds(schedule.SchedulesDto.StopEntryHour.Second);

                                // The exit time and its window are built the same way from
                                // ExitHour, StartExitHour and StopExitHour.
                                DateTime dateEnd = new DateTime(movementDate.Year, movementDate.Month, movementDate.Day, schedule.SchedulesDto.ExitHour.Hour, schedule.SchedulesDto.ExitHour.Minute, schedule.SchedulesDto.ExitHour.Second);
                                if (dateEnd < HourToChangeDayWithDate)
                                    dateEnd = dateEnd.AddDays(1);
                                if (dateEnd > EndDate)
                                    dateEnd = dateEnd.AddDays(-1);

                                DateTime dateEnd1 = dateEnd.AddHours(-schedule.SchedulesDto.StartExitHour.Hour).AddMinutes(-schedule.SchedulesDto.StartExitHour.Minute).AddSeconds(-schedule.SchedulesDto.StartExitHour.Second);
                                DateTime dateEnd2 = dateEnd.AddHours(schedule.SchedulesDto.StopExitHour.Hour).AddMinutes(schedule.SchedulesDto.StopExitHour.Minute).AddSeconds(schedule.SchedulesDto.StopExitHour.Second);

                                // A movement before the entry window produces a shift-start
                                // movement at the scheduled entry time, but only if the query
                                // returns an empty table for that window. A null result also skips
                                // the insert. The new movement is attributed to the current user.
                                if (movementDate < date1)
                                {
                                    DataTable dtMovementsFromHour = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, date1, date2, false);
                                    if (dtMovementsFromHour != null && dtMovementsFromHour.Rows.Count == 0)
                                    {
                                        //Atendimento fora do horario de entrada, o colaborador entra no horário de entrada
                                        // entrada inicio turno
                                        _logic.DbMethods.addMoviment(date, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa", "",
                                                                _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true,
                                                                false, true, 0, false, "");
                                    }
                                }
                                else if (movementDate > dateEnd2)
                                {
                                    // A movement after the exit window produces a shift-end
                                    // movement at the scheduled exit time, under the same
                                    // empty-window condition. Movements inside the schedule are
                                    // handled only for the two break types below.
                                    DataTable dtMovementsFromHour = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, dateEnd1, dateEnd2, false);
                                    if (dtMovementsFromHour != null && dtMovementsFromHour.Rows.Count == 0)
                                    {
                                        //Atendimento fora do horario de saida, o colaborador sai no horário de saida
                                        // saida fim turno
                                        _logic.DbMethods.addMoviment(dateEnd, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", "1b427d1e-48e0-43b4-b960-30020af78eaa", "",
                                                                _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true,
                                                                false, true, 0, false, "");
                                    }
                                }
                                else if (moimentType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || moimentType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                {

                                    // Breaks are loaded for the schedule day computed above before
                                    // their entry and exit dates are compared with the movement.
                                    schedule.LoadScheduleBreaks(HourToChangeDayWithDate, EndDate);

                                    foreach (BreakDto breakDto in schedule.SchedulesDto.BreaksList)
                                    {
                                        // Every break is checked. A movement before a break's
                                        // entry window adds an entry at the break's entry time,
                                        // and one after its exit window adds an exit at the
                                        // break's exit time, each only if that window is empty.
                                        // Several breaks can each add a movement.
                                        if (movementDate < breakDto.StartEntryHourDate)
                                        {
                                            DataTable dtMovementsFromHour = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, breakDto.StartEntryHourDate, breakDto.StopEntryHourDate, false);
                                            if (dtMovementsFromHour != null && dtMovementsFromHour.Rows.Count == 0)
                                            {
                                                //Entrada almoço corrigir a entrada almoço para o horario correto.
                                                _logic.DbMethods.addMoviment(breakDto.EntryHourDate, idEmployees, "0570cc01-35b1-4060-a64b-dc047fcb5276", "1b427d1e-48e0-43b4-b960-30020af78eaa", "",
                                                                        _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true, false, true, 0, false, "");
                                            }
                                        }
                                        else if (movementDate > breakDto.StopExitHourDate)
                                        {
                                            DataTable dtMovementsFromHour = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, breakDto.StartExitHourDate, breakDto.StopExitHourDate, false);
                                            if (dtMovementsFromHour != null && dtMovementsFromHour.Rows.Count == 0)
                                            {
                                                //Saida almoço corrigir a saida almoço para o horario correto.
                                                _logic.DbMethods.addMoviment(breakDto.ExitHourDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", "1b427d1e-48e0-43b4-b960-30020af78eaa", "",
                                                                        _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true, false, true, 0, false, "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with only the client prefix as message. Movements already
                // added before the error remain.
                time.track.utils.Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }
    }
}
