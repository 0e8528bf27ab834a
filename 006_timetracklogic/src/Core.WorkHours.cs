/*
 * Builds one employee's daily work resume. For a date, it takes the schedule, clock movements,
 * absences, vacations and holidays from an EmployeesWorkResumeInformation and works out worked,
 * break, extra and expected hours, then hands all of them to SaveWorkResume. ResumeWorkHours
 * drives the flow. It calls CalculateWorkHours, which adjusts each punch through
 * CheckMovementParameters and pairs entries with exits, and GetAbsencesTotalTimeForDay, which lets
 * absence time offset a shortfall. Duplicate resumes for the day are deleted first, and an already
 * closed resume stops the run and sets IgnoredRecalc. The other public helpers ask the database
 * layer about absences, vacations and schedules of neighbouring days that cross into the selected
 * date.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using log4net;
using time.track.utils;
using System.Linq;
using System.Data;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Returns true when the day is skipped because its resume is closed, otherwise whatever
        /// SaveWorkResume returns. Any exception is logged and the method returns false. After the
        /// shared setup there are two main paths. The first is a working day: no vacation, and
        /// either no holiday or a holiday treated as normal because of the parameter and an
        /// existing schedule. The second covers vacation and holiday days. The first path splits
        /// again on whether the employee has a schedule.
        /// </summary>
        public bool ResumeWorkHours(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, bool closeDays, bool recalcMovements)
        {
            try
            {
                // Selects stored resumes for this employee whose date lies between the given date,
                // as passed, and its end of day. Dates are written as "yyyy-MM-dd HH:mm:ss" so the
                // DataTable filter compares them as text in the same layout.
                DataRow[] existWorkResume = employeesWorkResumeInformation.DtWorkResumes.Select(string.Format("idEmployee = '{0}' AND date >= '{1}' AND date <= '{2}' ",
                                                                                                               employeesWorkResumeInformation.Employee.IdEmployees,
                                                                                                               SharedUtils.DateTimeToString(date, "yyyy-MM-dd HH:mm:ss"),
                                                                                                               SharedUtils.DateTimeToString(date.GetEndDay(), "yyyy-MM-dd HH:mm:ss")));

                // Keeps the first matching row and deletes every later one from the database, so
                // one resume per day remains. The deleted rows still sit in existWorkResume, which
                // is passed on to SaveWorkResume.
                if (existWorkResume.Length > 1)
                {
                    for (int i = 1; i < existWorkResume.Length; i++)
                    {
                        _logic.DbMethods.delWorkResume(existWorkResume[i]["idWorkResume"].ToString());
                    }
                }

                // These defaults apply when no resume exists yet. An id of "0" and the 2000-01-01
                // placeholder for the manual extra-hours value mark that nothing is stored.
                string idWorkResume = "0";
                string logErrorResume = String.Empty;
                bool workResumeClosed = false;
                bool extraHoursManual = false;
                DateTime extraHoursManualValue = new DateTime(2000, 1, 1, 0, 0, 0);
                bool driveHour = false;
                bool unregisteredBreakDiscounted = false;

                if (existWorkResume != null && existWorkResume.Length > 0)
                {
                    // Copies flags from the surviving row so that a recalculation keeps the closed
                    // state, the drive-hour bonus and any manually entered extra hours. The log
                    // text starts with a marker that this is a recalculation.
                    idWorkResume = existWorkResume[0]["idWorkResume"].ToString();
                    logErrorResume = "RECALCULATED ||";
                    workResumeClosed = existWorkResume[0]["closed"].ToString().GetBoolFromString(false);
                    driveHour = existWorkResume[0]["driveHour"].ToString().GetBoolFromString(false);
                    extraHoursManual = existWorkResume[0]["extraHoursManual"].ToString().GetBoolFromString(false);
                    extraHoursManualValue = existWorkResume[0]["extraHoursManualValue"].ToString().GetDateTimeFromString(false);
                }

                // A closed day is never recalculated or saved again. IgnoredRecalc is a member
                // outside this method, so the caller can tell this skip apart from a normal save.
                if (workResumeClosed)
                {
                    IgnoredRecalc = true;
                    return true;
                }

                Log.Info((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + string.Format("CALCULATE WORK HOURS - employee ({0}, {1}, {2}) on date {3}", employeesWorkResumeInformation.Employee.IdEmployees, employeesWorkResumeInformation.Employee.Number, employeesWorkResumeInformation.Employee.Name, Utils.DateTimeToStringOnlyDate(date)));

                // The schedule is looked up by the date part only. When the stored entry is null,
                // it is rebuilt from the database through Schedules with dates and hours filled
                // in.
                ScheduleDto schedule = employeesWorkResumeInformation.Schedules[date.Date];

                if (schedule == null)
                {
                    schedule = new Schedules(_logic, employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, encontrarDatas: true, addHours: true, isento: false).SchedulesDto;
                }

                // Both calls run before listAbsences is filtered from
                // employeesWorkResumeInformation.ListAbsences below, using the schedule's day
                // window and exempt flag.
                RemoveFaultToAbsences(employeesWorkResumeInformation, schedule.StartOfDay, schedule.EndOfDay, date, schedule.Isento);

                AddMonthAbsence(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date);

                TimeSpan expectedWorkHours = schedule.TsExpectedWorkHours;
                // Besides the expected break, this also yields workHoursCompensated. That is the
                // break time subtracted later when the employee worked through without punching a
                // break.
                TimeSpan expectedBreakHours = GetExpectedBreakTimeFromSchedule(schedule, out TimeSpan workHoursCompensated);
                bool haveAbsences = false;
                bool haveVacation = false;

                bool closeDayOnAbsence = false;
                bool closeDayOnVacation = false;
                TimeSpan lateHours = new TimeSpan();

                // Starting reason-status id. Every branch below that classifies the day overwrites
                // it, and the final value goes to SaveWorkResume.
                string reasonStatus = "787b6557-0ebc-4309-9545-93c15d26323a";

                TimeSpan totalWork = new TimeSpan(0, 0, 0);
                TimeSpan totalWorkExtra = new TimeSpan(0, 0, 0);
                TimeSpan totalBreak = new TimeSpan(0, 0, 0);
                TimeSpan totalBreakUnsupported = new TimeSpan(0, 0, 0);
                TimeSpan totalWorkOutDayOff = new TimeSpan(0, 0, 0);

                // halfDay and removeLunch are both true exactly when RemoveLunchHour is 1. They
                // feed different parts of the unregistered-break test.
                bool halfDay = employeesWorkResumeInformation.Employee.RemoveLunchHour == 1;
                bool removeLunch = employeesWorkResumeInformation.Employee.RemoveLunchHour == 1;
                TimeSpan removedCompensatoryBreak = TimeSpan.Zero;

                // Limits movements to the schedule's StartOfDay..EndOfDay window. It keeps rows
                // whose workcode is 0 to 10 or whose idTaskManagement is the empty GUID. Later
                // code treats the first and last rows as the first entry and last exit, so the
                // rows are expected in date order.
                DataTable movements = employeesWorkResumeInformation.DtMovements.FilterTable($"date >= '{schedule.StartOfDay.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND date <= '{schedule.EndOfDay.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND (workcode = '0' OR workcode = '1' OR workcode = '2' OR workcode = '3' OR workcode = '4' OR workcode = '5' OR workcode = '6' OR workcode = '7' OR workcode = '8' OR workcode = '9' OR workcode = '10' OR idTaskManagement = '00000000-0000-0000-0000-000000000000') ");
                bool haveMovements = movements.Rows.Count > 0;

                // The exceptions flag is only passed through to SaveWorkResume.
                bool haveExceptions = CheckExceptions(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, movements);

                (bool holiday, bool holidayHalfDay) = VerifyHolidaysWithHalfDay(date, employeesWorkResumeInformation.Employee.IdEmployees.ToString());

                // Writes PackageHourDay on the shared EmployeeParameters object. It is true when
                // the day key from GetDayOhWeek, which also gets the holiday flag, is in
                // HourPackageDayToUse.
                employeesWorkResumeInformation.EmployeeParameters.PackageHourDay = employeesWorkResumeInformation.EmployeeParameters.HourPackageDayToUse.Contains(holiday.GetDayOhWeek(date));

                // Only absences that both start and end inside the schedule window count. An
                // absence that crosses either edge of the window is left out of every later step.
                List<AbsenceWithReasonDto> listAbsences = employeesWorkResumeInformation.ListAbsences.Where(x => x.Absence.StartDate >= schedule.StartOfDay && x.Absence.StartDate <= schedule.EndOfDay && x.Absence.EndDate >= schedule.StartOfDay && x.Absence.EndDate <= schedule.EndOfDay).ToList();

                haveAbsences = listAbsences.Count > 0;

                TimeSpan absenceCompensatedHours = new TimeSpan();
                bool systemError = false;

                if (haveAbsences)
                {
                    Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " is on absences on date:" + Utils.DateTimeToString(date));

                    foreach (AbsenceWithReasonDto item in listAbsences)
                    {
                        // Absence length comes only from its Hours and Minutes fields. Seconds are
                        // always zero.
                        TimeSpan absenceHours = new TimeSpan(item.Absence.Hours, item.Absence.Minutes, 0);

                        // For reasons that are not system faults, the hours go into
                        // totalBreakUnsupported, and they come off the expected hours only when
                        // DiscountFromExpectedHours is 1. Example: 8h expected with a discounted
                        // 3h absence leaves 5h. A system-fault absence only raises systemError.
                        if (!item.Absence.Reason.IsSystemFault(true))
                        {
                            if (item.Reason.DiscountFromExpectedHours == 1)
                            {
                                expectedWorkHours = expectedWorkHours.Subtract(absenceHours);
                            }
                            totalBreakUnsupported = totalBreakUnsupported.Add(absenceHours);
                        }
                        else
                        {
                            systemError = true;
                        }
                    }

                    // Discounts can push expected hours below zero, so they are floored. Example:
                    // 8h expected with two discounted 5h absences gives -2h, which becomes 0.
                    if (expectedWorkHours.TotalMinutes < 0)
                    {
                        expectedWorkHours = TimeSpan.Zero;
                    }
                }
                else
                {
                    Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " isnt on absences on date:" + Utils.DateTimeToString(date));
                }

                // Vacations count for this day when their startDate falls on it.
                // DiscountVacationsDayIfWork gets haveVacation by ref and may change it, based on
                // whether movements exist.
                DataRow[] vacations = employeesWorkResumeInformation.DtVacations.Select("startDate >= '" + SharedUtils.DateTimeToString(date, "yyyy-MM-dd HH:mm:ss") + "' AND startDate <= '" + SharedUtils.DateTimeToString(date.Date.GetEndDay(), "yyyy-MM-dd HH:mm:ss") + "'");
                haveVacation = vacations.Length > 0;

                if (haveVacation)
                {
                    Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " is on vacations on date:" + Utils.DateTimeToString(date));

                    DiscountVacationsDayIfWork(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), ref haveVacation, haveMovements, date, vacations);
                }
                else
                {
                    Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " isnt on vacations on date:" + Utils.DateTimeToString(date));
                }

                // Working-day path. A holiday only enters it when
                // HolidayAsNormalDayIfEmployeeHasSchedule is set and the employee really has a
                // schedule. Every other holiday and every vacation day goes to the final else
                // branch.
                if (!haveVacation && ((!holiday || (holiday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && (schedule != null && schedule.EmployeeHasSchedule)))))
                {
                    if (schedule != null && schedule.EmployeeHasSchedule)
                    {
                        // ProccessTimeAndMovsFromBreaks may replace movements,
                        // absenceCompensatedHours and listAbsences by ref. Everything below reads
                        // the results.
                        if(!haveVacation)
                            ProccessTimeAndMovsFromBreaks(employeesWorkResumeInformation.Employee.IdEmployees, schedule, ref movements, ref absenceCompensatedHours, ref listAbsences);

                        // Counts the punches that take part in break time, meaning rows whose
                        // ignoreToBreakTime is 'False'. The count is 0 when movements is null. The
                        // unregistered-break rules below look for exactly two such punches, a
                        // single entry and exit.
                        var countEntryStampsPerDay = movements?.Select("ignoreToBreakTime = 'False'").Length ?? 0;

                        Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " success selecting schedule details from scheduleID:" + schedule.IdSchedules);

                        if (haveMovements)
                        {
                            // With OneMoveADay, any punch at all credits the full expected hours,
                            // whatever the actual times.
                            if (employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
                            {
                                totalWork = totalWorkExtra = expectedWorkHours;
                            }
                            else
                            {
                                totalWork = totalWorkExtra = CalculateWorkHours(movements, schedule, driveHour);
                            }

                            //TOTAL DE PAUSAS A REGISTAR
                            if (schedule.IgnoreBreakHours || employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
                            {
                                totalBreak = TimeSpan.Zero;
                            }
                            else
                            {
                                // The break total is only measured when the schedule does not
                                // ignore breaks and the employee is not on OneMoveADay.
                                totalBreak = CalculateBreakHours(movements, date, schedule.EndOfDay);
                            }
                            //TOTAL DE PAUSAS A REGISTAR

                            bool checkEntryChecks = false;
                            bool checkExitLunch = false;


                            // First and last rows stand for the day's first entry and last exit.
                            // This relies on the row order of the filtered table.
                            DateTime firstEntryHour = Convert.ToDateTime(movements.Rows[0]["date"]);
                            DateTime lastExitHour = Convert.ToDateTime(movements.Rows[movements.Rows.Count - 1]["date"]);

                            // For non-exempt schedules, this checks whether the punches reach over
                            // any break. checkEntryChecks is set when the first entry is before a
                            // break's EntryHour, and checkExitLunch when the last exit is after
                            // its ExitHour. Both flags are needed for the non-exempt case of the
                            // test below.
                            if (!schedule.Isento && schedule.BreaksList.Count > 0)
                            {
                                foreach (BreakDto brk in schedule.BreaksList)
                                {
                                    if (firstEntryHour < brk.EntryHour)
                                    {
                                        checkEntryChecks = true;
                                    }

                                    if (lastExitHour > brk.ExitHour)
                                    {
                                        checkExitLunch = true;
                                    }
                                }
                            }

                            // An unregistered break is considered when the employee is not on
                            // OneMoveADay and either halfDay holds, or removeLunch holds with no
                            // punched break, exactly two countable punches, and the schedule is
                            // exempt or the punches reach over a break.
                            if (employeesWorkResumeInformation.EmployeeParameters.OneMoveADay == false && ((halfDay || (removeLunch && totalBreak.TotalMinutes == 0 && countEntryStampsPerDay == 2 && (schedule.Isento || (checkExitLunch && checkEntryChecks))))))
                            {
                                bool accountForUnregisteredBreak = true;

                                // Short days keep their break. Example: with a 300-minute
                                // threshold and two punches, 240 worked minutes means nothing is
                                // subtracted.
                                if (schedule.NotDiscountBreakIfWorkLessThanMinutes > 0 && countEntryStampsPerDay == 2 && totalWork.TotalMinutes < schedule.NotDiscountBreakIfWorkLessThanMinutes)
                                {
                                    accountForUnregisteredBreak = false;
                                }

                                if (!schedule.Isento && accountForUnregisteredBreak && halfDay)
                                {
                                    //Verify if if the work day fits entirely in a lunch break, and in this case do not remove it
                                    if (schedule.BreaksList.Count == 1)
                                    {
                                        BreakDto brk = schedule.BreaksList[0];

                                        if (lastExitHour < brk.StartEntryHour)
                                        {
                                            accountForUnregisteredBreak = false;
                                        }

                                        if (firstEntryHour > brk.StopExitHour)
                                        {
                                            accountForUnregisteredBreak = false;
                                        }
                                    }
                                }

                                // Subtracts only the part of the compensated break that was not
                                // punched, floored at zero. Example: 1h compensated, 15 min
                                // punched, 8h30 worked gives 8h30 - 45 min = 7h45. With 30 min
                                // worked the result is 0.
                                if (accountForUnregisteredBreak && totalBreak < workHoursCompensated)
                                {
                                    unregisteredBreakDiscounted = true;

                                    if (totalWork - (workHoursCompensated - totalBreak) <= TimeSpan.Zero)
                                    {
                                        totalWork = TimeSpan.Zero;
                                    }
                                    else
                                    {
                                        totalWork = totalWork - (workHoursCompensated - totalBreak);
                                    }
                                }
                            }

                            // totalWorkExtra keeps the worked time after the break discount. It is
                            // taken before the comparison below moves any surplus from totalWork
                            // into totalWorkOutDayOff.
                            totalWorkExtra = totalWork;

                            // Both the zero and the non-zero expected-hours cases set the same
                            // status id here. They differ only in the log text, and the non-zero
                            // case may overwrite the status below.
                            if (schedule.TsExpectedWorkHours == TimeSpan.Zero)
                            {
                                Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " doesnt have min work hours from schedule(" + schedule.IdSchedules + ") on date:" + Utils.DateTimeToString(date) + "!");
                                logErrorResume += " || doesnt have min work hours";
                                reasonStatus = "01f7bd9e-0211-4f53-bfb3-66cd91691d40";
                            }
                            else
                            {
                                Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" + employeesWorkResumeInformation.Employee.IdEmployees + " have min work hours (" + schedule.TsExpectedWorkHours + ") from schedule(" + schedule.IdSchedules + ") on date:" + Utils.DateTimeToString(date) + "!");

                                reasonStatus = "01f7bd9e-0211-4f53-bfb3-66cd91691d40";

                                // Under expected: absence time that counts to effective hours is
                                // added. If work plus absence reaches the original expected hours
                                // (the current expected plus the discounted absence hours), the
                                // overflow becomes out-of-day-off time. Example: 5h expected after
                                // a 3h discount, so the target is 8h. 6h worked plus 3h absence is
                                // 9h, giving 1h out-of-day-off and totalWork 5h.
                                if (totalWork < expectedWorkHours)
                                {
                                    //Verificar se o funcion·rio fez horas extras ap√≥s um per√≠odo de aus√™ncia.
                                    TimeSpan abscenceTotalTime = GetAbsencesTotalTimeForDay(listAbsences, out TimeSpan discountHours, out removedCompensatoryBreak);
                                    TimeSpan expectedHoursAddAbsence = expectedWorkHours.Add(discountHours);

                                    // Caps the absence credit at the target, so absence time alone
                                    // can never produce out-of-day-off hours.
                                    if (abscenceTotalTime > expectedHoursAddAbsence)
                                    {
                                        abscenceTotalTime = expectedHoursAddAbsence;
                                    }

                                    if (totalWork.Add(abscenceTotalTime) >= expectedHoursAddAbsence)
                                    {
                                        TimeSpan workAndAbsences = totalWork.Add(abscenceTotalTime);
                                        totalWorkOutDayOff = workAndAbsences.Subtract(expectedHoursAddAbsence);

                                        // The surplus is taken out of totalWork only when
                                        // totalWork is larger. Otherwise totalWork stays as it is
                                        // while totalWorkOutDayOff still records the surplus.
                                        if (totalWork > totalWorkOutDayOff)
                                        {
                                            totalWork -= totalWorkOutDayOff;
                                        }

                                        logErrorResume += "|| Work Extra Hours";
                                        reasonStatus = "54a695ab-7a75-4aa3-864d-2058e8ac9d67"; //Trabalho fora da Sa - assiduidade trabalho => When works more hours due to an absences, like vacations
                                    }
                                    else
                                    {
                                        logErrorResume += "|| not Work Expected Hours";
                                        reasonStatus = "cf4d81d2-7c9f-46bb-86ac-6b89ff6b267a"; //Trabalho abaixo do aceitavel - assiduidade trabalho => Trabalho abaixo do tempo m√≠nimo o qual foi contratado.
                                    }
                                }
                                else if (totalWork > expectedWorkHours)
                                {
                                    // removedCompensatoryBreak is only filled in these two
                                    // comparison branches. On an exact match it stays zero.
                                    TimeSpan abscenceTotalTime = GetAbsencesTotalTimeForDay(listAbsences, out TimeSpan discountHours, out removedCompensatoryBreak);
                                    TimeSpan expectedHoursAddAbsence = expectedWorkHours.Add(discountHours);

                                    if (abscenceTotalTime.TotalMinutes > 0 && totalWork.Add(abscenceTotalTime) >= expectedHoursAddAbsence)
                                    {
                                        TimeSpan workAndAbsences = totalWork.Add(abscenceTotalTime);
                                        totalWorkOutDayOff = workAndAbsences.Subtract(expectedHoursAddAbsence);

                                        if (totalWork > totalWorkOutDayOff)
                                        {
                                            totalWork -= totalWorkOutDayOff;
                                        }

                                        logErrorResume += "|| Work Extra Hours";
                                        reasonStatus = "54a695ab-7a75-4aa3-864d-2058e8ac9d67"; //Trabalho fora da Sa - assiduidade trabalho => When works more hours due to an absences, like vacations
                                    }
                                    else
                                    {
                                        logErrorResume += "|| Work Extra Hours";
                                        totalWorkOutDayOff = totalWork - expectedWorkHours;
                                        totalWork -= totalWorkOutDayOff;
                                        reasonStatus = "54a695ab-7a75-4aa3-864d-2058e8ac9d67";  //Trabalho fora da Sa - assiduidade trabalho
                                    }
                                }
                                else
                                {
                                    // Work exactly equal to expected keeps the plain status and
                                    // creates no out-of-day-off time.
                                    reasonStatus = "01f7bd9e-0211-4f53-bfb3-66cd91691d40";
                                }
                            }

                            // VerifyFault decides closeDayOnAbsence from the schedule and punches,
                            // except for OneMoveADay employees, whose single punch cannot be
                            // judged that way.
                            closeDayOnAbsence = !employeesWorkResumeInformation.EmployeeParameters.OneMoveADay && VerifyFault(schedule, movements);

                            lateHours = employeesWorkResumeInformation.EmployeeParameters.OneMoveADay ? TimeSpan.Zero : VerifyLate(movements, schedule);

                            // closeDayOnVacation is set whenever VerifyLate found any late time.
                            if (TimeSpan.Zero != lateHours)
                            {
                                closeDayOnVacation = true;
                            }
                        }
                        else
                        {
                            // A scheduled day with no punches is flagged as closeDayOnAbsence
                            // unless the schedule is weekly or month-exempt, or counted absence
                            // time (totalBreakUnsupported) already covers the day.
                            if (!schedule.WeekSchedule && !schedule.MonthIsento && totalBreakUnsupported.TotalMinutes == 0)
                            {
                                closeDayOnAbsence = true;
                            }
                        }

                        // Every computed value goes to SaveWorkResume together with the surviving
                        // existing rows, and its result is returned.
                        return SaveWorkResume(employeesWorkResumeInformation, listAbsences, idWorkResume, existWorkResume, date, haveAbsences, haveVacation, expectedWorkHours, totalWork, expectedBreakHours, totalBreak, totalWorkOutDayOff, logErrorResume, reasonStatus, closeDayOnVacation, closeDayOnAbsence, lateHours, haveExceptions, movements, unregisteredBreakDiscounted, totalWorkExtra, removedCompensatoryBreak, extraHoursManual, extraHoursManualValue, holiday, holidayHalfDay, schedule, absenceCompensatedHours, systemError);
                    }
                    else
                    {
                        // A schedule object exists but EmployeeHasSchedule is false. Any time
                        // worked is all outside schedule: totalWork stays zero, while
                        // totalWorkExtra and totalWorkOutDayOff take the whole calculated time.
                        Log.Info((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "CALCULATE WORK HOURS - Employee dont have any schedule selected");

                        if (haveMovements)
                        {
                            totalWorkExtra = totalWorkOutDayOff = CalculateWorkHours(movements, schedule, driveHour);

                            if (schedule.IgnoreBreakHours)
                                totalBreak = TimeSpan.Zero;
                            else
                                totalBreak = CalculateBreakHours(movements, date, schedule.EndOfDay);

                            // A zero result keeps the starting status id.
                            if (totalWorkOutDayOff.TotalMinutes > 0)
                            {
                                reasonStatus = "54a695ab-7a75-4aa3-864d-2058e8ac9d67"; //Trabalho fora da Sa - assiduidade trabalho
                            }

                            logErrorResume += "|| employee work and dont have expected schedule";

                            //Remover tempo do local(se o mesmo estiver activo)
                            if (_logic.Parameters.ParametersDto.TimeToRemoveOnDayWithoutSchedule > 0 && totalWorkExtra.TotalMinutes > _logic.Parameters.ParametersDto.MinWorkTimeOnDayWithoutScheduleToRemoveTime)
                            {
                                totalWorkExtra = totalWorkExtra.Add(-TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.TimeToRemoveOnDayWithoutSchedule));
                                totalWorkOutDayOff = totalWorkExtra;
                            }
                            //Remover tempo do local(se o mesmo estiver activo)

                            return SaveWorkResume(employeesWorkResumeInformation, listAbsences, idWorkResume, existWorkResume, date, haveAbsences, haveVacation, expectedWorkHours, totalWork, expectedBreakHours, totalBreak, totalWorkOutDayOff, logErrorResume, reasonStatus, closeDayOnVacation, closeDayOnAbsence, lateHours, haveExceptions, movements, false, totalWorkExtra, removedCompensatoryBreak, extraHoursManual, extraHoursManualValue, holiday, holidayHalfDay, schedule, absenceCompensatedHours, systemError);
                        }

                        // No schedule and no punches: saves zero totals, with the expected hours
                        // left after absence discounts.
                        return SaveWorkResume(employeesWorkResumeInformation, listAbsences, idWorkResume, existWorkResume, date, haveAbsences, haveVacation, expectedWorkHours, totalWork, expectedBreakHours, totalBreak, totalWorkOutDayOff, logErrorResume, reasonStatus, closeDayOnVacation, closeDayOnAbsence, lateHours, haveExceptions, movements, false, totalWorkExtra, removedCompensatoryBreak, extraHoursManual, extraHoursManualValue, holiday, holidayHalfDay, schedule, absenceCompensatedHours, systemError);
                    }
                }
                else
                {
                    // Vacation or holiday path. Expected hours are reduced first, and any punches
                    // are then judged against what is left.
                    bool haveVacationProcessed = false;

                    if (vacations != null && vacations.Length > 0)
                    {
                        // numberDays below 1 marks a part-day vacation. Its length, minus any
                        // schedule break lying fully inside it, comes off the expected hours.
                        if (Convert.ToInt32(vacations[0]["numberDays"]) < 1)
                        {
                            haveVacationProcessed = true;
                            
                            DateTime startVacationHour = Convert.ToDateTime(vacations[0]["startDate"]);
                            DateTime endVacationHour = Convert.ToDateTime(vacations[0]["endDate"]);

                            TimeSpan vacationHour = endVacationHour - startVacationHour;

                            // A zero-length span, or one whose Hours component is 23, counts as
                            // half of the expected hours. Example: 8h expected removes 4h.
                            if (vacationHour.TotalMinutes == 0 || vacationHour.Hours == 23)
                            {
                                vacationHour = new TimeSpan(expectedWorkHours.Ticks / 2);
                            }
                            else if (schedule.BreaksList.Count > 0)
                            {
                                // Example: vacation 09:00 to 13:00 (4h) with a break 10:00 to
                                // 10:30 inside it removes 3h30, so 8h expected becomes 4h30.
                                // Breaks that only partly overlap are not subtracted.
                                foreach (BreakDto brk in schedule.BreaksList)
                                {
                                    if (startVacationHour <= brk.EntryHourDate && brk.ExitHourDate <= endVacationHour)
                                    {
                                        vacationHour = vacationHour - (brk.ExitHourDate - brk.EntryHourDate);
                                    }
                                }
                            }

                            expectedWorkHours = expectedWorkHours.Add(-vacationHour);

                            if (expectedWorkHours < TimeSpan.Zero)
                                expectedWorkHours = TimeSpan.Zero;
                        }
                        else
                        {
                            // One or more vacation days clears the expected hours completely.
                            expectedWorkHours = TimeSpan.Zero;      //vacation of full day   
                        }
                    }

                    // The holiday check runs after the vacation reduction, so a half-day holiday
                    // halves whatever is left. Example: 8h gives 4h, or 4h30 after the vacation
                    // above gives 2h15.
                    if (holiday)
                    {
                        if (holidayHalfDay)
                            expectedWorkHours = new TimeSpan(expectedWorkHours.Ticks / 2);
                        else
                            expectedWorkHours = TimeSpan.Zero;
                    }

                    if (haveMovements)
                    {
                        totalWorkExtra = CalculateWorkHours(movements, schedule, driveHour);

                        // On a part-day vacation or half-day holiday, worked time up to the
                        // reduced expected hours counts as normal work and only the excess moves
                        // out. Example: 4h expected and 5h worked gives totalWork 4h and 1h
                        // out-of-day-off.
                        if ((haveVacationProcessed || holidayHalfDay))
                        {
                            //check for movements para este dia e fazer o ajuste, removendo os minutos das ferias. 
                            
                            totalWork = totalWorkExtra;

                            if (totalWork > expectedWorkHours)
                            {
                                totalWorkOutDayOff = totalWork - expectedWorkHours;

                                totalWork -= totalWorkOutDayOff;
                            }
                        }
                        else
                        {
                            //Work outside of the day off
                            if(_logic.Parameters.ParametersDto.TimeToRemoveOnDayWithoutSchedule > 0 && totalWorkExtra.TotalMinutes > _logic.Parameters.ParametersDto.MinWorkTimeOnDayWithoutScheduleToRemoveTime)
                            {
                                totalWorkExtra = totalWorkExtra.Add(-TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.TimeToRemoveOnDayWithoutSchedule));
                            }

                            totalWorkOutDayOff = totalWorkExtra;
                        }

                        if (schedule.IgnoreBreakHours)
                            totalBreak = TimeSpan.Zero;
                        else
                            totalBreak = CalculateBreakHours(movements, date, schedule.EndOfDay);

                        // Only the hours, minutes and seconds parts are compared. Whole days and
                        // fractions of a second are dropped before the check against zero.
                        if (new TimeSpan(totalWorkOutDayOff.Hours, totalWorkOutDayOff.Minutes, totalWorkOutDayOff.Seconds) > TimeSpan.Zero)
                        {
                            reasonStatus = "54a695ab-7a75-4aa3-864d-2058e8ac9d67";
                        }

                        logErrorResume += "|| employee work and is on vacations or in absences";

                        // The log marker is appended before saving, and SaveWorkResume's result is
                        // returned.
                        var a = SaveWorkResume(employeesWorkResumeInformation, listAbsences, idWorkResume, existWorkResume, date, haveAbsences, haveVacation, expectedWorkHours, totalWork, expectedBreakHours, totalBreak, totalWorkOutDayOff, logErrorResume, reasonStatus, closeDayOnVacation, closeDayOnAbsence, lateHours, haveExceptions, movements, false, totalWorkExtra, removedCompensatoryBreak, extraHoursManual, extraHoursManualValue, holiday, holidayHalfDay, schedule, absenceCompensatedHours, systemError);

                        return a;
                    }
                    else
                    {
                        // No punches on a vacation or holiday: saves zero totals against the
                        // reduced expected hours.
                        return SaveWorkResume(employeesWorkResumeInformation, listAbsences, idWorkResume, existWorkResume, date, haveAbsences, haveVacation, expectedWorkHours, totalWork, expectedBreakHours, totalBreak, totalWorkOutDayOff, logErrorResume, reasonStatus, closeDayOnVacation, closeDayOnAbsence, lateHours, haveExceptions, movements, false, totalWorkExtra, removedCompensatoryBreak, extraHoursManual, extraHoursManualValue, holiday, holidayHalfDay, schedule, absenceCompensatedHours, systemError);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs with the cloud client id prefix when cloud mode is on. Execution then falls
                // through to return false.
                Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error getting resumeWorkHours from employee with ID: " + employeesWorkResumeInformation.Employee.IdEmployees + "  message error: " + ex.Message, ex);
            }

            return false;
        }


        /// <summary>
        /// Returns true as soon as one approved absence row has a reason that is not a system
        /// fault. The out table still holds every returned row, system faults included. A null or
        /// empty table gives false.
        /// </summary>
        public bool IsEmployeeOnAbsenceForDate(String idEmployee, DateTime date, out DataTable employeeAbsences, DateTime start, DateTime stop, bool isento)
        {
            employeeAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, start, stop, date, isento, false, approved: true);
            if (employeeAbsences != null && employeeAbsences.Rows.Count > 0)
            {
                for (int i = 0; i < employeeAbsences.Rows.Count; i++)
                {
                    if (!employeeAbsences.Rows[i]["idReason"].ToString().IsSystemFault(true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsEmployeeOnVacations(String idEmployee, DateTime date, out int numberOfDays)
        {
            // numberOfDays stays 0 whenever no vacation row is found. Otherwise it comes from the
            // first row only.
            numberOfDays = 0;

            DataTable employeeVacations = _logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, date);
            if (employeeVacations?.Rows.Count > 0)
            {
                numberOfDays = Convert.ToInt32(employeeVacations.Rows[0]["numberDays"]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Function to verify if the day before the selected schedule pass through the selected day (time exit from previous day schedule that exceeds to the selected date)
        /// </summary>
        /// <param name="idEmployee">Employee identifier code</param>
        /// <param name="selectedDate">Date to verify</param>
        /// <param name="dayBeforeSchedulePassToThisDay">returns true if the day before the selected schedule pass through the selected day</param>
        /// <param name="startExitHourBeforeSchedule">return the exits time of the selected date</param>
        public void VerifyDayBeforeSchedule(string idEmployee, DateTime selectedDate, out bool dayBeforeSchedulePassToThisDay, out DateTime startExitHourBeforeSchedule)
        {

            // Defaults mean no crossing. When the previous day has no schedule,
            // startExitHourBeforeSchedule stays the default DateTime.
            dayBeforeSchedulePassToThisDay = false;
            startExitHourBeforeSchedule = new DateTime();
            //VALIDATIONS FOR SCHEDULES THAT PASS BY THE DAY
            if (HasEmployeeSchedule(idEmployee, selectedDate.AddDays(-1), out DataTable schedule, out bool weekSchedule, out bool monthIsento))
            {
                // The time of day from hourToChangeDay is moved onto selectedDate. An empty
                // startPreviousDay value is read as false. Example: 06:00 with startPreviousDay
                // false gives true and selectedDate at 06:00.
                startExitHourBeforeSchedule = Convert.ToDateTime(schedule.Rows[0]["hourToChangeDay"]);
                bool startPreviousDay = false;
                if (schedule.Rows[0]["startPreviousDay"].ToString() != "")
                {
                    startPreviousDay = Convert.ToBoolean(schedule.Rows[0]["startPreviousDay"]);
                }

                startExitHourBeforeSchedule = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, startExitHourBeforeSchedule.Hour, startExitHourBeforeSchedule.Minute, startExitHourBeforeSchedule.Second);

                // An hour of 0 never counts as crossing, even when the minutes are set. A schedule
                // that starts on the previous day is also excluded.
                if (startExitHourBeforeSchedule.Hour > 0 && !startPreviousDay)
                {
                    dayBeforeSchedulePassToThisDay = true;
                }
            }
        }

        /// <summary>
        /// Function to verify if the day after the selected schedule pass through the selected day (time entry from next day schedule that exceeds to the selected date)
        /// </summary>
        /// <param name="idEmployee">Employee identifier code</param>
        /// <param name="selectedDate">Date to verify</param>
        /// <param name="dayAfterSchedulePassToThisDay">returns true if the day after the selected schedule pass through the selected day</param>
        /// <param name="startEntryHour">return the entry time of the selected date</param>
        public void VerifyDayAfterSchedule(string idEmployee, DateTime selectedDate, out bool dayAfterSchedulePassToThisDay, out DateTime startEntryHour)
        {

            // Same method as the day-before check, but with the next day's schedule. Crossing
            // needs startPreviousDay to be true and a non-zero hour. With no schedule, the outputs
            // stay false and the default DateTime.
            dayAfterSchedulePassToThisDay = false;
            startEntryHour = new DateTime();
            //VALIDATIONS FOR SCHEDULES THAT PASS BY THE DAY
            if (HasEmployeeSchedule(idEmployee, selectedDate.AddDays(1), out DataTable schedule, out _, out _))
            {
                startEntryHour = Convert.ToDateTime(schedule.Rows[0]["hourToChangeDay"]);
                bool startPreviousDay = false;
                if (schedule.Rows[0]["startPreviousDay"].ToString() != "")
                {
                    startPreviousDay = Convert.ToBoolean(schedule.Rows[0]["startPreviousDay"]);
                }

                startEntryHour = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, startEntryHour.Hour, startEntryHour.Minute, startEntryHour.Second);

                if (startEntryHour.Hour > 0 & startPreviousDay)
                {
                    dayAfterSchedulePassToThisDay = true;
                }
            }
        }

        /// <summary>
        /// Function to calculate the work hours of an employee in a day
        /// </summary>
        /// <param name="moviments">List of moviments of the day</param>
        /// <param name="schedule">Schedule that cointains the movements</param>
        public TimeSpan CalculateWorkHours(DataTable moviments, ScheduleDto schedule, bool driveHour)
        {
            // First pass: each entry opens a period and the next exit closes it. A second entry
            // before an exit replaces the open one, an exit with nothing open is ignored, and a
            // trailing entry adds nothing. Example: 08:00-12:00 and 13:00-17:00 give 8h. The
            // ignoreMove column is optional.
            TimeSpan workHours = new TimeSpan(0, 0, 0);
            DateTime entry = new DateTime();
            bool checkExit = true;

            foreach (DataRow row in moviments.Rows)
            {
                if (moviments.Columns.Contains("ignoreMove") && row["ignoreMove"].GetBool(false))
                {
                    continue;
                }

                string mov = row["movimentType"].ToString();

                //Calcular horas de trabalho segundo o horario do colaborador e dos parametros da empresa
                DateTime movD = CheckMovementParameters(row["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements), schedule);


                if (mov.IsEntryMovement())
                {
                    checkExit = false;
                    entry = movD;
                }
                else if (mov.IsExitMovement() && !checkExit)
                {
                    checkExit = true;
                    workHours += (movD - entry);
                }
            }

            /*
             Exemplo dos movimentos do colaborador:
                         17-02-2022 06:55:49 -> Entrada
                         17-02-2022 09:00:00 -> Sa·da
                         17-02-2022 11:00:00 -> Entrada
             */
            if (schedule != null && _logic.Parameters.ParametersDto.MovementsInBreakToleranceCountToWork && moviments.Rows.Count > 2)
            {
                //reverify all work times from previous day to this one, including checks and merges those if the break is valid
                for (var i = 1; i < moviments.Rows.Count - 1; i++)
                {
                    string currentMovementTypeToString = moviments.Rows[i]["movimentType"].ToString();
                    string nextMovementTypeToString = moviments.Rows[i + 1]["movimentType"].ToString();

                    if (currentMovementTypeToString.IsExitMovement() && nextMovementTypeToString.IsEntryMovement())
                    {
                        var currentMoveDate = moviments.Rows[i]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                        var nextMoveDate = moviments.Rows[i + 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                        BreakDto movAsBreak = GetCorrectBreak(schedule, currentMoveDate);

                        if (movAsBreak != null)
                        {
                            TimeSpan differenceBetweenCurrMovToNextMov = nextMoveDate - currentMoveDate;

                            // Example: exit 12:00 and entry 13:30 with a 1h break leave 30 minutes
                            // of excess. With StartEntryHour at 11:30 (690 minutes), 30 < 690, so
                            // the 30 minutes are added.
                            if (differenceBetweenCurrMovToNextMov > movAsBreak.TsDuration)
                            {
                                var trueWork = differenceBetweenCurrMovToNextMov - movAsBreak.TsDuration;
                                //If the difference between hours of break is less than on the schedule, then its counts to work
                                if (trueWork.TotalMinutes < movAsBreak.StartEntryHour.TimeOfDay.TotalMinutes)
                                {
                                    workHours += trueWork;
                                }
                            }
                        }
                    }
                }
            }

            // The drive-hour bonus adds a flat hour before rounding.
            if (driveHour)
            {
                workHours += TimeSpan.FromHours(1);
            }

            // Rounding is applied last, to the total that includes tolerance merges and the drive
            // hour.
            return Utils.RoundEffectiveHours(_logic, workHours);
        }

        /// <summary>
        /// Returns the punch unchanged when there is no schedule, no employee schedule, or an
        /// exempt schedule. Otherwise three adjustments run in this order, each on the result of
        /// the one before. A time clamped by the first can then be snapped by the third.
        /// </summary>
        private DateTime CheckMovementParameters(DateTime movDate, ScheduleDto schedule)
        {
            if (schedule == null)
                return movDate;

            if (schedule.EmployeeHasSchedule && !schedule.Isento)
            {
                //The work time is set to within the schedule limit
                if (_logic.Parameters.ParametersDto.WorkHoursOnlyInScheduleTime)
                {
                    // Clamps punches to the schedule's outer limits. Example: with
                    // StartEntryHourDate at 07:00, a 06:30 punch becomes 07:00.
                    if (movDate < schedule.StartEntryHourDate)
                    {
                        movDate = schedule.StartEntryHourDate;
                    }

                    if (movDate > schedule.StopExitHourDate)
                    {
                        movDate = schedule.StopExitHourDate;
                    }
                }

                //If set that if the movement is within tolerance, then work time will be counted for hours to work
                if (_logic.Parameters.ParametersDto.MovementsInToleranceCountToWork)
                {
                    // A late entry inside the window from EntryHourDate to StopEntryHourDate goes
                    // back to EntryHourDate. Example: entry 09:00 with the window ending 09:15
                    // turns a 09:10 punch into 09:00. An early exit inside the window from
                    // StartExitHourDate to ExitHourDate likewise goes forward to ExitHourDate.
                    if (movDate >= schedule.EntryHourDate && movDate <= schedule.StopEntryHourDate)
                    {
                        //Count Entry Tolerance for working hours
                        movDate = schedule.EntryHourDate;
                    }


                    if (movDate <= schedule.ExitHourDate && movDate >= schedule.StartExitHourDate)
                    {
                        //Count Exit Tolerance for working hours
                        movDate = schedule.ExitHourDate;
                    }
                }

                //If set that if the movement is within tolerance, then the work time will be the schedule time for entry and exit hours
                if (_logic.Parameters.ParametersDto.UseScheduleTimeIfMovementsInTolerancePeriod)
                {
                    // Wider windows than above: any entry from StartEntryHourDate through
                    // StopEntryHourDate, early or late, becomes EntryHourDate. Any exit from
                    // StartExitHourDate through StopExitHourDate becomes ExitHourDate.
                    if (movDate >= schedule.StartEntryHourDate && movDate <= schedule.StopEntryHourDate)
                    {
                        //Count Entry Tolerance for working hours
                        movDate = schedule.EntryHourDate;
                    }

                    if (movDate <= schedule.StopExitHourDate && movDate >= schedule.StartExitHourDate)
                    {
                        //Count Exit Tolerance for working hours
                        movDate = schedule.ExitHourDate;
                    }
                }
            }

            return movDate;
        }

        /// <summary>
        /// Essentially the time calculation is based if the employee was on holidays(the reason must be discounted from the expected work hours), 
        /// if it must remove from 1/2 day and partial days of absences, and their types absorbed.
        /// </summary>
        /// <param name="listAbsences"></param>
        /// <param name="discountHours">Total hours for the reason discounted from expected work hours</param>
        /// <param name="discountFromCompensatoryBreak">Total hours for the reason which must discount from the compensatory break hours</param>
        /// <returns>Returns an total hours of absences which its time counts as an offset on the work day</returns>
        public TimeSpan GetAbsencesTotalTimeForDay(List<AbsenceWithReasonDto> listAbsences, out TimeSpan discountHours, out TimeSpan discountFromCompensatoryBreak)
        {
            // Both out values are reset first, so callers get zeros for a null or empty list as
            // well.
            discountHours = TimeSpan.Zero;
            discountFromCompensatoryBreak = TimeSpan.Zero;

            TimeSpan totalHours = TimeSpan.Zero;
            if (listAbsences == null || listAbsences.Count == 0)
            {
                return TimeSpan.Zero;
            }

            foreach (AbsenceWithReasonDto item in listAbsences)
            {
                // One absence can add to all three sums at once. Example: a 2h30 absence whose
                // reason counts to effective hours and has DiscountFromExpectedHours 1 gives a
                // total of 2h30 and a discount of 2h30.
                TimeSpan absenceHours = new TimeSpan(item.Absence.Hours, item.Absence.Minutes, 0);

                // Absences with the Oids.idReasonsHoursBalance reason never add to the returned
                // total. They can still add to the two out sums.
                if (item.Absence.Reason != Oids.idReasonsHoursBalance && item.Reason.CountToEffectiveHours)
                {
                    totalHours = totalHours.Add(absenceHours);
                }

                if (item.Reason.DiscountFromExpectedHours == 1)
                {
                    discountHours = discountHours.Add(absenceHours);
                }

                if (item.Reason.DiscountFromCompensatoryBreak)
                {
                    discountFromCompensatoryBreak = discountFromCompensatoryBreak.Add(absenceHours);
                }
            }

            return totalHours;
        }
    }
}
