/*
 * Splits a day's extra hours into day and night parts, rounds extra-hour totals, and checks
 * whether an employee has recorded absences. CalculateNightWorkPeriods builds a four-element array
 * of night windows. IsWithinNightPeriods and CalculateNightHours read that array, and
 * GetExtraHoursDayAndNight builds it once per call from the schedule date.
 * GetExtraHoursDayAndNight walks the day's movement rows, wraps the stretches it picks out with
 * BuildMovementsDataTable, and sends each to CalculateNightHours. Settings come from
 * _logic.Parameters.ParametersDto, which every method reads but none changes.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Windows.Forms;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Returns true only when the database query returns a table with at least one row; a null
        /// table or an empty table both give false.
        /// </summary>
        public Boolean HasEmployeeAbsences(string idEmployee, DateTime start, DateTime stop, DateTime date, Boolean isento)
        {
            // Across the four branches the flag depends only on AbsenceInNotApprove: it is 2 when
            // that setting is on and 0 when it is off.
            int IsFault = 0;

            if(_logic.Parameters.ParametersDto.AbsenceInNotApprove && _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                IsFault = 2;
            }else if(_logic.Parameters.ParametersDto.AbsenceInNotApprove && !_logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                IsFault = 2;
            }else if(!_logic.Parameters.ParametersDto.AbsenceInNotApprove && _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                IsFault = 0;
            }else if (!_logic.Parameters.ParametersDto.AbsenceInNotApprove && !_logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                IsFault = 0;
            }

            // The flag and the isento value are passed straight to the query, which decides how
            // they filter absences.
            var data = _logic.DbMethods.GetEmployeeAbsencesFromDateWithOptions(idEmployee,start,stop,date,isento,IsFault);
            if (data != null)
            {
                if (data.Rows.Count == 0)
                {
                    return false;
                }else
                {
                    return true;
                }
            }else
            {
                return false;
            }

        }

        /// <summary>
        /// Trims the seconds, optionally snaps the minutes to a grid of MinTimeForExtraHours
        /// minutes, then returns total hours rounded to two decimals. For example, 1:20 unrounded
        /// gives 1.3333, which is returned as 1.33.
        /// </summary>
        public double GetExtraHours(TimeSpan extraHours)
        {
            // Remove segundos do extraHours
            extraHours = extraHours.Subtract(TimeSpan.FromSeconds(extraHours.Seconds));

            double returnp = 0;
            // With rounding off, only the seconds trim and the two-decimal rounding apply.
            if (_logic.Parameters.ParametersDto.RoundParamExtraHours)
            {
                // MinTimeForExtraHours must be a positive whole number of minutes, since 60 is
                // divided by it. With 15, the hour splits into four slots: 0–15, 15–30, 30–45 and
                // 45–60.
                int intervalMinutes = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);
                int numberOfIntervals = 60 / intervalMinutes;

                for (int i = 0; i < numberOfIntervals; i++)
                {
                    // Slot i covers the minutes strictly between i*interval and (i+1)*interval.
                    // Minutes that sit exactly on a slot edge, such as 0, 15 or 30 with a
                    // 15-minute interval, match no slot and are left as they are.
                    if (i == 0)
                    {
                        // Primeiro intervalo: Verifica se os minutos estão dentro do intervalo zero até o limite
                        if (extraHours.Minutes > 0 && extraHours.Minutes < intervalMinutes)
                        {
                            // When rounding up is on, minutes at or past half the interval go up
                            // to the next slot edge and smaller ones go down to 0. Without it,
                            // they always drop to 0.
                            if (_logic.Parameters.ParametersDto.RoundExtraHoursUp)
                            {
                                double halfInterval = _logic.Parameters.ParametersDto.MinTimeForExtraHours / 2;
                                if (extraHours.Minutes >= halfInterval)
                                {
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes(intervalMinutes - extraHours.Minutes));
                                }
                                else
                                {
                                    extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                                }
                            }
                            else
                            {
                                extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                            }
                        }
                    }
                    else
                    {
                        // Intervalos subsequentes: Verifica se os minutos estão dentro do intervalo específico
                        if (extraHours.Minutes > intervalMinutes * i && extraHours.Minutes < intervalMinutes * (i + 1))
                        {
                            if (_logic.Parameters.ParametersDto.RoundExtraHoursUp)
                            {
                                double halfInterval = _logic.Parameters.ParametersDto.MinTimeForExtraHours / 2;
                                // The minutes are measured from the slot's lower edge. Example
                                // with a 15-minute interval: 1:40 lands in slot 2 (30–45), 10
                                // minutes in, which is at least half of 15, so 5 minutes are added
                                // to give 1:45, or 1.75. At 1:32 the offset is 2, so 2 minutes are
                                // taken off to give 1:30. Once a value has been snapped to an
                                // edge, later slots no longer match it.
                                var minutescalc = extraHours.Minutes - (intervalMinutes * i);
                                if (minutescalc >= halfInterval)
                                {
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes(intervalMinutes - (minutescalc)));
                                }
                                else
                                {
                                    var minMinutes = extraHours.Minutes;
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes((intervalMinutes * i) - minMinutes));
                                }
                            }
                            else
                            {
                                var minMinutes = extraHours.Minutes;
                                extraHours = extraHours.Add(TimeSpan.FromMinutes((intervalMinutes * i) - minMinutes));
                            }
                        }
                    }


                }
                returnp = extraHours.TotalHours;
            }
            else
            {
                returnp = extraHours.TotalHours;
            }
            // Rounding happens after the TotalHours conversion, so any minute count that does not
            // divide evenly into hours is cut to two decimals.
            returnp = Math.Round(returnp, 2);
            return returnp;
        }


        /// <summary>
        /// Returns {previous night start, previous night end, coming night start, coming night
        /// end}. Each value is clamped into schedule.StartOfDay..EndOfDay. Only the calendar day of
        /// date is used, together with the time of day of the two shift settings.
        /// </summary>
        public DateTime[] CalculateNightWorkPeriods(DateTime date, EmployeeParametersDto employeeParameters, ScheduleDto schedule)
        {
            DateTime AdjustToDayBounds(DateTime time, DateTime startOfDay, DateTime endOfDay)
            {
                return (time < startOfDay) ? startOfDay : (time > endOfDay) ? endOfDay : time;
            }

            // With a 22:00–05:00 night shift and a date of the 10th, the first window is 9th 22:00
            // to 10th 05:00 before clamping.
            var nightStrartDayBefore = new DateTime(date.Year, date.Month, date.Day).Add(employeeParameters.ExtraHourNightShift.TimeOfDay).AddDays(-1);
            nightStrartDayBefore = AdjustToDayBounds(nightStrartDayBefore, schedule.StartOfDay, schedule.EndOfDay);

            var nightStopDayBefore = new DateTime(date.Year, date.Month, date.Day).Add(employeeParameters.ExtraHourNightShiftEnd.TimeOfDay);
            nightStopDayBefore = AdjustToDayBounds(nightStopDayBefore, schedule.StartOfDay, schedule.EndOfDay);

            // This comparison uses the already clamped end of the previous window. With a
            // 00:00–05:00 shift, the coming start of 10th 00:00 is earlier than 10th 05:00, so it
            // moves to 11th 00:00. With 22:00–05:00 it stays at 10th 22:00.
            var nightStart = new DateTime(date.Year, date.Month, date.Day).Add(employeeParameters.ExtraHourNightShift.TimeOfDay);
            if (nightStart < nightStopDayBefore)
            {
                nightStart = nightStart.AddDays(1);
            }
            nightStart = AdjustToDayBounds(nightStart, schedule.StartOfDay, schedule.EndOfDay);

            // The coming window always ends on the following day. For 22:00–05:00 on the 10th,
            // that is 11th 05:00.
            var nightStop = new DateTime(date.Year, date.Month, date.Day).Add(employeeParameters.ExtraHourNightShiftEnd.TimeOfDay).AddDays(1);
            nightStop = AdjustToDayBounds(nightStop, schedule.StartOfDay, schedule.EndOfDay);

            return new DateTime[] { nightStrartDayBefore, nightStopDayBefore, nightStart, nightStop };
        }

        /// <summary>
        /// Both bounds count as inside. The array must hold at least four values, in the order
        /// returned by CalculateNightWorkPeriods.
        /// </summary>
        public bool IsWithinNightPeriods(DateTime dateTimeToCheck, DateTime[] nightPeriods)
        {
            if(dateTimeToCheck >= nightPeriods[0] && dateTimeToCheck <= nightPeriods[1])
            {
                return true;
            }
            if (dateTimeToCheck >= nightPeriods[2] && dateTimeToCheck <= nightPeriods[3])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sums how much of each entry-to-exit pair overlaps either night window. Rows are read in
        /// their stored order and are not sorted, so they must already be chronological.
        /// </summary>
        public TimeSpan CalculateNightHours(DataTable todayMoviments, DateTime[] nightPeriods)
        {
            TimeSpan nightHours = TimeSpan.Zero;
            for (int i = 0; i < todayMoviments.Rows.Count; i++)
            {
                DateTime entryDateTime = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"]);
                // Exit rows are never the start of a pair. An entry that is followed by another
                // entry, or that is the last row, adds nothing.
                if (SharedUtils.IsEntryMovement(todayMoviments.Rows[i]["movimentType"].ToString()) )
                {
                    if (i + 1 >= todayMoviments.Rows.Count)
                    {
                        // entrada sem saída
                        continue;
                    }
                    DateTime exitDateTime = SharedUtils.GetDateTime(todayMoviments.Rows[i + 1]["date"]);
                    if (SharedUtils.IsEntryMovement(todayMoviments.Rows[i + 1]["movimentType"].ToString()))
                    {
                        continue;
                    }
                    // check the first
                    if (entryDateTime <= nightPeriods[1] && exitDateTime >= nightPeriods[0])
                    {
                        // The pair is cut to the first window. For example, entry 21:00 and exit
                        // 23:30 against a 22:00–05:00 window count 1:30.
                        var start = entryDateTime < nightPeriods[0] ? nightPeriods[0] : entryDateTime;
                        var stop = exitDateTime > nightPeriods[1] ? nightPeriods[1] : exitDateTime;
                        if (stop > start)
                        {
                            nightHours += stop - start;
                        }
                    }
                    // The second window is checked separately. A pair that spans both windows adds
                    // both overlaps.
                    if (entryDateTime <= nightPeriods[3] && exitDateTime >= nightPeriods[2])
                    {
                        var start = entryDateTime < nightPeriods[2] ? nightPeriods[2] : entryDateTime;
                        var stop = exitDateTime > nightPeriods[3] ? nightPeriods[3] : exitDateTime;
                        if (stop > start)
                        {
                            nightHours += stop - start;
                        }
                    }
                }
            }
            return nightHours;
        }

        /// <summary>
        /// Builds a two-row table in the column layout that CalculateNightHours reads, so any
        /// single stretch of time can be measured. Rows stay in argument order, each tagged with a
        /// fixed movement-type identifier. The stretch is only counted if that method sees the
        /// first row as an entry and the second as an exit.
        /// </summary>
        public DataTable BuildMovementsDataTable(DateTime date1, DateTime date2)
        {
            DataTable temporaryTable = new DataTable();
            temporaryTable.Columns.Add("date", typeof(DateTime));
            temporaryTable.Columns.Add("movimentType", typeof(string));
            temporaryTable.Rows.Add(date1, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce");
            temporaryTable.Rows.Add(date2, "15fdeb65-f005-4af2-bce3-b65007b2044a");
            return temporaryTable;
        }

        /// <summary>
        /// Moves up to extraHours hours of extra time into the night part, based on where the day's
        /// movements fall against the night windows, and returns what is left as the day part. Null
        /// or empty movements return everything as day.
        /// </summary>
        public (double extraHoursDay, double extraHoursNight) GetExtraHoursDayAndNight(
            double extraHours,
            DataTable todayMoviments,
            ScheduleDto schedule,
            EmployeeParametersDto employeeParameters
            )
        {
            if (todayMoviments == null || todayMoviments.Rows.Count == 0)
            {
                return (extraHoursDay: extraHours, extraHoursNight: 0);
            }

            double extraHoursNight = 0.0;
            // The night windows come from schedule.Date, not from the movement dates.
            var nightPeriods = CalculateNightWorkPeriods(schedule.Date, employeeParameters, schedule);

            // Without a schedule, every entry/exit pair counts, capped at extraHours. For example,
            // 3 extra hours with 1.5 night hours gives (1.5, 1.5), and 4 night hours gives (0, 3).
            if (schedule.EmployeeHasSchedule)
            {
                for (int i = 0; i < todayMoviments.Rows.Count; i++)
                {
                    DateTime movimentDateTime = SharedUtils.GetDateTime(todayMoviments.Rows[i]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                    var moventType = todayMoviments.Rows[i]["movimentType"].ToString();
                    var nextMovementExists = i + 1 < todayMoviments.Rows.Count;
                    if (SharedUtils.IsEntryMovement(moventType))
                    {
                        // An early entry is one before StartEntryHourDate. When
                        // ExtraHoursDiscountTolerancePeriod is off, an entry before EntryHourDate
                        // also counts. An entry with no row after it is skipped.
                        if (nextMovementExists && (movimentDateTime < schedule.StartEntryHourDate
                            ||
                            movimentDateTime < schedule.EntryHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod))
                        {
                            // movement is at start of day

                            // have exit and between the movements is night hours

                            DateTime nextMovimentDateTime = SharedUtils.GetDateTime(todayMoviments.Rows[i + 1]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                            var nextMoventType = todayMoviments.Rows[i + 1]["movimentType"].ToString();
                            DataTable temporaryTable = null;
                            // If the next movement comes after the scheduled entry, only the
                            // stretch from arrival to the scheduled entry is measured. Otherwise
                            // the stretch runs to the next exit, if there is one.
                            if (nextMovimentDateTime > schedule.EntryHourDate)
                            {
                                temporaryTable = BuildMovementsDataTable(movimentDateTime, schedule.EntryHourDate);
                            }
                            else if (SharedUtils.IsExitMovement(nextMoventType))
                            {
                                temporaryTable = BuildMovementsDataTable(movimentDateTime, nextMovimentDateTime);
                                // The exit has already been used as the end of this stretch, so
                                // the loop skips it and does not test it again as a late exit or
                                // break.
                                i++;
                            }
                            if(temporaryTable != null)
                            {
                                var newNightHours = CalculateNightHours(temporaryTable, nightPeriods);
                                // Each measured stretch moves night time out of the remaining
                                // extraHours. As soon as one stretch alone covers what remains,
                                // the method returns early with a day part of zero.
                                if (newNightHours.TotalHours >= extraHours)
                                {
                                    return (extraHoursDay: 0.0, extraHoursNight: extraHours);
                                }
                                else
                                {
                                    extraHoursNight += newNightHours.TotalHours;
                                    extraHours -= newNightHours.TotalHours;
                                }
                            }
                        }
                    }
                    else // Movimento Type is Exit
                    {
                        // An exit in the first row has no earlier entry to pair with.
                        if (i == 0)
                        {
                            continue; // first movement is an Exit so need to skip
                        }
                        // A late exit is one after StopExitHourDate. When the tolerance-discount
                        // setting is off, an exit after ExitHourDate also counts. These mirror the
                        // entry checks.
                        if (movimentDateTime > schedule.StopExitHourDate ||
                            movimentDateTime > schedule.ExitHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod
                            )
                        {
                            // movement is at end of day

                            // have entry and between the movements is night hours
                            var beforeMovimentDateTime = SharedUtils.GetDateTime(todayMoviments.Rows[i - 1]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                            var beforeMoventType = todayMoviments.Rows[i - 1]["movimentType"].ToString();
                            DataTable temporaryTable = null;
                            // If the row before comes earlier than the scheduled exit, only the
                            // time after the scheduled exit is measured. Otherwise the stretch
                            // runs from that earlier entry, if the row before is an entry.
                            if (beforeMovimentDateTime < schedule.ExitHourDate)
                            {
                                temporaryTable = BuildMovementsDataTable(schedule.ExitHourDate, movimentDateTime);
                            }
                            else if (SharedUtils.IsEntryMovement(beforeMoventType))
                            {
                                temporaryTable = BuildMovementsDataTable(beforeMovimentDateTime, movimentDateTime);
                            }
                            if (temporaryTable != null)
                            {
                                var newNightHours = CalculateNightHours(temporaryTable, nightPeriods);
                                if (newNightHours.TotalHours >= extraHours)
                                {
                                    return (extraHoursDay: 0.0, extraHoursNight: extraHours);
                                }
                                else
                                {
                                    extraHoursNight += newNightHours.TotalHours;
                                    extraHours -= newNightHours.TotalHours;
                                }
                            }
                        }
                        else
                        {
                            // Check if is break and count night hours
                            if (i + 1 >= todayMoviments.Rows.Count)
                            {
                                continue; // last movement is an Exit so need to skip
                            }
                            // An exit that is neither early nor late is treated as the start of a
                            // break. Only an exit that GetCorrectBreak matches to a break, and
                            // that is followed by an entry, is checked further.
                            var currentBreak = GetCorrectBreak(schedule, movimentDateTime);
                            if (currentBreak == null)
                            {
                                continue;
                            }
                            var nextMovimentDateTime = SharedUtils.GetDateTime(todayMoviments.Rows[i + 1]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                            var nextMoventType = todayMoviments.Rows[i + 1]["movimentType"].ToString();
                            if (!SharedUtils.IsEntryMovement(nextMoventType))
                            {
                                continue;
                            }
                            // A return after the full break duration adds nothing.
                            var interval = nextMovimentDateTime - movimentDateTime;
                            if (interval >= currentBreak.TsDuration)
                            {
                                continue;
                            }
                            // A short break means the shortfall is measured starting at the
                            // return. For example, with a 60-minute break, leaving at 23:00 and
                            // returning at 23:40 leaves 20 minutes short, so 23:40 to 00:00 is
                            // checked against the night windows.
                            var temporaryTable = BuildMovementsDataTable(nextMovimentDateTime, nextMovimentDateTime.AddMinutes((currentBreak.TsDuration - interval).TotalMinutes));
                            var newNightHours = CalculateNightHours(temporaryTable, nightPeriods);
                            if (newNightHours.TotalHours >= extraHours)
                            {
                                return (extraHoursDay: 0.0, extraHoursNight: extraHours);
                            }
                            else
                            {
                                extraHoursNight += newNightHours.TotalHours;
                                extraHours -= newNightHours.TotalHours;
                            }
                        }
                    }
                }
            }
            else
            {
                // Night hours here cover every pair in the table, with no schedule bounds applied.
                extraHoursNight = CalculateNightHours(todayMoviments, nightPeriods).TotalHours;
                if (extraHoursNight >= extraHours)
                {
                    extraHoursNight = extraHours;
                    extraHours = 0;
                }
                else
                {
                    extraHours -= extraHoursNight;
                }
            }
            
            return (extraHoursDay: extraHours, extraHoursNight: extraHoursNight);
        }
    }
}
