/*
 * Splits a day's overtime among the configured overtime types and stores each slice through
 * _logic.DbMethods.AddExtraHours; it also measures how much of a schedule an absence covers.
 * AddExtraHours keeps only the types with a positive factor, then runs a fixed chain of stages:
 * hours outside the schedule on unscheduled neighbouring days, days with no schedule, holiday and
 * weekend types, period limits, night splits, tiered one- and two-hour buckets, a flexibility
 * cutoff, and two fallback types. Each stage subtracts what it records from a shared pool, and
 * several stages return once they have placed the rest. Hours that no stage places are written to
 * the debug log. AddExtraHoursWeekSchedule rounds the minutes, picks the type table by employee
 * and country, and runs a shorter form of the same chain. CalculateAbsenceTime normalizes the
 * absence times, gets the overlap from GetAbsenceDurationWithSchedule, removes break time and caps
 * the result at the day's minimum work hours.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using log4net.Repository.Hierarchy;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Processa as horas extras no dia em que foram tiradas
        /// </summary>
        public void AddExtraHours(string idEmployee, DateTime date, TimeSpan extraHours, DataTable todayMoviments, EmployeeParametersDto employeeParameters, ScheduleDto schedule,
            bool removeBreakHour, bool byCountry, DataTable allExtraHoursType, bool isHoliday)
        {
            // totalHours is the pool, in hours, that every stage below draws down. A zero or
            // negative amount records nothing and logs nothing.
            double totalHours = GetExtraHours(extraHours);
            if (totalHours <= 0)
                return;

            // Maps each enabled type id to the by-country id when byCountry is set, and to the
            // literal string "NULL" otherwise. That value goes to AddExtraHours as-is. Whether a
            // key is present is what turns each stage below on or off.
            Dictionary<string, string> extraHoursKeys = new Dictionary<string, string>();

            // With a null or empty table the map stays empty, so no stage matches and the whole
            // pool reaches the debug log at the end of the method.
            if (allExtraHoursType != null && allExtraHoursType.Rows.Count != 0)
            {
                for (int i = 0; i < allExtraHoursType.Rows.Count; i++)
                {
                    string type = allExtraHoursType.Rows[i]["idTypeExtraHours"].ToString();
                    // Types whose factor is zero or below never enter the map and so act as
                    // disabled. Dictionary.Add throws if the table holds the same idTypeExtraHours
                    // twice.
                    if (Convert.ToDecimal(allExtraHoursType.Rows[i]["factor"]) > 0)
                        extraHoursKeys.Add(type, byCountry ? allExtraHoursType.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL");
                }
            }

            (double hoursOnDay, double hoursOnNight) = GetExtraHoursDayAndNight(totalHours, todayMoviments, schedule, employeeParameters);

            //horas fora do horário de trabalho
            if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff213") && schedule.EmployeeHasSchedule && _logic.Parameters.ParametersDto.TimeBeforeOrAfterScheduleAsDayOff && todayMoviments.Rows.Count > 0)
            {
                // The first and last rows are taken as the earliest and latest movements, so the
                // rows must be in date order.
                DateTime firstMovementDateTime = Convert.ToDateTime(todayMoviments.Rows[0]["date"]);
                DateTime lastMovementDateTime = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]);

                //horas em que foi trabalhar antes do horario de trabalho
                if (firstMovementDateTime < date.Date && firstMovementDateTime < schedule.StartEntryHourDate)
                {
                    // Hours worked before the schedule start count here only when the previous day
                    // has no schedule of its own. The out values are discarded.
                    if (!HasEmployeeSchedule(idEmployee, date.AddDays(-1), out DataTable _, out bool _, out bool _))
                    {
                        // Walks forward and pairs each entry that falls before the schedule start
                        // with the row that follows it.
                        for (int i = 0; i < todayMoviments.Rows.Count; i++)
                        {
                            DataRow todayMoviment = todayMoviments.Rows[i];
                            DateTime moviment = Convert.ToDateTime(todayMoviment["date"]);
                            string movimentType = todayMoviment["movimentType"].ToString();

                            // The i + 1 check skips an entry that has no following row, so an
                            // unpaired last entry adds nothing.
                            if (moviment < schedule.StartEntryHourDate && global::SharedUtils.IsEntryMovement(movimentType, false) && i + 1 < todayMoviments.Rows.Count)
                            {
                                DateTime nextMoviment = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);

                                // The end of the pair is clamped to date itself. Example: date at
                                // 00:00, an entry at 22:00 the previous day and a next movement at
                                // 07:00 give 22:00 to 00:00, which is 2 hours.
                                if (nextMoviment > date)
                                {
                                    nextMoviment = date;
                                }

                                TimeSpan timeSpan = nextMoviment - moviment;
                                double quantityTimeSpan = timeSpan.TotalHours;
                                if (quantityTimeSpan > 0)
                                {
                                    // The slice is capped by what is left in the pool, so this
                                    // stage never books more than totalHours.
                                    if (quantityTimeSpan > totalHours)
                                    {
                                        quantityTimeSpan = totalHours;
                                    }

                                    // The hours are stored against schedule.Date, while date is
                                    // passed as the last argument.
                                    _logic.DbMethods.AddExtraHours(schedule.Date, quantityTimeSpan.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff213", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff213"], date);
                                    totalHours -= quantityTimeSpan;
                                    if (totalHours <= 0)
                                        return;
                                }
                            }
                        }
                    }
                }

                //horas em que foi trabalhar depois do horario de trabalho
                if (lastMovementDateTime > date.Date.AddDays(1).AddSeconds(-1) && lastMovementDateTime > schedule.StopExitHourDate)
                {
                    // Hours after the schedule end are booked on the following day. Both the check
                    // and the clamp below use its midnight as the boundary when date is at 00:00.
                    DateTime dateSchedule = date.AddDays(1);

                    if (!HasEmployeeSchedule(idEmployee, dateSchedule, out DataTable _, out bool _, out bool _))
                    {
                        // Walks backward and pairs each exit after the schedule end with the row
                        // before it.
                        for (int i = todayMoviments.Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow todayMoviment = todayMoviments.Rows[i];
                            DateTime moviment = Convert.ToDateTime(todayMoviment["date"]);
                            string movimentType = todayMoviment["movimentType"].ToString();

                            if (moviment > schedule.StopExitHourDate && global::SharedUtils.IsExitMovement(movimentType, false) && i - 1 >= 0)
                            {
                                DateTime nextMoviment = Convert.ToDateTime(todayMoviments.Rows[i - 1]["date"]);

                                // The start of the pair is clamped up to dateSchedule. Example: an
                                // entry at 22:00 and an exit at 02:00 the next day give 02:00
                                // minus 00:00, which is 2 hours.
                                if (nextMoviment < dateSchedule)
                                {
                                    nextMoviment = dateSchedule;
                                }

                                TimeSpan timeSpan = moviment - nextMoviment;
                                double quantityHours = timeSpan.TotalHours;
                                if (quantityHours > 0)
                                {
                                    if (quantityHours > totalHours)
                                    {
                                        quantityHours = totalHours;
                                    }

                                    _logic.DbMethods.AddExtraHours(dateSchedule, quantityHours.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff213", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff213"], date);
                                    totalHours -= quantityHours;
                                    if (totalHours <= 0)
                                        return;
                                }
                            }
                        }
                    }
                }
            }
            else if ((extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff213") || extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff219")) && !schedule.EmployeeHasSchedule)
            {
                // Employee without a schedule: night hours go first to the ...ff219 type when it
                // is enabled, and that slice is then zeroed.
                if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff219") && hoursOnNight > 0)
                {
                    _logic.DbMethods.AddExtraHours(date, hoursOnNight.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff219", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff219"], date);
                    hoursOnNight = 0;
                }

                // If ...ff219 is not enabled, the night hours are folded back and go with the day
                // hours to ...ff213.
                totalHours = hoursOnDay + hoursOnNight;
                if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff213") && totalHours > 0)
                {
                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff213", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff213"], date);
                }

                // Returns even when nothing was recorded, for example when only ...ff219 is
                // enabled and all hours fall in the day. The later stages and the final log are
                // not reached.
                return;
            }

            //horas fora do horário de trabalho de dia de folga
            if (extraHoursKeys.ContainsKey("ba0153ee-e7a4-462d-85c2-6fc198109114") && schedule.EmployeeHasSchedule && _logic.Parameters.ParametersDto.TimeBeforeOrAfterScheduleAsDayOff && todayMoviments.Rows.Count > 0)
            {
                // This is the holiday variant of the before/after stage. It is recorded under
                // ...ba0153ee and runs only when the neighbouring day is a holiday.
                bool previousDayHoliday = VerifyHolidays(date.AddDays(-1), idEmployee);
                bool nextDayHoliday = VerifyHolidays(date.AddDays(1), idEmployee);

                // Runs after the ...ff213 stage, so it draws on whatever part of the pool that
                // stage left.
                DateTime firstMovementDateTime = Convert.ToDateTime(todayMoviments.Rows[0]["date"]);
                DateTime lastMovementDateTime = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]);

                //horas em que foi trabalhar antes do horario de trabalho de dia de folga
                if (previousDayHoliday && firstMovementDateTime < date.Date && firstMovementDateTime < schedule.StartEntryHourDate)
                {
                    // Hours before the schedule start are booked on the previous day, which must
                    // be a holiday with no schedule.
                    DateTime dateHolidaySchedule = date.AddDays(-1);
                    if (!HasEmployeeSchedule(idEmployee, dateHolidaySchedule, out DataTable _, out bool _, out bool _))
                    {
                        for (int i = 0; i < todayMoviments.Rows.Count; i++)
                        {
                            DataRow todayMoviment = todayMoviments.Rows[i];
                            DateTime moviment = Convert.ToDateTime(todayMoviment["date"]);
                            string movimentType = todayMoviment["movimentType"].ToString();

                            // Uses the same pairing, clamping to date and capping by the pool as
                            // the forward walk of the ...ff213 stage.
                            if (moviment < schedule.StartEntryHourDate && global::SharedUtils.IsEntryMovement(movimentType, false) && i + 1 < todayMoviments.Rows.Count)
                            {
                                DateTime nextMoviment = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);

                                if (nextMoviment > date)
                                {
                                    nextMoviment = date;
                                }

                                TimeSpan timeSpan = nextMoviment - moviment;
                                double quantityTimeSpan = timeSpan.TotalHours;
                                if (quantityTimeSpan > 0)
                                {
                                    if (quantityTimeSpan > totalHours)
                                    {
                                        quantityTimeSpan = totalHours;
                                    }

                                    // Stored under the previous day's date, with date passed as
                                    // the processing day.
                                    _logic.DbMethods.AddExtraHours(dateHolidaySchedule, quantityTimeSpan.ToString(), "ba0153ee-e7a4-462d-85c2-6fc198109114",
                                        idEmployee, extraHoursKeys["ba0153ee-e7a4-462d-85c2-6fc198109114"], date);
                                    totalHours -= quantityTimeSpan;
                                    if (totalHours <= 0)
                                        return;
                                }
                            }
                        }
                    }
                }

                //horas em que foi trabalhar depois do horario de trabalho de dia de folga
                if (nextDayHoliday && lastMovementDateTime > date.Date.AddDays(1).AddSeconds(-1) && lastMovementDateTime > schedule.StopExitHourDate)
                {
                    // Hours after the schedule end are booked on the next day, which must be a
                    // holiday with no schedule.
                    DateTime dateSchedule = date.AddDays(1);

                    if (!HasEmployeeSchedule(idEmployee, dateSchedule, out DataTable _, out bool _, out bool _))
                    {
                        for (int i = todayMoviments.Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow todayMoviment = todayMoviments.Rows[i];
                            DateTime moviment = Convert.ToDateTime(todayMoviment["date"]);
                            string movimentType = todayMoviment["movimentType"].ToString();

                            // Uses the same backward pairing as the ...ff213 stage, clamped at
                            // dateSchedule and capped by the pool.
                            if (moviment > schedule.StopExitHourDate && global::SharedUtils.IsExitMovement(movimentType, false) && i - 1 >= 0)
                            {
                                DateTime nextMoviment = Convert.ToDateTime(todayMoviments.Rows[i - 1]["date"]);

                                if (nextMoviment < dateSchedule)
                                {
                                    nextMoviment = dateSchedule;
                                }

                                TimeSpan timeSpan = moviment - nextMoviment;
                                double quantityHours = timeSpan.TotalHours;
                                if (quantityHours > 0)
                                {
                                    if (quantityHours > totalHours)
                                    {
                                        quantityHours = totalHours;
                                    }

                                    _logic.DbMethods.AddExtraHours(dateSchedule, quantityHours.ToString(), "ba0153ee-e7a4-462d-85c2-6fc198109114",
                                        idEmployee, extraHoursKeys["ba0153ee-e7a4-462d-85c2-6fc198109114"], date);
                                    totalHours -= quantityHours;
                                    if (totalHours <= 0)
                                        return;
                                }
                            }
                        }
                    }
                }
            }

            // ADICIONA
            if (isHoliday)
            {
                // The condition reduces to "not ExtraHoursOnHolidaysGoesNormal, or no schedule".
                // When it holds, the whole pool goes to the holiday type. With the flag set and a
                // schedule present, processing goes on to the normal stages. isHoliday is tested
                // first, so a holiday on a weekend never reaches the Sunday or Saturday checks.
                if (extraHoursKeys.ContainsKey("ba0153ee-e7a4-462d-85c2-6fc198109114") && (
                        (!_logic.Parameters.ParametersDto.ExtraHoursOnHolidaysGoesNormal) ||
                        (_logic.Parameters.ParametersDto.ExtraHoursOnHolidaysGoesNormal && !schedule.EmployeeHasSchedule)))
                {
                    if (totalHours > 0)
                        _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "ba0153ee-e7a4-462d-85c2-6fc198109114",
                            idEmployee, extraHoursKeys["ba0153ee-e7a4-462d-85c2-6fc198109114"], date);

                    // Returns even when the pool is already zero, so none of the later stages run.
                    return;
                }
            }
            else if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                // Sunday works like the holiday case: the pool goes to the Sunday type unless
                // ExtraHoursOnSundayGoesNormal is set and the employee has a schedule.
                if (extraHoursKeys.ContainsKey("7e730a39-1a9b-45c7-bc05-a38dab4ccaad") && (
                        (!_logic.Parameters.ParametersDto.ExtraHoursOnSundayGoesNormal) ||
                        (_logic.Parameters.ParametersDto.ExtraHoursOnSundayGoesNormal && !schedule.EmployeeHasSchedule)))
                {
                    if (totalHours > 0)
                        _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "7e730a39-1a9b-45c7-bc05-a38dab4ccaad",
                            idEmployee, extraHoursKeys["7e730a39-1a9b-45c7-bc05-a38dab4ccaad"], date);

                    return;
                }
            }
            else if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                // Saturday follows the same rule under ExtraHoursOnSaturdayGoesNormal.
                if (extraHoursKeys.ContainsKey("b529c03c-e0a1-4eac-923b-180d5942bc6b") && (
                    (!_logic.Parameters.ParametersDto.ExtraHoursOnSaturdayGoesNormal) ||
                    (_logic.Parameters.ParametersDto.ExtraHoursOnSaturdayGoesNormal && !schedule.EmployeeHasSchedule)))
                {
                    if (totalHours > 0)
                        _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "b529c03c-e0a1-4eac-923b-180d5942bc6b",
                            idEmployee, extraHoursKeys["b529c03c-e0a1-4eac-923b-180d5942bc6b"], date);

                    return;
                }
            }

            // The ...ff211 type has a per-period limit, read from the numberHours column of its
            // row in the type table.
            if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff211"))
            {
                DataRow[] extraHoursExtra8to16s = allExtraHoursType.Select("idTypeExtraHours = '20bc091b-dfce-43d9-b09d-d45a989ff211'");
                if (extraHoursExtra8to16s.Length > 0)
                {
                    int hours8to16 = Convert.ToInt32(extraHoursExtra8to16s[0]["numberHours"]);
                    // A limit of zero or less skips this stage entirely.
                    if (hours8to16 > 0)
                    {
                        double hoursDone8to16 = 0;
                        // The period starts on the configured day of date's month and moves back
                        // one month if that day is after date. Example: day 21 and date 10 March
                        // give 21 February, while 25 March gives 21 March. The configured day must
                        // exist in date's month, or the DateTime constructor throws.
                        DateTime firstDayMonthParameter = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);
                        if (firstDayMonthParameter > date)
                            firstDayMonthParameter = firstDayMonthParameter.AddMonths(-1);

                        // Adds up the ...ff211 hours already stored from the period start to one
                        // second before date's midnight, so rows for date itself are left out.
                        DataTable table8to16ExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, firstDayMonthParameter, date.Date.AddSeconds(-1), "20bc091b-dfce-43d9-b09d-d45a989ff211");
                        for (int i = 0; i < table8to16ExtraHours.Rows.Count; i++)
                        {
                            hoursDone8to16 += global::SharedUtils.GetDouble(table8to16ExtraHours.Rows[i]["quantity"]);
                            // The running total is rounded to two decimals after each row.
                            hoursDone8to16 = Math.Round(hoursDone8to16, 2);
                        }

                        // Example: limit 16, 14 done, pool 3: 2 hours go to ...ff211 and 1 hour
                        // stays for the next stages. With a pool of 1, all of it is booked and the
                        // method returns. When the limit is already reached, nothing is booked
                        // here.
                        if (hoursDone8to16 < hours8to16)
                        {
                            if (hoursDone8to16 + totalHours > hours8to16)
                            {
                                double diference = hours8to16 - hoursDone8to16;
                                if (diference > 0)
                                    _logic.DbMethods.AddExtraHours(date, diference.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff211", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff211"], date);

                                // Takes only the part that fits under the limit, and the rest
                                // continues.
                                totalHours -= diference;
                            }
                            else
                            {
                                if (totalHours > 0)
                                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff211", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff211"], date);

                                return;
                            }
                        }
                    }
                }
            }

            // The ...ff212 type takes the whole pool once the stored hours reach its own
            // numberHours limit.
            if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff212"))
            {
                DataRow[] extraHoursExtraMore16s = allExtraHoursType.Select("idTypeExtraHours = '20bc091b-dfce-43d9-b09d-d45a989ff212'");
                if (extraHoursExtraMore16s.Length > 0)
                {
                    int hoursMore16 = Convert.ToInt32(extraHoursExtraMore16s[0]["numberHours"]);
                    if (hoursMore16 > 0)
                    {
                        double hoursDoneMore16 = 0;
                        DateTime firstDayMonthParameter = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);
                        if (firstDayMonthParameter > date)
                            firstDayMonthParameter = firstDayMonthParameter.AddMonths(-1);

                        // The quantities added up are those stored under the ...ff211 type, from
                        // the period start up to and including date.
                        DataTable table8to16ExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, firstDayMonthParameter, date, "20bc091b-dfce-43d9-b09d-d45a989ff211");
                        for (int i = 0; i < table8to16ExtraHours.Rows.Count; i++)
                        {
                            hoursDoneMore16 += global::SharedUtils.GetDouble(table8to16ExtraHours.Rows[i]["quantity"]);
                            hoursDoneMore16 = Math.Round(hoursDoneMore16, 2);
                        }

                        // Below the limit, nothing is booked here and the pool goes on to the
                        // night stage.
                        if (hoursDoneMore16 >= hoursMore16)
                        {
                            if (totalHours > 0)
                                _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff212", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff212"], date);

                            return;
                        }
                    }
                }
            }

            // Night hours are split among ...ff218, ...ff217 and ...ff29f, counting from the first
            // hour of overtime.
            if (hoursOnNight > 0)
            {
                if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff29f") ||
                    extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff217") ||
                    extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff218"))
                {
                    // Night only: ...ff218 takes everything past the first hour and ...ff217 takes
                    // what is left. Example: 3.5 night hours give 2.5 to ...ff218 and 1 to
                    // ...ff217. Without ...ff218, ...ff217 takes all 3.5.
                    if (hoursOnDay == 0)
                    {
                        if (hoursOnNight > 1 && extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff218"))
                        {
                            double less = hoursOnNight - 1;
                            if (less > 0)
                                _logic.DbMethods.AddExtraHours(date, less.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff218", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff218"], date);

                            hoursOnNight -= less;
                        }

                        if (hoursOnNight > 0 && extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff217"))
                        {
                            _logic.DbMethods.AddExtraHours(date, hoursOnNight.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff217", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff217"], date);
                            hoursOnNight = 0;
                        }
                    }
                    else
                    {
                        // Day and night mixed: ...ff218 takes the combined total past the first
                        // hour, taken from the night slice. Example: 0.5 day and 2 night hours
                        // give 1.5 to ...ff218, leaving 0.5 night hours.
                        if (hoursOnNight + hoursOnDay > 1 && extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff218"))
                        {
                            double less = hoursOnNight + hoursOnDay - 1;
                            if (less > 0)
                                _logic.DbMethods.AddExtraHours(date, less.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff218", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff218"], date);

                            hoursOnNight -= less;
                        }

                        // ...ff217 then takes the rest of the first hour that the day hours did
                        // not fill. In the example above that is 1 - 0.5 = 0.5, so the night slice
                        // reaches 0.
                        if (hoursOnNight > 0 && extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff217") && hoursOnDay < 1)
                        {
                            double dif = 1 - hoursOnDay;
                            _logic.DbMethods.AddExtraHours(date, dif.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff217", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff217"], date);

                            hoursOnNight -= dif;
                        }
                    }

                    // ...ff29f receives whatever night hours the first two types left.
                    if (hoursOnNight > 0 && extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff29f"))
                    {
                        _logic.DbMethods.AddExtraHours(date, hoursOnNight.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff29f", idEmployee, extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff29f"], date);
                        hoursOnNight = 0;
                    }
                }
            }

            // The pool is rebuilt from hoursOnDay and hoursOnNight as the night stage left them.
            totalHours = hoursOnDay + hoursOnNight;
            // The ...3e0d type takes everything beyond 2 hours, and the pool becomes 2. Example:
            // 3.25 gives 1.25 here.
            if (totalHours > 2 && extraHoursKeys.ContainsKey("61ca2efd-80c3-4d0c-b8ad-7a56159e3e0d"))
            {
                double less = totalHours - 2;
                if (less > 0)
                    _logic.DbMethods.AddExtraHours(date, less.ToString(), "61ca2efd-80c3-4d0c-b8ad-7a56159e3e0d", idEmployee, extraHoursKeys["61ca2efd-80c3-4d0c-b8ad-7a56159e3e0d"], date);

                totalHours -= less;
            }

            // The ...3935 type takes everything beyond 1 hour. Continuing the example, it takes 1
            // and 1 is left for the later stages.
            if (totalHours > 1 && extraHoursKeys.ContainsKey("79435897-22bf-496a-a950-08b513743935"))
            {
                double less = totalHours - 1;
                if (less > 0)
                    _logic.DbMethods.AddExtraHours(date, less.ToString(), "79435897-22bf-496a-a950-08b513743935", idEmployee, extraHoursKeys["79435897-22bf-496a-a950-08b513743935"], date);

                totalHours -= less;
            }

            // CASO horas com flexibilidade
            if (extraHoursKeys.ContainsKey("a0e732e9-5ee6-47bf-92a3-b7db1920acea"))
            {
                // Only the flexibility stage is wrapped. An exception in it is logged at debug
                // level and processing moves on to the fallback types.
                try
                {
                    // Without movements the method returns here, and the pool is neither booked
                    // nor logged.
                    if (todayMoviments == null || todayMoviments.Rows.Count == 0)
                        return;

                    // Gets the time of the last movement, dropping the seconds when
                    // IgnoreSecondsOfMovements is set.
                    DateTime lastMovement = global::SharedUtils.GetDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"], _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                    // The cutoff is date's calendar day plus the time of day of the employee's
                    // ExtraHourNightShift.
                    DateTime flexibilityTime = new DateTime(date.Year, date.Month, date.Day).Add(employeeParameters.ExtraHourNightShift.TimeOfDay);
                    // If the last movement is at or before the cutoff, the whole pool goes to the
                    // flexibility type and the method returns.
                    if (lastMovement <= flexibilityTime)
                    {
                        if (totalHours > 0)
                            _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "a0e732e9-5ee6-47bf-92a3-b7db1920acea", idEmployee, extraHoursKeys["a0e732e9-5ee6-47bf-92a3-b7db1920acea"], date);

                        return;
                    }
                    else
                    {
                        // Otherwise only the hours before the cutoff are booked. Example: pool 2,
                        // cutoff 20:00, last movement 21:30: 0.5 is booked and 1.5 stays in the
                        // pool. If the time past the cutoff is equal to or larger than the pool,
                        // nothing is booked.
                        TimeSpan difference = lastMovement - flexibilityTime;

                        double less = totalHours - difference.TotalHours;
                        if (less > 0)
                        {
                            _logic.DbMethods.AddExtraHours(date, less.ToString(), "a0e732e9-5ee6-47bf-92a3-b7db1920acea", idEmployee, extraHoursKeys["a0e732e9-5ee6-47bf-92a3-b7db1920acea"], date);
                            totalHours -= less;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error process daily extra hours: " + ex.Message, ex);
                }
            }

            // First fallback type: it takes whatever is left and ends processing.
            if (extraHoursKeys.ContainsKey("053cca18-f573-4429-aef3-dec5258c3a5b"))
            {
                if (totalHours > 0)
                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "053cca18-f573-4429-aef3-dec5258c3a5b", idEmployee, extraHoursKeys["053cca18-f573-4429-aef3-dec5258c3a5b"], date);

                return;
            }

            // Second fallback, tried only when the first one is not enabled.
            if (extraHoursKeys.ContainsKey("195c9bcd-dd1d-4396-b276-58519eb3b540"))
            {
                if (totalHours > 0)
                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "195c9bcd-dd1d-4396-b276-58519eb3b540", idEmployee, extraHoursKeys["195c9bcd-dd1d-4396-b276-58519eb3b540"], date);

                return;
            }

            // Reached only when no stage that ends processing was enabled. The remaining pool is
            // logged and not stored.
            Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "There are " + totalHours + " extraHours that not be contabelized for employee " + idEmployee + " on day " + Utils.DateTimeToString(date) + "!");
        }

        /// <summary>
        /// Processa as horas extras no dia para o horario de trabalho por semana
        /// </summary>
        public void AddExtraHoursWeekSchedule(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, TimeSpan extraHours)
        {
            //Remove os segundos, so interessam com detalhe ao minuto
            extraHours = extraHours.Subtract(TimeSpan.FromSeconds(extraHours.Seconds));

            // When set, the employee's own list of overtime types replaces the general or country
            // list.
            bool DifferentTypeExtraHours = employeesWorkResumeInformation.Employee.DifferentTypeExtraHours;

            double totalHours;
            // Rounds the minutes down to a multiple of MinTimeForExtraHours. Example with 15: 10
            // minutes become 0 and 37 become 30. Exact multiples are kept because the bounds are
            // strict. A zero parameter makes the division throw.
            if (_logic.Parameters.ParametersDto.RoundParamExtraHours)
            {
                int paramMin = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);
                // The number of steps per hour uses integer division. With a step that does not
                // divide 60, minutes past the last full step are left as they are.
                int emp = 60 / paramMin;

                for (int i = 0; i < emp; i++)
                {
                    if (i == 0)
                    {
                        if (extraHours.Minutes > 0 && extraHours.Minutes < paramMin)
                            extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes)); /* menor que paramMin = 0 */
                    }
                    else if (extraHours.Minutes > paramMin * i && extraHours.Minutes < paramMin * (i + 1))
                    {
                        int minutes = extraHours.Minutes;
                        extraHours = extraHours.Add(TimeSpan.FromMinutes(paramMin * i - minutes));
                    }
                }

                totalHours = extraHours.TotalHours;
            }
            else
            {
                totalHours = extraHours.TotalHours;
            }

            // Rounds to two decimals, so 1h20 gives 1.33.
            totalHours = Math.Round(totalHours, 2);
            if (totalHours <= 0)
                return;

            //obter as chaves dos tipos de horas extras
            Dictionary<string, String> extraHoursKeys = new Dictionary<string, string>();
            // Becomes true only when a non-empty country table is used. It decides whether the
            // by-country id or "NULL" is stored with each slice.
            bool haveExtraHoursByCountry = false;

            //obter os tipos de horas
            DataTable dTableGetExtraHoursType;
            if (DifferentTypeExtraHours)
            {
                dTableGetExtraHoursType = _logic.DbMethods.GetEmployeesTypeExtraHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString());
            }
            else
            {
                // Employees of the Oids.idCountry country use the general table.
                if (employeesWorkResumeInformation.Employee.Country == Oids.idCountry)
                {
                    dTableGetExtraHoursType = _logic.DbMethods.GetAllTypeExtraHours();
                }
                else
                {
                    //Horas extras específico do país.
                    dTableGetExtraHoursType = _logic.DbMethods.GetTypeExtraHoursByCountry(employeesWorkResumeInformation.Employee.Country.ToString());
                    // If the country has no types of its own, the general table is used and
                    // haveExtraHoursByCountry stays false.
                    if (dTableGetExtraHoursType == null || dTableGetExtraHoursType.Rows.Count == 0)
                    {
                        //Caso seja nulo, retorna as horas extras default com idPais
                        dTableGetExtraHoursType = _logic.DbMethods.GetAllTypeExtraHours();
                    }
                    else
                    {
                        //Caso haja horas extras default para o país
                        haveExtraHoursByCountry = true;
                    }
                }
            }

            if (dTableGetExtraHoursType != null && dTableGetExtraHoursType.Rows.Count != 0)
            {
                for (int i = 0; i < dTableGetExtraHoursType.Rows.Count; i++)
                {
                    string type = dTableGetExtraHoursType.Rows[i]["idTypeExtraHours"].ToString();

                    // The same factor filter as in AddExtraHours: types with a factor of zero or
                    // less are left out.
                    if (Convert.ToDecimal(dTableGetExtraHoursType.Rows[i]["factor"]) > 0)
                        extraHoursKeys.Add(type, haveExtraHoursByCountry ? dTableGetExtraHoursType.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL");
                }
            }

            // ADICIONA
            if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff211"))
            {
                // Period-limit split for the week schedule. Unlike the daily version, there are no
                // holiday, weekend, night or flexibility stages before it.
                DataRow[] extraHoursExtra12 = dTableGetExtraHoursType.Select("idTypeExtraHours = '20bc091b-dfce-43d9-b09d-d45a989ff211'");
                if (extraHoursExtra12.Length > 0)
                {
                    int hours8to16 = Convert.ToInt32(extraHoursExtra12[0]["numberHours"]);
                    if (hours8to16 > 0)
                    {
                        double hoursDone = 0;
                        DateTime firstDayMonthParameter = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);
                        if (firstDayMonthParameter > date)
                            firstDayMonthParameter = firstDayMonthParameter.AddMonths(-1);

                        // Passes an empty type to GetEmployeeDatePeriodExtraHours, so what the
                        // total covers depends on how that method treats an empty filter.
                        DataTable table8to16ExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString(),
                            firstDayMonthParameter, date.Date.AddSeconds(-1), "");
                        for (int i = 0; i < table8to16ExtraHours.Rows.Count; i++)
                        {
                            // The running total is not rounded here.
                            hoursDone += global::SharedUtils.GetDouble(table8to16ExtraHours.Rows[i]["quantity"]);
                        }

                        if (hoursDone < hours8to16)
                        {
                            // Same split as the daily stage: the part that fits under the limit is
                            // booked, and the rest continues or the method returns.
                            if (hoursDone + totalHours > hours8to16)
                            {
                                double diference = hours8to16 - hoursDone;
                                if (diference > 0)
                                    _logic.DbMethods.AddExtraHours(date, diference.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff211",
                                    employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff211"], date);

                                totalHours -= diference;
                            }
                            else
                            {
                                if (totalHours > 0)
                                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff211",
                                        employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff211"], date);

                                return;
                            }
                        }
                    }
                }
            }

            // The ...ff212 check uses the same empty-type query, with the period running up to and
            // including date.
            if (extraHoursKeys.ContainsKey("20bc091b-dfce-43d9-b09d-d45a989ff212"))
            {
                DataRow[] extraHoursExtraMore16s = dTableGetExtraHoursType.Select("idTypeExtraHours = '20bc091b-dfce-43d9-b09d-d45a989ff212'");
                if (extraHoursExtraMore16s.Length > 0)
                {
                    int hoursMore16 = Convert.ToInt32(extraHoursExtraMore16s[0]["numberHours"]);
                    if (hoursMore16 > 0)
                    {
                        double hoursDoneMore16 = 0;
                        DateTime firstDayMonthParameter = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);
                        if (firstDayMonthParameter > date)
                            firstDayMonthParameter = firstDayMonthParameter.AddMonths(-1);

                        DataTable table8to16ExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(employeesWorkResumeInformation.Employee.IdEmployees.ToString(),
                            firstDayMonthParameter, date, "");
                        for (int i = 0; i < table8to16ExtraHours.Rows.Count; i++)
                        {
                            hoursDoneMore16 += global::SharedUtils.GetDouble(table8to16ExtraHours.Rows[i]["quantity"]);
                        }

                        if (hoursDoneMore16 >= hoursMore16)
                        {
                            if (totalHours > 0)
                                _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "20bc091b-dfce-43d9-b09d-d45a989ff212",
                                    employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["20bc091b-dfce-43d9-b09d-d45a989ff212"], date);

                            return;
                        }
                    }
                }
            }

            // The tiered buckets cap the pool at 2 and then at 1 hour, as in the daily method.
            if (totalHours > 2 && extraHoursKeys.ContainsKey("61ca2efd-80c3-4d0c-b8ad-7a56159e3e0d"))
            {
                double less = totalHours - 2;
                if (less > 0)
                    _logic.DbMethods.AddExtraHours(date, less.ToString(), "61ca2efd-80c3-4d0c-b8ad-7a56159e3e0d",
                        employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["61ca2efd-80c3-4d0c-b8ad-7a56159e3e0d"], date);

                totalHours -= less;
            }

            if (totalHours > 1 && extraHoursKeys.ContainsKey("79435897-22bf-496a-a950-08b513743935"))
            {
                double less = totalHours - 1;
                if (less > 0)
                    _logic.DbMethods.AddExtraHours(date, less.ToString(), "79435897-22bf-496a-a950-08b513743935",
                        employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["79435897-22bf-496a-a950-08b513743935"], date);

                totalHours -= less;
            }


            // Fallback types end processing in the same order as the daily method.
            if (extraHoursKeys.ContainsKey("053cca18-f573-4429-aef3-dec5258c3a5b"))
            {
                if (totalHours > 0)
                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "053cca18-f573-4429-aef3-dec5258c3a5b",
                        employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["053cca18-f573-4429-aef3-dec5258c3a5b"], date);

                return;
            }

            if (extraHoursKeys.ContainsKey("195c9bcd-dd1d-4396-b276-58519eb3b540"))
            {
                if (totalHours > 0)
                    _logic.DbMethods.AddExtraHours(date, totalHours.ToString(), "195c9bcd-dd1d-4396-b276-58519eb3b540",
                        employeesWorkResumeInformation.Employee.IdEmployees.ToString(), extraHoursKeys["195c9bcd-dd1d-4396-b276-58519eb3b540"], date);

                return;
            }

            // Logs the hours that no enabled type received.
            Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "There are " + totalHours + " extraHours that not be contabelized for employee " + employeesWorkResumeInformation.Employee.IdEmployees.ToString() + " on day " + Utils.DateTimeToString(date) + "!");
        }

        /// <summary>
        /// Calcula o tempo de ausencia apartir do inicio e fim do periodo
        /// </summary>
        public TimeSpan CalculateAbsenceTime(ScheduleDto schedule, DateTime day, DateTime absenceStart, DateTime absenceStop, TimeSpan durationOfBreak)
        {
            // A year before 2010 marks a time-only value, which is moved onto day while keeping
            // its hours, minutes and seconds.
            if (absenceStart.Year < 2010)
            {
                absenceStart = new DateTime(day.Year, day.Month, day.Day, absenceStart.Hour, absenceStart.Minute, absenceStart.Second);
            }

            if (absenceStop.Year < 2010)
            {
                absenceStop = new DateTime(day.Year, day.Month, day.Day, absenceStop.Hour, absenceStop.Minute, absenceStop.Second);
            }

            // A stop earlier than the start is moved to the next day. Example: 22:00 to 06:00
            // becomes 22:00 to 06:00 of the following day.
            if (absenceStop < absenceStart) // caso a ausencia fique por defenicao a das 00h do dia seguinte
            {
                absenceStop = absenceStop.AddDays(1);
            }

            // Without a schedule the result is zero.
            if (schedule == null)
                return default(TimeSpan);

            DateTime minWorkHours = schedule.MinWorkHours;
            // On a weekday of a week schedule whose daily minimum is 00:00:00, the daily minimum
            // becomes a fifth of the weekly minimum's time of day. Example: 20:00 gives 4 hours.
            if (schedule.WeekSchedule && minWorkHours.Hour == 0 && minWorkHours.Minute == 0 && minWorkHours.Second == 0 && day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
            {
                double horasDiarias = schedule.MinWeekWorkHours.TimeOfDay.TotalHours / 5;
                minWorkHours = minWorkHours.AddHours(horasDiarias);
            }

            // Gets the part of the absence that overlaps the schedule's entry and exit hours, or
            // the full span for an exempt schedule.
            TimeSpan absenceDuration = GetAbsenceDurationWithSchedule(schedule.EntryHourDate, schedule.ExitHourDate, absenceStart, absenceStop, schedule.Isento);

            // Breaks are loaded once and stored on the schedule object, so later calls with the
            // same object reuse them.
            if (schedule.BreaksList == null)
                schedule.BreaksList = GetScheduleBreaks(schedule);

            TimeSpan breakTimes = GetTotalBreaksTimeOnAbsence(absenceStart, absenceStop, schedule.BreaksList, durationOfBreak);
            // Break time is taken off only when it is strictly less than the absence. Otherwise
            // the absence is left as it is.
            if (absenceDuration > breakTimes)
            {
                absenceDuration = absenceDuration.Subtract(breakTimes);
            }

            // The cap ignores seconds. A whole-day result carries an extra day, so it is larger
            // than any cap built from hours and minutes unless the breaks removed bring it back
            // below.
            TimeSpan minTimeOfWorkHout = new TimeSpan(minWorkHours.Hour, minWorkHours.Minute, 0);
            if (absenceDuration >= minTimeOfWorkHout)
            {
                return minTimeOfWorkHout;
            }
            else
            {
                return absenceDuration;
            }
        }

        /// <summary>
        /// Remove o break time da duracao do periodo de ausencia
        /// </summary>
        public TimeSpan GetAbsenceDurationWithSchedule(DateTime startScheduleAux, DateTime endScheduleAux, DateTime absenceStartAux, DateTime absenceStopAux, bool isento)
        {
            TimeSpan durationSchedule = TimeSpan.Zero;

            // Exempt schedules return the raw absence span, with no clipping to the schedule.
            if (isento)
            {
                return absenceStopAux.Subtract(absenceStartAux);
            }

            // An absence covering the whole schedule returns one day plus the schedule's hours and
            // minutes. Example: 09:00 to 18:00 gives 1.09:00. The seconds and any whole days of
            // the schedule length are dropped.
            if (absenceStartAux <= startScheduleAux && absenceStopAux >= endScheduleAux) // A pessoa falta o dia inteiro - o minimo pode ser 1 dia
            {
                TimeSpan totalDuration = endScheduleAux.Subtract(startScheduleAux);
                return new TimeSpan(1, totalDuration.Hours, totalDuration.Minutes, 0);
            }
            else if (absenceStartAux < startScheduleAux && absenceStopAux > startScheduleAux) //A pessoa falta partindo do inicio da jornada de trabalho por um periodo x diferente da jornada de trabalho
            {
                // Starts before the schedule and ends inside it. Example: schedule 09:00 to 18:00,
                // absence 08:00 to 11:00, result 2 hours. The strict comparisons send an absence
                // that starts exactly at 09:00 to the inside case below.
                return absenceStopAux.Subtract(startScheduleAux);
            }
            else if (absenceStopAux > endScheduleAux && absenceStartAux < endScheduleAux) // A pessoa falta terminando na hora final da jornada de trabalho
            {
                // Starts inside the schedule and ends after it. Example: 16:00 to 19:00 gives 2
                // hours.
                return endScheduleAux.Subtract(absenceStartAux);
            }
            else if (startScheduleAux <= absenceStartAux && endScheduleAux >= absenceStopAux) // A pessoa falta dentro do horario da jornada de trabalho e ainda resta jornada
            {
                // Lies wholly inside the schedule. Example: 09:00 to 12:00 gives 3 hours.
                return absenceStopAux.Subtract(absenceStartAux);
            }
            // An absence entirely before or after the schedule, including one that ends exactly at
            // the start, gives zero.
            return durationSchedule;
        }

    }
}
