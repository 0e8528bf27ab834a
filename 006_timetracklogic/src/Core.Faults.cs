/*
 * Works out an employee's absences ("faults"), lateness and weekly extra hours by comparing
 * schedule data with movement rows, and writes the resulting absences and extra hours through
 * `_logic.DbMethods`. `VerifyFault` and `VerifyLate` decide whether a day is a full fault or how
 * late the first entry was. `GetAbsenceTime`, `GetCurrentAbsence` and `GetLateAfterAbsence` take
 * recorded absences and breaks out of that lateness. `addFaultToAbsences` and the weekly check
 * place the missing time on the timeline, and both end in `CheckIfCanAddAbsence`, which stores
 * each absence. Callers share a `listAbsencesOfDay` list and a `tsTotalAbsences` total by `ref`,
 * so one list must be reused for a whole day for the overlap check to see absences already added.
 */
using DataLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// For weekly schedules, sums the required time for the Monday-to-Sunday week around `date`
        /// and subtracts days on other schedules, recorded non-system absences, vacation days and
        /// weekday holidays. It then sums the worked minutes from the work resume. A shortfall
        /// becomes fault absences placed backwards from the end of the week. A surplus becomes
        /// extra hours on the last scheduled day. Earlier system faults and extra hours in the week
        /// are deleted first, so running it again recalculates rather than adding to old results.
        /// </summary>
        public void CheckAbsencesAndExtraHoursOnWeekSchedule(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, ScheduleDto schedule)
        {
            // Does nothing unless the schedule is weekly and the exempt-schedule parameter is on.
            if (schedule.WeekSchedule && _logic.Parameters.ParametersDto.AddAbsencesAndExtraHoursInExemptSchedules)
            {
                // Both bounds start on the given day, at 00:00:00 and 23:59:59. The switch below
                // then moves them to that week's Monday and Sunday.
                var weekStartDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                var endDay = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
                var wheek = date.DayOfWeek;
                // For a Wednesday, for example, the start moves back 2 days to Monday midnight and
                // the end forward 4 days to Sunday 23:59:59.
                switch (wheek)
                {
                    case DayOfWeek.Monday:
                        weekStartDate = weekStartDate.AddDays(0);
                        endDay = endDay.AddDays(6);
                        break;
                    case DayOfWeek.Tuesday:
                        weekStartDate = weekStartDate.AddDays(-1);
                        endDay = endDay.AddDays(5);
                        break;
                    case DayOfWeek.Wednesday:
                        weekStartDate = weekStartDate.AddDays(-2);
                        endDay = endDay.AddDays(4);
                        break;
                    case DayOfWeek.Thursday:
                        weekStartDate = weekStartDate.AddDays(-3);
                        endDay = endDay.AddDays(3);
                        break;
                    case DayOfWeek.Friday:
                        weekStartDate = weekStartDate.AddDays(-4);
                        endDay = endDay.AddDays(2);
                        break;
                    case DayOfWeek.Saturday:
                        weekStartDate = weekStartDate.AddDays(-5);
                        endDay = endDay.AddDays(1);
                        break;
                    case DayOfWeek.Sunday:
                        weekStartDate = weekStartDate.AddDays(-6);
                        endDay = endDay.AddDays(0);
                        break;
                }

                // Only the time-of-day part is used, so the weekly minimum and the tolerance are
                // read as durations below 24 hours.
                var tsTotalTime = schedule.MinWeekWorkHours.TimeOfDay;
                var tsToleranceIsento = schedule.ToleranceWeekIsento.TimeOfDay;
                // One weekday's share in hours. For example, a weekly minimum of 20:00 gives 4
                // hours per day.
                var tsDayTime = tsTotalTime.TotalHours / 5;

                // When the week began in the previous month, leading days without a schedule are
                // skipped. Each skipped weekday removes one day's share. The loop stops at the
                // first scheduled day or at `date`, and the later deletions and the work resume
                // then start from that day.
                if (weekStartDate.Month != date.Month)
                {
                    while (!HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), weekStartDate, out var dtScheduleWeekStart, out var changedScheduleWeekStart, out var schoolScheduleWeekStart) && weekStartDate < date)
                    {
                        if (weekStartDate.DayOfWeek == DayOfWeek.Monday || weekStartDate.DayOfWeek == DayOfWeek.Tuesday || weekStartDate.DayOfWeek == DayOfWeek.Wednesday || weekStartDate.DayOfWeek == DayOfWeek.Thursday || weekStartDate.DayOfWeek == DayOfWeek.Friday)
                        {
                            tsTotalTime = tsTotalTime.Subtract(TimeSpan.FromHours(tsDayTime));
                        }

                        weekStartDate = weekStartDate.AddDays(1);
                    }
                }

                // Clears previously generated faults in the week, so the deficit computed below
                // does not stack on older faults.
                RemoveFaultToAbsences(employeesWorkResumeInformation, weekStartDate, endDay, weekStartDate, false);

                // The employee id is wrapped in single quotes for this call.
                _logic.DbMethods.DeleteExtraHoursFromEmployeeOnPeriod(string.Format("'{0}'", employeesWorkResumeInformation.Employee.IdEmployees), weekStartDate, endDay);

                // A separate cursor is used because `weekStartDate` is still needed for the work
                // resume range and for the backward walks.
                var tmpWeekStart = weekStartDate;

                while (tmpWeekStart < endDay)
                {
                    if (HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), tmpWeekStart, out var tmpDtSchedule, out var tmpChangedSchedule, out var tmpSchoolSchedule))
                    {
                        // A day on a different schedule removes one day's share and skips that
                        // day's absence, vacation and holiday checks.
                        if (tmpDtSchedule.Rows[0]["idSchedules"].ToString() != schedule.IdSchedules.ToString())
                        {
                            tsTotalTime = tsTotalTime.Subtract(TimeSpan.FromHours(tsDayTime));
                            tmpWeekStart = tmpWeekStart.AddDays(1);
                            continue;
                        }
                    }

                    // Reads the absences between this day's midnight and 23:59:59.
                    var allAbsencesOfEmployeeInPeriod = _logic.DbMethods.GetEmployeeAbsencesFromDate(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), tmpWeekStart, tmpWeekStart.AddDays(1).AddSeconds(-1), tmpWeekStart, true, false, true);

                    for (int indAbsences = 0; indAbsences < allAbsencesOfEmployeeInPeriod.Rows.Count; indAbsences++)
                    {
                        // System faults are skipped, so generated faults never lower the required
                        // time.
                        if (SharedUtils.IsSystemFault(allAbsencesOfEmployeeInPeriod.Rows[indAbsences]["idReason"].ToString(), true))
                        {
                            continue;
                        }

                        var hours = Convert.ToInt32(allAbsencesOfEmployeeInPeriod.Rows[indAbsences]["hours"]);
                        var absenceMinutes = Convert.ToInt32(allAbsencesOfEmployeeInPeriod.Rows[indAbsences]["minutes"]);

                        tsTotalTime = tsTotalTime.Subtract(TimeSpan.FromHours(hours));
                        tsTotalTime = tsTotalTime.Subtract(TimeSpan.FromMinutes(absenceMinutes));
                    }

                    // The vacation check has no weekday filter, so a vacation day on a weekend
                    // also removes a share.
                    if (IsEmployeeOnVacations(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), tmpWeekStart, out var feriasDays))
                    {
                        tsTotalTime = tsTotalTime.Subtract(TimeSpan.FromHours(tsDayTime));
                    }

                    // Holidays reduce the requirement only from Monday to Friday.
                    if (tmpWeekStart.DayOfWeek != DayOfWeek.Sunday && tmpWeekStart.DayOfWeek != DayOfWeek.Saturday)
                    {
                        if (VerifyHolidays(tmpWeekStart, employeesWorkResumeInformation.Employee.IdEmployees.ToString()))
                        {
                            tsTotalTime = tsTotalTime.Subtract(TimeSpan.FromHours(tsDayTime));
                        }
                    }

                    tmpWeekStart = tmpWeekStart.AddDays(1);
                }

                // Despite its name, this holds a running total of minutes.
                var tsTotalEfectiveHours = 0;
                var dtWorkResume = _logic.DbMethods.GetWorkResume(weekStartDate, endDay, employeesWorkResumeInformation.Employee.IdEmployees.ToString());

                for (int indMov = 0; indMov < dtWorkResume.Rows.Count; indMov++)
                {
                    // Both columns are read as `DateTime`, and only their hour and minute count,
                    // so seconds are dropped.
                    var tmpEffecHours = Convert.ToDateTime(dtWorkResume.Rows[indMov]["efectiveWorkHours"]);
                    var tmpExtraHours = Convert.ToDateTime(dtWorkResume.Rows[indMov]["extraHours"]);
                    if(_logic.Parameters.ParametersDto.FullEffectiveHours)
                    {
                        // With `FullEffectiveHours` on, extra hours are replaced by today's
                        // midnight, which adds 0 minutes.
                        tmpExtraHours = DateTime.Now.Date;
                    }
                    var tmpMinutesEfectiveHours = tmpEffecHours.Hour * 60 + tmpEffecHours.Minute;
                    var tmpMinutesExtraHours = tmpExtraHours.Hour * 60 + tmpExtraHours.Minute;

                    tsTotalEfectiveHours = tsTotalEfectiveHours+ tmpMinutesEfectiveHours + tmpMinutesExtraHours;
                }

                // Negative means a shortfall. For example, a required 20:00 (1200 min) against
                // 1130 worked minutes gives -70.
                var minutes = (int)(tsTotalEfectiveHours - tsTotalTime.TotalMinutes);

                // A difference smaller than the tolerance in either direction becomes 0. With a
                // tolerance of 00:30, -20 becomes 0 while -70 stays.
                if (tsToleranceIsento.TotalMinutes > 0)
                {
                    if (((minutes < 0) ? minutes * -1 : minutes) < tsToleranceIsento.TotalMinutes)
                    {
                        minutes = 0;
                    }
                }

                if (minutes < 0)
                {
                    // A shortfall is recorded only while the week's end is still later than the
                    // current time.
                    if (endDay > DateTime.Now)
                    {
                        // Turns the shortfall into a positive count of minutes to distribute.
                        minutes *= -1;

                        // The cap per day in minutes. For example, 4 hours gives 240.
                        var mins = (int)(tsDayTime * 60);

                        var tmpActualDate = endDay.Date;

                        // Walks back from Sunday. Each scheduled day takes up to `mins` as a fault
                        // ending at that day's `endOfDay`. For example, a 300-minute shortfall
                        // with `mins` = 240 puts 240 on the last scheduled day and 60 on the one
                        // before it.
                        while (tmpActualDate >= weekStartDate)
                        {
                            if (HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), tmpActualDate, out var dtScheduleTmpActualDate, out var changedScheduleTmpActualDate, out var schoolScheduleTmpActualDate))
                            {
                                var tmpScheduleEndOfDay = Convert.ToDateTime(dtScheduleTmpActualDate.Rows[0]["endOfDay"]);

                                int diaMins;

                                if (minutes > mins)
                                {
                                    diaMins = mins;
                                    minutes -= mins;
                                }
                                else
                                {
                                    diaMins = minutes;
                                    minutes = 0;
                                }

                                // A fresh empty list per day means the overlap test in
                                // `CheckIfCanAddAbsence` sees no earlier absences. Passing a null
                                // schedule works only because both break flags are false, so
                                // `BreaksList` is never read.
                                var faults = new List<AbsenceWithReasonDto>();

                                var removedTimeForBreaks = TimeSpan.Zero;

                                CheckIfCanAddAbsence(employeesWorkResumeInformation.Employee.IdEmployees, tmpScheduleEndOfDay.AddMinutes(-diaMins), tmpScheduleEndOfDay, Oids.idReasonsFault, false, false, null, ref faults, ref removedTimeForBreaks, null);
                            }

                            tmpActualDate = tmpActualDate.AddDays(-1);
                            
                            // Stops once the shortfall is used up. Days without a schedule still
                            // move the cursor back by one.
                            if (minutes <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The whole surplus goes to the latest scheduled day of the week, searching
                    // back from Sunday, and then the loop ends.
                    if (minutes > 0)
                    {
                        var tmpActualDate = endDay.Date;

                        while (tmpActualDate >= weekStartDate && minutes > 0)
                        {
                            if (HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), tmpActualDate, out var tmp, out var changedScheduleTmpActualDate, out var schoolScheduleTmpActualDate))
                            {
                                AddExtraHoursWeekSchedule(employeesWorkResumeInformation, tmpActualDate, TimeSpan.FromMinutes(minutes));
                                break;
                            }

                            tmpActualDate = tmpActualDate.AddDays(-1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the day counts as a full fault. No schedule gives false. On an exempt
        /// schedule, any movement at all clears the fault. Otherwise at least one movement must
        /// fall between `StartOfDay` and `EndOfDay`, both bounds inclusive.
        /// </summary>
        public bool VerifyFault(ScheduleDto schedule, DataTable dtMovements)
        {
            if (!schedule.EmployeeHasSchedule)
            {
                return false;
            }

            if (schedule.Isento)
            {
                if (dtMovements != null && dtMovements.Rows.Count > 0)
                {
                    return false;
                }

                return true;
            }

            if (dtMovements == null || dtMovements.Rows.Count == 0)
            {
                return true;
            }

            var endVerifyFault = dtMovements.AsEnumerable().Where(row => row.Field<DateTime>("date") >= schedule.StartOfDay && row.Field<DateTime>("date") <= schedule.EndOfDay).Any();

            return !endVerifyFault;
        }
        /// <summary>
        /// Returns how late the day's first entry is, or zero. Entry rows are checked in row order,
        /// and the first entry at or before `StopEntryHourDate` means not late. A late entry is
        /// measured only when it is row 0. A late entry at a later index is passed over and the
        /// loop goes on. Only the schedule's first break is considered. The day's absences are
        /// loaded before the empty-movements check.
        /// </summary>
        public TimeSpan VerifyLate(DataTable dtMovements, ScheduleDto schedule)
        {
            if (!schedule.EmployeeHasSchedule || schedule.Isento)
            {
                return TimeSpan.Zero;
            }

            var absences = new Absences(_logic);

            var absencesList = absences.GetAbsencesArrayList(schedule.StartOfDay, schedule.EndOfDay, schedule.IdEmployees.ToString(), false);

            var brk = schedule.BreaksList?.FirstOrDefault();

            if (dtMovements == null || dtMovements.Rows.Count == 0)
            {
                return TimeSpan.Zero;
            }

            foreach (DataRow rowTodayMoviment in dtMovements.Rows)
            {
                try
                {
                    if (SharedUtils.IsEntryMovement(rowTodayMoviment["movimentType"].ToString(), false))
                    {
                        var movDate = Convert.ToDateTime(rowTodayMoviment["date"]);

                        if (movDate <= schedule.StopEntryHourDate)
                        {
                            return TimeSpan.Zero;
                        }

                        if (movDate > schedule.StopEntryHourDate && dtMovements.Rows.IndexOf(rowTodayMoviment) == 0)
                        {
                            // The lateness is measured from `EntryHourDate` when
                            // `ToleranceCountToLateEntry` is set, and from `StopEntryHourDate`
                            // otherwise.
                            return GetAbsenceTime(movDate, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? schedule.EntryHourDate : schedule.StopEntryHourDate, absencesList, brk);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A row that throws is logged, with the client id in front when the cloud mode
                    // is on, and the loop moves on to the next row.
                    Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "ApplicationCore (verifyFault) - Verifying mov type.", ex);
                }
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Turns an entry time into lateness against the reference time `stopEntryHour2`. With no
        /// absences, or when the current absence has the fixed reason id below, the raw delay
        /// counts, minus any overlap with the break unless `BreakCountToLateTime` is set. With an
        /// absence, only the time before the absence starts and the time after it ends count.
        /// </summary>
        public TimeSpan GetAbsenceTime(DateTime movDate, DateTime stopEntryHour2, ArrayList absencesList, BreakDto brk)
        {
            var isNotAnAbsence = false;

            if (absencesList == null || absencesList.Count == 0)
            {
                isNotAnAbsence = true;
            }

            Absences absenceToCheck = null;

            if (!isNotAnAbsence)
            {
                absenceToCheck = GetCurrentAbsence(absencesList, movDate);

                // An absence with this fixed reason id is handled as if there were no absence.
                if (absenceToCheck != null && absenceToCheck.IdReason == "de0032ab-357b-42e9-9188-d61592dbe2c5")
                {
                    isNotAnAbsence = true;
                }
            }

            if (isNotAnAbsence)
            {
                if (_logic.Parameters.ParametersDto.BreakCountToLateTime || brk == null)
                {
                    return movDate - stopEntryHour2;
                }
                else
                {
                    // The break's clock times are placed on the movement's date with seconds set
                    // to zero. Here `EntryHour` is when the break starts and `ExitHour` is when it
                    // ends.
                    var entryTimeToCheck = new DateTime(movDate.Year, movDate.Month, movDate.Day, brk.EntryHour.Hour, brk.EntryHour.Minute, 0);
                    var stopEntryHourTimeToCheck = new DateTime(movDate.Year, movDate.Month, movDate.Day, brk.ExitHour.Hour, brk.ExitHour.Minute, 0);

                    // A break time earlier than the reference is moved to the next day, so a break
                    // after midnight on an overnight schedule still falls after the reference.
                    if(entryTimeToCheck < stopEntryHour2)
                    {
                        entryTimeToCheck = entryTimeToCheck.AddDays(1);
                    }

                    if (stopEntryHourTimeToCheck < stopEntryHour2)
                    {
                        stopEntryHourTimeToCheck = stopEntryHourTimeToCheck.AddDays(1);
                    }

                    // For a reference of 09:00 and a break from 12:00 to 13:00, an entry at 12:30
                    // gives 3:30 - 0:30 = 3:00. An entry at 14:00 falls in the next branch and
                    // gives 5:00 - 1:00 = 4:00.
                    if (movDate > entryTimeToCheck && movDate < stopEntryHourTimeToCheck)
                    {
                        return movDate - stopEntryHour2 - (movDate - entryTimeToCheck);
                    }
                    else if (movDate > entryTimeToCheck && movDate > stopEntryHourTimeToCheck)
                    {
                        return movDate - stopEntryHour2 - (stopEntryHourTimeToCheck - entryTimeToCheck);
                    }
                    else
                    {
                        return movDate - stopEntryHour2;
                    }
                }
            }
            else
            {
                var tsReturn = TimeSpan.Zero;
                var tsLate = TimeSpan.Zero;
                if (absenceToCheck == null)
                {
                    absenceToCheck = GetCurrentAbsence(absencesList, movDate);
                }

                // No absence starts at or before the entry, so the whole delay counts.
                if (absenceToCheck == null)
                {
                    return movDate - stopEntryHour2;
                }
                // `tsLate` stays zero when the absence starts at or before the reference.
                if (absenceToCheck.StartDate > stopEntryHour2)
                {
                    tsLate = absenceToCheck.StartDate.Subtract(stopEntryHour2);
                }
                // An entry made during the absence counts only the gap before the absence. An
                // entry before the absence start counts nothing.
                if (movDate >= absenceToCheck.StartDate && movDate <= absenceToCheck.EndDate)
                {
                    tsReturn = tsReturn.Add(tsLate);
                }
                else if (movDate > absenceToCheck.EndDate)
                {
                    // For a reference of 09:00, an absence from 09:30 to 10:30 and an entry at
                    // 11:00 with no break, the result is 0:30 + 0:30 = 1:00.
                    if (brk == null)
                    {
                        var tsLateAfterAbsence = movDate.Subtract(absenceToCheck.EndDate);

                        if (tsLate >= TimeSpan.Zero)
                        {
                            tsReturn = tsReturn.Add(tsLate);
                        }

                        if (tsLateAfterAbsence >= TimeSpan.Zero)
                        {
                            tsReturn = tsReturn.Add(tsLateAfterAbsence);
                        }
                    }
                    else
                    {
                        var tsLateAfterAbsence = GetLateAfterAbsence(brk, movDate, absenceToCheck.EndDate);

                        if (tsLate >= TimeSpan.Zero)
                        {
                            tsReturn = tsReturn.Add(tsLate);
                        }

                        if (tsLateAfterAbsence >= TimeSpan.Zero)
                        {
                            tsReturn = tsReturn.Add(tsLateAfterAbsence);
                        }
                    }
                }

                return tsReturn;
            }
        }

        /// <summary>
        /// Returns the first absence in list order whose start is at or before `mov`, without
        /// looking at its end, so the result depends on how the list is ordered. Returns null when
        /// none qualifies. The elements are cast to `Absences`.
        /// </summary>
        public Absences GetCurrentAbsence(ArrayList absencesList, DateTime mov)
        {
            foreach (Absences cur in absencesList)
            {
                if (mov >= cur.StartDate)
                {
                    return cur;
                }
            }

            return null;
        }

        /// <summary>
        /// Measures the lateness between an absence's end and the entry, leaving out the break. For
        /// an absence ending at 10:00, a break from 12:00 to 13:00 and an entry at 13:30, the
        /// result is 0:30 + 2:00 = 2:30. An entry before `absenceStop` that is not after the break
        /// gives zero.
        /// </summary>
        public TimeSpan GetLateAfterAbsence(BreakDto brk, DateTime movDate, DateTime absenceStop)
        {
            // At the exact break start this first case wins and returns the entry time minus
            // `absenceStop`.
            if (movDate <= brk.EntryHourDate && movDate >= absenceStop)
            {
                return movDate.Subtract(absenceStop);
            }

            if (movDate >= brk.EntryHourDate && movDate <= brk.ExitHourDate && brk.EntryHourDate >= absenceStop)
            {
                return brk.EntryHourDate.Subtract(absenceStop);
            }

            if (movDate >= brk.ExitHourDate)
            {
                TimeSpan tsReturn2 = TimeSpan.Zero;
                tsReturn2 = tsReturn2.Add(movDate.Subtract(brk.ExitHourDate));
                if (brk.EntryHourDate >= absenceStop)
                {
                    tsReturn2 = tsReturn2.Add(brk.EntryHourDate.Subtract(absenceStop));
                }

                return tsReturn2;
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Returns the total break time. The out value holds only the breaks flagged
        /// `CountToRemoveLunchHour`. An exempt schedule uses `TsIsentoBreakTime` for both. A
        /// missing or empty break list gives zero for both.
        /// </summary>
        public TimeSpan GetExpectedBreakTimeFromSchedule(ScheduleDto schedule, out TimeSpan breakTimeToRemove)
        {
            var tsReturn = TimeSpan.Zero;
            breakTimeToRemove = TimeSpan.Zero;

            if (schedule.Isento)
            {
                tsReturn = schedule.TsIsentoBreakTime;
                breakTimeToRemove = schedule.TsIsentoBreakTime;
            }
            else if (schedule.BreaksList != null && schedule.BreaksList.Count > 0)
            {
                foreach (var currentBreak in schedule.BreaksList)
                {
                    tsReturn += currentBreak.TsDuration;

                    if (currentBreak.CountToRemoveLunchHour)
                    {
                        breakTimeToRemove += currentBreak.TsDuration;
                    }
                }
            }

            return tsReturn;
        }

        /// <summary>
        /// For a day without a schedule, takes the day-change hour and the previous-day flag from
        /// yesterday's schedule, or else from tomorrow's. Tomorrow is checked only when yesterday
        /// has none. With neither, the given hour comes back and the flag is false.
        /// </summary>
        public DateTime VerifyHourToChangeDayWithoutSchedule(string idEmployee, DateTime date, DateTime hourToChangeDay, out bool startPreviousDay)
        {
            startPreviousDay = false;

            if (HasEmployeeSchedule(idEmployee, date.AddDays(-1), out var dtScheduleYesterday, out var changedScheduleYesterday, out var schoolScheduleYesterday))
            {
                if (dtScheduleYesterday != null && dtScheduleYesterday.Rows.Count > 0)
                {
                    hourToChangeDay = Convert.ToDateTime(dtScheduleYesterday.Rows[0]["hourToChangeDay"]);
                    startPreviousDay = Convert.ToBoolean(dtScheduleYesterday.Rows[0]["startPreviousDay"]);
                }
            }
            else if (HasEmployeeSchedule(idEmployee, date.AddDays(1), out var dtScheduleDayAfter, out var changedScheduleDayAfter, out var schoolScheduleDayAfter))
            {
                if (dtScheduleDayAfter != null && dtScheduleDayAfter.Rows.Count > 0)
                {
                    hourToChangeDay = Convert.ToDateTime(dtScheduleDayAfter.Rows[0]["hourToChangeDay"]);
                    startPreviousDay = Convert.ToBoolean(dtScheduleDayAfter.Rows[0]["startPreviousDay"]);
                }
            }

            return hourToChangeDay;
        }

        /// <summary>
        /// Deletes generated absences in the range. Without a cached list, the database chooses
        /// which to remove and each returned row is deleted. With a cached list, only absences with
        /// no comments that overlap the range and have a system-fault reason are deleted. Deleted
        /// entries are not removed from `ListAbsences`.
        /// </summary>
        public void RemoveFaultToAbsences(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime startDate, DateTime endDate, DateTime date, bool isento)
        {
            if (employeesWorkResumeInformation.ListAbsences == null)
            {
                var employeeAbsencesToRemove = _logic.DbMethods.GetEmployeeAbsencesToRemove(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), startDate, endDate, date, isento);

                if (employeeAbsencesToRemove != null && employeeAbsencesToRemove.Rows.Count > 0)
                {
                    foreach (DataRow absencesToDel in employeeAbsencesToRemove.Rows)
                    {
                        _logic.DbMethods.delEmployeeAbsences(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), absencesToDel["idAbsences"].ToString());
                    }
                }
            }
            else
            {
                // The three tests together match any overlap: the absence starts inside the range,
                // or the range's start or end falls inside the absence.
                var absencesToDel = employeesWorkResumeInformation.ListAbsences
                       .Where(x => string.IsNullOrEmpty(x.Absence.Comments) &&
                           ((x.Absence.StartDate >= startDate && x.Absence.StartDate <= endDate) ||
                           (startDate >= x.Absence.StartDate && startDate <= x.Absence.EndDate) ||
                           (endDate >= x.Absence.StartDate && endDate <= x.Absence.EndDate)))
                       .ToList();

                if (absencesToDel.Count > 0)
                {
                    foreach (var abs in absencesToDel)
                    {
                        if (SharedUtils.IsSystemFault(abs.Absence.Reason, true))
                        {
                            _logic.DbMethods.delEmployeeAbsences(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), abs.Absence.IdAbsences.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores one absence unless it overlaps an absence already in `listAbsencesOfDay`. The
        /// duration is `ts` when given, otherwise end minus start, reduced by break time when a
        /// break flag is set. The absence is kept only if at least one minute remains. The return
        /// value is the duration that was counted. It is zero on overlap, and a value under a
        /// minute is returned without being saved. Callers subtract the returned value from their
        /// remaining time.
        /// </summary>
        public TimeSpan CheckIfCanAddAbsence(Guid idEmployees, DateTime startAbsenceDate, DateTime endAbsenceDate, Guid idReason, bool checkBreakForLate, bool checkBreakForEarlyExit, ScheduleDto schedule, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences, TimeSpan? ts = null)
        {
            var timeRemovedForBreaks = new TimeSpan();

            // The intervals are half-open, so absences that only touch at an endpoint do not
            // overlap.
            if (!listAbsencesOfDay.Where(x => (x.Absence.StartDate>= startAbsenceDate && x.Absence.StartDate < endAbsenceDate) ||
                    (x.Absence.EndDate > startAbsenceDate && x.Absence.EndDate <= endAbsenceDate) ||
                    (x.Absence.StartDate < startAbsenceDate && x.Absence.EndDate > endAbsenceDate)).ToList().Any())
            {
                if (!ts.HasValue)
                {
                    timeRemovedForBreaks = endAbsenceDate - startAbsenceDate;
                }
                else
                {
                    timeRemovedForBreaks = ts.Value;
                }

                // Either break flag requires a non-null schedule with a `BreaksList`.
                if (checkBreakForLate && !_logic.Parameters.ParametersDto.BreakCountToLateTime)
                {
                    foreach (var brk in schedule.BreaksList)
                    {
                        // A break that ended before the absence's end is removed, capped at the
                        // break's `TsDuration`. A break still running at the absence's end removes
                        // only its elapsed part, with the same cap.
                        if (endAbsenceDate > brk.EntryHour && endAbsenceDate > brk.ExitHour)
                        {
                            var breakDuration = brk.ExitHour - brk.EntryHour;

                            if (breakDuration > brk.TsDuration)
                            {
                                breakDuration = brk.TsDuration;
                            }

                            timeRemovedForBreaks -= breakDuration;
                        }
                        else if (endAbsenceDate > brk.EntryHour && endAbsenceDate < brk.ExitHour)
                        {
                            var tmp = endAbsenceDate - brk.EntryHour;

                            if (tmp > brk.TsDuration)
                            {
                                tmp = brk.TsDuration;
                            }

                            timeRemovedForBreaks -= tmp;
                        }
                    }
                }

                if (checkBreakForEarlyExit)
                {
                    foreach (var brk in schedule.BreaksList)
                    {
                        // On an early exit, every break ending after the absence start removes its
                        // full duration.
                        if (startAbsenceDate < brk.ExitHour)
                        {
                            timeRemovedForBreaks = timeRemovedForBreaks.Subtract(brk.TsDuration);
                        }
                        else if (startAbsenceDate < brk.EntryHour)
                        {
                            var tmp = brk.EntryHour - startAbsenceDate;

                            if (tmp > brk.TsDuration)
                            {
                                timeRemovedForBreaks = timeRemovedForBreaks.Subtract(brk.TsDuration);
                            }
                            else
                                timeRemovedForBreaks = timeRemovedForBreaks.Subtract(tmp);
                        }
                    }
                }

                // `Hours` and `Minutes` are the `TimeSpan` components, so whole days and seconds
                // are not stored.
                if (timeRemovedForBreaks.TotalMinutes >= 1)
                {
                    var newAbsence = new AbsenceDto
                    {
                        IdEmployees = idEmployees,
                        StartDate = startAbsenceDate,
                        EndDate = endAbsenceDate,
                        Reason = idReason,
                        Approved = _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults,
                        Hours = timeRemovedForBreaks.Hours,
                        Minutes = timeRemovedForBreaks.Minutes
                    };

                    // The absence joins the in-memory list only if the insert reports success. The
                    // employee link and the total below are updated either way.
                    if(_logic.DbMethods.AddAbsenceDto(newAbsence))
                    {
                        listAbsencesOfDay.Add(new AbsenceWithReasonDto
                        {
                            Absence = newAbsence,
                            Reason = _logic.AuxiliarTables.Reasons.Where(x => x.IdReasons == idReason).FirstOrDefault()
                        });
                    }

                    _logic.DbMethods.AddEmployeesAbsences(idEmployees.ToString(), newAbsence.IdAbsences.ToString());

                    tsTotalAbsences = tsTotalAbsences.Add(timeRemovedForBreaks);
                }
            }

            return timeRemovedForBreaks;
        }

        /// <summary>
        /// Places fault time for a day. With `full`, it covers the whole scheduled span. Otherwise
        /// it spends `ts` in pieces: gaps before existing absences, a late first entry, returns
        /// after breaks, exits before breaks or before the scheduled exit. Whatever is left goes
        /// after the last movement or at the end of the day. Without a schedule, `timeAbsence`
        /// stays zero and the method returns at the zero check near the end.
        /// </summary>
        public void addFaultToAbsences(Guid idEmployee, DateTime date, bool full, TimeSpan ts, DataTable todayMoviments, ScheduleDto schedule, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            var timeAbsence = TimeSpan.Zero;

            var employeeStartAbsenceDate = date;
            var employeeEndAbsenceDate = date;
            DateTime absenceStartDate;
            DateTime absenceEndDate;
            
            if (schedule.EmployeeHasSchedule)
            {

                if (full)
                {
                    if (schedule.Isento)
                    {
                        employeeStartAbsenceDate = schedule.StartOfDay;
                        employeeEndAbsenceDate = schedule.EndOfDay;
                    }
                    else
                    {
                        employeeStartAbsenceDate = schedule.EntryHourDate;
                        employeeEndAbsenceDate = schedule.ExitHourDate;
                    }

                    // The duration passed on comes from `CalculateAbsenceTime`, not from the span
                    // itself.
                    timeAbsence = CalculateAbsenceTime(schedule, date.Date, employeeStartAbsenceDate, employeeEndAbsenceDate, TimeSpan.FromMinutes(0));

                    CheckIfCanAddAbsence(idEmployee, employeeStartAbsenceDate, employeeEndAbsenceDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, timeAbsence);

                    return;
                }
                else
                {
                    timeAbsence = ts;

                    if (todayMoviments.Rows.Count == 0)
                    {
                        if (schedule.Isento)
                        {
                            employeeStartAbsenceDate = schedule.StartOfDay;
                        }
                        else
                        {
                            if (listAbsencesOfDay.Count > 0)
                            {
                                // A copy is iterated because `CheckIfCanAddAbsence` appends to
                                // `listAbsencesOfDay` during the loop.
                                foreach (var item in listAbsencesOfDay.ToList())
                                {
                                    // For an entry at 09:00, an absence at 11:00 and 3:00 to
                                    // place, the fault runs from 09:00 to 10:58. That stores 1:58
                                    // and leaves 1:02.
                                    var tmpAbsStart = item.Absence.StartDate;
                                    if (tmpAbsStart > schedule.EntryHourDate)
                                    {
                                        tmpAbsStart = tmpAbsStart.AddMinutes(-1);
                                        if (tmpAbsStart - schedule.EntryHourDate > timeAbsence)
                                        {
                                            tmpAbsStart = schedule.EntryHourDate.Add(timeAbsence);
                                        }
                                        timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, schedule.EntryHourDate, tmpAbsStart.AddMinutes(-1), Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));

                                        if (timeAbsence.TotalMinutes <= 0)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // The remainder is placed so that it ends at the scheduled exit.
                                if (timeAbsence.TotalMinutes > 0)
                                {
                                    employeeEndAbsenceDate = schedule.ExitHourDate;
                                    employeeStartAbsenceDate = employeeEndAbsenceDate.AddMinutes(-timeAbsence.TotalMinutes);
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // For an exit at 18:00 and a `ts` of 1:30, the fault runs from
                                // 16:30 to 18:00.
                                employeeEndAbsenceDate = schedule.ExitHourDate;
                                employeeStartAbsenceDate = employeeEndAbsenceDate.AddMinutes(-ts.TotalMinutes);
                            }
                        }
                    }
                    else
                    {
                        if (schedule.Isento)
                        {
                            employeeStartAbsenceDate = schedule.StartOfDay;
                        }
                        else
                        {
                            for (int i = 0; i < todayMoviments.Rows.Count; i++)
                            {
                                var tmpMovDate = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                var tmpMovType = todayMoviments.Rows[i]["movimentType"].ToString();

                                if (SharedUtils.IsEntryMovement(tmpMovType, false))
                                {
                                    if (i == 0)
                                    {
                                        // A late first entry becomes a fault from the scheduled
                                        // entry to the movement, capped at the remaining time.
                                        if (tmpMovDate > schedule.EntryHourDate)
                                        {
                                            if (tmpMovDate - schedule.EntryHourDate > timeAbsence)
                                            {
                                                tmpMovDate = schedule.EntryHourDate.Add(timeAbsence);
                                            }
                                            timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, schedule.EntryHourDate, tmpMovDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));

                                            if (timeAbsence.TotalMinutes <= 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For a later entry, each break that ended before the
                                        // movement yields a fault from the break end to the entry.
                                        foreach (var brk in schedule.BreaksList)
                                        {
                                            var tmpDateToSave = tmpMovDate;
                                            if (tmpMovDate > brk.ExitHour)
                                            {
                                                var tmpDuration = tmpMovDate - brk.ExitHour;
                                                if (tmpDuration > timeAbsence)
                                                {
                                                    tmpMovDate = brk.ExitHour.Add(timeAbsence);
                                                }
                                                timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, brk.ExitHour, tmpMovDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));

                                                // Moves the reference back by the gap just measured.
                                                // When the fault was not capped, this lands on the
                                                // break's end.
                                                tmpDateToSave = tmpMovDate.Add(-tmpDuration);

                                                if (timeAbsence.TotalMinutes <= 0)
                                                {
                                                    break;
                                                }
                                            }

                                            if (i > 0)
                                            {
                                                // When the previous movement has this fixed type id,
                                                // time beyond the break's length is also a fault,
                                                // ending at the reference point.
                                                if (todayMoviments.Rows[i - 1]["movimentType"].ToString() == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                                {
                                                    var tmpDate = SharedUtils.GetDateTime(todayMoviments.Rows[i - 1]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                                    var tmpDuration = tmpDateToSave - tmpDate;
                                                    var tmpDurationBrk = new TimeSpan(brk.Duration.Hour, brk.Duration.Minute, brk.Duration.Second);

                                                    if (tmpDuration > tmpDurationBrk)
                                                    {
                                                        var tmpFaultDuration = tmpDuration - tmpDurationBrk;

                                                        if(tmpFaultDuration > timeAbsence)
                                                        {
                                                            tmpFaultDuration = timeAbsence;
                                                        }

                                                        var tmpDateToSaveAbsence = tmpDateToSave.AddMinutes(-tmpFaultDuration.TotalMinutes);

                                                        if (tmpDateToSave - tmpDateToSaveAbsence > timeAbsence)
                                                        {
                                                            tmpDateToSaveAbsence = tmpDateToSave.Add(-timeAbsence);
                                                        }

                                                        timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, tmpDateToSaveAbsence, tmpDateToSave, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));

                                                        if (timeAbsence.TotalMinutes <= 0)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (SharedUtils.IsExitMovement(tmpMovType, false))
                                {
                                    // A final exit creates faults up to each later break start.
                                    // Each break is then skipped by its duration, and a last fault
                                    // runs up to the scheduled exit.
                                    if (i == todayMoviments.Rows.Count - 1)
                                    {
                                        foreach (var brk in schedule.BreaksList)
                                        {
                                            if (tmpMovDate < brk.EntryHour)
                                            {
                                                if (brk.EntryHour - tmpMovDate > timeAbsence)
                                                {
                                                    // This assigns to the schedule's own break object,
                                                    // so later readers of this `BreaksList` see the
                                                    // shortened start.
                                                    brk.EntryHour = tmpMovDate.Add(timeAbsence);
                                                }
                                                timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, tmpMovDate, brk.EntryHour, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));
                                                tmpMovDate = brk.EntryHour.Add(brk.TsDuration);

                                                if (timeAbsence.TotalMinutes <= 0)
                                                {
                                                    break;
                                                }
                                            }
                                        }

                                        if (tmpMovDate < schedule.ExitHourDate)
                                        {
                                            if (schedule.ExitHourDate - tmpMovDate > timeAbsence)
                                            {
                                                tmpMovDate = schedule.ExitHourDate.Add(-timeAbsence);
                                            }
                                            timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, tmpMovDate, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));

                                            if (timeAbsence.TotalMinutes <= 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An exit that is not the last creates faults only up to
                                        // the next break starts.
                                        foreach (var brk in schedule.BreaksList)
                                        {
                                            if (tmpMovDate < brk.EntryHour)
                                            {
                                                if (brk.EntryHour - tmpMovDate > timeAbsence)
                                                {
                                                    brk.EntryHour = tmpMovDate.Add(timeAbsence);
                                                }
                                                timeAbsence = timeAbsence.Add(-CheckIfCanAddAbsence(idEmployee, tmpMovDate, brk.EntryHour, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences));

                                                if (timeAbsence.TotalMinutes <= 0)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // The `break` statements inside the break loops end only those
                                // loops. This check ends the movement loop once nothing is left.
                                if (timeAbsence.TotalMinutes <= 0)
                                {
                                    break;
                                }
                            }

                            // The remainder starts one second after the last movement's stored
                            // time. Seconds are kept here because `Convert.ToDateTime` is used.
                            // The end stays on `date`, and the stored length comes from
                            // `timeAbsence`.
                            if (timeAbsence.TotalMinutes > 0)
                            {
                                employeeStartAbsenceDate = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]).AddSeconds(1);
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // Both bounds are rebuilt on `date`'s calendar day from the computed clock times.
            absenceStartDate = new DateTime(date.Year, date.Month, date.Day, employeeStartAbsenceDate.Hour, employeeStartAbsenceDate.Minute, employeeStartAbsenceDate.Second);
            absenceEndDate = new DateTime(date.Year, date.Month, date.Day, employeeEndAbsenceDate.Hour, employeeEndAbsenceDate.Minute, employeeEndAbsenceDate.Second);

            // On an exempt schedule the start is kept as computed, and the end is the start plus
            // the fault length.
            if (schedule.Isento)
            {
                absenceStartDate = employeeStartAbsenceDate;
                absenceEndDate = absenceStartDate.Add(timeAbsence);
            }

            // A start earlier than the schedule's start of day, or an end before the start, is
            // moved to the next day, which covers overnight schedules.
            if (absenceStartDate < schedule.StartOfDay)
            {
                absenceStartDate = absenceStartDate.AddDays(1);
            }

            if (absenceEndDate < absenceStartDate)
            {
                absenceEndDate = absenceEndDate.AddDays(1);
            }

            // A length with zero hours and zero minutes stores nothing.
            if (timeAbsence.Hours == 0 && timeAbsence.Minutes == 0)
            {
                return;
            }

            CheckIfCanAddAbsence(idEmployee, absenceStartDate, absenceEndDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, timeAbsence);
        }

        /// <summary>
        /// Creates a new `Schedules` helper on every call and returns its lookup results.
        /// </summary>
        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable dtSchedule, out bool changedSchedule, out bool schoolSchedule)
        {
            var schedules = new Schedules(_logic);

            return schedules.HasEmployeeSchedule(idEmployee, date, out dtSchedule, out changedSchedule, out schoolSchedule);
        }

        /// <summary>
        /// A null or empty table counts as exempt. Otherwise the first row's `isento` column
        /// decides.
        /// </summary>
        public bool IsEmployeeScheduleIsento(DataTable dtSchedule)
        {
            if (dtSchedule == null || dtSchedule.Rows.Count == 0)
            {
                return true;
            }

            return Convert.ToBoolean(dtSchedule.Rows[0]["isento"]);
        }
    }
}
