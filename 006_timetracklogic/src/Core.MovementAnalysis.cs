/*
 * Analyses one employee's raw clock movements for a working day. It decides whether a date counts
 * as a scheduled working day and picks a cost center for the day from that day's movements. It
 * reclassifies a day's movements into time or access marks from the employee's allowed number of
 * movements. It also routes a single incoming movement through device lookup, employee resolution,
 * duplicate and tolerance checks, and then into task, work-code, automatic or manual processing.
 * RecalcMovements must finish its database flag rewrite and re-read before it replays each
 * automatically classified movement through NewMoviment with update set, so NewMoviment sees the
 * new flags. Everything works through the shared _logic object, which holds the database methods
 * and the global parameters.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO.Ports;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Policy;
using System.Text;
using time.track.logic.Dtos;
using DataSet = System.Data.DataSet;
using static time.track.utils.Shared;
using Microsoft.ApplicationBlocks.Data;

namespace time.track.logic
{
    public partial class Core
    {

        #region CORE_ANALYSE_MOVEMENTS

        /// <summary>
        /// Returns true only when the employee has a schedule for the date and the date is neither
        /// a holiday, an open vacation period nor an absence. The ref parameter lets a caller keep
        /// the schedule loaded here and pass it back on later calls, so it is not rebuilt each
        /// time.
        /// </summary>
        public bool EmployeeHasScheduleAndIsNotHolidaysVacationOrAbsence(DateTime date, string idEmployees, ref Schedules schedule)
        {
            if (schedule == null)
            {
                // Loaded only when the caller passed none; the new object is handed back to the
                // caller through the ref parameter.
                schedule = new Schedules(_logic, idEmployees, date, true, false, false, false);
            }

            if (schedule == null || !schedule.SchedulesDto.EmployeeHasSchedule)
            {
                return false;
            }

            bool isHoliday, vacationDaysPeriodIsOpen, isAbsence;

            isHoliday = VerifyHolidays(date, idEmployees);

            vacationDaysPeriodIsOpen = IsEmployeeOnVacations(idEmployees, date, out int _);

            // The absence check uses the schedule's own day window and exemption flag, not
            // calendar midnight, so a night shift is checked over its real span.
            isAbsence = IsEmployeeOnAbsenceForDate(idEmployees, date, out DataTable _, schedule.SchedulesDto.StartOfDay, schedule.SchedulesDto.EndOfDay, schedule.SchedulesDto.Isento);

            // The holiday, vacation and absence lookups all run before this line, so each database
            // call happens even when an earlier one is already true.
            return !isHoliday && !vacationDaysPeriodIsOpen && !isAbsence;
        }

        /// <summary>
        /// Keeps one cost center allocation row per employee per day. When no row exists for the
        /// range from date.Date to GetEndDay, one is inserted. Otherwise the first row found is
        /// overwritten, unless it has been changed by hand.
        /// </summary>
        public void HandleEmployeesCostCenterAllocation(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, DataTable todayMoviments, ScheduleDto schedule, string idEmployee)
        {
            DataTable employeeCostCenterAllocationTable = _logic.DbMethods.GetEmployeesCostCenterAllocation(idEmployee, date.Date, date.GetEndDay());

            if (employeeCostCenterAllocationTable == null || employeeCostCenterAllocationTable.Rows.Count == 0)
            {
                _logic.DbMethods.AddEmployeesCostCenterAllocation(idEmployee, GetCostCenterAllocation(employeesWorkResumeInformation, todayMoviments), date.Date, date.GetEndDay(), 0, false, true);
            }
            else
            {
                DataRow employeeCostCenterAllocationRow = employeeCostCenterAllocationTable.Rows[0];
                // A null or unreadable manualChange counts as false, so such a row is recalculated
                // and overwritten.
                bool employeeCostCenterAllocationManualChange = employeeCostCenterAllocationRow["manualChange"].GetBool(false);

                if (!employeeCostCenterAllocationManualChange)
                {
                    // Only the first row returned is updated; any other rows for the same day keep
                    // their values.
                    _logic.DbMethods.UpdateEmployeesCostCenterAllocation(employeeCostCenterAllocationRow["id"].ToString(), idEmployee, GetCostCenterAllocation(employeesWorkResumeInformation, todayMoviments), date.Date, date.GetEndDay(), 0, false, true);
                }
            }

            return;
        }

        /// <summary>
        /// Chooses the day's cost center in priority order. The employee's fixed cost center comes
        /// first, then the most frequent cost center among the day's movements, then the employee's
        /// first cost center record. If none applies, the default id set below is kept. Exceptions
        /// are logged, and the value reached so far is returned.
        /// </summary>
        public string GetCostCenterAllocation(EmployeesWorkResumeInformation employeesWorkResumeInformation, DataTable todayMoviments)
        {
            // Returned as it stands when no rule below assigns a value, or when an exception is
            // thrown before an assignment.
            string costCenterId = "623e6c22-5f51-469d-851e-818b95d5bf32";

            try
            {
                if (employeesWorkResumeInformation.Employee.FixedCostCenter)
                {
                    costCenterId = employeesWorkResumeInformation.Employee.IdCostCenter.ToString();
                }
                else if (todayMoviments.Rows.Count > 0)
                {
                    // Movements from this one device id are left out of the count.
                    const string evvidorIdDevice = "1b427d1e-48e0-43b4-b960-30020af78eaa";
                    var movsCcId = new Dictionary<string, int>();

                    foreach (DataRow moviment in todayMoviments.Rows)
                    {
                        if (moviment["device"].ToString() != evvidorIdDevice)
                        {
                            string ccAffectation = moviment["idCostCenterAffectation"]?.ToString();
                            // A movement's affectation overrides its own cost center unless the
                            // affectation is empty or equals the default id. Example: an empty
                            // affectation with idCostCenter X counts one vote for X.
                            string mostUsedCcId = !string.IsNullOrEmpty(ccAffectation) && ccAffectation != "623e6c22-5f51-469d-851e-818b95d5bf32" ? ccAffectation : moviment["idCostCenter"].ToString();

                            if (!movsCcId.ContainsKey(mostUsedCcId))
                            {
                                movsCcId[mostUsedCcId] = 0;
                            }

                            movsCcId[mostUsedCcId]++;
                        }
                    }

                    if (movsCcId.Count > 0)
                    {
                        // The id with the highest count wins. Example: votes {A:3, B:1} give A.
                        // Among equal counts, the winner depends on the dictionary's enumeration
                        // order.
                        costCenterId = movsCcId.OrderByDescending(kv => kv.Value).First().Key;
                    }
                }
                else
                {
                    // Reached only when the day has no movements at all. If movements exist but
                    // all come from the excluded device, the default id is returned instead.
                    DataTable employeesCostCenter = _logic.DbMethods.GetEmployeesCostCenter(employeesWorkResumeInformation.Employee.IdEmployees.ToString());

                    if (employeesCostCenter != null && employeesCostCenter.Rows.Count > 0)
                    {
                        costCenterId = employeesCostCenter.Rows[0]["idCostCenter"].ToString();
                    }
                }
            }
            catch (Exception exception)
            {
                _logic.LogExceptions("", exception, MethodBase.GetCurrentMethod().Name);
            }

            return costCenterId;
        }

        /// <summary>
        /// Works in two phases. First, when the employee is limited to one, two or four counted
        /// movements a day, it rewrites the time and access flags of the day's movements in one
        /// batch and re-reads them, which replaces drMovements. Then it replays each movement:
        /// automatically classified ones go through NewMoviment, and manually classified ones only
        /// rerun CheckMovementsParameters. Any exception is logged and swallowed, so a failure
        /// partway through leaves the later movements unprocessed.
        /// </summary>
        public void RecalcMovements(DataRow[] drMovements, ScheduleDto schedule, DateTime dateDay, EmployeeParametersDto employeeParameters)
        {
            try
            {


                if (employeeParameters != null && (employeeParameters.OneMoveADay || employeeParameters.TwoMovesADay || employeeParameters.FourMovesADay))
                {
                    // Reads the movements inside the schedule's day window, StartOfDay to
                    // EndOfDay, not the calendar day.
                    DataTable todayMovements = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(schedule.IdEmployees.ToString(), schedule.StartOfDay, schedule.EndOfDay, true);

                    if (todayMovements != null && todayMovements.Rows.Count > 0)
                    {

                        StringBuilder queryMovements = new StringBuilder();
                        // Sets the session date format at the head of the batch, before the UPDATE
                        // statements that follow in the same execution.
                        queryMovements.AppendLine("SET DATEFORMAT ymd;");

                        if (employeeParameters.OneMoveADay)
                        {
                            // One-a-day rule: only the first row becomes a time movement and every
                            // other row becomes access. Example: three rows give time, access,
                            // access.
                            for (int i = 0; i < todayMovements.Rows.Count; i++)
                            {
                                queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '{0}', isAccessMoviment = '{1}' WHERE idMoviments = '{2}'", i == 0 ? 1 : 0, i == 0 ? 0 : 1, todayMovements.Rows[i]["idMoviments"]));
                            }
                        }
                        else if (employeeParameters.TwoMovesADay)
                        {
                            // Two-a-day rule: the first and last rows become time and the rows
                            // between become access. Example: four rows give T, A, A, T. A single
                            // row is both first and last, so it becomes time.
                            for (int i = 0; i < todayMovements.Rows.Count; i++)
                            {
                                queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '{0}', isAccessMoviment = '{1}' WHERE idMoviments = '{2}'", (i == 0 || i == todayMovements.Rows.Count - 1) ? 1 : 0, (i == 0 || i == todayMovements.Rows.Count - 1) ? 0 : 1, todayMovements.Rows[i]["idMoviments"]));
                            }

                        }
                        else if (employeeParameters.FourMovesADay)
                        {
                            // The break-aware split runs only with more than four movements, an
                            // existing schedule and at least one break. In every other case, each
                            // movement of the day is marked as time in the else branch.
                            if (todayMovements.Rows.Count > 4 && schedule.EmployeeHasSchedule && schedule.BreaksList.Count > 0)
                            {
                                List<string> added = new List<string>();

                                #region classifica o primeiro e o último dos movimentos do dia

                                // added collects the ids already marked as time, so the second
                                // pass can mark every remaining movement as access. An id added
                                // twice only repeats the same UPDATE.
                                added.Add(todayMovements.Rows[0]["idMoviments"].ToString());
                                added.Add(todayMovements.Rows[todayMovements.Rows.Count - 1]["idMoviments"].ToString());
                                queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", todayMovements.Rows[0]["idMoviments"]));
                                queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", todayMovements.Rows[todayMovements.Rows.Count - 1]["idMoviments"]));

                                foreach (BreakDto breakTime in schedule.BreaksList)
                                {
                                    // DataTable.Select picks the movements whose date lies
                                    // inclusively between the break's StartEntryHour and
                                    // StopExitHour.
                                    foreach (DataRow movement in todayMovements.Select("date >= '" + breakTime.StartEntryHour.DateTimeToString("yyyy-MM-dd HH:mm:ss") + "' AND date <= '" + breakTime.StopExitHour.DateTimeToString("yyyy-MM-dd HH:mm:ss") + "'"))
                                    {
                                        added.Add(movement["idMoviments"].ToString());
                                        queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", movement["idMoviments"]));
                                    }
                                }
                                #endregion

                                #region classifica as intermediárias para pausa
                                // Example: movements at 08:00, 10:00, 12:05, 13:00, 15:00 and
                                // 17:00, with one break window from 12:00 to 13:30. The first and
                                // last plus 12:05 and 13:00 become time; 10:00 and 15:00 become
                                // access.
                                for (int i = 0; i < todayMovements.Rows.Count; i++)
                                {
                                    if (!added.Contains(todayMovements.Rows[i]["idMoviments"].ToString()))
                                    {
                                        queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '0', isAccessMoviment = '1' WHERE idMoviments = '{0}'", todayMovements.Rows[i]["idMoviments"]));
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                for (int i = 0; i < todayMovements.Rows.Count; i++)
                                {
                                    queryMovements.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", todayMovements.Rows[i]["idMoviments"]));
                                }
                            }
                        }

                        // All UPDATEs run as one batch, so the re-read below already sees every
                        // new flag.
                        _logic.DbMethods.ExecuteQueries(queryMovements.ToString(), false);

                        // The re-read replaces the caller's rows. The loop below therefore covers
                        // every movement in the day window, not only the rows passed in.
                        drMovements = _logic.DbMethods.GetAllEmployeesMovements(schedule.IdEmployees.ToString(), schedule.StartOfDay, schedule.EndOfDay).Select();
                    }
                }

                if (drMovements != null && drMovements.Length > 0)
                {
                    foreach (DataRow moviment in drMovements)
                    {
                        string idDevice = moviment["device"].ToString();
                        // Reprocessing has no reader data, so verification method 0 is passed on.
                        int verifyMethod = 0;
                        DateTime date = Convert.ToDateTime(moviment["date"]);
                        int enrollNumber = Convert.ToInt32(moviment["number"]);
                        int attState = time.track.logic.Enums.MovimentTypesDto.AttState(moviment["movimentType"].ToString());
                        string workCode = moviment["workCode"].ToString();

                        // A DBNull in manualyClassified makes Convert.ToBoolean throw, and the
                        // outer catch then ends the whole loop.
                        if (!Convert.ToBoolean(moviment["manualyClassified"]))
                        {
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "main.Core.NewMoviment(idDevice, verifyMethod, date, enrollNumber, attState, false, workCode, true);");
                            Log.Debug(idDevice + " " + verifyMethod + " " + date + " " + enrollNumber + " " + attState + " " + false + " " + workCode + " " + true);
                            // verifyOtherMovs is false, so the duplicate and tolerance checks are
                            // skipped for a movement that is already stored. Passing the employee
                            // id skips the lookup by device number. Passing dateDay and schedule
                            // keeps NewMoviment from rebuilding them, and tnaEvent -1 marks no
                            // device event.
                            this.NewMoviment(idDevice, verifyMethod, date, enrollNumber, attState, false, workCode, true, -1, moviment["idEmployees"].ToString(), moviment["name"].ToString(), dateDay, schedule);
                        }
                        else
                        {
                            // A manually classified movement keeps its classification; only the
                            // parameter checks rerun, with its stored coordinates.
                            this.CheckMovementsParameters(moviment["idEmployees"].ToString(), workCode, date, idDevice, moviment["latitude"].ToString(), moviment["longitude"].ToString(), schedule, true);
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Moviment manualyClassified");
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "idDevice: " + idDevice + " verifyMethod: " + verifyMethod + " date: " + date + " enrollNumber: " + enrollNumber + " attState: " + attState);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
        }
        /// <summary>
        /// Processes one raw movement. The steps, in order: date guard, device lookup, employee
        /// resolution, optional duplicate and tolerance checks, holiday and vacation lookup,
        /// schedule load, parameter checks, then exactly one of the work-code, task, automatic or
        /// manual paths. It returns that path's result, or false when the movement is ignored or an
        /// exception occurs.
        /// </summary>
        public bool NewMoviment(string idDevice, int verifyMethod, DateTime movementDate, int enrollNumber, int attState, bool verifyOtherMovs, string workCode, bool update, int tnaEvent, string idEmployees = "", string nameEmployee = "", DateTime? pDate = null, ScheduleDto schedule = null)
        {
            try
            {
                // pDate is the working day used for the holiday and vacation checks. It defaults
                // to the movement's calendar date, but a caller such as RecalcMovements may pass a
                // different day.
                if (!pDate.HasValue)
                {
                    pDate = movementDate.Date;
                }

                // When the parameter is on, future-dated readings are dropped before anything is
                // looked up or stored.
                if (_logic.Parameters.ParametersDto.IgnoreMovimentsDateGreaterThanToday && movementDate > DateTime.Now)
                {
                    Log.Debug($"New moviment ignored. Date from device ({movementDate:yyyy-MM-dd HH:mm:ss}) is greater than today ({DateTime.Now:yyyy-MM-dd HH:mm:ss}), employee number: {enrollNumber}, idDevice: {idDevice}");
                    return false;
                }

                DataTable deviceTable = _logic.DbMethods.getDevicesById(idDevice);

                // An unknown device ends processing with false before anything is written.
                if (deviceTable == null || deviceTable.Rows.Count == 0)
                {
                    Log.Debug("device not found: " + idDevice);
                    return false;
                }

                DataTable todayMovements = null;

                if (idEmployees == "")
                {
                    // Resolves the employee from the device enrollment number first. The lookup by
                    // employee number is tried only when the first query returns an empty table,
                    // not when it returns null.
                    DataTable employeeTable = _logic.DbMethods.GetEmployeeFromDeviceNumber(enrollNumber, false);

                    if (employeeTable != null && employeeTable.Rows.Count == 0)
                    {
                        employeeTable = _logic.DbMethods.GetEmployeeFromNumber(enrollNumber, false, false);
                    }

                    if (employeeTable != null && employeeTable.Rows.Count > 0)
                    {
                        idEmployees = employeeTable.Rows[0]["idEmployees"].ToString();
                        nameEmployee = employeeTable.Rows[0]["name"].ToString();
                    }
                }

                if (idEmployees != "")
                {
                    // On a device reserved for tasks, a movement without a work code is given code
                    // "11" before any later work-code test runs.
                    if (Convert.ToBoolean(deviceTable.Rows[0]["exclusiveTaskDevice"]) && !workCode.IsWorkCodeMovement())
                    {
                        workCode = "11";
                        Log.Debug("Device is exclusive for tasks");
                    }

                    // Fetches the employee's last movement before movementDate for the
                    // minimum-interval check below.
                    todayMovements = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployees, movementDate);

                    // Only fresh device readings log the raw entry and are rejected as exact
                    // duplicates or as falling inside the minimum interval after the previous
                    // movement. Replays with verifyOtherMovs false skip all three steps.
                    if (verifyOtherMovs)
                    {
                        _logic.DbMethods.AddMovimentsLogs(idEmployees, movementDate, movementDate.Day, movementDate.Month, movementDate.Year, verifyMethod, idDevice);

                        if (IsDuplicatedMoviment(movementDate, idEmployees, true))
                        {
                            Log.Debug(String.Format("Already exist movement in database, number: {0}, date: {1}, idDevice: {2}", enrollNumber, movementDate.DateTimeToString("yyyy-MM-dd HH:mm:ss"), idDevice));
                            return false;
                        }

                        if (IgnoreMinInterval(idEmployees, movementDate, todayMovements))
                        {
                            Log.Debug(String.Format("Already has moviment in tolerance, idEmployees: {0}, number: {1}, date: {2}", idEmployees, enrollNumber, movementDate));
                            return false;
                        }
                    }
                }
                else
                {
                    // When no employee matches the number, the reading is tried as a task
                    // identifier instead.
                    return CheckIfTaskAsEmployee(enrollNumber.ToString(), movementDate);
                }

                bool isHoliday = VerifyHolidays(pDate.Value, idEmployees);

                bool vacationDaysPeriodIsOpen = IsEmployeeOnVacations(idEmployees, pDate.Value, out int _);



                if (schedule == null)
                {
                    // The schedule is loaded for the movement's own date when the caller supplied
                    // none.
                    schedule = new Schedules(_logic, idEmployees, movementDate, true, false, false, true).SchedulesDto;
                }

                // Runs before any branch below, so every processing path sees the effects of the
                // parameter checks.
                CheckMovementsParameters(idEmployees, workCode, movementDate, idDevice, "", "", schedule, true);

                // With this parameter on, a movement without a work code takes the work-code
                // classification path and returns from there.
                if (_logic.Parameters.ParametersDto.TimeMovementsClassifiedWithWorkCode && !workCode.IsWorkCodeMovement())
                {
                    return ProcessTimeMovementsClassifiedWithWorkCode(enrollNumber.ToString(), workCode, update, movementDate, idEmployees, nameEmployee, schedule, idDevice, tnaEvent);
                }

                DataTable reasonTable = _logic.DbMethods.getReasonsByCode(workCode);

                // A work code with no reason record is handled as a task movement. A code that has
                // a reason falls through to attendance processing and carries its reason table
                // along.
                if ((reasonTable == null || reasonTable.Rows.Count == 0) && workCode.IsWorkCodeMovement())
                {
                    return ProcessTaskMovement(idEmployees, workCode, movementDate, idDevice, nameEmployee, schedule, tnaEvent, update);
                }

                // Replaces todayMovements with the last time movement from the schedule's start of
                // day up to one second before this movement, so the movement being processed is
                // not found.
                todayMovements = _logic.DbMethods.GetLastTimeMovementFromInterval(1, idEmployees, schedule.StartOfDay, movementDate.AddSeconds(-1));
                
                // The automatic and manual paths receive the same data, except that only the
                // manual path also gets attState.
                if (_logic.Parameters.ParametersDto.AutomaticAnalyseMovs)
                {
                    return ProccessAutomaticAnalyseMovements(schedule, vacationDaysPeriodIsOpen, isHoliday, idEmployees, movementDate, todayMovements, update, nameEmployee, idDevice, workCode, tnaEvent, enrollNumber, reasonTable);
                }
                else
                {
                    return ProccessManualMovements(schedule, vacationDaysPeriodIsOpen, isHoliday, idEmployees, movementDate, todayMovements, update, nameEmployee, idDevice, workCode, tnaEvent, attState, enrollNumber, reasonTable);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error processing new moviment: " + e.Message, e);
            }

            // Reached only after an exception, because every path inside the try returns.
            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "New movement end: idDevice: " + idDevice + "; enrollNumber: " + enrollNumber + "; date: " + movementDate);

            return false;
        }
        #endregion
    }
}
