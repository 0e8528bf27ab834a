/*
 * Sorts employees into attendance status lists (in, late, late out, on break, faults, vacancies,
 * absences, extra hours, others) and saves them as statistics. calcStatistics resets the nine Core
 * lists, loads the day's information, and merges its schedule operations into the Operations
 * field, which persists between runs. It then consumes the operations that are already due to find
 * ended and started schedules. LoadEmployeesInfoBasedOnTheLastMovs fills the lists in place from
 * each employee's latest movement, after which calcStatistics removes duplicates by a fixed
 * precedence and calls addStatisticsToDB. The remaining methods check absences and compute a
 * schedule's expected work duration.
 */
using System;
using System.Collections;
using System.Data;
#region

using log4net;
using time.track.logic.Dtos;
using time.track.utils;

#endregion

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        ///     Obtem o estado atual dos empregados
        /// </summary>
        public void LoadEmployeesInfoBasedOnTheLastMovs(ArrayList schedulesUnfinished, ArrayList notStartedSchedulesCoreId,
                DateTime dateToday, ref ArrayList employeesIN, ref ArrayList employeesLATE, ref ArrayList employeesLATEOUT,
                ref ArrayList employeesONBREAK, ref ArrayList employeesFAULTS, ref ArrayList employeesVACANCIES,
                ref ArrayList employeesABCENSES, ref ArrayList employeesEXTRAHOURS, ref ArrayList employeesOthers)
        {
            // The employee table is loaded once for the current user and cached in
            // Parameters.AllAuxTab, so later runs reuse it until something else clears it.
            if (_logic.Parameters.AllAuxTab.Employees == null)
            {
                _logic.Parameters.AllAuxTab.Employees =
                        _logic.DbMethods.getAllEmployeesDetails(_logic.EmployeeDetails.User.IdUsers.ToString(), false, false);

            }

            // Working set of employee ids still to classify. Employees already in the vacancies
            // list are left out, so they keep only that status. Each schedule below removes an id
            // once it handles it, and whatever is left goes to the final loop.
            ArrayList employees = new ArrayList();
            for (int i = 0; i < _logic.Parameters.AllAuxTab.Employees.Rows.Count; i++)
            {
                string id = _logic.Parameters.AllAuxTab.Employees.Rows[i]["id"].ToString();

                if (!employeesVACANCIES.Contains(id))
                {
                    employees.Add(id);
                }

            }
            // The loop walks a copy so that schedules can be removed from schedulesUnfinished
            // while iterating. Any schedule whose Id appears in notStartedSchedulesCoreId is
            // dropped.
            ArrayList newSchedulesUnfinished = new ArrayList();
            newSchedulesUnfinished.AddRange(schedulesUnfinished);

            foreach (CoreSchedules cs in newSchedulesUnfinished)
            {
                foreach (int NearEndSchIdCoreId in notStartedSchedulesCoreId)
                {
                    if (cs.Id == NearEndSchIdCoreId)
                    {
                        // schedulesUnfinished is the caller's own ArrayList, so this removal is
                        // visible to the caller too.
                        schedulesUnfinished.Remove(cs);
                        break;
                    }
                }
            }


            // Only schedules with at least one row are classified. Employees of an empty schedule
            // stay in the working set and are handled by the final loop.
            foreach (CoreSchedules cs in schedulesUnfinished)
            {
                if (cs.Schedule.Rows.Count > 0)
                {

                    // Horário do corte de dia (posteriormente usa-se para filtrar as entradas e saídas do utilizador)
                    DateTime hourToChangeDay = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, 0, 0, 0);
                    // If the hourToChangeDay column is missing or cannot be converted, the error
                    // is logged and midnight of the schedule date is kept.
                    try
                    {
                        hourToChangeDay = Convert.ToDateTime(cs.Schedule.Rows[0]["hourToChangeDay"]);
                    }
                    catch (Exception exception)
                    {

                        Shared.Log.Error((_logic.DbMethods.UseCloud
                                                 ? _logic.DbMethods.ClientId
                                                 : "") +
                                         "Error: hourToChangeDay not defined. Use default (00:00)", exception);
                    }
                    // Only the time of day is kept and moved onto the schedule date. For example,
                    // a column value of 04:00 on a schedule dated day D gives D 04:00. Movements
                    // are then read from that moment up to now.
                    hourToChangeDay = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, hourToChangeDay.Hour,
                                                   hourToChangeDay.Minute, hourToChangeDay.Second);


                    // SE SCHEDULE ISENTO
                    if (Convert.ToBoolean(cs.Schedule.Rows[0]["isento"]))
                    {
                        // Exempt schedules have no entry window. Each employee is classified only
                        // by the last movement since the day cut.
                        foreach (string idEmployee in cs.Employees)
                        {
                            if (employees.Contains(idEmployee))
                            {
                                // Removing the id means an employee listed in several schedules is
                                // classified only by the first schedule that reaches it.
                                employees.Remove(idEmployee);
                                bool employeeISAdded = true;
                                DataTable lastEmployeeMoviments =
                                        _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(
                                                idEmployee, hourToChangeDay, DateTime.Now, false);

                                if (lastEmployeeMoviments != null && lastEmployeeMoviments.Rows.Count != 0)
                                {
                                    // The last row of the returned table is treated as the most
                                    // recent movement. Its type GUID and date drive the
                                    // classification.
                                    string lastMoviment =
                                            lastEmployeeMoviments.Rows[lastEmployeeMoviments.Rows.Count - 1]["movimentType"]
                                                    .ToString();
                                    DateTime lastMovimentTime =
                                            Convert.ToDateTime(
                                                               lastEmployeeMoviments.Rows[lastEmployeeMoviments.Rows.Count - 1]
                                                                                    ["date"]);

                                    // A last movement of type 47dbbf47 counts as in only when it
                                    // falls on dateToday's date. On any other date, the employee
                                    // falls through to others.
                                    if (lastMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" &&
                                        lastMovimentTime.Date == dateToday.Date)
                                    {
                                        employeesIN.Add(idEmployee);
                                        employeeISAdded = false;
                                        continue;
                                    }
                                    // Movimentos nao podem existir para este tipo de schedule (erro)!
                                    if (lastMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                                    {
                                        // For an exempt schedule, movement types e1129b5a and
                                        // 0570cc01 are logged as errors. The continue then leaves
                                        // the employee out of every list, including others.
                                        Shared.Log.Error((_logic.DbMethods.UseCloud
                                                                  ? _logic.DbMethods.ClientId
                                                                  : "") +
                                                         "ApplicationCore (LoadEmployeesInfoBasedOnTheLastMovs) - the employee can´t have this moviment(type " +
                                                         "3" + ")...");

                                        continue;
                                    }
                                    if (lastMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                    {
                                        Shared.Log.Error((_logic.DbMethods.UseCloud
                                                                  ? _logic.DbMethods.ClientId
                                                                  : "") +
                                                         "ApplicationCore (LoadEmployeesInfoBasedOnTheLastMovs) - the employee can´t have this moviment(type " +
                                                         "4" + ")...");

                                        continue;
                                    }
                                }

                                // The flag is still true when no list took the employee, for
                                // example when there are no movements or the type matched no rule.
                                // Such employees go to others.
                                if (employeeISAdded)
                                {
                                    employeesOthers.Add(idEmployee);

                                }

                            }
                        }
                        // Skips the timed-schedule logic below, which needs entry and exit hours
                        // that exempt schedules are not read for.
                        continue;
                    }


                    // The entry window runs from entryHour minus startEntryHour to entryHour plus
                    // stopEntryHour, both on the schedule date. For example, entry 09:00, start
                    // 01:30 and stop 00:15 give a window from 07:30 to 09:15. Only the time parts
                    // of the tolerance columns are used.
                    DateTime entryHour = Convert.ToDateTime(cs.Schedule.Rows[0]["entryHour"]);

                    DateTime entrevalidityStart = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, entryHour.Hour,
                                                               entryHour.Minute, entryHour.Second);

                    DateTime startEntryHour = Convert.ToDateTime(cs.Schedule.Rows[0]["startEntryHour"]);

                    entrevalidityStart = entrevalidityStart.AddHours(-startEntryHour.Hour);
                    entrevalidityStart = entrevalidityStart.AddMinutes(-startEntryHour.Minute);
                    entrevalidityStart = entrevalidityStart.AddSeconds(-startEntryHour.Second);

                    DateTime stopEntryHour = Convert.ToDateTime(cs.Schedule.Rows[0]["stopEntryHour"]);

                    DateTime entrevalidityStop = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, entryHour.Hour,
                                                              entryHour.Minute, entryHour.Second);

                    entrevalidityStop = entrevalidityStop.AddHours(stopEntryHour.Hour);
                    entrevalidityStop = entrevalidityStop.AddMinutes(stopEntryHour.Minute);
                    entrevalidityStop = entrevalidityStop.AddSeconds(stopEntryHour.Second);


                    DateTime exitHour = Convert.ToDateTime(cs.Schedule.Rows[0]["exitHour"]);

                    DateTime breakOutValidityStart = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, exitHour.Hour,
                                                                  exitHour.Minute, exitHour.Second);

                    DateTime startExitHour = Convert.ToDateTime(cs.Schedule.Rows[0]["startExitHour"]);

                    breakOutValidityStart = breakOutValidityStart.AddHours(-startExitHour.Hour);
                    breakOutValidityStart = breakOutValidityStart.AddMinutes(-startExitHour.Minute);
                    breakOutValidityStart = breakOutValidityStart.AddSeconds(-startExitHour.Second);

                    DateTime stopExitHour = Convert.ToDateTime(cs.Schedule.Rows[0]["stopExitHour"]);

                    DateTime breakOutValidityStop = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, exitHour.Hour,
                                                                 exitHour.Minute, exitHour.Second);

                    breakOutValidityStop = breakOutValidityStop.AddHours(stopExitHour.Hour);
                    breakOutValidityStop = breakOutValidityStop.AddMinutes(stopExitHour.Minute);
                    breakOutValidityStop = breakOutValidityStop.AddSeconds(stopExitHour.Second);


                    // Employees are classified here only once the entry window has opened. Before
                    // that, they stay in the working set and the final loop uses today's
                    // movements.
                    if (entrevalidityStart < dateToday)
                    {
                        foreach (string idEmployee in cs.Employees)
                        {
                            if (employees.Contains(idEmployee))
                            {
                                employees.Remove(idEmployee);

                                DataTable lastEmployeeMoviments =
                                        _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(
                                                idEmployee, hourToChangeDay, DateTime.Now, false);
                                // isEmployeeIN marks an in or on-break movement, isEmployeeEXTRA
                                // marks extra hours, and isEmployeeVacOrAbs marks types 15fdeb65
                                // or 537680e4. employeeISAdded stays true until a list takes the
                                // employee.
                                bool isEmployeeIN = false;
                                bool isEmployeeEXTRA = false;
                                bool isEmployeeVacOrAbs = false;
                                bool employeeISAdded = true;

                                if (lastEmployeeMoviments != null && lastEmployeeMoviments.Rows.Count != 0)
                                {
                                    string lastMoviment =
                                            lastEmployeeMoviments.Rows[lastEmployeeMoviments.Rows.Count - 1]["movimentType"]
                                                    .ToString();
                                    DateTime lastMovimentTime =
                                            Convert.ToDateTime(
                                                               lastEmployeeMoviments.Rows[lastEmployeeMoviments.Rows.Count - 1]
                                                                                    ["date"]);

                                    // The threshold is midnight at the start of the previous day.
                                    // A last movement older than that ignores its type. Employees
                                    // already on absences or faults stop here. Otherwise they
                                    // reach the window-closed check with no flags set and become
                                    // late out if the window has closed.
                                    if (lastMovimentTime < DateTime.Now.Date.AddDays(-1))
                                    {
                                        if (employeesABCENSES.Contains(idEmployee))
                                        {
                                            // The continue skips the others fallback, so the
                                            // employee keeps only the absence or fault status set
                                            // by calcStatistics.
                                            continue;
                                        }
                                        if (employeesFAULTS.Contains(idEmployee))
                                        {
                                            continue;
                                        }
                                    }

                                    else if (lastMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||

                                             lastMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                                    {
                                        // Types 47dbbf47 and e1129b5a both count as in. A recorded
                                        // movement outweighs a fault seeded from the day
                                        // information, so the fault entry is dropped.
                                        employeesIN.Add(idEmployee);
                                        isEmployeeIN = true;
                                        employeeISAdded = false;

                                        if (employeesFAULTS.Contains(idEmployee))
                                        {
                                            employeesFAULTS.Remove(idEmployee);
                                        }

                                    }
                                    else if (lastMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                    {
                                        // Being on break also sets isEmployeeIN, so the lateness
                                        // check below applies to on-break employees as well.
                                        employeesONBREAK.Add(idEmployee);
                                        isEmployeeIN = true;
                                        employeeISAdded = false;

                                        if (employeesFAULTS.Contains(idEmployee))
                                        {
                                            employeesFAULTS.Remove(idEmployee);
                                        }

                                    }
                                    else if (lastMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                                    {

                                        // Extra-hours employees are later exempt from the late-out
                                        // rule.
                                        isEmployeeEXTRA = true;
                                        employeesEXTRAHOURS.Add(idEmployee);
                                        employeeISAdded = false;

                                        if (employeesFAULTS.Contains(idEmployee))
                                        {
                                            employeesFAULTS.Remove(idEmployee);
                                        }

                                    }
                                    else if (lastMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a" ||
                                             lastMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                                    {
                                        // This flag only exempts the employee from late out. No
                                        // list is filled here, so unless the window check adds
                                        // one, they end in others.
                                        isEmployeeVacOrAbs = true;
                                    }
                                }


                                // The lateness rules apply only after the entry window has fully
                                // closed.
                                if (entrevalidityStop < dateToday)
                                {
                                    if (isEmployeeIN)
                                    {
                                        // This looks for any movement between the day cut and the
                                        // end of the entry window. If there is none, the employee
                                        // arrived only after the window closed.
                                        DataTable movsWithinLIMIT =
                                                _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(
                                                        idEmployee, hourToChangeDay, entrevalidityStop, false);

                                        if (movsWithinLIMIT == null || movsWithinLIMIT.Rows.Count == 0)
                                        {
                                            // Late employees stay in the in or on-break list as
                                            // well. calcStatistics does not remove late entries
                                            // from in.
                                            employeesLATE.Add(idEmployee);
                                            employeeISAdded = false;
                                        }

                                    }
                                    else if (!isEmployeeEXTRA && !isEmployeeVacOrAbs)
                                    {
                                        // No in, break, extra or vacation/absence movement by the
                                        // time the window closed, which includes having no
                                        // movements at all, puts the employee in late out.
                                        employeesLATEOUT.Add(idEmployee);
                                        employeeISAdded = false;
                                    }
                                }

                                if (employeeISAdded)
                                {
                                    employeesOthers.Add(idEmployee);

                                }
                            }
                        }
                    }
                }
            }

            // Covers employees not reached by any usable schedule: those without a schedule, those
            // whose schedule is empty, filtered out or not yet open, and those not listed in any
            // schedule.
            foreach (string id in employees)
            {
                // Unlike the schedule branches, the interval starts at today's midnight rather
                // than the schedule's day cut.
                DataTable lastMoviment =
                        _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(id, DateTime.Now.Date,
                                                                                                    DateTime.Now, false);
                // The else below belongs to the row-count check. A null table therefore adds the
                // employee to no list, while an empty table puts them in others.
                if (lastMoviment != null)
                    if (lastMoviment.Rows.Count != 0)
                    {
                        string type = lastMoviment.Rows[lastMoviment.Rows.Count - 1]["movimentType"].ToString();
                        DateTime timeOfMoviment = Convert.ToDateTime(lastMoviment.Rows[lastMoviment.Rows.Count - 1]["date"]);

                        if (timeOfMoviment < DateTime.Now.Date.AddDays(-1))
                        {
                            employeesOthers.Add(id);
                        }
                        else if (type == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || type == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                        {
                            // Same rule as the timed schedules: an in movement removes a seeded
                            // fault.
                            employeesIN.Add(id);
                            if (employeesFAULTS.Contains(id))
                            {
                                employeesFAULTS.Remove(id);
                            }
                        }
                        else if (type == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                        {
                            // Faults are not removed here. The on-break pass in calcStatistics
                            // drops the fault entry afterwards.
                            employeesONBREAK.Add(id);

                        }
                        else if (type == "efbee471-0088-4938-b963-2d3ef7b63a55")
                        {
                            employeesEXTRAHOURS.Add(id);
                            if (employeesFAULTS.Contains(id))
                            {
                                employeesFAULTS.Remove(id);
                            }
                        }

                        else
                        {

                            employeesOthers.Add(id);

                        }
                    }
                    else
                    {
                        // No movement today and no schedule handling means the employee counts as
                        // others.
                        employeesOthers.Add(id);
                    }
            }
        }

        /// <summary>
        /// Despite its name, this returns the ids from the idEmployees column of employees who are
        /// neither absent nor on vacation on the given date.
        /// </summary>
        private ArrayList RemoveEmployeesOnAbsencesOrOnVacations(DataTable employees, DateTime date, bool isento)
        {
            var result = new ArrayList();

            for (int i = 0; i < employees.Rows.Count; i++)
            {
                string id = employees.Rows[i]["idEmployees"].ToString();
                TimeSpan abcenseduration;
                int vacationwithbalance;



                // Absence is checked over the whole day, 00:00:00 to 23:59:59. The vacation check
                // runs only when the absence check is false, because && short-circuits.
                if (isEmployeeOnAbcence(id, date, out abcenseduration, new DateTime(date.Year, date.Month, date.Day, 0, 0, 0), new DateTime(date.Year, date.Month, date.Day, 23, 59, 59), isento) == false &&
                    IsEmployeeOnVacations(id, date, out vacationwithbalance) == false)
                {
                    result.Add(id);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when date lies inside at least one non-system-fault absence found for the
        /// start–stop interval. timeOfAbsenceBlock receives the length of the last matching
        /// absence, or zero if none matches.
        /// </summary>
        public bool isEmployeeOnAbcence(string idEmployee, DateTime date, out TimeSpan timeOfAbsenceBlock, DateTime start, DateTime stop, bool isento)
        {
            var startHour = start;
            var stopHour = stop;

            timeOfAbsenceBlock = new TimeSpan(0, 0, 0);

            // The start and stop values are used only for this query. The variables are then
            // reused for each absence's own bounds.
            DataTable listOfAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, startHour, stopHour, date, isento, false, true);

            if (listOfAbsences != null)
            {
                if (listOfAbsences.Rows.Count == 0)
                {
                    return false;
                }
                else
                {
                    bool result = false;
                    for (int i = 0; i < listOfAbsences.Rows.Count; i++)
                    {
                        // Absences whose idReason SharedUtils.IsSystemFault flags are ignored, so
                        // automatic faults do not count as absences.
                        if (!global::SharedUtils.IsSystemFault(listOfAbsences.Rows[i]["idReason"].ToString(), false))
                        {
                            DataRow dr = listOfAbsences.Rows[i];
                            startHour = Convert.ToDateTime(dr["startDate"]);
                            stopHour = Convert.ToDateTime(dr["endDate"]);
                            // Both bounds are inclusive. With several matches, each one overwrites
                            // the duration, so the last match wins.
                            if (date >= startHour && date <= stopHour)
                            {
                                timeOfAbsenceBlock = stopHour.Subtract(startHour);
                                result = true;
                            }
                        }

                    }
                    return result;
                }
            }
            else
            {
                // A null result from the query is logged and treated as not absent.
                Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + " Error quering database for the absences of the employee: " + idEmployee + " for " + date.ToString() + "!");
                return false;
            }
        }

        /// <summary>
        /// Returns the scheduled work time for the employee on date. It returns zero when there is
        /// no schedule or when any step throws.
        /// </summary>
        public TimeSpan GetExpectedWorkHours(string idEmployee, DateTime date)
        {
            try
            {
                string ScheduleId = "0";

                // Get employee schedule to this date.
                if (HasEmployeeSchedule(idEmployee, date, out DataTable workSchedule, out _, out _))
                {
                    ScheduleId = workSchedule.Rows[0]["idSchedules"].ToString();
                    DateTime entryHour = Convert.ToDateTime(workSchedule.Rows[0]["entryHour"]);
                    DateTime exitHour = Convert.ToDateTime(workSchedule.Rows[0]["exitHour"]);

                    // Only the first schedule row is used. Breaks are looked up by that row's
                    // idSchedules value.
                    return CalculateScheduleWorkDuration(exitHour, entryHour, ScheduleId);
                }
                else
                {
                    // No schedule emploee to this day
                    return new TimeSpan(0, 0, 0);
                }
            }
            catch (Exception e)
            {
                Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + " Error GetExpectedWorkHours - Application Core!", e);
                return new TimeSpan(0, 0, 0);
            }

        }
        /// <summary>
        /// Computes exit minus entry, handling shifts that cross midnight, and then subtracts every
        /// break of the schedule.
        /// </summary>
        public TimeSpan CalculateScheduleWorkDuration(DateTime exitHour, DateTime entryHour, string idSchedule)
        {

            // TimeSpan.MinValue is returned when the breaks query yields null.
            // GetExpectedWorkHours passes it on unchanged.
            TimeSpan result = TimeSpan.MinValue;

            // Both times are placed on the same base day and seconds are dropped, so only hours
            // and minutes count.
            DateTime forCalcExitHour = new DateTime(1, 1, 1, exitHour.Hour, exitHour.Minute, 0);
            DateTime forcalcEntryHour = new DateTime(1, 1, 1, entryHour.Hour, entryHour.Minute, 0);
            // An exit earlier than the entry means the shift crosses midnight. For example, entry
            // 22:00 and exit 06:00 become an 8-hour span, and a 00:30 break leaves 7:30.
            if (forCalcExitHour < forcalcEntryHour)
            {
                forCalcExitHour = forCalcExitHour.AddDays(1);
            }

            DataTable schBreaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);
            //HORARIO DE TRABALHO
            if (schBreaks != null)
            {
                try
                {
                    result = forCalcExitHour - forcalcEntryHour;

                    for (int i = 0; i < schBreaks.Rows.Count; i++)
                    {
                        // Each break duration is read as a date-time, formatted as HH:mm and
                        // parsed back, so only its hours and minutes are subtracted.
                        TimeSpan breakTime = TimeSpan.Parse(Convert.ToDateTime(schBreaks.Rows[i]["duration"]).ToString("HH:mm"));

                        result -= breakTime;
                    }

                    return result;
                }
                catch (Exception e)
                {
                    // If a break fails to convert, the value returned below has only the earlier
                    // breaks subtracted.
                    Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + " Error calculating efective work Hours adding Schedule...", e);
                }
                return result;
            }
            else
            {
                // Without a breaks table, no duration is computed and the MinValue sentinel is
                // returned.
                Shared.Log.Fatal("ERROR GETTING SCHEDULE BREAKS!!!");
                return result;
            }
        }

        /// <summary>
        /// Runs one full recalculation. Any exception is logged with its message, and the finish
        /// line is always logged. Because the Core lists are filled in place, an exception part-way
        /// through leaves them partly built.
        /// </summary>
        public void calcStatistics()
        {
            try
            {
                Shared.Log.Info((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "")
                                        + " Start Recalc statistics " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                // Operations outlives this call, so operations that are not yet due carry over to
                // the next run.
                if (Operations == null)
                {
                    Operations = new ArrayList();
                }
                // The nine status lists are replaced with fresh ones so that nothing from the
                // previous run survives.
                _logic.Core.EmployeesIN = new ArrayList();
                _logic.Core.EmployeesLATE = new ArrayList();
                _logic.Core.EmployeesONBREAK = new ArrayList();
                _logic.Core.EmployeesLATEOUT = new ArrayList();
                _logic.Core.EmployeesFAULTS = new ArrayList();
                _logic.Core.EmployeesEXTRAHOURS = new ArrayList();
                _logic.Core.EmployeesVACANCIES = new ArrayList();
                _logic.Core.EmployeesABCENSES = new ArrayList();
                _logic.Core.EmployeesOthers = new ArrayList();

                ArrayList schedulesEnded = new ArrayList();
                ArrayList schedulesStarted = new ArrayList();

                DaysInformation newDay = _logic.Core.LoadDayInformation(_logic.Core.DateToday);

                // Operations from every schedule of the day are appended to the shared list before
                // sorting. The loop below relies on the head being the earliest operation.
                AddNewOperations(newDay);
                Operations.Sort(new OperationComparer(SortDirection.Asc));

                if (Operations.Count != 0)
                {

                    CoreOperations operation = (CoreOperations)Operations[0];

                    // Removes operations from the front while DateToday is past their time. Type 2
                    // operations mark their schedule as ended. The loop stops at the first
                    // operation not yet due, or when the list empties.
                    while (_logic.Core.DateToday > operation.OperationTime)
                    {
                        if (operation.OperationType == 2)
                        {
                            schedulesEnded.Add(operation.IdCoreSchedule);
                        }
                        // Removed operations are gone from the shared field, so they are never
                        // consumed twice.
                        Operations.Remove(Operations[0]);

                        if (Operations.Count > 0)
                        {
                            operation = (CoreOperations)Operations[0];
                        }
                        else
                        {
                            break;
                        }
                    }


                    // Among the operations not yet due, type 3 marks its schedule as not started.
                    // LoadEmployeesInfoBasedOnTheLastMovs drops these schedules.
                    for (int i = 0; i < Operations.Count; i++)
                    {
                        CoreOperations op = (CoreOperations)Operations[i];
                        if (op.OperationType == 3)
                        {
                            schedulesStarted.Add(op.IdCoreSchedule);
                        }
                    }
                }

                // Vacations, absences and faults are seeded from the day information before
                // movements are read. Vacationers are then excluded from movement-based
                // classification.
                _logic.Core.EmployeesVACANCIES.AddRange(newDay.EmployeesOnVacations);
                _logic.Core.EmployeesABCENSES.AddRange(newDay.EmployeesOnAbsences);
                _logic.Core.EmployeesFAULTS.AddRange(newDay.EmployeesFault);

                ArrayList schedulesUnfinished = new ArrayList();
                schedulesUnfinished.AddRange(newDay.CoreSchedules);

                // The copy lets schedules be removed from schedulesUnfinished inside the loop.
                ArrayList schedulesUnfinishedTemp = new ArrayList();
                schedulesUnfinishedTemp.AddRange(schedulesUnfinished);

                foreach (CoreSchedules cs in schedulesUnfinishedTemp)
                {
                    /*Se o Schedule for isento (não marca) e os trabalhadores não estão de fault*/
                    if (cs.Schedule.Rows.Count > 0 && Convert.ToBoolean(cs.Schedule.Rows[0]["isento"]))
                    {
                        /*Caso este schedule isento seja de dia anterior, dá skip a esta iteração */
                        if (cs.Date.Date < _logic.Core.DateToday.Date)
                        {
                            // An exempt schedule from an earlier day skips the ended check, so it
                            // stays in schedulesUnfinished even if it ended.
                            continue;
                        }
                        else if (cs.Date.Date > _logic.Core.DateToday.Date)
                        {
                            // An exempt schedule dated after today is treated as not started and
                            // is dropped later.
                            schedulesStarted.Add(cs.Id);
                        }
                    }
                    // Schedules with a consumed type 2 operation are excluded from classification.
                    foreach (int schStartedCoreId in schedulesEnded)
                    {
                        if (cs.Id == schStartedCoreId)
                        {
                            schedulesUnfinished.Remove(cs);
                            break;
                        }
                    }
                }
                ////IMPORTANTE REMOVER EMPLOYEE QUE ESTÃO COM FAULTS E ATUALIZAR ESTADO DOS EMPLOYEES EM IN
                ArrayList eIN = _logic.Core.EmployeesIN;
                ArrayList eLATE = _logic.Core.EmployeesLATE;
                ArrayList eLATEOUT = _logic.Core.EmployeesLATEOUT;
                ArrayList eONBREAK = _logic.Core.EmployeesONBREAK;
                ArrayList eFAULTS = _logic.Core.EmployeesFAULTS;
                ArrayList eVACANCIES = _logic.Core.EmployeesVACANCIES;
                ArrayList eABCENSES = _logic.Core.EmployeesABCENSES;
                ArrayList eEXTRAHOURS = _logic.Core.EmployeesEXTRAHOURS;
                ArrayList eOthers = _logic.Core.EmployeesOthers;

                // The lists are filled in place. The ref parameters are never reassigned, so these
                // locals still point at the Core lists afterwards.
                _logic.Core.LoadEmployeesInfoBasedOnTheLastMovs(schedulesUnfinished, schedulesStarted,
                                                                _logic.Core.DateToday, ref eIN, ref eLATE,
                                                                ref eLATEOUT, ref eONBREAK, ref eFAULTS, ref eVACANCIES,
                                                                ref eABCENSES, ref eEXTRAHOURS, ref eOthers);

                //Remove employees from appropriate list if they exist in multiple statuses
                foreach (string employee in eIN)
                {
                    // Each pass removes its employees from lower-precedence lists only. The
                    // precedence is in, on break, extra hours, vacancies, absences, faults, late,
                    // late out, others. The in pass leaves late untouched, so late arrivals remain
                    // in both lists.
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eONBREAK.Contains(employee))
                    {
                        eONBREAK.Remove(employee);
                    }
                    if (eFAULTS.Contains(employee))
                    {
                        eFAULTS.Remove(employee);
                    }
                    if (eVACANCIES.Contains(employee))
                    {
                        eVACANCIES.Remove(employee);
                    }
                    if (eABCENSES.Contains(employee))
                    {
                        eABCENSES.Remove(employee);
                    }
                    if (eEXTRAHOURS.Contains(employee))
                    {
                        eEXTRAHOURS.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // On-break employees keep precedence over every list below them. The in list is
                // not touched.
                foreach (string employee in eONBREAK)
                {
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eFAULTS.Contains(employee))
                    {
                        eFAULTS.Remove(employee);
                    }
                    if (eVACANCIES.Contains(employee))
                    {
                        eVACANCIES.Remove(employee);
                    }
                    if (eABCENSES.Contains(employee))
                    {
                        eABCENSES.Remove(employee);
                    }
                    if (eEXTRAHOURS.Contains(employee))
                    {
                        eEXTRAHOURS.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // Extra hours outrank vacancies, absences, faults, late out and others. Late is
                // not checked in this pass.
                foreach (string employee in eEXTRAHOURS)
                {
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eFAULTS.Contains(employee))
                    {
                        eFAULTS.Remove(employee);
                    }
                    if (eVACANCIES.Contains(employee))
                    {
                        eVACANCIES.Remove(employee);
                    }
                    if (eABCENSES.Contains(employee))
                    {
                        eABCENSES.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // Vacancies remove late, late out, faults, absences and others entries for the
                // same employee.
                foreach (string employee in eVACANCIES)
                {
                    if (eLATE.Contains(employee))
                    {
                        eLATE.Remove(employee);
                    }
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eFAULTS.Contains(employee))
                    {
                        eFAULTS.Remove(employee);
                    }
                    if (eABCENSES.Contains(employee))
                    {
                        eABCENSES.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // Absences outrank late, late out, faults and others.
                foreach (string employee in eABCENSES)
                {
                    if (eLATE.Contains(employee))
                    {
                        eLATE.Remove(employee);
                    }
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eFAULTS.Contains(employee))
                    {
                        eFAULTS.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // A fault that survived the passes above outranks late, late out and others.
                foreach (string employee in eFAULTS)
                {
                    if (eLATE.Contains(employee))
                    {
                        eLATE.Remove(employee);
                    }
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }

                }
                // Late outranks late out and others.
                foreach (string employee in eLATE)
                {
                    if (eLATEOUT.Contains(employee))
                    {
                        eLATEOUT.Remove(employee);
                    }
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // Last pass: others keeps only employees found in no other list.
                foreach (string employee in eLATEOUT)
                {
                    if (eOthers.Contains(employee))
                    {
                        eOthers.Remove(employee);
                    }
                }
                // These assignments store the same list objects that were filled in place.
                _logic.Core.EmployeesIN = eIN;
                _logic.Core.EmployeesLATE = eLATE;
                _logic.Core.EmployeesLATEOUT = eLATEOUT;
                _logic.Core.EmployeesONBREAK = eONBREAK;
                _logic.Core.EmployeesFAULTS = eFAULTS;
                _logic.Core.EmployeesVACANCIES = eVACANCIES;
                _logic.Core.EmployeesABCENSES = eABCENSES;
                _logic.Core.EmployeesEXTRAHOURS = eEXTRAHOURS;
                _logic.Core.EmployeesOthers = eOthers;

                // An empty string is passed as the late employee list.
                string LateEmployeeList = String.Empty;

                // The final, deduplicated lists are handed to addStatisticsToDB.
                _logic.Core.addStatisticsToDB(_logic.Core.EmployeesIN, _logic.Core.EmployeesLATE, _logic.Core.EmployeesLATEOUT,
                                              _logic.Core.EmployeesFAULTS, _logic.Core.EmployeesONBREAK, _logic.Core.EmployeesVACANCIES,
                                              _logic.Core.EmployeesABCENSES, _logic.Core.EmployeesEXTRAHOURS, LateEmployeeList,
                                              _logic.Core.EmployeesOthers);
            }
            catch (Exception e)
            {
                // The error is logged with both the message and the exception, prefixed by the
                // client id when running in the cloud.
                Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + " Error calc statistics: " + e.Message, e);
            }
            finally
            {
                // Runs whether or not the recalculation failed, so every start line has a matching
                // finish line.
                Shared.Log.Info((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "")
                                        + " Finish Recalc statistics " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }


        /// <summary>
        /// Appends the operations of every schedule in newDay to the shared Operations list. The
        /// list must already exist, which calcStatistics ensures before calling this.
        /// </summary>
        public void AddNewOperations(DaysInformation newDay)
        {
            for (int i = 0; i < newDay.CoreSchedules.Count; i++)
            {
                CoreSchedules coreS = (CoreSchedules)newDay.CoreSchedules[i];
                // Schedules without operations are skipped.
                if (coreS.Operations != null)
                {
                    Operations.AddRange(coreS.Operations);
                }
            }
        }
    }
}
