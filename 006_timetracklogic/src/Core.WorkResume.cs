/*
 * Turns an employee's recorded movements and schedule into a stored daily work resume, and closes
 * days left open without an exit. GetTotalAbsencesForDay and CalculateBreakHours total absence
 * time and the gaps between movements, and GetCorrectBreak picks the schedule break that belongs
 * to a given moment. AutomaticCloseDays writes a synthetic exit movement, and sometimes a
 * task-closing movement, when the last movement of the day is an entry. SaveWorkResume is the main
 * pipeline: it adjusts effective and extra hours by parameter rules, adds absences, derives times,
 * colours and texts, and then inserts, updates or deletes the work resume row. Every method reads
 * shared state from _logic, mainly its DbMethods, Parameters and EmployeeDetails.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Sums the duration of the day's absences, but only for those whose reason has
        /// DiscountFromExpectedHours equal to 0. For example, absences of 1h30 and 0h45 with such
        /// reasons, plus a third absence whose reason has a non-zero value, give 2h15. An empty
        /// list gives zero.
        /// </summary>
        public TimeSpan GetTotalAbsencesForDay(List<AbsenceWithReasonDto> listAbsencesOfDay)
        {
            var totalAbsencesDay = TimeSpan.Zero;
            if (listAbsencesOfDay.Count == 0)
            {
                return TimeSpan.Zero;
            }

            foreach (var absencesDay in listAbsencesOfDay)
            {
                // Absences whose reason has a non-zero DiscountFromExpectedHours are skipped. Each
                // absence counted adds its Hours and Minutes as a TimeSpan with zero seconds.
                if (absencesDay.Reason.DiscountFromExpectedHours == 0)
                {
                    totalAbsencesDay += new TimeSpan(absencesDay.Absence.Hours, absencesDay.Absence.Minutes, 0);
                }
            }

            return totalAbsencesDay;
        }

        /// <summary>
        /// Adds an automatic exit movement only when the last row of dtMoviments is an entry and
        /// the employee has a schedule. The method returns true on every path, whether or not a
        /// movement was written, so callers cannot use the result to tell whether anything was
        /// added.
        /// </summary>
        public bool AutomaticCloseDays(string idEmployee, DataTable dtMoviments, ScheduleDto schedule, bool driveHour)
        {
            // The last row of dtMoviments is taken as the employee's latest movement, so the rows
            // are expected to be in chronological order.
            if (SharedUtils.IsEntryMovement(dtMoviments.Rows[dtMoviments.Rows.Count - 1]["movimentType"].ToString(), false)
                && schedule.EmployeeHasSchedule)
            {
                // When schedule.Isento is set, there is no fixed exit time. Instead the exit is
                // placed just after the last entry, far enough ahead that the hours worked reach
                // the expected hours.
                if (schedule.Isento)
                {
                    var tsWorkHours = CalculateWorkHours(dtMoviments, schedule, driveHour);

                    // This branch only acts when worked time is short of expected. For example,
                    // with 8h expected and 6h30 worked, the shortfall is 1h30, so a last entry at
                    // 14:00 produces an exit at 15:30.
                    if (schedule.TsExpectedWorkHours > tsWorkHours)
                    {
                        var extraHours = schedule.TsExpectedWorkHours - tsWorkHours;

                        var newMoviment = Convert.ToDateTime(dtMoviments.Rows[dtMoviments.Rows.Count - 1]["date"]);
                        // Only the Hours, Minutes and Seconds components of the shortfall are
                        // added to the date of the last movement.
                        newMoviment = newMoviment.AddHours(extraHours.Hours).AddMinutes(extraHours.Minutes).AddSeconds(extraHours.Seconds);

                        // The duplicate check stops a second automatic exit from being written at
                        // the same moment when this runs more than once for the same day.
                        var isDuplicatedMoviment = IsDuplicatedMoviment(newMoviment, idEmployee, false);
                        if (!isDuplicatedMoviment)
                        {
                            _logic.DbMethods.addMoviment(newMoviment, idEmployee, "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                                         "1b427d1e-48e0-43b4-b960-30020af78eaa", "", _logic.EmployeeDetails.User.IdUsers.ToString(),
                                                         "Saída automática de horário", "0", "", "",
                                                         true, true, false, true, 0, true, "");
                            Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "ApplicationCore (automaticOutEmployee) - automatic schedule out moviment added for employee (" + idEmployee + ")!");
                        }
                    }
                }
                else if (Convert.ToDateTime(dtMoviments.Rows[dtMoviments.Rows.Count - 1]["date"]) < schedule.StartExitHourDate)
                {
                    // This branch runs only when the last entry is earlier than
                    // schedule.StartExitHourDate. It then places the automatic exit exactly at
                    // schedule.ExitHourDate, after checking that no movement already exists at
                    // that time.
                    var isDuplicatedMoviment = IsDuplicatedMoviment(schedule.ExitHourDate, idEmployee, false);
                    if (!isDuplicatedMoviment)
                    {
                        // When AutomaticCloseTask is on, an open task is closed before the
                        // attendance exit is written. The task-closing movement is dated one
                        // second before the scheduled exit, so it sorts ahead of the exit.
                        if (_logic.Parameters.ParametersDto.AutomaticCloseTask)
                        {
                            //Ir buscar o último movimento em tarefa anterior à saída do horário, para este funcionário
                            var m = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployee, schedule.ExitHourDate.AddSeconds(-1));
                            // This looks up the employee's latest movement strictly before the
                            // scheduled exit, which is why one second is subtracted from it.
                            if (m != null && m.Rows.Count > 0)
                            {
                                // A task is treated as still open only when that latest movement
                                // is of one of these two movement types.
                                if (m.Rows[0]["movimentType"].ToString() == "9143b070-d77b-4109-9998-0f3fa0d3e3f6" || 
                                    m.Rows[0]["movimentType"].ToString() == "84d060d0-e5a8-45f9-b867-5f3553d9418c")
                                {
                                    Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Last employee moviment is entry task, forgot to close task. Automatic close");

                                    // The workCode of the open task comes from this second lookup.
                                    // The closing movement reuses it so that it is linked to the
                                    // same work.
                                    var dt = _logic.DbMethods.GetLastMovimentFromDateTimeExteriorWork(1, idEmployee, schedule.ExitHourDate);
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        var workCode = dt.Rows[0]["workCode"].ToString();
                                        // The task-closing movement has its own duplicate check at
                                        // exitHour minus one second, separate from the check on
                                        // the exit itself.
                                        var newMovimentTask = schedule.ExitHourDate.AddSeconds(-1);
                                        var isDuplicatedTaskMoviment = IsDuplicatedMoviment(newMovimentTask, idEmployee, false);
                                        if (!isDuplicatedTaskMoviment)
                                        {
                                            _logic.DbMethods.addMoviment(newMovimentTask, idEmployee, "414bd01e-d4f4-4873-a2f2-30b748b36440",
                                                                        "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", 
                                                                    "Fecho de tarefa automático com movimento de assiduidade", 
                                                                        workCode, "", "",
                                                                        true, true, false, true, 0, true, "");
                                        }
                                    }
                                }
                            }
                        }
                        // The attendance exit is written whether or not a task was closed above.
                        // It uses the same movement type, text and flags as the Isento branch, but
                        // is dated at the scheduled exit.
                        _logic.DbMethods.addMoviment(schedule.ExitHourDate, idEmployee, "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                                    "1b427d1e-48e0-43b4-b960-30020af78eaa", "", _logic.EmployeeDetails.User.IdUsers.ToString(),
                                                    "Saída automática de horário", "0", "", "",
                                                    true, true, false, true, 0, true, "");
                        Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "ApplicationCore (automaticOutEmployee) - automatic schedule out moviment added for employee (" + idEmployee + ")!");
                    }
                }
            }
            // Control reaches here on every path, including when no movement was added.
            return true;
        }

        /// <summary>
        /// Adds up the gaps between each exit and the entry that follows it, from the first entry
        /// onward. For example, the sequence in 09:00, out 13:00, in 14:00, out 18:00 gives 1h.
        /// Times come from SharedUtils.GetDateTime, so whether seconds count depends on
        /// IgnoreSecondsOfMovements.
        /// </summary>
        public TimeSpan CalculateBreakHours(DataTable moviments, DateTime date, DateTime exitHourScheduleNextDay)
        {
            // The end of the day is 23:59:59 of date. Together with exitHourScheduleNextDay, it
            // decides when movements belong to the next working day and the scan must stop.
            var endOfDay = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
            var breakTime = TimeSpan.Zero;
            DateTime lastExitMovimentDate = default;
            var firstEntryFound = false;
            var lastMovTypeIsExit = true;

            for (var i = 0; i < moviments.Rows.Count; i++)
            {
                // Rows whose ignoreToBreakTime column is true are left out entirely. A missing
                // column, or an empty value, means the row is counted.
                if (moviments.Columns.Contains("ignoreToBreakTime") &&
                    (moviments.Rows[i]["ignoreToBreakTime"].ToString() != "" && Convert.ToBoolean(moviments.Rows[i]["ignoreToBreakTime"])))
                {
                    continue;
                }

                var movType = moviments.Rows[i]["movimentType"].ToString();
                var currentDateTime = SharedUtils.GetDateTime(moviments.Rows[i]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                var currentDate = Convert.ToDateTime(moviments.Rows[i]["date"]);

                // Exits that come before the first entry, such as the close of the previous
                // night's shift, are skipped. This stops them from opening a break.
                if (!firstEntryFound)
                {
                    if (!SharedUtils.IsEntryMovement(movType))
                    {
                        continue;
                    }

                    firstEntryFound = true;
                }

                // After an exit, any movement past both the end of the day and the next-day
                // schedule exit ends the scan.
                if (lastMovTypeIsExit)
                {
                    if (endOfDay < currentDateTime && exitHourScheduleNextDay < currentDateTime)
                    {
                        break;
                    }
                }
                else
                {
                    // After an entry, only a new entry past both limits ends the scan. An exit
                    // after midnight that closes an open shift is still processed.
                    if (endOfDay < currentDateTime && SharedUtils.IsEntryMovement(movType) && exitHourScheduleNextDay < currentDateTime)
                    {
                        break;
                    }
                }

                if (SharedUtils.IsEntryMovement(movType))
                {
                    lastMovTypeIsExit = false;
                    // An entry adds a break only if an exit was seen before it. The first entry
                    // therefore never counts as a break.
                    if (lastExitMovimentDate != default)
                    {
                        breakTime += (currentDateTime - lastExitMovimentDate);
                    }
                }
                else if (SharedUtils.IsExitMovement(movType))
                {
                    lastMovTypeIsExit = true;
                    // An exit only records its time. The break is measured when the next entry
                    // arrives, so a trailing exit with no entry after it adds nothing.
                    lastExitMovimentDate = currentDateTime;
                }
            }

            return breakTime;
        }

        /// <summary>
        /// Chooses the schedule break that applies to dateMoviment. If there is exactly one break,
        /// it is returned without checking the time. If there is no break at all, every step fails
        /// and the method returns null.
        /// </summary>
        public BreakDto GetCorrectBreak(ScheduleDto schedule, DateTime dateMoviment)
        {
            if (schedule.BreaksList.Count == 1)
            {
                return schedule.BreaksList[0];
            }

            // This first looks for a break whose allowed window, from StartEntryHour to
            // StopExitHour inclusive, contains the moment. When several windows overlap, the first
            // in list order wins.
            var breaks = schedule.BreaksList.Where(br => dateMoviment >= br.StartEntryHour && dateMoviment <= br.StopExitHour);
            if (breaks.Any())
            {
                return breaks.First();
            }

            // Outside all windows, the break chosen is the one whose entry or exit hour is nearest
            // the moment, with ties broken by exit distance. For example, at 14:00 with breaks
            // 12:00–13:00 and 16:00–16:15, the nearest points are 60 and 120 minutes away, so the
            // first break is chosen.
            return schedule.BreaksList.Select(br => new
            {
                Break = br,
                EntryDifference = Math.Abs((br.EntryHour - dateMoviment).TotalMinutes),
                ExitDifference = Math.Abs((br.ExitHour - dateMoviment).TotalMinutes)
            }).OrderBy(x => Math.Min(x.EntryDifference, x.ExitDifference)).ThenBy(x => x.ExitDifference).Select(x => x.Break).FirstOrDefault();
        }

        /// <summary>
        /// Builds and stores one work resume for the employee on date. It returns true only when
        /// the database call reports 0. The order of the steps matters: extra hours are filtered
        /// first, then absences are added, then the fault is decided, then extra hours are
        /// recorded, and finally the row is written. Several helpers take absences, extra hours and
        /// late values by ref, so each step sees what the earlier ones changed.
        /// </summary>
        public bool SaveWorkResume(EmployeesWorkResumeInformation employeesWorkResumeInformation, List<AbsenceWithReasonDto> listAbsencesOfDay, string idWorkResume,
                                    DataRow[] drWorkResumes, DateTime date, bool onAbsences, bool onVacancies, TimeSpan tsExpectedWorkHours,
                                    TimeSpan tsEffectiveWorkHours, TimeSpan tsExpectedBreakHours, TimeSpan tsBreakHours, TimeSpan tsExtraHours, string comments,
                                    string resumeInfo, bool late, bool fault, TimeSpan lateTime, bool existExceptions, DataTable todayMoviments, bool removeBreakHour,
                                    TimeSpan tsFullEffectiveWorkHours, TimeSpan discountFromCompensatoryBreakTime, bool extraHoursManual, DateTime extraHoursManualValue,
                                    bool isHoliday, bool halfHoliday, ScheduleDto schedule, TimeSpan tsTotalAbsences, bool hasSystemFault)
        {
            // Days later than the current time are not stored, and the method returns false
            // without touching the database.
            if (date > DateTime.Now)
            {
                Log.Info((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Save work resume skiped because date (" + date + ") > DateTime.Now (" + DateTime.Now + ")");
                return false;
            }

            // With AlwaysDiscountLateTime, late time is removed only when effective equals
            // expected, and the result never drops below zero. For example, 8h effective with 15
            // minutes late becomes 7h45, while 10 minutes effective with 15 minutes late becomes
            // zero.
            if (_logic.Parameters.ParametersDto.AlwaysDiscountLateTime)
            {
                if (tsExpectedWorkHours == tsEffectiveWorkHours)
                {
                    if (lateTime < tsEffectiveWorkHours)
                    {
                        tsEffectiveWorkHours -= lateTime;
                    }
                    else
                    {
                        tsEffectiveWorkHours = TimeSpan.Zero;
                    }
                }
            }

            var firstScheduleDay = schedule.StartOfDay;
            var lastScheduleDay = schedule.EndOfDay;

            // A resume row is needed if any of the hours are non-zero, or any day flag is set, or
            // DtMovements has a movement between the schedule's StartOfDay and EndOfDay. The
            // DataTable filter compares dates formatted as yyyy-MM-dd HH:mm:ss.
            var createWorkResume = (tsExpectedWorkHours.TotalMinutes != 0 || tsEffectiveWorkHours.TotalMinutes != 0 || tsExtraHours.TotalMinutes != 0 || onAbsences || onVacancies || schedule.Isento || late || fault)
                || employeesWorkResumeInformation.DtMovements.Select($"date >= '{SharedUtils.DateTimeToString(firstScheduleDay, "yyyy-MM-dd HH:mm:ss")}' AND date <= '{SharedUtils.DateTimeToString(lastScheduleDay, "yyyy-MM-dd HH:mm:ss")}'").Length > 0;

            var ignoreExtraHours = employeesWorkResumeInformation.Employee.IgnoreExtraHours;

            // Extra hours are cleared for employees flagged to ignore them. The later steps that
            // add extra hours can still change tsExtraHours again after this.
            if (ignoreExtraHours)
            {
                tsExtraHours = TimeSpan.Zero;
            }
            else
            {
                // With HiddeExtraHoursOnDayWithSchedule, days with a schedule have their extra
                // hours cleared before any tolerance or threshold is applied.
                if (_logic.Parameters.ParametersDto.HiddeExtraHoursOnDayWithSchedule && schedule.EmployeeHasSchedule)
                {
                    tsExtraHours = TimeSpan.Zero;
                }
                else if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
                {
                    // Tolerance discounts and the removal of tolerance time run only when the
                    // employee does not use OneMoveADay, since these rules depend on individual
                    // movements.
                    tsExtraHours = ApplyExtraHoursDiscountTolerance(tsExtraHours, isHoliday, halfHoliday, schedule, todayMoviments);
                    //remover tempo tolerância
                    tsExtraHours = RemoveToleranceTimeFromExtraHours(tsExtraHours, isHoliday, halfHoliday, schedule, todayMoviments);

                    // MinExtraHoursWorkDays, in minutes, is a floor: extra time below it is
                    // dropped completely. For example, with a floor of 30, 25 minutes becomes zero
                    // and 50 minutes is kept.
                    if (_logic.Parameters.ParametersDto.MinExtraHoursWorkDays > 0)
                    {
                        if (tsExtraHours.TotalMinutes < _logic.Parameters.ParametersDto.MinExtraHoursWorkDays)
                        {
                            tsExtraHours = TimeSpan.Zero;
                        }
                    }

                    // ValueToDiscountFromExtraHours, in minutes, is subtracted from extra time,
                    // and anything smaller than it becomes zero. For example, with 15, 50 minutes
                    // becomes 35 and 10 minutes becomes zero.
                    if (_logic.Parameters.ParametersDto.ValueToDiscountFromExtraHours > 0)
                    {
                        if (tsExtraHours.TotalMinutes < _logic.Parameters.ParametersDto.ValueToDiscountFromExtraHours)
                        {
                            tsExtraHours = TimeSpan.Zero;
                        }
                        else
                        {
                            tsExtraHours = tsExtraHours.Subtract(TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.ValueToDiscountFromExtraHours));
                        }
                    }
                }
            }

            // These movement-based absence rules run in a fixed order. Each can add entries to
            // listAbsencesOfDay and tsTotalAbsences, which the fault calculation below then
            // subtracts.
            if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
            {
                HandleMandatoryMovements(employeesWorkResumeInformation.Employee.IdEmployees, employeesWorkResumeInformation.EmployeeParameters, todayMoviments,
                                         schedule, ref listAbsencesOfDay, ref tsTotalAbsences);

                HandleMaxLateMonth(employeesWorkResumeInformation.Employee.IdEmployees, date, late, lateTime, schedule, todayMoviments, ref listAbsencesOfDay, ref tsTotalAbsences);

                HandleLateEntryOrEarlyExit(employeesWorkResumeInformation.Employee.IdEmployees, date, isHoliday, halfHoliday, onVacancies, ref late, ref lateTime, schedule, todayMoviments, ref listAbsencesOfDay, ref tsTotalAbsences);

                HandleFixedSchedules(todayMoviments, date, isHoliday, onVacancies, schedule, employeesWorkResumeInformation.Employee.IdEmployees, ref listAbsencesOfDay, ref tsTotalAbsences);

                //Adicionar falta se não existirem movimentos de intervalo e na tabela de horário vê-se que este dia tem intervalos
                HandleAddAbsenceIfNoBreakMovements(employeesWorkResumeInformation.Employee.IdEmployees, todayMoviments, isHoliday, onVacancies,
                                                    schedule, date, ref listAbsencesOfDay, ref tsTotalAbsences);

                //Adicionar falta se a duração do intervalo for maior que a duração configurada na tabela de horário
                HandleAddAbsenceIfBreakLongerThanDuration(todayMoviments, isHoliday, onVacancies, schedule,
                                                    ref tsExtraHours, ref tsFullEffectiveWorkHours, ref tsEffectiveWorkHours, tsExpectedWorkHours,
                                                    ref listAbsencesOfDay, ref tsTotalAbsences);
            }

            // When the day is already marked as a fault, it is added as an absence. On a half
            // holiday the absence covers the expected hours, and on other days it is flagged as a
            // full-day absence with zero time.
            if (fault)
            {
                addFaultToAbsences(employeesWorkResumeInformation.Employee.IdEmployees, date, !halfHoliday, halfHoliday ? tsExpectedWorkHours : TimeSpan.Zero, todayMoviments, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
            }
            else if (tsEffectiveWorkHours < tsExpectedWorkHours && _logic.Parameters.ParametersDto.AbsenceInNotFullWork)
            {
                // Short days become absences when AbsenceInNotFullWork is on and the day is either
                // not a holiday, a holiday treated as a normal day because the employee has a
                // schedule, or a half holiday.
                if (!isHoliday ||
                        (isHoliday &&
                            (_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule ||
                            (isHoliday & halfHoliday)
                            )
                        ))
                {
                    var addFault = true;
                    // The missing time is what remains after the absences already recorded. For
                    // example, with 8h expected, 6h effective, 1h of counted absences and nothing
                    // in tsTotalAbsences, the fault is 1h.
                    var timeFaults = tsExpectedWorkHours - tsEffectiveWorkHours - GetTotalAbsencesForDay(listAbsencesOfDay) - tsTotalAbsences;
                    if (timeFaults.TotalMinutes > 0)
                    {
                        // MaxAbsencesWorkDays, in minutes, is a tolerance: shortfalls below it do
                        // not create an absence. For example, with 15, a 10-minute shortfall is
                        // ignored.
                        if (_logic.Parameters.ParametersDto.MaxAbsencesWorkDays > 0)
                        {
                            var tsMaxAbsencesWorkDays = TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.MaxAbsencesWorkDays);
                            if (timeFaults < tsMaxAbsencesWorkDays)
                            {
                                addFault = false;
                            }
                        }

                        if (addFault)
                        {
                            // Setting fault here also marks the resume as a fault and, further
                            // down, makes onAbsences true.
                            fault = true;
                            addFaultToAbsences(employeesWorkResumeInformation.Employee.IdEmployees, date, false, timeFaults, todayMoviments, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                }
            }

            // These extra-hour rules run after absences have been decided, so tsExtraHours already
            // includes the break adjustments made above.
            if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
            {
                HandleAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours(todayMoviments, isHoliday, schedule, ref tsExtraHours);
                HandleDiscountOneHourDinnerAfter20h(todayMoviments, ref tsExtraHours);
                HandleExtraHoursLimits(date, ref tsExtraHours, isHoliday, schedule, employeesWorkResumeInformation.Employee.IdEmployees);
            }

            var (allowCountHourExtra50, extraHoursTypes) =
                GetExtraHoursType(employeesWorkResumeInformation.Employee.IdEmployees, employeesWorkResumeInformation.EmployeeParameters, employeesWorkResumeInformation.Employee.Country.ToString());

            // Extra hours are recorded unless they are hidden on days with a schedule. Absence
            // days, vacation days, and full holidays not treated as normal days are recorded even
            // when hiding is on.
            if ((!_logic.Parameters.ParametersDto.HiddeExtraHoursOnDayWithSchedule || !schedule.EmployeeHasSchedule) || onAbsences || onVacancies ||
                (isHoliday &&
                                (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule)
                                && !halfHoliday))
            {
                var tsExtraHoursAdd = tsExtraHours;
                if (extraHoursManual)
                {
                    // A manual value overrides the calculated extra hours, and only its time of
                    // day is used. Nothing is recorded unless the resulting time is positive.
                    tsExtraHoursAdd = extraHoursManualValue.TimeOfDay;
                }

                if (tsExtraHoursAdd > TimeSpan.Zero)
                {
                    AddExtraHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, tsExtraHoursAdd, todayMoviments, employeesWorkResumeInformation.EmployeeParameters,
                                            schedule, removeBreakHour, allowCountHourExtra50, extraHoursTypes, isHoliday);
                }
            }

            CheckAbsencesAndExtraHoursOnWeekSchedule(employeesWorkResumeInformation, date, schedule);

            var timeLastMoveType = HandleNightWork(date, employeesWorkResumeInformation.EmployeeParameters, schedule,
                                                    employeesWorkResumeInformation.Employee.IdEmployees.ToString(), allowCountHourExtra50,
                                                    extraHoursTypes, todayMoviments, tsFullEffectiveWorkHours, isHoliday);

            // The presence types of the day are returned as a list that is later read at indexes 0
            // to 9. It must therefore hold at least ten entries.
            var (listPresenceTypesUsed, lastPresenceType) = GetListMovements(todayMoviments);

            // These derived entry, exit, break and compensatory times feed both the compensatory
            // break calculation and the columns of the stored row.
            var (entryHour, entryHourToCountHours, exitHour, exitHourToCountHours, entryHourOptional,
                exitHourOptional, exitHourPlusCompensatoryTime, breakHoursIntervalStart, breakHoursIntervalFinish, entryHourCompensatory,
                exitHourCompensatory, exitHourPlusCompensatoryTimeToCountBreak) = CalculateDateTimes(tsFullEffectiveWorkHours, tsExpectedWorkHours, isHoliday, schedule,
                date, employeesWorkResumeInformation.EmployeeParameters, lastPresenceType);

            var cbMinutes = CalculateCompensatoryBreakMinutes(entryHour, exitHourToCountHours, exitHourPlusCompensatoryTime, breakHoursIntervalStart, breakHoursIntervalFinish,
                                                              entryHourCompensatory, schedule, date, employeesWorkResumeInformation.Employee.IdEmployees.ToString(),
                                                              employeesWorkResumeInformation);

            var (cbTime, cbHour) = CalculateCompensatoryBreak(employeesWorkResumeInformation.EmployeeParameters, schedule, cbMinutes, exitHourToCountHours, discountFromCompensatoryBreakTime);

            var meal = CalculateMeal(tsFullEffectiveWorkHours, tsExpectedWorkHours, schedule);

            // Absences whose reason adds their time to the effective hours column are added to
            // both effective totals. For example, 6h worked plus a 2h absence of such a reason
            // stores 8h. Because this runs after the fault check, the added time does not reduce a
            // shortfall that was already recorded.
            if (listAbsencesOfDay.Count > 0)
            {
                foreach (var absencesDay in listAbsencesOfDay)
                {
                    if (absencesDay.Reason.AbsenceTimeIsAddedToTheEffectiveHoursColumn)
                    {
                        var tsAbsence = TimeSpan.FromMinutes(absencesDay.Absence.Hours * 60 + absencesDay.Absence.Minutes);
                        tsEffectiveWorkHours = tsEffectiveWorkHours.Add(tsAbsence);
                        tsFullEffectiveWorkHours = tsFullEffectiveWorkHours.Add(tsAbsence);
                    }
                }
            }

            // A system fault, or any absence time collected above, turns the day into a fault even
            // when none was found earlier.
            if (!fault)
            {
                if (hasSystemFault || tsTotalAbsences.TotalMinutes > 0)
                {
                    fault = true;
                }
            }

            // A fault day is always stored with onAbsences set.
            if (!onAbsences & fault)
            {
                onAbsences = true;
            }

            var (approvalLogic, statusApproved, statusPending, statusDenied) = GetApprovalStatus(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), schedule.StartOfDay,
                                                                                                 schedule.EndOfDay, date);

            var employeeDayAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(employeesWorkResumeInformation.Employee.IdEmployees.ToString(),
                                                                                   schedule.StartOfDay, schedule.EndOfDay, date, schedule.Isento, false, true);

            // Four absence texts are built from the same list: all absences, approved only,
            // pending only and denied only, chosen by the position of the true flag.
            var absencesString = Utils.BuildAbsenceInfo(employeeDayAbsences);
            var absencesStringApproved = Utils.BuildAbsenceInfo(employeeDayAbsences, true);
            var absencesStringPending = Utils.BuildAbsenceInfo(employeeDayAbsences, false, true);
            var absencesStringDenied = Utils.BuildAbsenceInfo(employeeDayAbsences, false, false, true);

            // DetermineColors receives absencesString by ref, so the text stored in the row is
            // whatever it leaves there.
            var (absencesColor, exceptionsColor) = DetermineColors(employeeDayAbsences, onVacancies, existExceptions, approvalLogic, statusApproved, statusPending, statusDenied,
                                                isHoliday, date, todayMoviments, ref absencesString);

            var extraHoursToDisplay = DetermineExtraHoursToDisplay(extraHoursManual, extraHoursManualValue, ignoreExtraHours, employeesWorkResumeInformation.EmployeeParameters,
                                                                   tsExtraHours, ref resumeInfo);

            // This runs after the absence-time addition, so it works on the effective hours that
            // already include those absences.
            HandleToleranceTimeDoesNotCountToEffectiveHours(ref tsEffectiveWorkHours, schedule, isHoliday, halfHoliday, tsFullEffectiveWorkHours, todayMoviments, tsExpectedWorkHours);

            HandleEmployeesCostCenterAllocation(employeesWorkResumeInformation, date, todayMoviments, schedule, employeesWorkResumeInformation.Employee.IdEmployees.ToString());

            // int.MinValue stands for "nothing succeeded". It stays that way when no row was
            // written, so the method then returns false.
            var resultWorkResumes = int.MinValue;
            // An idWorkResume of "0" means no row exists yet. Otherwise it is the id of the row to
            // update or delete.
            if (idWorkResume == "0")
            {
                if (createWorkResume)
                {
                    // Durations are stored as the minimum date plus the TimeSpan.
                    // FullEffectiveHours selects which effective total goes into the effective
                    // column. Only on insert, extra hours are marked approved when
                    // ApprovalExtraHoursRequired is off.
                    idWorkResume = _logic.DbMethods.addWorkResume(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, schedule.IdSchedules.ToString(), onAbsences, onVacancies,
                                                schedule.ChangedSchedule, schedule.Isento, SharedUtils.GetMinimunDate().Add(tsExpectedWorkHours),
                                                _logic.Parameters.ParametersDto.FullEffectiveHours
                                                    ? SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours)
                                                    : SharedUtils.GetMinimunDate().Add(tsEffectiveWorkHours), SharedUtils.GetMinimunDate().Add(tsExtraHours),
                                                comments, resumeInfo, late, fault, SharedUtils.GetMinimunDate().Add(lateTime),
                                                existExceptions, SharedUtils.GetMinimunDate().Add(tsExpectedBreakHours), SharedUtils.GetMinimunDate().Add(tsBreakHours),
                                                0, 0, removeBreakHour, !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired, "", "",
                                                SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours),
                                                SharedUtils.GetMinimunDate(),
                                                listPresenceTypesUsed[0], listPresenceTypesUsed[1], listPresenceTypesUsed[2], listPresenceTypesUsed[3], listPresenceTypesUsed[4],
                                                listPresenceTypesUsed[5], listPresenceTypesUsed[6], listPresenceTypesUsed[7], listPresenceTypesUsed[8], listPresenceTypesUsed[9],
                                                entryHour, entryHourToCountHours, exitHour, exitHourToCountHours, entryHourOptional, exitHourOptional, exitHourPlusCompensatoryTime,
                                                breakHoursIntervalStart, breakHoursIntervalFinish, entryHourCompensatory, cbHour, exitHourCompensatory, exitHourPlusCompensatoryTimeToCountBreak,
                                                meal, cbTime, employeesWorkResumeInformation.EmployeeParameters.PackageHourDay, existExceptions, extraHoursToDisplay,
                                                absencesColor, exceptionsColor, absencesString, absencesStringApproved, absencesStringPending, absencesStringDenied,
                                                schedule.StartOfDay, schedule.EndOfDay, timeLastMoveType, extraHoursManual, extraHoursManualValue, approvalLogic, statusApproved,
                                                statusPending, statusDenied, isHoliday);

                    // addWorkResume reports failure as "-1". Any other id counts as success.
                    if (idWorkResume != "-1")
                    {
                        resultWorkResumes = 0;
                    }
                }
            }
            else
            {
                // An existing row is updated when there is something to record. Otherwise it is
                // deleted, so days that lose all their data stop showing a resume.
                if (createWorkResume)
                {
                    resultWorkResumes = _logic.DbMethods.changeWorkResume(idWorkResume, employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, schedule.IdSchedules.ToString(), onAbsences, onVacancies,
                                                schedule.ChangedSchedule, schedule.Isento, SharedUtils.GetMinimunDate().Add(tsExpectedWorkHours),
                                                _logic.Parameters.ParametersDto.FullEffectiveHours
                                                    ? SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours)
                                                    : SharedUtils.GetMinimunDate().Add(tsEffectiveWorkHours), SharedUtils.GetMinimunDate().Add(tsExtraHours),
                                                comments, resumeInfo, late, fault, SharedUtils.GetMinimunDate().Add(lateTime),
                                                existExceptions, SharedUtils.GetMinimunDate().Add(tsExpectedBreakHours), SharedUtils.GetMinimunDate().Add(tsBreakHours),
                                                0, 0, removeBreakHour, SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours),
                                                SharedUtils.GetMinimunDate(),
                                                listPresenceTypesUsed[0], listPresenceTypesUsed[1], listPresenceTypesUsed[2], listPresenceTypesUsed[3], listPresenceTypesUsed[4],
                                                listPresenceTypesUsed[5], listPresenceTypesUsed[6], listPresenceTypesUsed[7], listPresenceTypesUsed[8], listPresenceTypesUsed[9],
                                                entryHour, entryHourToCountHours, exitHour, exitHourToCountHours, entryHourOptional, exitHourOptional, exitHourPlusCompensatoryTime,
                                                breakHoursIntervalStart, breakHoursIntervalFinish, entryHourCompensatory, cbHour, exitHourCompensatory, exitHourPlusCompensatoryTimeToCountBreak,
                                                meal, cbTime, employeesWorkResumeInformation.EmployeeParameters.PackageHourDay, existExceptions, extraHoursToDisplay,
                                                absencesColor, exceptionsColor, absencesString, absencesStringApproved, absencesStringPending, absencesStringDenied,
                                                schedule.StartOfDay, schedule.EndOfDay, timeLastMoveType, extraHoursManual, extraHoursManualValue, approvalLogic, statusApproved,
                                                statusPending, statusDenied, isHoliday);
                }
                else
                {
                    // The delete result follows the same rule as the update: 0 means success.
                    resultWorkResumes = _logic.DbMethods.delWorkResume(idWorkResume);
                }
            }

            // The extra-hour details and package hours are saved whatever the database result was,
            // using the current idWorkResume. That id can still be "0" or "-1" when no row was
            // inserted.
            SaveWorkResumeExtraHoursDetails(createWorkResume, idWorkResume, tsExtraHours, drWorkResumes, schedule, isHoliday, todayMoviments, removeBreakHour);

            ResumePackageHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, null, schedule, isHoliday, idWorkResume,
                                SharedUtils.GetMinimunDate().Add(tsExtraHours), exitHourToCountHours,
                                SharedUtils.GetMinimunDate().Add(tsExpectedWorkHours),
                                SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours),
                                employeesWorkResumeInformation.EmployeeParameters);

            // Only a result of exactly 0 from the insert path, the update or the delete counts as
            // success.
            if (resultWorkResumes == 0)
            {
                return true;
            }

            return false;
        }
    }
}
