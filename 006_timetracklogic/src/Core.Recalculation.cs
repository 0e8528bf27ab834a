/*
 * Recalculates employees' time data over a date range. RecalcData first deletes the period's extra
 * hours, exceptions and system faults, then calls BuildEmployeesDataToWorkResume to load every
 * table once for all employees over a window padded by a day on each side. That method turns each
 * day's schedule id into concrete start, end, entry, exit and break times, and can recalculate or
 * auto-close that day's movements. RecalcEmployeeData then walks each day up to today, calling
 * ResumeWorkHours and reprocessing contingents. The remaining helpers build an automatic absence
 * from the previous month's shortfall and drop a vacation on a day with movements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic {
    public partial class Core {
        /// <summary>
        /// Returns one item per employee that has a profile schedule, each holding per-day resolved
        /// schedules, parameters, absences and filtered work resume, movement and vacation tables.
        /// Any exception is logged and the list built so far is returned, so callers may get a
        /// partial result.
        /// </summary>
        public List<EmployeesWorkResumeInformation> BuildEmployeesDataToWorkResume(string listIdEmployees, DateTime startDate, DateTime endDate, bool recalcMovements) {

            List<EmployeesWorkResumeInformation> result = new List<EmployeesWorkResumeInformation>();
            try {
                // The window starts at midnight of the day before startDate, so a startDate of day
                // D at 14:00 gives D-1 at 00:00; the first real day then has a previous day to be
                // clamped against.
                DateTime realStartDate = startDate.Date.AddDays(-1);
                // Reaches the end of the day after endDate, so the last real day can borrow the
                // next day's start in the look-ahead further down.
                DateTime realEndDate = SharedUtils.GetEndDay(endDate.AddDays(1)); //NÃO ALTERAR PARA ADDMINUTES(1), NÃO APAGA DIAS SEGUINTES APÓS ULTIMO DIA DA PASTA DE FALTAS E FÉRIAS
                // Every query runs once for the whole employee list, which is the quoted id list
                // RecalcData builds; per-employee rows are then picked in memory.
                List<EmployeeProfileSchedulesDto> allEmployeesSchedules = _logic.DbMethods.GetEmployeeProfileSchedulesDto(listIdEmployees, realStartDate, realEndDate);
                List<ScheduleChangeDto> allSchedulesChanges = _logic.DbMethods.GetScheduleChangeDto(listIdEmployees, realStartDate, realEndDate);
                List<ScaleDto> allScale = _logic.DbMethods.GetScaleDto(listIdEmployees, realStartDate, realEndDate);
                List<EmployeeDto> listEmployeesDto = _logic.DbMethods.GetEmployeesDto(listIdEmployees);
                List<AbsenceWithReasonDto> allEmployeesAbsences = _logic.DbMethods.GetAbsencesWithReasonDto(listIdEmployees, realStartDate, realEndDate);
                DataTable dtAllVacations = _logic.DbMethods.GetAllEmployeesVacations(listIdEmployees, realStartDate, realEndDate);
                DataTable dtAllMovements = _logic.DbMethods.GetAllEmployeesMovements(listIdEmployees, realStartDate, realEndDate);
                DataTable dtAllWorkResumeEmployee = _logic.DbMethods.GetWorkResume(realStartDate, realEndDate, "", listIdEmployees, false, false, false, false, false, false);
                // An employee with no profile schedule row is skipped at the "continue" below and
                // gets no item in the result.
                foreach (EmployeeDto employee in listEmployeesDto) {
                    // Only the first matching profile row is used; its Schedule map of date to
                    // schedule id is changed in place by the two passes below.
                    EmployeeProfileSchedulesDto dr = allEmployeesSchedules.Where(x => x.IdEmployees == employee.IdEmployees).FirstOrDefault();
                    List<ScheduleChangeDto> drChangedSchedule = allSchedulesChanges.Where(x => x.IdEmployee == employee.IdEmployees).ToList();
                    List<ScaleDto> drScale = allScale.Where(x => x.IdEmployee == employee.IdEmployees).ToList();
                    EmployeeParametersDto employeeParameters = GetEmployeeParametersDto(employee);
                    //Alteração do horário definido para um dia
                    if (dr != null && drChangedSchedule != null && drChangedSchedule.Count > 0) {
                        // A change only replaces a date already present as a key, so changes for
                        // dates outside the loaded map are ignored.
                        foreach (ScheduleChangeDto sc in drChangedSchedule) {
                            if (dr.Schedule.ContainsKey(sc.Date)) dr.Schedule[sc.Date] = sc.IdScheduleAfter;
                        }
                    }
                    //Criação do horário definido na escala. Só é criado horário definido se nada existir no dia
                    if (drScale != null && dr != null && drScale.Count > 0) {
                        // Runs after the changes, so a changed day keeps its change unless the
                        // change itself set Guid.Empty; the scale only fills days that are still
                        // Guid.Empty.
                        foreach (ScaleDto scale in drScale) {
                            if (dr.Schedule.ContainsKey(scale.Date) && dr.Schedule[scale.Date] == Guid.Empty) {
                                dr.Schedule[scale.Date] = scale.IdSchedules;
                            }
                        }
                    }

                    // Collects this employee's resolved schedule for each date.
                    Dictionary<DateTime, ScheduleDto> listDaySchedule = new Dictionary<DateTime, ScheduleDto>();
                    // Holds the previous day's resolved window, used to stop the current day from
                    // starting before the previous one ended.
                    ScheduleDto prevSchedule = null;
                    ScheduleDto currentSchedule = null;
                    if (dr == null) continue; //Sem horários de perfil não há dias a calcular
                    // Copied into a list so the loop can index one entry ahead; the next entry is
                    // treated as the next day.
                    List<KeyValuePair<DateTime, Guid>> dr2 = dr.Schedule.ToList();
                    for (int i = 0; i < dr2.Count; i++) {
                        DateTime currentDateTime = dr2[i].Key;
                        Guid idSchedule = dr2[i].Value;
                        // Guid.Empty resolves to the default schedule in GetSchedule.
                        currentSchedule = GetSchedule(idSchedule);
                        currentSchedule.IdEmployees = employee.IdEmployees;
                        currentSchedule.Date = currentDateTime;
                        // Only this one schedule id counts as having no schedule; the comparison
                        // is on the id's string form.
                        currentSchedule.EmployeeHasSchedule = currentSchedule.IdSchedules.ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
                        currentSchedule.IsEmpty = !currentSchedule.EmployeeHasSchedule;
                        // These settings are stored as DateTime values holding a duration in their
                        // time of day, so a MinWorkHours of 08:00 becomes an 8-hour TimeSpan.
                        currentSchedule.TsExpectedWorkHours = currentSchedule.MinWorkHours.TimeOfDay;
                        currentSchedule.TsIsentoBreakTime = currentSchedule.IsentoBreakTime.TimeOfDay;
                        // Converts the stored time to minutes, for example 05:30 gives 5 * 60 + 30
                        // = 330.
                        currentSchedule.NotDiscountBreakIfWorkLessThanMinutes = currentSchedule.NotDiscountBreakIfWorkLessThan.Hour * 60 + currentSchedule.NotDiscountBreakIfWorkLessThan.Minute;
                        currentSchedule.ChangedSchedule = drChangedSchedule.Any(x => x.Date == currentDateTime);
                        currentSchedule.SchoolSchedule = false;
                        // The day begins at HourToChangeDay on its date, or a day earlier with
                        // StartPreviousDay; with 06:00 a day D runs from D 06:00 to D+1 05:59:59.
                        currentSchedule.StartOfDay = currentSchedule.Date.Add(currentSchedule.HourToChangeDay.TimeOfDay).AddDays(currentSchedule.StartPreviousDay ? -1 : 0);
                        // The window is one second short of 24 hours, so consecutive days with the
                        // same change hour touch without overlapping.
                        currentSchedule.EndOfDay = currentSchedule.StartOfDay.Add(new TimeSpan(23, 59, 59));
                        //Corrige horário de entrada.
                        //O horário de entrada é sempre a partir do fim anterior
                        if (prevSchedule != null && currentSchedule.StartOfDay < prevSchedule.EndOfDay) {
                            // Clamps only when the previous day had a schedule or this day has
                            // none, so a scheduled day after an unscheduled one keeps its own
                            // start; for example, a previous end of 05:59:59 and a start of 04:00
                            // become a start of 06:00:00.
                            if (prevSchedule.EmployeeHasSchedule || !currentSchedule.EmployeeHasSchedule) {
                                currentSchedule.StartOfDay = prevSchedule.EndOfDay.AddSeconds(1);
                            }
                        }
                        // For these schedules every entry and exit bound is pinned to the day's
                        // window, and the fixed start and stop dates are left unset.
                        if (currentSchedule.Isento) {
                            currentSchedule.EntryHourDate = currentSchedule.StartOfDay;
                            currentSchedule.StartEntryHourDate = currentSchedule.StartOfDay;
                            currentSchedule.StopEntryHourDate = currentSchedule.StartOfDay;
                            currentSchedule.ExitHourDate = currentSchedule.EndOfDay;
                            currentSchedule.StartExitHourDate = currentSchedule.EndOfDay;
                            currentSchedule.StopExitHourDate = currentSchedule.EndOfDay;
                        }
                        else {
                            // Each configured hour becomes a full date through
                            // SharedUtils.CorrectDate, given the day's window as its bounds.
                            currentSchedule.EntryHourDate = SharedUtils.CorrectDate(currentSchedule.EntryHour, currentSchedule.StartOfDay, currentSchedule.EndOfDay);
                            // The start and stop settings are tolerances around the entry and
                            // exit: entry 09:00 with StartEntryHour 00:30 and StopEntryHour 01:00
                            // accepts 08:30 to 10:00.
                            currentSchedule.StartEntryHourDate = currentSchedule.EntryHourDate.Add(-currentSchedule.StartEntryHour.TimeOfDay);
                            currentSchedule.StopEntryHourDate = currentSchedule.EntryHourDate.Add(currentSchedule.StopEntryHour.TimeOfDay);
                            currentSchedule.ExitHourDate = SharedUtils.CorrectDate(currentSchedule.ExitHour, currentSchedule.StartOfDay, currentSchedule.EndOfDay);
                            currentSchedule.StartExitHourDate = currentSchedule.ExitHourDate.Add(-currentSchedule.StartExitHour.TimeOfDay);
                            currentSchedule.StopExitHourDate = currentSchedule.ExitHourDate.Add(currentSchedule.StopExitHour.TimeOfDay);
                            currentSchedule.FixedStart1Date = SharedUtils.CorrectDate(currentSchedule.FixedStart1, currentSchedule.StartOfDay, currentSchedule.EndOfDay);
                            currentSchedule.FixedStop1Date = SharedUtils.CorrectDate(currentSchedule.FixedStop1, currentSchedule.StartOfDay, currentSchedule.EndOfDay);
                            currentSchedule.FixedStart2Date = SharedUtils.CorrectDate(currentSchedule.FixedStart2, currentSchedule.StartOfDay, currentSchedule.EndOfDay);
                            currentSchedule.FixedStop2Date = SharedUtils.CorrectDate(currentSchedule.FixedStop2, currentSchedule.StartOfDay, currentSchedule.EndOfDay);
                        }
                        //Se não tiver Horário definido, então a entrada e saída vai ser a mesma do próximo dia, se tiver
                        if (!currentSchedule.EmployeeHasSchedule && i < dr2.Count - 1) {
                            // An unscheduled day that is not the last entry is stretched to end
                            // where the next day's schedule begins; the last entry has no
                            // look-ahead, which the padded end of the window covers.
                            DateTime nextDateTime = dr2[i + 1].Key;
                            Guid nextIdSchedule = dr2[i + 1].Value;
                            ScheduleDto nextDaySchedule = GetSchedule(nextIdSchedule);
                            if (nextDaySchedule != null && nextDaySchedule.EmployeeHasSchedule) {
                                // Same formula as StartOfDay above, applied to the next day, so
                                // this day ends at the instant the next day starts.
                                currentSchedule.EndOfDay = nextDateTime.Add(nextDaySchedule.HourToChangeDay.TimeOfDay).AddDays(nextDaySchedule.StartPreviousDay ? -1 : 0);
                                // When the previous day was also unscheduled or absent, the window
                                // is kept to 23:59:59: a day D starting at 00:00 whose next day
                                // starts D+1 08:00 spans 32 hours, so its start moves to D
                                // 08:00:01.
                                if (prevSchedule == null || !prevSchedule.EmployeeHasSchedule) {
                                    if ((currentSchedule.EndOfDay - currentSchedule.StartOfDay).TotalHours >= 24)

                                        currentSchedule.StartOfDay = currentSchedule.EndOfDay.Add(-new TimeSpan(23, 59, 59));
                                }
                            }
                        }
                        //Processa os intervalos de intervalos
                        currentSchedule.BreaksList = GetScheduleBreaks(currentSchedule);
                        // The dictionary gets the SharedUtils.DeepClone result, taken after the
                        // window and breaks are final and before the movement steps below receive
                        // currentSchedule.
                        listDaySchedule[currentDateTime] = SharedUtils.DeepClone(currentSchedule);
                        if (recalcMovements) {
                            // Selects this employee's movements inside the day's window, bounds
                            // included, with dates written as strings for DataTable.Select.
                            DataRow[] result2 = dtAllMovements.Select(string.Format("idEmployees = '{0}' AND date >= '{1}' AND date <= '{2}' ", employee.IdEmployees, SharedUtils.DateTimeToString(currentSchedule.StartOfDay, "yyyy-MM-dd HH:mm:ss"), SharedUtils.DateTimeToString(currentSchedule.EndOfDay, "yyyy-MM-dd HH:mm:ss")));
                            if (recalcMovements && result2.Length > 0) {
                                RecalcMovements(result2, currentSchedule, currentDateTime, employeeParameters);
                            }
                            // An odd number of movements in the window leaves an entry without its
                            // exit; the parity counts every row, while AutomaticCloseDays receives
                            // a subset filtered by workcode or task id.
                            if (_logic.Parameters.ParametersDto.AutomaticOutOnDayEnd && result2.Length % 2 != 0) {
                                AutomaticCloseDays(employee.IdEmployees.ToString(), Utils.FilterTable(dtAllMovements, string.Format("idEmployees = '{0}' AND date >= '{1}' AND date <= '{2}' AND (workcode = '0' OR workcode = '1' OR workcode = '2' OR workcode = '3' OR workcode = '4' OR workcode = '5' OR workcode = '6' OR workcode = '7' OR workcode = '8' OR workcode = '9' OR workcode = '10' OR idTaskManagement = '{3}') ", employee.IdEmployees, SharedUtils.DateTimeToString(currentSchedule.StartOfDay, "yyyy-MM-dd HH:mm:ss"), SharedUtils.DateTimeToString(currentSchedule.EndOfDay, "yyyy-MM-dd HH:mm:ss"), "00000000-0000-0000-0000-000000000000")), currentSchedule, false);
                            }
                        }
                        // The next day is clamped against this window, including any end extended
                        // by the look-ahead.
                        prevSchedule = currentSchedule;
                    }
                    // An existing item is found only when the employee list repeats an employee;
                    // that item then only has its Schedules replaced.
                    EmployeesWorkResumeInformation item = result.Where(x => x.Employee.IdEmployees == employee.IdEmployees).FirstOrDefault();
                    if (item != null) {
                        item.Schedules = listDaySchedule;
                    }
                    else {
                        // With recalcMovements the movements table is left empty here and filled
                        // after the loop from a fresh query.
                        result.Add(new EmployeesWorkResumeInformation() {
                            Employee = employee,
                            Schedules = listDaySchedule,
                            EmployeeParameters = employeeParameters,
                            ListAbsences = allEmployeesAbsences.Where(x => x.Absence.IdEmployees == employee.IdEmployees).ToList(),
                            DtWorkResumes = Utils.FilterTable(dtAllWorkResumeEmployee, string.Format("idEmployee = '{0}'", employee.IdEmployees)),
                            DtMovements = recalcMovements ? new DataTable() : Utils.FilterTable(dtAllMovements, string.Format("idEmployees = '{0}'", employee.IdEmployees)),
                            DtVacations = Utils.FilterTable(dtAllVacations, string.Format("idEmployees = '{0}'", employee.IdEmployees))
                        });
                    }
                }
                // The table loaded at the start predates any writes made inside the loop, so each
                // item receives its rows from a new load.
                if (recalcMovements) {
                    //Vai buscar os dados à base de dados novamente depois do recalc
                    dtAllMovements = _logic.DbMethods.GetAllEmployeesMovements(listIdEmployees, realStartDate, realEndDate);
                    foreach (EmployeesWorkResumeInformation item in result) {
                        item.DtMovements = Utils.FilterTable(dtAllMovements, string.Format("idEmployees = '{0}'", item.Employee.IdEmployees));
                    }
                }
            }
            catch (Exception ex) {
                // The client id prefix is added only in cloud mode.
                Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + " Error " + ex.Message, ex);
            }
            return result;
        }
        /// <summary>
        /// Returns a SharedUtils.DeepClone of the first schedule in the auxiliary tables with the
        /// given id; Guid.Empty is looked up as Oids.idSchedules.
        /// </summary>
        internal ScheduleDto GetSchedule(Guid scheduleId) {
            return SharedUtils.DeepClone(scheduleId == Guid.Empty ?
                _logic.AuxiliarTables.Schedules.Where(x => x.IdSchedules == Oids.idSchedules).FirstOrDefault() :
                _logic.AuxiliarTables.Schedules.Where(x => x.IdSchedules == scheduleId).FirstOrDefault());
        }
        /// <summary>
        /// Builds the break list only for days with a schedule; other days get an empty list. Break
        /// times become dates inside the day's window, with tolerances applied as for entry and
        /// exit: a break from 12:00 to 13:00 gives a TsInterval of one hour, while TsDuration comes
        /// from the configured Duration.
        /// </summary>
        internal List<BreakDto> GetScheduleBreaks(ScheduleDto schedule) {
            List<BreakDto> result = new List<BreakDto>();
            if (schedule.EmployeeHasSchedule) {
                result = _logic.AuxiliarTables.Breaks.Where(x => x.IdSchedules == schedule.IdSchedules).ToList() ?? new List<BreakDto>();
                foreach (BreakDto currentBreak in result) {
                    currentBreak.EntryHourDate = SharedUtils.CorrectDate(currentBreak.ExitHour, schedule.StartOfDay, schedule.EndOfDay);   //Está invertido, corrigido aqui
                    currentBreak.ExitHourDate = SharedUtils.CorrectDate(currentBreak.EntryHour, schedule.StartOfDay, schedule.EndOfDay); //Está invertido, corrigido aqui
                    currentBreak.StartEntryHourDate = currentBreak.EntryHourDate.Add(-currentBreak.StartEntryHour.TimeOfDay);
                    currentBreak.StopEntryHourDate = currentBreak.EntryHourDate.Add(currentBreak.StopEntryHour.TimeOfDay);
                    currentBreak.StartExitHourDate = currentBreak.ExitHourDate.Add(-currentBreak.StartExitHour.TimeOfDay);
                    currentBreak.StopExitHourDate = currentBreak.ExitHourDate.Add(currentBreak.StopExitHour.TimeOfDay);
                    currentBreak.TsInterval = currentBreak.ExitHourDate - currentBreak.EntryHourDate;
                    currentBreak.TsDuration = currentBreak.Duration.TimeOfDay;
                }
            }
            return result;
        }

        /// <summary>
        /// Loads this employee's parameters through a new EmployeeParameters instance and returns
        /// its DTO.
        /// </summary>
        public EmployeeParametersDto GetEmployeeParametersDto(EmployeeDto employee) {
            EmployeeParameters employeeParameters = new EmployeeParameters(_logic);
            employeeParameters.GetEmployeeParameters(employee);
            return employeeParameters.EmployeeParametersDto;
        }
        /// <summary>
        /// Recalculates every listed employee over the range. Employees come from dtEmployees
        /// first, then idEmployees, then selectedIdEmployees; with none of them the method returns
        /// at once. Errors are logged and not rethrown.
        /// </summary>
        public void RecalcData(DataTable dtEmployees, string idEmployees, DateTime startDate, DateTime endDate, bool closeDays, bool recalcMovements, ArrayList selectedIdEmployees = null) {
            try {
                if (dtEmployees == null && string.IsNullOrEmpty(idEmployees) && (selectedIdEmployees == null || selectedIdEmployees.Count == 0)) { return; }

                System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();
                // A single idEmployees "X" becomes "'X'", matching the quoted list form the other
                // sources produce.
                string inListEmployees = dtEmployees != null ? SharedUtils.ConvertDataTableToListString(dtEmployees, "idEmployees") : !string.IsNullOrEmpty(idEmployees) ? "'" + idEmployees + "'" : selectedIdEmployees != null ? SharedUtils.ConvertArrayListToString(selectedIdEmployees) : "";
                _logic.DbMethods.DeleteExtraHoursFromEmployeeOnPeriod(inListEmployees, startDate, endDate);
                _logic.DbMethods.DeleteExceptions(inListEmployees, startDate, endDate);
                // System faults are deleted up to the end of endDate's day, while the other two
                // deletions receive endDate as passed.
                _logic.DbMethods.DeleteAllEmployeesSystemFaults(inListEmployees, startDate, SharedUtils.GetEndDay(endDate));

                // The deletions run before this rebuild; each employee's data is then recalculated
                // one at a time.
                List<EmployeesWorkResumeInformation> employeesWorkResumeInformationInCorrectOrder = BuildEmployeesDataToWorkResume(inListEmployees, startDate, endDate, recalcMovements);
                foreach (EmployeesWorkResumeInformation item in employeesWorkResumeInformationInCorrectOrder) {
                    RecalcEmployeeData(item, startDate, endDate, closeDays, recalcMovements);
                }
                stopWatch.Stop();
                // Integer division logs whole seconds, so 2500 ms is written as "2".
                Log.Debug("Recalc time: " + (stopWatch.ElapsedMilliseconds / 1000).ToString());
            }
            catch (Exception ex) {
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }
        /// <summary>
        /// Recalculates one employee day by day from startDate to endDate, stopping after today. A
        /// ResumeWorkHours error reaches the outer catch and ends this employee's remaining days; a
        /// contingent error is caught per day and the loop goes on.
        /// </summary>
        private void RecalcEmployeeData(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime startDate, DateTime endDate, bool closeDays, bool recalcMovements) {
            try {
                startDate = startDate.Date;
                // Moves endDate to 23:59:59 of its own day.
                endDate = endDate.Date.AddDays(1).AddSeconds(-1);
                // Contingents are read once per employee and reused for every day.
                DataTable employeeContingents = _logic.DbMethods.getEmployeeContingent(employeesWorkResumeInformation.Employee.IdEmployees.ToString());
                // The bound is endDate's midnight plus one minute, so the last pass is endDate's
                // own day: from D to D+2 the loop runs D, D+1 and D+2.
                for (; startDate <= endDate.Date.AddMinutes(1); startDate = startDate.AddDays(1)) {
                    // A break rather than a continue, since every later day is also in the future.
                    if (startDate > DateTime.Now.Date) break; //Tem de sair do for pois está a chegar aqui e a fazer o recalculo dos próximos dias, mais concreto da contingencia do ano passado dia 1 de janeiro
                    ResumeWorkHours(employeesWorkResumeInformation, startDate, closeDays, recalcMovements);
                    try {


                        //Processar contingências
                        if (employeeContingents == null || employeeContingents.Rows.Count <= 0) continue;
                        //Marcar as linhas da contingencia para serem processadas
                        CalcEmployeeContingent(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), employeeContingents, startDate);

                        //Reprocessar apenas as contigências
                        foreach (DataRow contingent in employeeContingents.Rows) {
                            // Reasons are read again for each contingent on each day.
                            DataTable dtReasonsContingent = _logic.DbMethods.getReasonsContingentByContigent(contingent["idContingent"].ToString());
                            if (dtReasonsContingent == null || dtReasonsContingent.Rows.Count <= 0) continue;
                            foreach (DataRow reason in dtReasonsContingent.Rows) {
                                RecalcEmployeeContingentValues(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), startDate, reason["idReasons"].ToString());
                            }
                        }
                    }
                    catch (Exception ex) {
                        // Logs and moves on to the next day.
                        Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
                    }

                }
            }
            catch (Exception ex) {
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Runs only on the first day of a month with AddMonthlyAbsence set. Work resume values are
        /// summed in minutes for the previous month; with 9600 expected and 9000 worked the
        /// difference is -600, so a 10-hour absence is added from 13:59:59 to 23:59:59 on that
        /// month's last day.
        /// </summary>
        private void AddMonthAbsence(string idEmployees, DateTime date) {
            try {
                if (_logic.Parameters.ParametersDto.AddMonthlyAbsence && date.Day == 1) //Se a empresa usar essa opção, então na 1 dia a seguir ao mês a seguir é criada a falta automática de horas não completas, independentemente do erro à 24 horas
                {
                    // Takes the first day of the previous month, so a date on the first of a
                    // January yields the first of the previous December.
                    DateTime dateMonthBefore = new DateTime(date.AddMonths(-1).Year, date.AddMonths(-1).Month, 1);
                    // The last second of the previous month.
                    DateTime dateEndMonth = dateMonthBefore.AddMonths(1).AddSeconds(-1);
                    DataTable dtWorkResume = _logic.DbMethods.GetWorkResume(dateMonthBefore, dateEndMonth, idEmployees, "", false, false, false, false, false, false);
                    int vExpectedHours = 0;
                    int vWorkHours = 0;
                    int diference;
                    // Runs before the sums, so an absence this method created earlier is removed
                    // before AdjustWorkHoursForAbsences reads absences.
                    ProcessExistingAbsences(idEmployees, dateEndMonth, date);
                    CalculateWorkAndExpectedHours(dtWorkResume, ref vExpectedHours, ref vWorkHours);
                    AdjustWorkHoursForAbsences(idEmployees, dateMonthBefore, dateEndMonth, ref vWorkHours, date);
                    // A zero or positive difference adds nothing.
                    diference = vWorkHours - vExpectedHours;
                    if (diference < 0) {
                        if (TimeSpan.FromMinutes(-1 * diference).Days < 1) {
                            // Only shortfalls under one day (under 1440 minutes) are written; the
                            // hours and minutes are split from the same span.
                            _logic.DbMethods.addEmployeeAbsences(idEmployees, dateEndMonth.AddMinutes(diference), dateEndMonth, 1, "64696ecc-4ffd-4e76-b646-67b947444cbd", string.Empty, _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults, TimeSpan.FromMinutes(-1 * diference).Hours, TimeSpan.FromMinutes(-1 * diference).Minutes, string.Empty, out string result, _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults);
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        private void ProcessExistingAbsences(string idEmployees, DateTime dateEndMonth, DateTime date) {
            // Looks only at the last day of the month; absences with this reason are deleted only
            // when their comments are empty, so a commented one is kept.
            DataTable dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployees, dateEndMonth.AddDays(-1), dateEndMonth, date, false, true, false);
            if (dtAbsences?.Rows.Count > 0) {
                foreach (DataRow drAbsences in dtAbsences.Rows) {
                    if (drAbsences["idReason"].ToString() == "64696ecc-4ffd-4e76-b646-67b947444cbd" && string.IsNullOrEmpty(drAbsences["comments"].ToString())) {
                        _logic.DbMethods.delEmployeeAbsences(idEmployees, drAbsences["idAbsences"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Adds expected and effective minutes over all rows, and adds extra minutes to the work
        /// total when FullEffectiveHours is false. A null cell turns into an empty string that
        /// makes int.Parse throw, which the caller's catch logs, so no absence is added.
        /// </summary>
        private void CalculateWorkAndExpectedHours(DataTable dtWorkResume, ref int expectedHours, ref int workHours) {
            if (dtWorkResume != null) {
                foreach (DataRow dr in dtWorkResume.Rows) {
                    expectedHours += int.Parse(dr["HoursExpectedWork"].ToString());
                    workHours += int.Parse(dr["HoursEfectiveWork"].ToString());
                    if (_logic.Parameters.ParametersDto.FullEffectiveHours == false) {
                        workHours += int.Parse(dr["HoursExtra"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Adds each absence flagged countToEffectiveHours to the worked minutes, for example 2
        /// hours 30 minutes adds 150.
        /// </summary>
        private void AdjustWorkHoursForAbsences(string idEmployees, DateTime dateMonthBefore, DateTime dateEndMonth, ref int workHours, DateTime date) {
            DataTable dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployees, dateMonthBefore, dateEndMonth, date, false, true, false);
            if (dtAbsences?.Rows.Count > 0) {
                foreach (DataRow drAbsences in dtAbsences.Rows) {
                    if (SharedUtils.GetBool(drAbsences["countToEffectiveHours"], false)) {
                        workHours += Convert.ToInt32(drAbsences["hours"]) * 60 + Convert.ToInt32(drAbsences["minutes"]);
                    }
                }
            }
        }

        /// <summary>
        /// On a vacation day with movements and DiscountVacationsDayIfWork set, only the first
        /// vacation row is read, so drVacations must hold a row then. The vacation is removed only
        /// when it covers at least one day, and the year's used count drops by numberDays, so 12
        /// used and one day becomes 11; a half day changes nothing.
        /// </summary>
        private void DiscountVacationsDayIfWork(string idEmployees, ref bool onVacancies, bool haveMovs, DateTime date, DataRow[] drVacations) {
            if (onVacancies && _logic.Parameters.ParametersDto.DiscountVacationsIfWork) {
                if (haveMovs) {
                    string idVacation = drVacations[0]["idVacations"].ToString();
                    double numberDays = SharedUtils.GetDouble(drVacations[0]["numberDays"], 0);
                    if (numberDays >= 1) {
                        _logic.DbMethods.delEmployeeVacations(idEmployees, idVacation);
                        DataTable dtYear = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees, date.Year);
                        if (dtYear != null && dtYear.Rows.Count > 0) {
                            _logic.DbMethods.UpdateVacationsResume(dtYear.Rows[0]["idVacationsResume"].ToString(), idEmployees, date.Year, SharedUtils.GetDouble(dtYear.Rows[0]["total"], 0), SharedUtils.GetDouble(dtYear.Rows[0]["used"], 0) - numberDays, SharedUtils.GetDouble(dtYear.Rows[0]["older"], 0), dtYear.Rows[0]["code"].ToString(), dtYear.Rows[0]["notes"].ToString());
                        }
                        // Passed back through ref so the caller treats the day as worked rather
                        // than as vacation.
                        onVacancies = false;
                    }
                }
            }
        }
    }
}
