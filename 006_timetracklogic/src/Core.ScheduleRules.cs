/*
 * Applies one employee's daily schedule rules to that day's movements and to the running totals
 * passed in by reference. Each method reads rows with "date" and "movimentType" columns, the
 * ScheduleDto and the global flags in _logic.Parameters.ParametersDto. One group of methods
 * records absences through CheckIfCanAddAbsence, which shares listAbsencesOfDay and
 * tsTotalAbsences with the caller. The other group reworks extra and effective hours: it subtracts
 * overlong breaks, a dinner hour and tolerance minutes, rebuilds extra hours from work outside the
 * schedule, and caps them by day, week, month and year. The yearly, monthly and weekly caps read
 * stored work summaries for earlier days through GetWorkResume.
 */
using DataLayer;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Creates absences for the unworked parts of the one or two fixed windows in a schedule.
        /// It acts only when the employee is not on vacancies, has a schedule and
        /// FaultInCaseOfMissingFixedSchedule is on. Results go into the shared absence list and
        /// total.
        /// </summary>
        private void HandleFixedSchedules(DataTable todayMoviments, DateTime date, bool isHoliday, bool onVacancies, ScheduleDto schedule, Guid idEmployees, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (!onVacancies && this._logic.Parameters.ParametersDto.FaultInCaseOfMissingFixedSchedule && schedule.EmployeeHasSchedule)
            {
                // A holiday counts as a normal day only when
                // HolidayAsNormalDayIfEmployeeHasSchedule is set. The same test is repeated in
                // most methods below.
                if (!isHoliday || (isHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                {
                    // With movements, gaps are found between the clockings. With no movements,
                    // each whole window is charged and then trimmed around absences already on the
                    // list.
                    if (todayMoviments.Rows.Count > 0)
                    {
                        //We have movments
                        if (schedule.Fixed1)
                        {
                            //Check first fixed
                            ProcessFixedSchedule(todayMoviments, date, schedule.FixedStart1Date, schedule.FixedStop1Date, idEmployees, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        }
                        // Window 2 is checked on its own after window 1, so both windows can
                        // produce absences on the same day.
                        if (schedule.Fixed2)
                        {
                            //Check second fixed
                            ProcessFixedSchedule(todayMoviments, date, schedule.FixedStart2Date, schedule.FixedStop2Date, idEmployees, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                    else if (todayMoviments.Rows.Count == 0)
                    {
                        //MOvimentos Vazios
                        if (schedule.Fixed1)
                        {
                            // The Fixed1 and Fixed2 flags choose which windows exist, each with
                            // its own start and stop date.
                            ProcessFixedScheduleWithoutMovements(date, schedule.FixedStart1Date, schedule.FixedStop1Date, idEmployees, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        }
                        if (schedule.Fixed2)
                        {
                            ProcessFixedScheduleWithoutMovements(date, schedule.FixedStart2Date, schedule.FixedStop2Date, idEmployees, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the parts of one fixed window (startFixedDate to stopFixedDate) that no clocking
        /// covers and charges them under Oids.idReasonsFaultFixedSchedule. The code treats row 0 as
        /// the first movement and the last row as the last, so it relies on the rows being in date
        /// order.
        /// </summary>
        private void ProcessFixedSchedule(DataTable todayMoviments, DateTime date, DateTime startFixedDate, DateTime stopFixedDate, Guid idEmployees, ScheduleDto schedule, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // A single clocking cannot close an interval, so the whole window is charged.
            if (todayMoviments.Rows.Count == 1)
            {
                CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
            }
            else
            {
                // faltaCriada is set once any check below returns a positive duration. It decides
                // whether the fallback check after the loop runs.
                bool faltaCriada = false;
                //Have more than one movment
                for (int i = 0; i < todayMoviments.Rows.Count; i++)
                {
                    string type = todayMoviments.Rows[i]["movimentType"].ToString();
                    DateTime movmentDate = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], false);
                    // movmentDate2 drops the seconds when IgnoreSecondsOfMovements is set. The
                    // range queries below still use the raw movmentDate.
                    DateTime movmentDate2 = _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements ? movmentDate.IgnoreSeconds() : movmentDate;
                    if (SharedUtils.IsEntryMovement(type, false))
                    {
                        // An entry strictly inside the window closes a gap. The gap starts at the
                        // first row after the window start and at least one second before this
                        // entry, or at the window start if there is none. Example: window
                        // 09:00–13:00 with a single entry at 09:30 gives an absence from 09:00 to
                        // 09:30.
                        if (movmentDate2 > startFixedDate && movmentDate2 < stopFixedDate)
                        {
                            DataRow[] currMoviment = todayMoviments.Select("date > '" + Utils.DateTimeToString(startFixedDate) + "' AND date <= '" + Utils.DateTimeToString(movmentDate.AddSeconds(-1)) + "'");
                            DateTime currDate = startFixedDate;
                            if (currMoviment.Length > 0)
                            {
                                // Only the first matching row is taken, in table order, as the
                                // start of the gap.
                                currDate = Convert.ToDateTime(currMoviment[0]["date"]);
                            }

                            var result = CheckIfCanAddAbsence(idEmployees, currDate, movmentDate2, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);

                            if (result.TotalMinutes > 0)
                                faltaCriada = true;
                        }
                        else if (i == 0 && movmentDate2 > stopFixedDate)
                        {
                            var result = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                            if (result.TotalMinutes > 0)
                                faltaCriada = true;
                        }
                    }
                    else if (SharedUtils.IsExitMovement(type, false))
                    {
                        // An exit inside the window opens a gap. The gap ends at the next row
                        // before the window stop, or at the stop itself. Example: window
                        // 09:00–13:00, exit at 10:00 and entry at 11:00 give an absence from 10:00
                        // to 11:00.
                        if (movmentDate2 > startFixedDate && movmentDate2 < stopFixedDate)
                        {
                            DataRow[] nextMoviment = todayMoviments.Select("date >= '" + Utils.DateTimeToString(movmentDate.AddSeconds(1)) + "' AND date < '" + Utils.DateTimeToString(stopFixedDate) + "'");
                            DateTime nextDate = stopFixedDate;
                            if (nextMoviment.Length > 0)
                            {
                                nextDate = Convert.ToDateTime(nextMoviment[0]["date"]);
                                // The next row has just been used as the gap's end, so the loop
                                // skips it. Without this skip, that entry would be handled again
                                // by the entry branch and charge the same gap a second time.
                                i++;
                            }
                            var result = CheckIfCanAddAbsence(idEmployees, movmentDate2, nextDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                            if (result.TotalMinutes > 0)
                                faltaCriada = true;
                        }
                        else if (i == (todayMoviments.Rows.Count - 1) && movmentDate2 < startFixedDate)
                        {
                            var result = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                            if (result.TotalMinutes > 0)
                                faltaCriada = true;
                        }
                    }
                }
                // This fallback runs only when no gap was charged. If the last clocking at or
                // before the window start is an exit and the first at or after the window stop is
                // an entry, the employee was out across the whole window, so all of it is charged.
                if (!faltaCriada)
                {
                    DataRow[] before = todayMoviments.Select("date <= '" + Utils.DateTimeToString(startFixedDate) + "'");
                    if (before.Length > 0)
                    {
                        var beforeMoviment = before[before.Length - 1]["movimentType"].ToString();
                        DataRow[] after = todayMoviments.Select("date >= '" + Utils.DateTimeToString(stopFixedDate) + "'");

                        if (after.Length > 0)
                        {
                            var afterMoviment = after[0]["movimentType"].ToString();
                            if (SharedUtils.IsExitMovement(beforeMoviment, false) && SharedUtils.IsEntryMovement(afterMoviment, false))
                            {
                                var result = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used when the day has no movements. It first charges the whole fixed window. If that
        /// returns zero minutes, it looks at absences already on the list that start or end
        /// strictly inside the window and tries to charge the uncovered edges. Example: window
        /// 14:00–18:00 with an existing absence 15:00–16:00 leads to tries for 14:00–15:00 and
        /// 16:00–18:00.
        /// </summary>
        private void ProcessFixedScheduleWithoutMovements(DateTime date, DateTime startFixedDate, DateTime stopFixedDate, Guid idEmployees, ScheduleDto schedule, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            var result = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
            if (result.TotalMinutes == 0)
            {
                //Checks if has absence not known absences
                foreach (var absence in listAbsencesOfDay)
                {
                    // Only a start strictly inside the window produces a piece before it. A start
                    // equal to a window limit adds nothing.
                    if (startFixedDate < absence.Absence.StartDate && absence.Absence.StartDate < stopFixedDate)
                    {
                        CheckIfCanAddAbsence(idEmployees, startFixedDate, absence.Absence.StartDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                    }
                    if (startFixedDate < absence.Absence.EndDate && absence.Absence.EndDate < stopFixedDate)
                    {
                        // The leading piece and the trailing piece are tested separately, so an
                        // absence wholly inside the window can yield both pieces.
                        CheckIfCanAddAbsence(idEmployees, absence.Absence.EndDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                    }
                }
            }
        }

        /// <summary>
        /// When AddAbsenceIfNoBreakMovements is on and the day has exactly two clockings, a break
        /// that lies wholly between them was never clocked out and back in. Such a break is charged
        /// under Oids.idReasonsFault.
        /// </summary>
        public void HandleAddAbsenceIfNoBreakMovements(Guid idEmployees, DataTable todayMoviments, bool isHoliday, bool onVacancies, ScheduleDto schedule, DateTime date, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // Any other count of rows, including zero or four, skips the rule.
            if (this._logic.Parameters.ParametersDto.AddAbsenceIfNoBreakMovements && todayMoviments.Rows.Count == 2)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                {
                    if (!onVacancies && schedule.EmployeeHasSchedule)
                    {
                        DateTime date1 = Convert.ToDateTime(todayMoviments.Rows[0]["date"]);
                        DateTime date2 = Convert.ToDateTime(todayMoviments.Rows[1]["date"]);
                        foreach (var breake in schedule.BreaksList)
                        {
                            // The first clocking must fall before the break's EntryHour and the
                            // second after its ExitHour. A clocking at exactly either limit does
                            // not qualify.
                            if(date1 < breake.EntryHour && date2 > breake.ExitHour)
                            {
                                // When TsInterval exceeds TsDuration, only the break's duration
                                // from EntryHour is charged; otherwise the span runs up to
                                // ExitHour. Example: EntryHour 12:00, ExitHour 14:00, TsDuration
                                // 1h and a larger TsInterval give 12:00–13:00.
                                CheckIfCanAddAbsence(idEmployees, breake.EntryHour, 
                                    breake.TsInterval > breake.TsDuration
                                    ? breake.EntryHour.Add(breake.TsDuration) 
                                    : breake.ExitHour, 
                                    Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Despite the absence parameters, this method changes only hour totals. For each exit
        /// followed by an entry, any time beyond the matching break's TsDuration is taken off extra
        /// hours and full effective hours. Errors are logged, not rethrown.
        /// </summary>
        public void HandleAddAbsenceIfBreakLongerThanDuration(DataTable todayMoviments, bool isHoliday, bool onVacancies, ScheduleDto schedule, ref TimeSpan tsExtraHours, ref TimeSpan tsFullEffectiveWorkHours, ref TimeSpan tsEffectiveWorkHours, TimeSpan tsExpectedWorkHours, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            try
            {
                if (this._logic.Parameters.ParametersDto.AddAbsenceIfBreakLongerThanDuration)
                {
                    if (!isHoliday || (isHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                    {
                        // At least three rows are needed for an inner exit/entry pair to exist.
                        if (!onVacancies && schedule.EmployeeHasSchedule && todayMoviments.Rows.Count > 2)
                        {
                            // The loop starts at index 1 and stops at Count-2. So the first row
                            // never opens a pair, and i+1 always stays inside the table.
                            for (int i = 1; i < todayMoviments.Rows.Count - 1; i++)
                            {
                                string type1 = todayMoviments.Rows[i]["movimentType"].ToString();
                                string type2 = todayMoviments.Rows[i + 1]["movimentType"].ToString();
                                if (SharedUtils.IsExitMovement(type1, false) && SharedUtils.IsEntryMovement(type2, false))
                                {
                                    DateTime date1 = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                    DateTime date2 = SharedUtils.GetDateTime(todayMoviments.Rows[i + 1]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                    // The break is chosen by the exit time. An exit that matches
                                    // no break adds no penalty.
                                    BreakDto currentBreak = GetCorrectBreak(schedule, date1);
                                    if (currentBreak != null)
                                    {
                                        TimeSpan duration = date2 - date1;
                                        if (duration > currentBreak.TsDuration)
                                        {
                                            // Example: TsDuration 1h with a break from 12:00 to
                                            // 13:30 gives diff 30 min. Extra hours of 45 min drop
                                            // to 15 min, and full effective hours of 8:10 drop to
                                            // 7:40.
                                            TimeSpan diff = duration - currentBreak.TsDuration;
                                            tsExtraHours = tsExtraHours.Add(-diff);
                                            // Both totals are clamped at zero, so a long break
                                            // cannot make them negative.
                                            if (tsExtraHours.TotalMinutes < 0)
                                            {
                                                tsExtraHours = TimeSpan.Zero;
                                            }

                                            tsFullEffectiveWorkHours = tsFullEffectiveWorkHours.Add(-diff);
                                            if (tsFullEffectiveWorkHours.TotalMinutes < 0)
                                            {
                                                tsFullEffectiveWorkHours = TimeSpan.Zero;
                                            }
                                            // Effective hours take the reduced full value only
                                            // when it falls below the expected hours. In the
                                            // example, 7:40 is below an expected 8:00, so
                                            // effective becomes 7:40.
                                            if (tsFullEffectiveWorkHours < tsExpectedWorkHours)
                                            {
                                                tsEffectiveWorkHours = tsFullEffectiveWorkHours;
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
                // The client id prefixes the log entry only in cloud mode.
                Shared.Log.Error(this._logic.DbMethods.UseCloud ? this._logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Charges absences under Oids.idReasonsFault when the day has too few clockings for the
        /// employee's mandatory-movement setting. MandatoryToMake2Movements is tested first, so it
        /// wins when both flags are set.
        /// </summary>
        public void HandleMandatoryMovements(Guid idEmployees, EmployeeParametersDto employeeParameters, DataTable todayMoviments, ScheduleDto schedule, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (schedule.EmployeeHasSchedule)
            {
                if (employeeParameters.MandatoryToMake2Movements)
                {
                    //Just one movement so employee not making the 2 mandatory movements.
                    if (todayMoviments.Rows.Count == 1)
                    {
                        // One clocking out of two is charged as the second half of the expected
                        // hours, ending at ExitHourDate. Example: 8h expected and exit 18:00 give
                        // 14:00–18:00.
                        TimeSpan halfTheExpectedWorkHours = TimeSpan.FromTicks(schedule.TsExpectedWorkHours.Ticks / 2);
                        DateTime tempDate = schedule.ExitHourDate.AddMinutes(-(halfTheExpectedWorkHours.TotalMinutes));
                        CheckIfCanAddAbsence(idEmployees, tempDate, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                    }
                }
                else if (employeeParameters.MandatoryToMake4Movements)
                {
                    if (todayMoviments.Rows.Count == 1)
                    {
                        // A single clocking out of four charges the whole entry-to-exit span. Only
                        // this call passes schedule.TsExpectedWorkHours as the last argument.
                        CheckIfCanAddAbsence(idEmployees, schedule.EntryHourDate, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, schedule.TsExpectedWorkHours);
                    }
                    else if (todayMoviments.Rows.Count == 2 || todayMoviments.Rows.Count == 3)
                    {
                        // Two or three clockings out of four charge the same second half of the
                        // expected hours as in the two-movement rule. Four or more clockings
                        // charge nothing.
                        TimeSpan halfTheExpectedWorkHours = TimeSpan.FromTicks(schedule.TsExpectedWorkHours.Ticks / 2);
                        DateTime tempDate = schedule.ExitHourDate.AddMinutes(-(halfTheExpectedWorkHours.TotalMinutes));
                        CheckIfCanAddAbsence(idEmployees, tempDate, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences, null);
                    }
                }
            }
        }

        /// <summary>
        /// When AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours is on and the schedule
        /// is not Isento, extra hours are discarded and rebuilt from work done before the entry
        /// tolerance band and after the exit tolerance band.
        /// </summary>
        public void HandleAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours(DataTable todayMoviments, bool isHoliday, ScheduleDto schedule, ref TimeSpan tsExtraHours)
        {
            if (_logic.Parameters.ParametersDto.AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours
                        && !schedule.Isento
                        && schedule.EmployeeHasSchedule && todayMoviments.Rows.Count > 0)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                {
                    if (schedule.EmployeeHasSchedule && todayMoviments.Rows.Count > 0)
                    {
                        // The incoming value is overwritten, so any extra hours computed before
                        // this call are lost.
                        tsExtraHours = TimeSpan.Zero;
                        for (int i = 0; i < todayMoviments.Rows.Count; i++)
                        {
                            DateTime movimentDate = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                            string movimentType = todayMoviments.Rows[i]["movimentType"].ToString();

                            if (SharedUtils.IsEntryMovement(movimentType, false))
                            {
                                // An entry before StartEntryHourDate counts from the entry up to
                                // EntryHourDate. Example: band opens at 08:45, EntryHourDate is
                                // 09:00 and the entry is at 07:30, which adds 1:30.
                                if (movimentDate < schedule.StartEntryHourDate)
                                {
                                    DateTime nextDate = schedule.EntryHourDate;
                                    if (i + 1 < todayMoviments.Rows.Count)
                                    {
                                        DateTime tmpDate = SharedUtils.GetDateTime(todayMoviments.Rows[i + 1]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                                        string tmpType = todayMoviments.Rows[i + 1]["movimentType"].ToString();
                                        // If the next row is an exit that also comes before
                                        // EntryHourDate, counting stops at that exit. That time
                                        // was spent away from work.
                                        if ((tmpDate < schedule.EntryHourDate) && (SharedUtils.IsExitMovement(tmpType, false)))
                                        {
                                            nextDate = tmpDate;
                                        }
                                    }
                                    tsExtraHours = tsExtraHours.Add(nextDate - movimentDate);
                                }
                            }
                            else if (SharedUtils.IsExitMovement(movimentType, false))
                            {
                                // An exit after StopExitHourDate counts back to ExitHourDate.
                                // Example: exit hour 18:00 and exit at 20:00 add 2:00.
                                if (movimentDate > schedule.StopExitHourDate)
                                {
                                    DateTime nextDate = schedule.ExitHourDate;
                                    if (i > 0)
                                    {
                                        DateTime tmpDate = SharedUtils.GetDateTime(todayMoviments.Rows[i - 1]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                        string tmpType = todayMoviments.Rows[i - 1]["movimentType"].ToString();
                                        // If the previous row is an entry later than ExitHourDate,
                                        // counting starts at that entry. That way a return after
                                        // hours does not count the gap before it.
                                        if (tmpDate > schedule.ExitHourDate && SharedUtils.IsEntryMovement(tmpType, false))
                                        {
                                            nextDate = tmpDate;
                                        }
                                    }
                                    tsExtraHours = tsExtraHours.Add(movimentDate - nextDate);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When DiscountOneHourDinnerAfter20h is on and there are positive extra hours, one hour is
        /// taken off once. This happens if any clocking is at 20:00 or later or falls on another
        /// day of the month than the first clocking.
        /// </summary>
        public void HandleDiscountOneHourDinnerAfter20h(DataTable todayMoviments, ref TimeSpan tsExtraHours)
        {
            if (this._logic.Parameters.ParametersDto.DiscountOneHourDinnerAfter20h && tsExtraHours.TotalSeconds > 0)
            {
                try
                {
                    // This value is replaced at i == 0 before it is compared, so DateTime.Now
                    // never takes part in the test.
                    DateTime firstMovimentDay = DateTime.Now;
                    for (int i = 0; i < todayMoviments.Rows.Count; i++)
                    {
                        if (i == 0)
                        {
                            firstMovimentDay = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                        }
                        DateTime movimentDate = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                        // Only the Day number is compared, not the full date.
                        if (movimentDate.Hour >= 20 || movimentDate.Day != firstMovimentDay.Day)
                        {
                            tsExtraHours = tsExtraHours.Subtract(TimeSpan.FromHours(1));
                            // The break stops the loop after the first match, so at most one hour
                            // is taken off per day.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error((this._logic.DbMethods.UseCloud ? this._logic.DbMethods.ClientId + " " : "") +
                        "Error discountOneHourDinnerAfter20h, for employee(id):  ", ex);
                }
                // Example: 0:40 of extra hours minus 1h gives -0:20, which is raised to zero here.
                // With 1:30, the result is 0:30 and is kept.
                if (tsExtraHours.TotalSeconds < 0)
                {
                    tsExtraHours = TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// When ToleranceTimeDoesNotCountToEffectiveHours is on, clockings inside the tolerance
        /// bands add no effective time. Minutes before EntryHourDate and after ExitHourDate are
        /// taken off the full effective hours, and the result is capped at the expected hours.
        /// Unlike the other rules, a half holiday also qualifies here.
        /// </summary>
        public void HandleToleranceTimeDoesNotCountToEffectiveHours(ref TimeSpan tsEffectiveWorkHours, ScheduleDto schedule, bool isHoliday, bool halfHoliday, TimeSpan tsFullEffectiveWorkHours, DataTable todayMoviments, TimeSpan tsExpectedWorkHours)
        {
            if (this._logic.Parameters.ParametersDto.ToleranceTimeDoesNotCountToEffectiveHours && !schedule.Isento)
            {
                if (!isHoliday || (isHoliday && halfHoliday) || (isHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                {
                    if (schedule.EmployeeHasSchedule)
                    {
                        try
                        {
                            TimeSpan tsEffective = tsFullEffectiveWorkHours;
                            // Every row is tested against both bands whatever its movement type.
                            for (int i = 0; i < todayMoviments.Rows.Count; i++)
                            {
                                DateTime movimentDate = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], this._logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                // Example: band 08:45–09:15 with EntryHourDate 09:00 and a
                                // clocking at 08:50 takes off 10 minutes. A clocking after 09:00
                                // gives a negative value and takes off nothing.
                                if (movimentDate >= schedule.StartEntryHourDate && movimentDate <= schedule.StopEntryHourDate)
                                {
                                    TimeSpan tmp1 = schedule.EntryHourDate - movimentDate;
                                    double minutes1 = schedule.EntryHourDate.Subtract(movimentDate).TotalMinutes;
                                    if (minutes1 > 0)
                                    {
                                        tsEffective = tsEffective.Subtract(TimeSpan.FromMinutes(minutes1));
                                    }
                                }
                                // Example: band 17:45–18:15 with ExitHourDate 18:00 and a clocking
                                // at 18:10 takes off 10 minutes. Together with the entry example,
                                // a full 8:20 becomes 8:00.
                                if (movimentDate >= (schedule.StartExitHourDate) && movimentDate <= (schedule.StopExitHourDate))
                                {
                                    TimeSpan tmp2 = movimentDate - schedule.ExitHourDate;
                                    double minutes2 = movimentDate.Subtract(schedule.ExitHourDate).TotalMinutes;
                                    if (minutes2 > 0)
                                    {
                                        tsEffective = tsEffective.Subtract(TimeSpan.FromMinutes(minutes2));
                                    }
                                }
                            }

                            // The cap means the tolerance rule can lower effective hours but can
                            // never raise them above the expected hours.
                            if (tsEffective > tsExpectedWorkHours)
                            {
                                tsEffective = tsExpectedWorkHours;
                            }
                            tsEffectiveWorkHours = tsEffective;
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error((this._logic.DbMethods.UseCloud ? this._logic.DbMethods.ClientId + " " : "") +
                                "Error extraHoursDiscountTolerancePeriod:  ", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Caps tsExtraHours in a fixed order: per working day, per non-working day, then week,
        /// month and year. Each later cap sees the value left by the earlier ones. Limits are set
        /// in hours and converted to minutes, and a limit of zero or less turns its cap off.
        /// </summary>
        public void HandleExtraHoursLimits(DateTime date, ref TimeSpan tsExtraHours, bool isHoliday, ScheduleDto schedule, Guid idEmployees)
        {
            //WorkDays
            int maxExtrasWorkDaysInMinutes;
            // The working-day cap applies only to scheduled days that count as normal. Example: a
            // limit of 2 allows at most 120 minutes.
            if (this._logic.Parameters.ParametersDto.MaxExtraHoursWorkDays > 0 && schedule.EmployeeHasSchedule)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                {
                    if (tsExtraHours.TotalMinutes > 0)
                    {
                        maxExtrasWorkDaysInMinutes = this._logic.Parameters.ParametersDto.MaxExtraHoursWorkDays * 60;
                        if (tsExtraHours.TotalMinutes > maxExtrasWorkDaysInMinutes)
                        {
                            tsExtraHours = TimeSpan.FromMinutes(maxExtrasWorkDaysInMinutes);
                        }
                    }
                }
            }

            //Not WorkDays
            int maxExtrasNotWorkDaysInMinutes;
            // A day without a schedule, or any holiday, uses the non-working-day limit. A holiday
            // that counts as normal can therefore be capped by both.
            if (this._logic.Parameters.ParametersDto.MaxExtraHoursNotWorkDays > 0
                && (!schedule.EmployeeHasSchedule || isHoliday) && tsExtraHours.TotalMinutes > 0)
            {
                maxExtrasNotWorkDaysInMinutes = this._logic.Parameters.ParametersDto.MaxExtraHoursNotWorkDays * 60;
                if (tsExtraHours.TotalMinutes > maxExtrasNotWorkDaysInMinutes)
                {
                    tsExtraHours = TimeSpan.FromMinutes(maxExtrasNotWorkDaysInMinutes);
                }
            }

            //Week
            int maxExtrasWeekInMinutes;
            DateTime dateBegin, dateEnd;
            int extraWeek;
            if (this._logic.Parameters.ParametersDto.MaxExtraHoursWeek > 0 && tsExtraHours.TotalMinutes > 0)
            {
                // DayOfWeek puts Sunday at 0, so the week runs from Sunday.
                maxExtrasWeekInMinutes = this._logic.Parameters.ParametersDto.MaxExtraHoursWeek * 60;
                //get Sunday
                dateBegin = date.Date.AddDays(-(int)date.DayOfWeek);
                //Propose day-End = 7-day
                dateEnd = dateBegin.Date.AddDays(7).AddSeconds(-1);

                //If final date greater than today -> becomes today
                if (dateEnd > date)
                {
                    // The range is clipped to end one second before the current day starts, so
                    // only earlier days already stored are summed.
                    dateEnd = date.Date.AddSeconds(-1);
                }

                DataTable resume = this._logic.DbMethods.GetWorkResume(dateBegin, dateEnd, idEmployees.ToString(), "", false, false, false, false, false, false);
                extraWeek = 0;
                foreach (DataRow row in resume.Rows)
                {
                    // Each HoursExtra value is parsed as an integer and compared with minute
                    // totals, so it is treated as minutes.
                    extraWeek += int.Parse(row["HoursExtra"].ToString());
                }

                // Only the part that still fits under the cap is kept, never below zero. Example:
                // a 10h limit (600 min) with 560 min stored and 90 min today leaves 40 min.
                if (extraWeek + tsExtraHours.TotalMinutes > maxExtrasWeekInMinutes)
                {
                    int resultHourWeek = Math.Max(0, maxExtrasWeekInMinutes - extraWeek);
                    tsExtraHours = TimeSpan.FromMinutes(resultHourWeek);
                }
            }

            //Month
            int maxExtrasMonthInMinutes;
            if (this._logic.Parameters.ParametersDto.MaxExtraHoursMonth > 0 && tsExtraHours.TotalMinutes > 0)
            {
                int resultHourMonth;
                maxExtrasMonthInMinutes = this._logic.Parameters.ParametersDto.MaxExtraHoursMonth * 60;
                DateTime firstDayOfTheMonth = new DateTime(date.Year, date.Month, 1);

                // dateBegin is the first day of the next month, and dateEnd is one second earlier.
                // The query starts from firstDayOfTheMonth.
                dateBegin = firstDayOfTheMonth.AddMonths(1);
                dateEnd = dateBegin.AddSeconds(-1);

                //If final date greater than today -> becomes today
                if (dateEnd > date)
                {
                    // For a date inside the month, the month's end normally lies after it. The
                    // range then becomes the start of the month up to the end of the previous day.
                    dateEnd = date.Date.AddSeconds(-1);
                }

                DataTable resumeMonth = this._logic.DbMethods.GetWorkResume(firstDayOfTheMonth, dateEnd, idEmployees.ToString(), "", false, false, false, false, false, false);
                int extraMonth = 0;
                foreach (DataRow row in resumeMonth.Rows)
                {
                    extraMonth += int.Parse(row["HoursExtra"].ToString());
                }

                if (extraMonth + tsExtraHours.TotalMinutes > maxExtrasMonthInMinutes)
                {
                    // The same rule as the week: the remaining room under the monthly cap, clamped
                    // at zero, replaces the day's extra hours.
                    resultHourMonth = Math.Max(0, maxExtrasMonthInMinutes - extraMonth);
                    tsExtraHours = TimeSpan.FromMinutes(resultHourMonth);
                }
            }

            //Year
            int maxExtrasYearInMinutes;
            if (this._logic.Parameters.ParametersDto.MaxExtraHoursYear > 0 && tsExtraHours.TotalMinutes > 0)
            {
                int resultHourYear;
                maxExtrasYearInMinutes = this._logic.Parameters.ParametersDto.MaxExtraHoursYear * 60;
                DateTime firstDayOfTheYear = new DateTime(date.Year, 1, 1);

                // The year cap follows the month pattern. dateEnd is first set to the last second
                // of the year and then normally clipped to before the current day.
                dateBegin = firstDayOfTheYear.AddYears(1);
                dateEnd = dateBegin.AddSeconds(-1);

                //If final date greater than today -> becomes today
                if (dateEnd > date)
                {
                    dateEnd = date.Date.AddSeconds(-1);
                }

                DataTable resumeYear = this._logic.DbMethods.GetWorkResume(firstDayOfTheYear, dateEnd, idEmployees.ToString(), "", false, false, false, false, false, false);
                int extraYear = 0;
                foreach (DataRow row in resumeYear.Rows)
                {
                    extraYear += int.Parse(row["HoursExtra"].ToString());
                }

                if (extraYear + tsExtraHours.TotalMinutes > maxExtrasYearInMinutes)
                {
                    // The remaining room under the yearly cap, never negative, is the final value
                    // of extra hours for the day.
                    resultHourYear = Math.Max(0, maxExtrasYearInMinutes - extraYear);
                    tsExtraHours = TimeSpan.FromMinutes(resultHourYear);
                }
            }
        }
    }
}
