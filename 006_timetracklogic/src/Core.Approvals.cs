/*
 * Validates an absence request against its reason's rules and the employee's vacation and
 * contingent balances. It also computes a task-management production index, decides whether a
 * request has collected enough approvals, and records approvals, tracking-request approvals or
 * deletions, and mailbox messages. CheckApprovedOrNot reads the stored approval row that
 * AddOrUpdateApprovals writes through UpdateApproval and AdjustLevelOfApproval, and both read the
 * same parameter flags through IsApprovalByLevelsRequired or inline tests. CheckTrackingRequests
 * keeps a separate tracking row whose approver and deleter lists are ';'-joined employee ids.
 * Every public method catches exceptions and logs them, prefixed with the client id when UseCloud
 * is set, then returns its fallback value.
 */
using DataLayer;
using log4net;
using Newtonsoft.Json;
using time.track.logic.Objects;
using time.track.utils;
using System;
using System.Data;
using time.track.logic.Resources.Localization;
using System.Linq;

namespace time.track.logic
{
    public partial class Core
    {
        #region Vars


        #endregion

        #region Parametrization

        /// <summary>
        /// Returns an empty string when the request passes, when the reason is not found, or when
        /// an exception occurs. Otherwise it returns a localized message followed by the employee
        /// number and "!". When the reason needs a contingent and a contingent row has room, the
        /// check also writes the new used total to that row, so a passing call consumes balance.
        /// </summary>
        public string CheckReasonsContingent(string idEmployee, string emplNumber, string reason, DateTime startDate, DateTime endDate, bool diasSeguidos, bool insert, bool reasonChanged)
        {
            try
            {
                // Reads the reason from the cached auxiliary table, and if no row matches, every
                // check below is skipped and "" is returned.
                DataRow[] drsReasons = _logic.Parameters.AllAuxTab.Reasons.Select(string.Format("idReasons = '{0}' ", reason));
                if (drsReasons.Length != 0)
                {
                    int minDuration = Convert.ToInt32(drsReasons[0]["minDuration"]);
                    int maxDuration = Convert.ToInt32(drsReasons[0]["maxDuration"]);
                    bool adjustFixedPeriod = Convert.ToBoolean(drsReasons[0]["adjustFixedPeriod"]);
                    Convert.ToBoolean(drsReasons[0]["separateFixedPeriod"]);
                    // These two flags are stored as integers and go through Int32 first, so any
                    // nonzero value becomes true.
                    bool discountFromVacations = Convert.ToBoolean(Convert.ToInt32(drsReasons[0]["discountFromVacations"]));
                    bool needContingent = Convert.ToBoolean(Convert.ToInt32(drsReasons[0]["needContingent"]));

                    int totalDays = 0;
                    // Counts request days from the raw span: whole days, plus one more when the
                    // leftover is at least seven hours. Example: 1st 09:00 to 3rd 18:00 is 2 days
                    // 9 h, giving 3. 09:00 to 17:00 on the same day is 0 days 8 h, giving 1. 09:00
                    // to 12:00 gives 0.
                    TimeSpan spanDays = (endDate - startDate);
                    int totalDiasUTEmpresa = spanDays.Days;
                    if (spanDays.Hours >= 7)
                    {
                        totalDiasUTEmpresa++;
                    }

                    // The vacation balance is checked only on insert, so an edit never fails here.
                    if (discountFromVacations && insert)
                    {
                        DataTable dtVacations = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);
                        // With no summary row for the year, the summary is computed and read
                        // again, so the check works on a year not yet summarised.
                        if (dtVacations.Rows.Count < 1)
                        {
                            _logic.Core.CalcVacationsResume(idEmployee, startDate.Year);
                            dtVacations = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);
                        }
                        if (dtVacations != null && dtVacations.Rows.Count > 0)
                        {
                            var total = SharedUtils.GetDouble(dtVacations.Rows[0]["total"], 0);
                            var older = SharedUtils.GetDouble(dtVacations.Rows[0]["older"], 0);
                            // Carried-over days count toward the balance only when they have been
                            // approved.
                            if (!Convert.ToBoolean(dtVacations.Rows[0]["olderApproved"]))
                            {
                                older = 0;
                            }
                            var used = SharedUtils.GetDouble(dtVacations.Rows[0]["used"], 0);
                            // Example: total 22, older 3 approved and used 20 gives 5 available,
                            // so a request spanning 6 days is rejected. The comparison uses the
                            // span-based count, not the schedule-filtered totalDays.
                            var dif = total + older - used;

                            if (totalDiasUTEmpresa > dif)
                            {

                                return Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable + $" {emplNumber}!";
                            }
                        }
                    }

                    double totalTimeWork = 0;
                    //Verificações
                    DateTime dateStart = startDate;
                    var sevenHours = new TimeSpan(7, 0, 0);
                    // Steps one day at a time while keeping startDate's time of day. Example:
                    // start 1st 09:00 and end 3rd 08:00 visits only the 1st and 2nd, because the
                    // 3rd at 09:00 is past endDate.
                    while (dateStart <= endDate)
                    {
                        var schedules = new Schedules(_logic, idEmployee, dateStart, true, true, false, false);
                        // A day counts when the employee has a schedule that day, or on every day
                        // when diasSeguidos is set. The non-short-circuit '|' still evaluates both
                        // sides.
                        if (schedules.SchedulesDto.EmployeeHasSchedule | diasSeguidos)
                        {
                            // Holidays are skipped only when diasSeguidos is false. With
                            // diasSeguidos true they count as request days.
                            if (VerifyHolidays(dateStart, idEmployee) && diasSeguidos == false)
                            {
                                dateStart = dateStart.AddDays(1);
                                continue;
                            }
                            totalDays++;

                            // The bounds are reset to the full request on each day and then only
                            // narrowed to that day's fixed period. Clamping never widens them.
                            var startedDate = startDate;
                            var endedDate = endDate;
                            if (adjustFixedPeriod)
                            {
                                // With both fixed periods the window runs from the start of the
                                // first to the stop of the second. With only one period, that
                                // period's own start and stop are used.
                                if (schedules.SchedulesDto.Fixed1 && schedules.SchedulesDto.Fixed2)
                                {
                                    if (startedDate < schedules.SchedulesDto.FixedStart1Date)
                                    {
                                        startedDate = schedules.SchedulesDto.FixedStart1Date;
                                    }
                                    if (endedDate > schedules.SchedulesDto.FixedStop2Date)
                                    {
                                        endedDate = schedules.SchedulesDto.FixedStop2Date;
                                    }
                                }
                                else if (schedules.SchedulesDto.Fixed1)
                                {
                                    if (startedDate < schedules.SchedulesDto.FixedStart1Date)
                                    {
                                        startedDate = schedules.SchedulesDto.FixedStart1Date;
                                    }
                                    if (endedDate > schedules.SchedulesDto.FixedStop1Date)
                                    {
                                        endedDate = schedules.SchedulesDto.FixedStop1Date;
                                    }
                                }
                                else if (schedules.SchedulesDto.Fixed2)
                                {
                                    if (startedDate < schedules.SchedulesDto.FixedStart2Date)
                                    {
                                        startedDate = schedules.SchedulesDto.FixedStart2Date;
                                    }
                                    if (endedDate > schedules.SchedulesDto.FixedStop2Date)
                                    {
                                        endedDate = schedules.SchedulesDto.FixedStop2Date;
                                    }
                                }
                            }

                            var timeAbsence = new TimeSpan(0, 0, 0, 0);
                            // Multi-day requests, and any request without diasSeguidos, are
                            // measured against the day's schedule. A request of at most one
                            // span-day with diasSeguidos counts a flat seven hours.
                            if (totalDiasUTEmpresa > 1)
                            {
                                timeAbsence = CalculateAbsenceTime(schedules.SchedulesDto, dateStart, startedDate, endedDate, TimeSpan.FromSeconds(0));
                            }
                            else if (diasSeguidos == false)
                            {
                                timeAbsence = CalculateAbsenceTime(schedules.SchedulesDto, dateStart, startedDate, endedDate, TimeSpan.FromSeconds(0));
                            }
                            else
                            {
                                timeAbsence = sevenHours;
                            }
                            // Drops whole days so only the hours remain. Example: 1 day 3 h
                            // becomes 3 h.
                            if (timeAbsence.Days >= 1)
                            {
                                timeAbsence = timeAbsence.Subtract(new TimeSpan(timeAbsence.Days, 0, 0, 0));
                            }
                            totalTimeWork += timeAbsence.TotalHours;
                        }
                        dateStart = dateStart.AddDays(1);
                    }
                    // The hour total is rounded to two decimals before it is compared with
                    // hour-based contingent balances.
                    totalTimeWork = Math.Round(totalTimeWork, 2);

                    //Validar minimo e máximo de dias
                    if (minDuration != 0)
                    {
                        if (totalDays < minDuration)
                        {
                            return Resx.NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence + $" {emplNumber}!";
                        }
                    }
                    if (maxDuration != 0)
                    {
                        if (totalDays > maxDuration)
                        {
                            return Resx.HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason + $" {emplNumber}!";
                        }
                    }

                    if (needContingent)
                    {
                        // Equivalent to insert || reasonChanged: contingent is consumed on insert
                        // or when an edit changes the reason, never on a plain edit.
                        if (insert || !insert & reasonChanged)
                        {
                            // Recalculates the employee's contingent at startDate before reading
                            // its values, so the balances compared below are current.
                            CalcEmployeeContingent(idEmployee, null, startDate);
                            var quotaFound = false;
                            var foundUpdate = false;
                            DataTable dtEmployeeContingentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee, startDate);
                            DataTable dtReasonsContingent = _logic.DbMethods.getReasonsContingent(reason);
                            // Walks the reason's contingents in order and, for each one, the
                            // employee's value rows for that contingent. It stops at the first row
                            // with room.
                            foreach (DataRow row in dtReasonsContingent.Rows)
                            {
                                DataRow[] drsEmployeeContingentValues = dtEmployeeContingentValues.Select(string.Format("idContingent = '{0}' ", row["idContingent"]));
                                if (drsEmployeeContingentValues.Length != 0)
                                {
                                    quotaFound = true;
                                    foreach (DataRow dr in drsEmployeeContingentValues)
                                    {
                                        // A "1" row is day-based and is judged only on days:
                                        // continue skips the hour check below. Example: balance 5,
                                        // used 3 and 2 requested days gives 5 ≤ 5, so 5 is written
                                        // as the new used value.
                                        if (dr["daysOrHours"].ToString() == "1")
                                        {
                                            int balanceDays = Convert.ToInt32(dr["balanceDays"]);
                                            int usedDays = Convert.ToInt32(dr["usedDays"]);
                                            if ((totalDays + usedDays) <= balanceDays)
                                            {
                                                _logic.DbMethods.updateEmployeeContingentValues(dr["idEmployeesContingentValues"].ToString(), (double)(totalDays + usedDays));
                                                foundUpdate = true;
                                                break;
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }

                                        // Any other row is hour-based and uses the rounded
                                        // totalTimeWork. Example: balance 40, used 35.5 and 4.25
                                        // requested hours gives 39.75, which fits and is written.
                                        var balanceHours = SharedUtils.GetDouble(dr["balanceHours"], 0);
                                        var usedHours = SharedUtils.GetDouble(dr["usedHours"], 0);
                                        if ((totalTimeWork + usedHours) <= balanceHours)
                                        {
                                            _logic.DbMethods.updateEmployeeContingentValues(dr["idEmployeesContingentValues"].ToString(), (totalTimeWork + usedHours));
                                            foundUpdate = true;
                                            break;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    if (foundUpdate)
                                    {
                                        break;
                                    }
                                }
                            }
                            // No matching value row for any linked contingent means the employee
                            // has no quota. Rows that existed but all lacked room give the balance
                            // message instead.
                            if (!quotaFound)
                            {
                                return Resx.DoesNotHaveNecessaryQuotaToUseAbsence + $" {emplNumber}!";
                            }
                            if (!foundUpdate)
                            {
                                return Resx.TheEmployeeHasNoBalanceToUseThisAbsence + $" {emplNumber}!";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            return "";
        }

        #endregion

        #region NewCalc

        /// <summary>
        /// Returns the production index for the employee and task. It returns 0 for an unknown type
        /// or an empty history, and -1 on error. Type 0 returns the stored value. Type 1 averages
        /// the rows' "average" over the last N days before startDate. Type 2 averages over the N
        /// whole calendar months before startDate's month. N is the index value.
        /// </summary>
        public double RecalcTaskManagementProduction(string idEmployees, DateTime startDate, string idTaskManagement, int taskManagementIndexType, double taskManagementIndexValue)
        {
            try
            {
                // -1 means the caller has no settings, so the task's own type and value are
                // loaded. A missing task leaves type 0 with value 0.
                if (taskManagementIndexType == -1)
                {
                    taskManagementIndexType = 0;
                    taskManagementIndexValue = 0;

                    DataTable dtTaskManagement = _logic.DbMethods.getTaskManagementById(idTaskManagement);
                    if (dtTaskManagement != null && dtTaskManagement.Rows.Count > 0)
                    {
                        taskManagementIndexType = Convert.ToInt32(dtTaskManagement.Rows[0]["taskManagementIndexType"]);
                        taskManagementIndexValue = SharedUtils.GetDouble(dtTaskManagement.Rows[0]["taskManagementIndexValue"], 0);
                    }
                }

                // An employee-specific index row overrides both the passed-in and the task
                // settings whenever it exists.
                DataTable dt = _logic.DbMethods.getEmployeesTaskManagementIndexByTaskManagement(idEmployees, idTaskManagement);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // A failure while reading the employee row is logged, and the values already
                    // held stay in use, so the calculation still runs.
                    try
                    {
                        taskManagementIndexType = Convert.ToInt32(dt.Rows[0]["taskManagementIndexType"]);
                        taskManagementIndexValue = SharedUtils.GetDouble(dt.Rows[0]["taskManagementIndexValue"], 0);
                    }
                    catch (Exception x)
                    {
                        Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", x);
                    }
                }

                double finalIndexValue = 0;
                switch (taskManagementIndexType)
                {
                    case 0:
                        finalIndexValue = taskManagementIndexValue;
                        break;
                    case 1:
                        int count = 0;
                        double totalAverage = 0;
                        // Example: startDate 10 Mar with N = 7 gives yesterday 9 Mar 23:59:59 and
                        // lastDate 2 Mar 23:59:59. The query then spans 2 Mar 00:00 to 9 Mar
                        // 23:59:59.
                        DateTime yesterday = startDate.Date.AddSeconds(-1);
                        DateTime lastDate = yesterday.AddDays(-taskManagementIndexValue);
                        DataTable dtAVG = _logic.DbMethods.getTaskManagementProductionByDateAndIdEmployees(lastDate.Date, yesterday, idEmployees);
                        if (dtAVG != null && dtAVG.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtAVG.Rows)
                            {
                                count++;
                                // Each row weighs the same, so the result is a mean of the per-row
                                // averages, rounded to two decimals.
                                totalAverage += SharedUtils.GetDouble(row["average"], 0);
                            }
                        }
                        if (count > 0)
                        {
                            finalIndexValue = Math.Round(totalAverage / count, 2);
                        }
                        break;
                    case 2:
                        int countAVG = 0;
                        double totalAverageAVG = 0;
                        // Example: startDate 15 May with N = 3 gives 1 Feb to 30 Apr 23:59:59. The
                        // month of startDate is excluded. The index value is truncated to whole
                        // months.
                        DateTime beginingOfMonth = startDate.Date.AddMonths(-(int)taskManagementIndexValue);
                        beginingOfMonth = new DateTime(beginingOfMonth.Year, beginingOfMonth.Month, 1);
                        DataTable dtAVGEmpl = _logic.DbMethods.getTaskManagementProductionByDateAndIdEmployees(beginingOfMonth, beginingOfMonth.AddMonths((int)taskManagementIndexValue).AddSeconds(-1), idEmployees);
                        if (dtAVGEmpl != null && dtAVGEmpl.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtAVGEmpl.Rows)
                            {
                                countAVG++;
                                totalAverageAVG += SharedUtils.GetDouble(row["average"], 0);
                            }
                        }
                        if (countAVG > 0)
                        {
                            finalIndexValue = Math.Round(totalAverageAVG / countAVG, 2);
                        }
                        break;
                    default:
                        break;
                }
                return finalIndexValue;
            }
            catch (Exception ex)
            {
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            return -1;
        }

        #endregion

        #region Approvals

        /// <summary>
        /// Returns whether the request counts as fully approved. A request made for oneself takes
        /// automaticApproval. For anyone else the result is true when the type needs no approval,
        /// and otherwise it follows either the level rule or the count rule. A type needing
        /// approval with neither rule enabled is approved outright. An exception leaves the value
        /// set so far.
        /// </summary>
        public bool CheckApprovedOrNot(bool onlyIsData, string type, string idGeneral, string idEmployeeMakesRequest, string idEmployeeForWichIsRequest, bool automaticApproval, bool insert, bool isToApprove)
        {
            bool approvalOk = false;
            try
            {
                //Quando submete o pedido é detetado que é quem faz igual a quem é e é automatico
                if (idEmployeeForWichIsRequest == idEmployeeMakesRequest)
                {
                    approvalOk = automaticApproval;
                }
                else
                {
                    DataTable dtApprovals = new DataTable();
                    // The stored approval row is read only for an existing request. On insert, or
                    // with the "-1" id, the table stays empty, so level and count start at 0.
                    if (!insert && idGeneral != "-1")
                    {
                        dtApprovals = _logic.DbMethods.GetApprovalsById(idGeneral);
                    }
                    //Validar se os parametros exigem aprovação
                    if (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalVacationsRequired || type == "absences" && _logic.Parameters.ParametersDto.ApprovalAbsencesRequired || type == "moviments" && _logic.Parameters.ParametersDto.ApprovalMovimentsRequired || type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalExtraHoursRequired || type == "newEmployee" && _logic.Parameters.ParametersDto.ApprovalNewEmployeesRequired || type == "editEmployee" && _logic.Parameters.ParametersDto.ApprovalEditEmployeesRequired || type == "deleteEmployee" && _logic.Parameters.ParametersDto.ApprovalDeleteEmployeesRequired)
                    {
                        // Levels apply only to vacations, absences, moviments and extraHours. The
                        // employee types, or a level-type with its flag off, fall through to the
                        // count rule.
                        if (_logic.Parameters.ParametersDto.ApprovalByLevels)
                        {
                            if (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalByLevelsVacations || type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences || type == "moviments" && _logic.Parameters.ParametersDto.ApprovalByLevelsMoviments || type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalByLevelsExtraHours)
                            {
                                int levelOfApproval = 0;
                                int levelOfApprovalRequired = -1;
                                // An absence can restrict its levels. The required level is the
                                // last entry in its comma list, e.g. "1,3" requires 3. A
                                // non-numeric last entry leaves -1, meaning no custom requirement.
                                if (type == "absences" && idGeneral != "-1")
                                {
                                    var dtCA = _logic.DbMethods.GetAbsence(idGeneral);
                                    if (dtCA != null && dtCA.Rows.Count > 0 && !Convert.ToBoolean(dtCA.Rows[0]["allSuperiorLevels"]))
                                    {
                                        var s = dtCA.Rows[0]["customApprovalLevels"].ToString().Split(',');
                                        if (s.Length > 0)
                                        {
                                            if (!int.TryParse(s[s.Length - 1], out levelOfApprovalRequired))
                                            {
                                                levelOfApprovalRequired = -1;
                                            }
                                        }
                                    }
                                }
                                if (dtApprovals.Rows.Count > 0)
                                {
                                    levelOfApproval = Convert.ToInt32(dtApprovals.Rows[0]["levelOfApproval"]);
                                }
                                DataTable dtEmployeeOfSuperior = _logic.DbMethods.GetEmployeeSuperior(idEmployeeForWichIsRequest);
                                //Se for para aprovar atualiza o nivel de aprovação
                                if (isToApprove)
                                {
                                    foreach (DataRow row in dtEmployeeOfSuperior.Rows)
                                    {
                                        if (row["idEmployeesSuperior"].ToString() == idEmployeeMakesRequest && levelOfApproval < Convert.ToInt32(row["level"]))
                                        {
                                            levelOfApproval = Convert.ToInt32(row["level"]);
                                            break;
                                        }
                                    }
                                }
                                // Approved when the employee has no superiors, when the level
                                // reaches the level in the last superior row, or when it reaches
                                // the custom requirement. Example: superiors at levels 1 and 2,
                                // current level 1, approver at level 2 gives 2 ≥ 2, so the request
                                // is approved.
                                if (dtEmployeeOfSuperior.Rows.Count == 0 || (levelOfApproval >= Convert.ToInt32(dtEmployeeOfSuperior.Rows[dtEmployeeOfSuperior.Rows.Count - 1]["level"]) || (levelOfApprovalRequired > -1 && levelOfApproval >= levelOfApprovalRequired)))
                                {
                                    approvalOk = true;
                                }
                                // The level rule returns here, so the count rule below never
                                // applies to these types.
                                return approvalOk;
                            }
                        }
                        if (_logic.Parameters.ParametersDto.RequiredNumberOfApprovals)
                        {
                            int numberOfApprovalsRequired = _logic.Parameters.ParametersDto.NumberOfApprovals;
                            if (type == "absences" && idGeneral != "-1")
                            {
                                var dtCA = _logic.DbMethods.GetAbsence(idGeneral);
                                // An absence's own required count replaces the global one only
                                // when it parses to a positive number.
                                if (dtCA != null && dtCA.Rows.Count > 0 && int.TryParse(dtCA.Rows[0]["numberOfApprovalsRequired"].ToString(), out int value) && value > 0)
                                {
                                    numberOfApprovalsRequired = value;
                                }
                            }
                            //Normalmente os pedidos para aprovar levam um de mais, por isso soma 1
                            int totalNumberOfApprovals = 0;
                            if (isToApprove)
                            {
                                totalNumberOfApprovals = 1;
                            }
                            if (dtApprovals.Rows.Count > 0)
                            {
                                totalNumberOfApprovals += Convert.ToInt32(dtApprovals.Rows[0]["numberOfApprovals"]);
                            }
                            // Example: 2 required, 1 stored, and this call approving gives 1 + 1 =
                            // 2, so the request is approved. Without isToApprove the stored count
                            // alone must reach the requirement.
                            if (totalNumberOfApprovals >= numberOfApprovalsRequired)
                            {
                                approvalOk = true;
                            }
                        }
                        else
                        {
                            approvalOk = true;
                        }
                    }
                    else
                    {
                        approvalOk = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            return approvalOk;
        }

        /// <summary>
        /// Records an approval step for the request. It returns -2 when the approver is already in
        /// the stored list and 1 otherwise, including after an error. With an existing row, only an
        /// approving call changes anything. Without a row, a row is always inserted, with the
        /// approver only when approving.
        /// </summary>
        public int AddOrUpdateApprovals(string type, string idGeneral, string idEmployeeMakesRequest, string idEmployeeForWichIsRequest, bool approved, bool isToApprove)
        {
            try
            {
                string idApprovals = "", listIdEmployees = "";
                int numberOfApprovals = 0, levelOfApproval = 0;
                DataTable dtApprovals = _logic.DbMethods.GetApprovalsById(idGeneral);
                if (dtApprovals != null && dtApprovals.Rows.Count > 0)
                {
                    DataRow row = dtApprovals.Rows[0];
                    idApprovals = row["idApprovals"].ToString();
                    listIdEmployees = row["idEmployeesWhoApproved"].ToString();
                    numberOfApprovals = Convert.ToInt32(row["numberOfApprovals"]);
                    levelOfApproval = Convert.ToInt32(row["levelOfApproval"]);

                    // The list is split on ';' and matched by exact id, so the same approver
                    // cannot add a second step.
                    if (listIdEmployees.Split(';').Contains(idEmployeeMakesRequest))
                    {
                        return -2;
                    }
                    if (isToApprove)
                    {
                        UpdateApproval(ref listIdEmployees, idEmployeeMakesRequest, ref numberOfApprovals, ref levelOfApproval, type, idEmployeeForWichIsRequest, approved, idGeneral);
                        _logic.DbMethods.UpdateApprovals(idApprovals, listIdEmployees, numberOfApprovals, levelOfApproval, approved);
                    }
                }
                else
                {
                    if (isToApprove)
                    {
                        UpdateApproval(ref listIdEmployees, idEmployeeMakesRequest, ref numberOfApprovals, ref levelOfApproval, type, idEmployeeForWichIsRequest, approved, idGeneral);
                    }
                    else
                    {
                        // A non-approving insert for a level-based absence pre-advances the
                        // starting level to skip levels not in its custom list.
                        if (_logic.Parameters.ParametersDto.ApprovalByLevels && type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences)
                        {
                            AdjustLevelOfApproval(type, idGeneral, ref levelOfApproval, approved);
                        }
                    }
                    _logic.DbMethods.AddApprovals(type, idGeneral, listIdEmployees, numberOfApprovals, levelOfApproval, approved);
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            return 1;
        }

        /// <summary>
        /// Appends the approver to the ';'-joined list. Level-based types move the level through
        /// AdjustLevelOfApproval. Other types add one to the count, and only when the count rule is
        /// enabled.
        /// </summary>
        private void UpdateApproval(ref string listIdEmployees, string idEmployeeMakesRequest, ref int numberOfApprovals, ref int levelOfApproval, string type, string idEmployeeForWichIsRequest, bool approved, string idGeneral)
        {
            if (!string.IsNullOrEmpty(listIdEmployees))
            {
                listIdEmployees += ";";
            }
            listIdEmployees += idEmployeeMakesRequest;
            if (IsApprovalByLevelsRequired(type, false))
            {
                AdjustLevelOfApproval(type, idGeneral, ref levelOfApproval, approved, idEmployeeMakesRequest, idEmployeeForWichIsRequest);
            }
            else
            {
                if (_logic.Parameters.ParametersDto.RequiredNumberOfApprovals)
                {
                    numberOfApprovals = numberOfApprovals + 1;
                }
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the result is (level approval on and a level type
        /// enabled) or (numberOfApprovals requested and the count rule on). Passing true therefore
        /// also accepts count mode.
        /// </summary>
        private bool IsApprovalByLevelsRequired(string type, bool numberOfApprovals)
        {
            return _logic.Parameters.ParametersDto.ApprovalByLevels && (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalByLevelsVacations || type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences || type == "moviments" && _logic.Parameters.ParametersDto.ApprovalByLevelsMoviments || type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalByLevelsExtraHours) || numberOfApprovals && _logic.Parameters.ParametersDto.RequiredNumberOfApprovals;
        }

        /// <summary>
        /// Raises the level in up to two steps. When both ids are given, the level rises to the
        /// approver's superior level if that is higher. Then, for a not-yet-approved absence with
        /// custom levels, the level advances until the next level appears in the list.
        /// </summary>
        private void AdjustLevelOfApproval(string type, string idGeneral, ref int levelOfApproval, bool approved, string idEmployeeMakesRequest = null, string idEmployeeForWichIsRequest = null)
        {
            if (!string.IsNullOrEmpty(idEmployeeMakesRequest) && !string.IsNullOrEmpty(idEmployeeForWichIsRequest))
            {
                var dtEmployeeOfSuperior = _logic.DbMethods.GetEmployeeSuperior(idEmployeeForWichIsRequest);
                foreach (DataRow row in dtEmployeeOfSuperior.Rows)
                {
                    if (row["idEmployeesSuperior"].ToString() == idEmployeeMakesRequest && levelOfApproval < Convert.ToInt32(row["level"]))
                    {
                        levelOfApproval = Convert.ToInt32(row["level"]);
                        break;
                    }
                }
            }
            if (type == "absences" && idGeneral != "-1" && !approved)
            {
                var dbCA = _logic.DbMethods.GetAbsence(idGeneral);
                if (dbCA != null && dbCA.Rows.Count > 0 && !Convert.ToBoolean(dbCA.Rows[0]["allSuperiorLevels"]))
                {
                    var s = dbCA.Rows[0]["customApprovalLevels"].ToString();
                    // The test is a substring match on the raw list, capped at 20. Example: "2,4"
                    // starting at 0 finds no "1", so the level becomes 1. It then finds "2" and
                    // stops, leaving the level one below the next custom level. A list with no
                    // match ends at 20.
                    while (!s.Contains((levelOfApproval + 1).ToString()) && levelOfApproval < 20)
                    {
                        levelOfApproval = levelOfApproval + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one tracking row per request. An existing row is updated only when approving or
        /// deleting. A missing row is created first, then marked. An empty approver id falls back
        /// to the logged-in employee's id.
        /// </summary>
        public void CheckTrackingRequests(string idGeneral, string type, string idEmployee, bool approved, bool delete, string idEmployeeApproveReject = "")
        {
            try
            {
                idEmployeeApproveReject = string.IsNullOrEmpty(idEmployeeApproveReject) ? _logic.EmployeeDetails.Employee.IdEmployees.ToString() : idEmployeeApproveReject;

                DataTable dtTR = _logic.DbMethods.getTrackingRequestsByIdGeneral(idGeneral);
                if (dtTR != null && dtTR.Rows.Count > 0)
                {
                    string idTrackingRequests = dtTR.Rows[0]["idTrackingRequests"].ToString();
                    string listEmployeesApproved = dtTR.Rows[0]["idEmployeesApprovedRejected"].ToString();
                    string listEmployeesDeleted = dtTR.Rows[0]["idEmployeesDeleted"].ToString();

                    if (approved || delete)
                    {
                        // Only the stored lists are updated here. A call with neither flag set
                        // leaves an existing row untouched.
                        UpdateApprovalAndDeletion(type, approved, delete, idEmployeeApproveReject, idTrackingRequests, ref listEmployeesApproved, ref listEmployeesDeleted);
                    }
                }
                else
                {
                    // The new row is created with the acting employee's id, before any approval or
                    // deletion mark is applied to it.
                    string insertedIdTrackingRequests = _logic.DbMethods.addTrackingRequests(type, idGeneral, idEmployee, DateTime.Now, idEmployeeApproveReject);

                    HandleNewTrackingRequest(insertedIdTrackingRequests, approved, delete, idEmployeeApproveReject);
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// In level or count mode each new approver or deleter is appended, checked by a substring
        /// test on the stored list. In other modes only the first one is recorded, and later calls
        /// change nothing once the list is non-empty.
        /// </summary>
        private void UpdateApprovalAndDeletion(string type, bool approved, bool delete, string idEmployeeApproveReject, string idTrackingRequests, ref string listEmployeesApproved, ref string listEmployeesDeleted)
        {
            if (IsApprovalByLevelsRequired(type, true))
            {
                if (approved && !listEmployeesApproved.Contains(idEmployeeApproveReject))
                {
                    UpdateListAndDb(ref listEmployeesApproved, idEmployeeApproveReject, idTrackingRequests, approved, true);
                }

                if (delete && !listEmployeesDeleted.Contains(idEmployeeApproveReject))
                {
                    UpdateListAndDb(ref listEmployeesDeleted, idEmployeeApproveReject, idTrackingRequests, delete, false);
                }
            }
            else
            {
                if (approved && string.IsNullOrEmpty(listEmployeesApproved))
                {
                    UpdateListAndDb(ref listEmployeesApproved, idEmployeeApproveReject, idTrackingRequests, approved, true);
                }

                if (delete && string.IsNullOrEmpty(listEmployeesDeleted))
                {
                    UpdateListAndDb(ref listEmployeesDeleted, idEmployeeApproveReject, idTrackingRequests, delete, false);
                }
            }
        }

        /// <summary>
        /// A newly created row takes the single acting id rather than a list. A deletion also sets
        /// approved to "false" before marking the row deleted.
        /// </summary>
        private void HandleNewTrackingRequest(string idTrackingRequests, bool approved, bool delete, string idEmployeeApproveReject)
        {
            if (approved)
            {
                _logic.DbMethods.updateTrackingRequestsApproved(idTrackingRequests, "true", idEmployeeApproveReject, DateTime.Now);
            }

            if (delete)
            {
                _logic.DbMethods.updateTrackingRequestsApproved(idTrackingRequests, "false", idEmployeeApproveReject, DateTime.Now);
                _logic.DbMethods.updateTrackingRequestsDeleted(idTrackingRequests, "true", idEmployeeApproveReject, DateTime.Now);
            }
        }

        /// <summary>
        /// Appends the id with a ';' separator when the list is non-empty, then saves the whole
        /// list with the status text and the current time.
        /// </summary>
        private void UpdateListAndDb(ref string list, string idEmployeeApproveReject, string idTrackingRequests, bool status, bool isApproval)
        {
            if (!string.IsNullOrEmpty(list))
            {
                list += ";";
            }
            list += idEmployeeApproveReject;

            if (isApproval)
            {
                _logic.DbMethods.updateTrackingRequestsApproved(idTrackingRequests, status.ToString(), list, DateTime.Now);
            }
            else
            {
                _logic.DbMethods.updateTrackingRequestsDeleted(idTrackingRequests, status.ToString(), list, DateTime.Now);
            }
        }

        #endregion

        #region MailBox

        /*
            b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc || 9b2888f4-b719-4c9c-9201-3964eab4e3e6 || 48dedf33-5a46-4842-a112-01c15a3f46bb
            c843159b-7162-46b3-93fa-6620b5e95190 || 6534b33a-e945-432a-90fa-645669c3eb03 || 520c60be-a294-4a5d-a37a-e2b20fafb567
            08d8268f-7d1f-4cc5-9380-0238302a9f21
            employees
        */
        public void MailBox(string idEmployee, string idAlertsType, DateTime occurrenceDate, string strApprovedDeleted)
        {
            // Only the listed alert ids and "employees" produce a message. Any other id writes
            // nothing.
            try
            {
                // The first three alert ids each map to one request-type word for a message to the
                // requester, stating the request was strApprovedDeleted on the date. It is stored
                // with the flag false and needs no employee lookup.
                if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc" || idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6" || idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb")
                {
                    string strType = "ausência/movimento/férias";
                    if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc")
                    {
                        strType = "ausência";
                    }
                    else if (idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6")
                    {
                        strType = "movimento";
                    }
                    else if (idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb")
                    {
                        strType = "férias";
                    }
                    var strMessage = $"O seu pedido de {strType} foi {strApprovedDeleted} no dia {Utils.DateTimeToString(occurrenceDate)}";
                    _logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, strMessage, false);
                }
                else if (idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190" || idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03" || idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567")
                {
                    DataTable dtEmpl = _logic.DbMethods.getEmployee(idEmployee, false);
                    if (dtEmpl != null && dtEmpl.Rows.Count > 0)
                    {
                        string strType = "ausência/movimento/férias";
                        if (idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190")
                        {
                            strType = "ausência";
                        }
                        else if (idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03")
                        {
                            strType = "movimento";
                        }
                        else if (idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567")
                        {
                            strType = "férias";
                        }
                        var strMessage = $"O funcionário {dtEmpl.Rows[0]["name"].ToString()}, com o número {dtEmpl.Rows[0]["number"].ToString()} submeteu um pedido de {strType} na data {Utils.DateTimeToString(occurrenceDate)}";
                        _logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, strMessage, true);
                    }
                }
                else if (idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f21")
                {
                    DataTable dtEmpl = _logic.DbMethods.getEmployee(idEmployee, false);
                    if (dtEmpl != null && dtEmpl.Rows.Count > 0)
                    {
                        string strType = "férias";
                        var strMessage = $"O funcionário {dtEmpl.Rows[0]["name"].ToString()}, com o número {dtEmpl.Rows[0]["number"].ToString()} desmarcou um dia de {strType} na data {Utils.DateTimeToString(occurrenceDate)}";
                        _logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, strMessage, true);
                    }
                }
                else if (idAlertsType == "employees")
                {
                    DataTable dtEmpl = _logic.DbMethods.getEmployee(idEmployee, false);
                    if (dtEmpl != null && dtEmpl.Rows.Count > 0)
                    {
                        var strMessage = $"O funcionário {dtEmpl.Rows[0]["name"].ToString()}, com o número {dtEmpl.Rows[0]["number"].ToString()} submeteu um pedido de alteração de dados ({strApprovedDeleted}) na data {Utils.DateTimeToString(occurrenceDate)}";
                        _logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, strMessage, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }
        #endregion
    }
}
