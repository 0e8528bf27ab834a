/*
 * Computes and stores how many minutes one employee's hours package gains or loses on one day,
 * using that day's work resume, schedule and absences. It runs only when both the global option
 * and the employee's own hours-package parameter are on. ResumePackageHours first deletes
 * duplicate rows for the day and stops if the day is locked. It then passes month-based and
 * week-based schedules to ResumePackageHoursMonth or ResumePackageHoursWeek. For every other day
 * it credits extra hours under one splitting rule, subtracts absences and short work, adds holiday
 * and configured reason minutes, and applies percentages, rounding and day and month caps. The
 * result is inserted or written over the day's row, and updateHoursPackageTable is called
 * afterwards.
 */
using System;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// The optional arguments let a caller pass data it has already loaded. A null dtEmployee
        /// or employeeParameters is fetched here. A null schedule makes the method load the
        /// schedule, the holiday flag and the day's work resume times itself, replacing whatever
        /// isHoliday, idWorkResume and the time arguments held. A caller that passes a schedule
        /// must therefore also pass idWorkResume and the four times. Each time is a DateTime whose
        /// time of day holds a duration, so 01:30 means ninety minutes.
        /// </summary>
        public bool ResumePackageHours(string idEmployee, DateTime date, DataTable dtEmployee, ScheduleDto schedule = null, bool isHoliday = false,
            string idWorkResume = "", DateTime? extraHours = null, DateTime? extraNight = null, DateTime? minWorkHours = null, DateTime? efectiveWorkHours = null,
                EmployeeParametersDto employeeParameters = null)
        {
            //Check if employee have hours package
            if (this._logic.Parameters.ParametersDto.UseHourPackage)
            {
                //Get employee info
                if (dtEmployee == null)
                {
                    // The employee is loaded before the row check below. A null or empty result
                    // turns the whole calculation into a no-op that still returns true.
                    dtEmployee = _logic.DbMethods.getEmployee(idEmployee);
                }

                //Get employee parameters
                if (employeeParameters == null)
                {
                    // Parameters are resolved for this employee from the employee table. The
                    // resulting DTO supplies every package rule read below, from the day lists to
                    // the caps and percentages.
                    EmployeeParameters objEmployeeParameters = new EmployeeParameters(this._logic);
                    objEmployeeParameters.GetEmployeeParameters(dtEmployee, idEmployee);
                    employeeParameters = objEmployeeParameters.EmployeeParametersDto;
                }

                if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                {
                    // Any exception inside the calculation is caught by the handler at the end,
                    // logged, and the method still returns true.
                    try
                    {
                        //Check if employee hours package parameter is active
                        if (employeeParameters.HoursPackage)
                        {
                            //Get consults that will be used in the next steps
                            DataTable dtAbsences = null;
                            // The negative caps are kept as negative numbers so they can be
                            // compared directly with a negative valueToUpdate. A configured 90
                            // becomes -90. Zero or an already negative value is left as is, and
                            // zero later means no cap.
                            int packageHourMaxDayMinutesNegative = employeeParameters.HourPackageMaxDayMinutesNegative;
                            int packageHourMaxMonthMinutesNegative = employeeParameters.HourPackageMaxMonthMinutesNegative;
                            if (packageHourMaxDayMinutesNegative > 0)
                            {
                                packageHourMaxDayMinutesNegative = packageHourMaxDayMinutesNegative * -1;
                            }
                            if (packageHourMaxMonthMinutesNegative > 0)
                            {
                                packageHourMaxMonthMinutesNegative = packageHourMaxMonthMinutesNegative * -1;
                            }

                            //Verify if have value in date
                            DataTable dtHoursPackageResume = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, date);
                            //Verify if this date is locked
                            if (dtHoursPackageResume != null && dtHoursPackageResume.Rows.Count > 0)
                            {
                                try
                                {
                                    // Only the first row for the day is kept and every further row
                                    // is deleted, so the final update targets row 0 alone. With
                                    // three rows, rows 1 and 2 are deleted and row 0 stays.
                                    for (int i = 1; i < dtHoursPackageResume.Rows.Count; i++)
                                    {
                                        _logic.DbMethods.DeleteHoursPackageResumeById(dtHoursPackageResume.Rows[i]["idHoursPackageResume"].ToString());
                                    }

                                    // A locked day is left untouched: the method returns true
                                    // before any recalculation or package-table update. A null or
                                    // empty locked value counts as unlocked. If reading or
                                    // converting it throws, the error is logged and the day is
                                    // recalculated.
                                    if (dtHoursPackageResume.Rows[0]["locked"] != null && dtHoursPackageResume.Rows[0]["locked"].ToString() != "")
                                    {
                                        if (Convert.ToBoolean(dtHoursPackageResume.Rows[0]["locked"]))
                                        {
                                            return true;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.Error((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error getting locked state: " + e.Message, e);
                                }
                            }

                            // Without a schedule from the caller, the schedule, the holiday flag
                            // and the work resume times are loaded here for the whole calendar
                            // day, from 00:00:00 to 23:59:59.
                            if (schedule == null)
                            {
                                // This schedule's flags choose the path below. Its StartOfDay,
                                // EndOfDay and Isento also bound the absence lookups later on.
                                schedule = new Schedules(this._logic, idEmployee, date).SchedulesDto;
                                DataTable dt = _logic.DbMethods.GetWorkResume(date.Date, date.Date.AddDays(1).AddSeconds(-1), idEmployee);
                                // The holiday flag is forced to false when the global option
                                // treats holidays as normal days for scheduled employees and this
                                // employee has a schedule. Otherwise it comes from the day's first
                                // work resume row if there is one, or from VerifyHolidays when
                                // there is none.
                                isHoliday = ((_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule) ? false : ((dt.Rows.Count > 0) ? GetHolidayFromWorkResume(dt.Rows[0], date, idEmployee) : VerifyHolidays(date, idEmployee)));
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    // Only the first work resume row is used. Its id enables the
                                    // positive calculation and is passed whenever the displayed
                                    // extra hours are rewritten.
                                    idWorkResume = dt.Rows[0]["idWorkResume"].ToString();
                                    extraHours = Convert.ToDateTime(dt.Rows[0]["extraHours"]);
                                    extraNight = Convert.ToDateTime(dt.Rows[0]["extraNight"]);
                                    minWorkHours = Convert.ToDateTime(dt.Rows[0]["minWorkHours"]);
                                    efectiveWorkHours = Convert.ToDateTime(dt.Rows[0]["efectiveWorkHours"]);
                                    if (!_logic.Parameters.ParametersDto.FullEffectiveHours)
                                    {
                                        // When FullEffectiveHours is off, the hour and minute
                                        // parts of the extra hours are added to the effective
                                        // time. For example, effective 07:30 and extra 01:15 give
                                        // 08:45. Seconds of the extra time are not added.
                                        efectiveWorkHours = ((DateTime)efectiveWorkHours).AddHours(extraHours.Value.Hour);
                                        efectiveWorkHours = ((DateTime)efectiveWorkHours).AddMinutes(extraHours.Value.Minute);
                                    }
                                }
                            }

                            // Month-based (MonthIsento) and weekly (WeekSchedule) schedules are
                            // handed to the month or week resume methods and their result is
                            // returned, so none of the daily logic below runs for them. A schedule
                            // with neither flag falls through to the daily calculation.
                            if (schedule.EmployeeHasSchedule)
                            {
                                if (schedule.MonthIsento)
                                {
                                    return ResumePackageHoursMonth(idEmployee, date, schedule, employeeParameters.HoursPackageAutomaticallyApproved, employeeParameters.HourPackageNeedEmployeeJustification, employeeParameters, dtEmployee);
                                }
                                else if (schedule.WeekSchedule)
                                {
                                    return ResumePackageHoursWeek(idEmployee, date, schedule, employeeParameters.HoursPackageAutomaticallyApproved, employeeParameters.HourPackageNeedEmployeeJustification, employeeParameters.HourPackageDayToUse, employeeParameters, dtEmployee);
                                }
                            }
                            else if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                            {
                                // A weekend day without a schedule looks at the previous Friday:
                                // Saturday minus one day, Sunday minus two. It delegates only when
                                // that Friday's schedule is month- or week-based. The choice
                                // between month and week still uses this day's own schedule flags,
                                // and if both are false the day is calculated below.
                                Schedules objSchedule = new Schedules(this._logic, idEmployee, (date.DayOfWeek == DayOfWeek.Saturday) ? date.AddDays(-1) : date.AddDays(-2));
                                if (objSchedule.SchedulesDto.EmployeeHasSchedule)
                                {
                                    if (objSchedule.SchedulesDto.MonthIsento || objSchedule.SchedulesDto.WeekSchedule)
                                    {
                                        if (schedule.MonthIsento)
                                        {
                                            return ResumePackageHoursMonth(idEmployee, date, schedule, employeeParameters.HoursPackageAutomaticallyApproved, employeeParameters.HourPackageNeedEmployeeJustification, employeeParameters, dtEmployee);
                                        }
                                        else if (schedule.WeekSchedule)
                                        {
                                            return ResumePackageHoursWeek(idEmployee, date, schedule, employeeParameters.HoursPackageAutomaticallyApproved, employeeParameters.HourPackageNeedEmployeeJustification, employeeParameters.HourPackageDayToUse, employeeParameters, dtEmployee);
                                        }
                                    }
                                }
                            }

                            //Check if today is day that we have to add hours
                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Calc package hours for employee: " + dtEmployee.Rows[0]["name"]?.ToString() + ", date: " + date.ToString("yyyy-MM-dd") + ", ID: " + idEmployee);
                            // valueToUpdate is the signed minute change for the day: a positive
                            // credit from extra hours, minus absences and short work. It stays 0
                            // on a day in neither day list, and that 0 still overwrites an
                            // existing row at the end.
                            int valueToUpdate = 0;
                            // dayOfWeek is the code GetDayOhWeek returns for this date and holiday
                            // flag. The adding and discounting day lists are each matched with
                            // Contains, so one day can both add and discount.
                            string dayOfWeek = SharedUtils.GetDayOhWeek(isHoliday, date);
                            bool addPackageHours = employeeParameters.HourPackageDayToUse.Contains(dayOfWeek);
                            bool discountPackageHours = employeeParameters.HourPackageDayToUseNegative.Contains(dayOfWeek);
                            if (addPackageHours || discountPackageHours)
                            {
                                //Check if employee have todays extra hours to add
                                if (!string.IsNullOrEmpty(idWorkResume))
                                {
                                    //Remove night work if is not to be considered
                                    if (employeeParameters.HourPackageNotCountNightWork)
                                    {
                                        //Verify if extraNight is greater than extraHours
                                        if (extraNight >= extraHours)
                                        {
                                            extraHours = new DateTime(2000, 1, 1, 0, 0, 0);
                                        }
                                        else
                                        {
                                            extraHours = extraHours.Value.AddHours(-extraNight.Value.Hour);
                                            extraHours = extraHours.Value.AddMinutes(-extraNight.Value.Minute);
                                            extraHours = extraHours.Value.AddSeconds(-extraNight.Value.Second);
                                        }
                                    }

                                    if (addPackageHours)
                                    {
                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee work on this day. Total extra hours to process: " + ((DateTime)extraHours).ToString("HH:mm:ss"));

                                        //Check if it's holiday and parameter is configured to add full day on this case
                                        if (employeeParameters.HourPackageFullDayHoliday && isHoliday)
                                        {
                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "It's holiday, and option hourPackageFullDayHoliday is active!");
                                            // A full-day holiday credit replaces the extra-hours
                                            // rules with the whole effective time in minutes,
                                            // seconds dropped. For example, effective 07:45
                                            // credits 465.
                                            valueToUpdate = (((DateTime)efectiveWorkHours).Hour * 60) + ((DateTime)efectiveWorkHours).Minute;
                                        }
                                        //Verify if todays is positive
                                        else if (((DateTime)extraHours).Hour >= 0 && ((DateTime)extraHours).Minute >= 0 && ((DateTime)extraHours).Second >= 0 && (((DateTime)extraHours).Hour != 0 || ((DateTime)extraHours).Minute != 0 || ((DateTime)extraHours).Second != 0))
                                        {
                                            // Reaching here means the extra time of day is not
                                            // 00:00:00. The Hour, Minute and Second checks for
                                            // non-negative values hold for any DateTime, so only
                                            // the non-zero check decides.
                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employees made extra hours! Going to Package hours!");

                                            //Check if it's sunday
                                            if (dayOfWeek.Equals("1") && this._logic.Parameters.ParametersDto.HourPackageDifferentValueSunday)
                                            {
                                                // For the Sunday code "1" with the Sunday option on,
                                                // the credit ignores the extra hours. It uses the
                                                // first enabled option in this order: full
                                                // minWorkHours, half of it, or the fixed minutes. If
                                                // none is enabled, valueToUpdate stays 0. Half uses
                                                // integer division, so 07:45 (465 minutes) gives
                                                // 232.
                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Day of week sunday and have different value to Sunday!");
                                                if (this._logic.Parameters.ParametersDto.HourPackageFullDaySunday)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Add full day of work!");
                                                    valueToUpdate = (((DateTime)minWorkHours).Hour * 60) + ((DateTime)minWorkHours).Minute;
                                                }
                                                else if (this._logic.Parameters.ParametersDto.HourPackageHalfDaySunday)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Add half day of work!");
                                                    valueToUpdate = ((((DateTime)minWorkHours).Hour * 60) + ((DateTime)minWorkHours).Minute) / 2;
                                                }
                                                else if (this._logic.Parameters.ParametersDto.HourPackageFixedValueSunday)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Add fixed value of work!");
                                                    valueToUpdate = this._logic.Parameters.ParametersDto.HourPackageFixedValueSundayMinutes;
                                                }
                                            }
                                            //Check if each package hours gives or less extra hours
                                            else
                                            {
                                                // The splitting rules below work on whole minutes of
                                                // extra time, seconds dropped, so 02:10:40 gives
                                                // 130. Only the first rule whose parameter is set
                                                // applies, in the order shown.
                                                int hourValue = ((((DateTime)extraHours).Hour * 60) + ((DateTime)extraHours).Minute);

                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Normal package hours, value to process: " + hourValue);

                                                //Check if first hours of extra hour is to extra hours
                                                if (employeeParameters.HourPackageFirstToExtraHours > 0)
                                                {
                                                    // The first HourPackageFirstToExtraHours minutes
                                                    // stay as extra hours and only the rest is credited.
                                                    // With 60 and 150 minutes of extra time, 90 go to
                                                    // the package and the displayed extra hours become
                                                    // 01:00. With 40 minutes nothing remains, 0 is
                                                    // credited and the display is not changed.
                                                    hourValue -= employeeParameters.HourPackageFirstToExtraHours;
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "First " + employeeParameters.HourPackageFirstToExtraHours + " minutes are for extra hours, remaining: " + hourValue);

                                                    if (hourValue > 0)
                                                    {
                                                        valueToUpdate = hourValue;
                                                        TimeSpan extraHoursRemaining = TimeSpan.FromMinutes(employeeParameters.HourPackageFirstToExtraHours);
                                                        // The work resume's displayed extra hours are
                                                        // rewritten to the part kept outside the package. It
                                                        // is written both as GetMinimunDate plus the span
                                                        // and as an hh:mm string.
                                                        _logic.DbMethods.changeWorkResumeExtraHoursToDisplay(idWorkResume, SharedUtils.GetMinimunDate().Add(extraHoursRemaining), extraHoursRemaining.ToString(@"hh\:mm"));
                                                    }
                                                    else
                                                    {
                                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Does not remaining any value to package hours!");
                                                        valueToUpdate = 0;
                                                    }
                                                }
                                                //Check if first hours of extra hour is to hour package
                                                else if (employeeParameters.HourPackageFirstToPackageHours > 0)
                                                {
                                                    // The first HourPackageFirstToPackageHours minutes
                                                    // go to the package and the rest stays as extra
                                                    // hours. With 60 and 150 minutes, 60 are credited
                                                    // and 01:30 is displayed. With 40 minutes, all 40
                                                    // are credited, because hourValue plus the threshold
                                                    // restores the original, and the display is set to
                                                    // 00:00.
                                                    hourValue -= employeeParameters.HourPackageFirstToPackageHours;
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "First " + employeeParameters.HourPackageFirstToPackageHours + " minutes are for package hours, remaining: " + hourValue);

                                                    if (hourValue > 0)
                                                    {
                                                        valueToUpdate = employeeParameters.HourPackageFirstToPackageHours;
                                                        TimeSpan extraHoursRemaining = TimeSpan.FromMinutes(hourValue);
                                                        _logic.DbMethods.changeWorkResumeExtraHoursToDisplay(idWorkResume, SharedUtils.GetMinimunDate().Add(extraHoursRemaining), extraHoursRemaining.ToString(@"hh\:mm"));
                                                    }
                                                    else
                                                    {
                                                        valueToUpdate = hourValue + employeeParameters.HourPackageFirstToPackageHours;
                                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Does not remaining any value to extra hours!");
                                                        _logic.DbMethods.changeWorkResumeExtraHoursToDisplay(idWorkResume, new DateTime(2001, 1, 1, 0, 0, 0), "00:00");
                                                    }
                                                }
                                                //Check if each percentage will be to packetHours
                                                else if (employeeParameters.HoursPackagePercent > 0)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "First " + employeeParameters.HoursPackagePercent + " percent are for package hours!");
                                                    // A percentage of the extra minutes goes to the
                                                    // package, truncated toward zero by the int cast,
                                                    // and the rest is displayed as extra hours. With 25
                                                    // percent and 130 minutes, 32 are credited and 98
                                                    // minutes show as 01:38.
                                                    valueToUpdate = (int)((employeeParameters.HoursPackagePercent / 100.0) * hourValue);
                                                    hourValue -= valueToUpdate;
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Value of packageHours: " + employeeParameters.HoursPackagePercent + ", value of extra hours: " + hourValue);
                                                    TimeSpan extraHoursRemaining = TimeSpan.FromMinutes(hourValue);
                                                    _logic.DbMethods.changeWorkResumeExtraHoursToDisplay(idWorkResume, SharedUtils.GetMinimunDate().Add(extraHoursRemaining), extraHoursRemaining.ToString(@"hh\:mm"));
                                                }
                                                //Check if only a number of minutes of the extra hours are for this days package hours
                                                else if (employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours > 0
                                                    && employeeParameters.HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.Contains(dayOfWeek))
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Only count " + employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours + " of each extra hours for package hours!");
                                                    // On the listed days, a fixed number of minutes is
                                                    // credited for each whole hour of extra time; the
                                                    // minutes of the extra time are ignored. At 10 per
                                                    // hour, 03:45 credits 30.
                                                    valueToUpdate = employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours * ((DateTime)extraHours).Hour;
                                                }
                                                //Check if only non converted values count for this package hours
                                                else if (employeeParameters.HourPackageOnlyUnroundedTimeOfExtraHoursCounts)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Only remain unrounded extra hours counts for package hours!");

                                                    //Get rounded on time span
                                                    DateTime? roundExtraHours = extraHours;
                                                    // Rounding splits the hour into blocks of
                                                    // MinTimeForExtraHours minutes and cuts the minute
                                                    // down to the start of its block, clearing the
                                                    // seconds. With 15-minute blocks, 02:37:20 becomes
                                                    // 02:30:00 and 02:09 becomes 02:00. With rounding
                                                    // off, the rounded value equals the original.
                                                    if (_logic.Parameters.ParametersDto.RoundExtraHours)
                                                    {
                                                        int roundBlock = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);
                                                        // numberOfBlocks is the number of whole blocks in an
                                                        // hour, 4 for 15 minutes. The first block only
                                                        // clears minutes from 1 to roundBlock - 1, so
                                                        // 02:00:40 keeps its seconds.
                                                        int numberOfBlocks = 60 / roundBlock;
                                                        for (int i = 0; i < numberOfBlocks; i++)
                                                        {
                                                            //First block, ignore time lower than the time set
                                                            if (i == 0)
                                                            {
                                                                if (roundExtraHours.Value.Minute > 0 && roundExtraHours.Value.Minute < roundBlock)
                                                                {
                                                                    roundExtraHours = roundExtraHours.Value.AddMinutes(-roundExtraHours.Value.Minute);
                                                                    roundExtraHours = roundExtraHours.Value.AddSeconds(-roundExtraHours.Value.Second);
                                                                }
                                                            }
                                                            //Other blocks
                                                            else if (roundExtraHours.Value.Minute > roundBlock * i && roundExtraHours.Value.Minute < roundBlock * (i + 1))
                                                            {
                                                                // Blocks after the first match only minutes strictly
                                                                // inside the block. A minute exactly on a block
                                                                // edge, such as 02:30:40, matches no block and keeps
                                                                // its seconds.
                                                                int minutes = roundExtraHours.Value.Minute;
                                                                roundExtraHours = roundExtraHours.Value.AddMinutes((roundBlock * i) - minutes);
                                                                roundExtraHours = roundExtraHours.Value.AddSeconds(-roundExtraHours.Value.Second);
                                                            }
                                                        }
                                                    }

                                                    //Calc difference between rounded and unrounded time
                                                    extraHours = ((DateTime)extraHours).AddHours(-roundExtraHours.Value.Hour);
                                                    extraHours = ((DateTime)extraHours).AddMinutes(-roundExtraHours.Value.Minute);
                                                    extraHours = ((DateTime)extraHours).AddSeconds(-roundExtraHours.Value.Second);
                                                    // Only the part cut off by rounding is credited.
                                                    // 02:37:20 minus 02:30:00 leaves 00:07:20, which
                                                    // gives 7 minutes. With rounding off the difference
                                                    // is zero and nothing is credited.
                                                    valueToUpdate = (((DateTime)extraHours).Hour * 60) + ((DateTime)extraHours).Minute;
                                                    if (valueToUpdate < 0)
                                                    {
                                                        valueToUpdate = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    // With no splitting rule set, every whole minute of
                                                    // extra time is credited, so 01:40:30 gives 100.
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "All value to package hours!");
                                                    //All value to package hours
                                                    valueToUpdate = (((DateTime)extraHours).Hour * 60) + ((DateTime)extraHours).Minute;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee does not have extra hours on this day");
                                        }
                                    }
                                    else
                                    {
                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee does not have option to add positive value on this day");
                                    }
                                }

                                //Check if employee have negative value to add in package
                                //Check if todays is negative
                                if (discountPackageHours)
                                {
                                    // The discount part runs only for scheduled employees. An
                                    // unscheduled employee on a discount day loses nothing for
                                    // absences or short work.
                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Check absences");
                                    //Calculate totalHourPackage
                                    if (schedule.EmployeeHasSchedule)
                                    {
                                        // totalHourPackage is the balance getTotalHourPackage
                                        // returns under the monthly, carry-over and negative caps,
                                        // and it decides whether an absence can be covered. It is
                                        // read once, so every absence on the day is compared with
                                        // that same figure.
                                        int totalHourPackage = getTotalHourPackage(idEmployee, employeeParameters.HourPackageMaxMonthMinutes, employeeParameters.HourPackageMaxMonthPass, employeeParameters.HourPackageMaxQuarterPass, packageHourMaxMonthMinutesNegative);
                                        bool discountByRule = false;
                                        //Check for employee absences
                                        dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, schedule.StartOfDay, schedule.EndOfDay, date, schedule.Isento, false, true);
                                        if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                                        {
                                            for (int i = 0; i < dtAbsences.Rows.Count; i++)
                                            {
                                                // ok marks a discount granted by the reason-specific
                                                // rules, and only those rules change the absence
                                                // reason. If reading the flag columns throws, the
                                                // error is logged and any flag not yet read keeps
                                                // its default: no discount through the row's own
                                                // flag, and the row is added to effective hours.
                                                bool ok = false;
                                                bool discountPackageHoursValue = false;
                                                bool addToEffectiveHours = true;
                                                //Check if need to discount hours from package
                                                try
                                                {
                                                    discountPackageHoursValue = Convert.ToBoolean(dtAbsences.Rows[i]["discountFromPackageHours"]);
                                                    addToEffectiveHours = Convert.ToBoolean(dtAbsences.Rows[i]["addToEffectiveHours"]);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.Error((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "", ex);
                                                }

                                                // The absence length in minutes comes from the hours
                                                // and minutes columns, so 1 and 45 give 105.
                                                int minutesAbsence = (Convert.ToInt32(dtAbsences.Rows[i]["hours"]) * 60) + Convert.ToInt32(dtAbsences.Rows[i]["minutes"]);

                                                //Check for absence
                                                if (dtAbsences.Rows[i]["idReason"].ToString() == "64696ecc-4ffd-4e76-b646-67b947444cbb" || dtAbsences.Rows[i]["idReason"].ToString() == "64696ecc-4ffd-4e76-b646-67b947444cbe")
                                                {
                                                    // For the first two reason ids, the
                                                    // automatic-absence option must be on. An absence at
                                                    // least as long as minWorkHours is discounted only
                                                    // when full-day discount is allowed. A shorter one
                                                    // is discounted when it fits within
                                                    // totalHourPackage, or when negative balances are
                                                    // allowed. With 08:00 expected, 120 minutes absent
                                                    // and a balance of 90, it is discounted only if
                                                    // HoursPackageNegativeValues is set.
                                                    if (employeeParameters.HourPackageUseAutomaticallyAbsences)
                                                    {
                                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Discount hours for the absence");
                                                        if ((minWorkHours.Value.Hour * 60) + minWorkHours.Value.Minute <= minutesAbsence)
                                                        {
                                                            //Check if employee fully discount
                                                            if (employeeParameters.HourPackagePermitDiscountFullDayOfAbsence)
                                                            {
                                                                ok = true;
                                                                discountByRule = true;
                                                            }
                                                        }
                                                        else if (minutesAbsence > totalHourPackage)
                                                        {
                                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Not enough package hours to discount! minutesAbsence: " + minutesAbsence + ", totalHoursPackage: " + totalHourPackage);
                                                            //Check if is permitted to have negative hours even if employee does not have enough
                                                            if (employeeParameters.HoursPackageNegativeValues)
                                                            {
                                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Is permited to have negative values, continue processing");
                                                                ok = true;
                                                                discountByRule = true;
                                                            }
                                                            else
                                                            {
                                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Is not permited to have negative values, ignore justification");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            ok = true;
                                                            discountByRule = true;
                                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee has value to discount on absence");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Not allow to automatic discount on absences");
                                                    }
                                                }
                                                else if (dtAbsences.Rows[i]["idReason"].ToString() == "de0032ab-357b-42e9-9188-d61592dbe2c5")
                                                {
                                                    // For this reason id, the automatic-delays option
                                                    // must be on. There is no full-day case, only the
                                                    // balance check with the same allowance for negative
                                                    // balances.
                                                    if (employeeParameters.HourPackageUseAutomaticallyDelays)
                                                    {
                                                        if (minutesAbsence > totalHourPackage)
                                                        {
                                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Not enough package hours to discount! minutesAbsence: " + minutesAbsence + ", totalHoursPackage: " + totalHourPackage);
                                                            //Check if is permitted to have negative hours even if employee does not have enough
                                                            if (employeeParameters.HoursPackageNegativeValues)
                                                            {
                                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Is permited to have negative values, continue processing");
                                                                ok = true;
                                                                discountByRule = true;
                                                            }
                                                            else
                                                            {
                                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Is not permited to have negative values, ignore justification");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            ok = true;
                                                            discountByRule = true;
                                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee has value to discount on lates");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Not allow to automatic discount on lates");
                                                    }
                                                }
                                                else if (discountPackageHoursValue)
                                                {
                                                    // A reason flagged to discount from the package
                                                    // subtracts its minutes directly and keeps its
                                                    // reason. ok stays false here, so the shared
                                                    // discount step after the branches does not subtract
                                                    // these minutes again. discountByRule is not set
                                                    // either, so the short-work check below still runs.
                                                    // When addToEffectiveHours is set, the minutes count
                                                    // as worked there: effective 06:00 plus a 02:00
                                                    // absence gives 08:00.
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employees have package hours absence that discount");
                                                    //Add negative value to the total update
                                                    valueToUpdate -= (Convert.ToInt32(dtAbsences.Rows[i]["hours"]) * 60) + Convert.ToInt32(dtAbsences.Rows[i]["minutes"]);
                                                    if (addToEffectiveHours)
                                                    {
                                                        efectiveWorkHours = ((DateTime)efectiveWorkHours).AddHours(Convert.ToInt32(dtAbsences.Rows[i]["hours"]));
                                                        efectiveWorkHours = ((DateTime)efectiveWorkHours).AddMinutes(Convert.ToInt32(dtAbsences.Rows[i]["minutes"]));
                                                    }
                                                }
                                                else
                                                {
                                                    // Other justified absences cost nothing from the
                                                    // package, but they can still count as worked time
                                                    // for the short-work check below.
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employees have justified absence that does not discount");
                                                    if (addToEffectiveHours)
                                                    {
                                                        efectiveWorkHours = ((DateTime)efectiveWorkHours).AddHours(Convert.ToInt32(dtAbsences.Rows[i]["hours"]));
                                                        efectiveWorkHours = ((DateTime)efectiveWorkHours).AddMinutes(Convert.ToInt32(dtAbsences.Rows[i]["minutes"]));
                                                    }
                                                }

                                                if (ok)
                                                {
                                                    // A rule-based discount subtracts the absence
                                                    // minutes, moves the absence to a fixed reason id
                                                    // and refreshes the day's absence info through
                                                    // UpdateAbsencesInfo. discountByRule then stops the
                                                    // short-work check from also charging the day.
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Discount hours for the delay : " + minutesAbsence);

                                                    //Add negative value to the total update
                                                    valueToUpdate -= (Convert.ToInt32(dtAbsences.Rows[i]["hours"]) * 60) + Convert.ToInt32(dtAbsences.Rows[i]["minutes"]);

                                                    _logic.DbMethods.updateAbsencesReason(dtAbsences.Rows[i]["idAbsences"].ToString(), "ecc9338f-64ed-4ce0-84df-4be195cd4757");
                                                    UpdateAbsencesInfo(idEmployee, date);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employees does not have absences");
                                        }

                                        //Check if employee makes less than default and does not own a absence
                                        if (employeeParameters.HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork && !discountByRule)
                                        {
                                            Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Check if employee work less than expected");
                                            TimeSpan tsExpected = ((DateTime)minWorkHours).TimeOfDay;
                                            TimeSpan tsEffective = ((DateTime)efectiveWorkHours).TimeOfDay;
                                            Log.Debug($"tsExpected: {tsExpected.ToString(@"hh\:mm")}, tsEffective: {tsEffective.ToString(@"hh\:mm")}");

                                            if (tsExpected > tsEffective)
                                            {
                                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee work less than expected, discount from package hours");
                                                TimeSpan timeDiference = tsExpected - tsEffective;

                                                //Check if have tolerance
                                                bool process = true;
                                                // MaxAbsencesWorkDays serves as a tolerance in
                                                // minutes. A gap below it is ignored, and a gap at
                                                // or above it is charged in full, not just the
                                                // excess. With a tolerance of 15 and 08:00 expected,
                                                // effective 07:50 costs nothing, while 07:30 costs
                                                // 30.
                                                if (_logic.Parameters.ParametersDto.MaxAbsencesWorkDays > 0)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee has tolerance, check if greater");
                                                    TimeSpan tsTolerance = TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.MaxAbsencesWorkDays);
                                                    if (timeDiference < tsTolerance)
                                                    {
                                                        process = false;
                                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Tolerance is greater, do not discount");
                                                    }
                                                }

                                                if (process)
                                                {
                                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Value to discount: " + (int)timeDiference.TotalMinutes);
                                                    valueToUpdate -= (int)timeDiference.TotalMinutes;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Employee does not have option to add negative value on this day");
                                }

                                //Check if is holiday and exists fixed value for holidays and to use verify min minutes
                                if (isHoliday && employeeParameters.HourPackageHolidayFixedValue > 0)
                                {
                                    if (((DateTime)efectiveWorkHours).TimeOfDay.TotalMinutes >= employeeParameters.HourPackageHolidayMinTimeToUseFixedValue)
                                    {
                                        if (valueToUpdate < employeeParameters.HourPackageHolidayFixedValue)
                                        {
                                            valueToUpdate = employeeParameters.HourPackageHolidayFixedValue;
                                        }
                                    }
                                }

                                //Update value to employee if it's holiday
                                if (isHoliday)
                                {
                                    // On holidays, configured reason minutes are added. The first
                                    // absence row whose reason has a configuration adds its
                                    // numberMinutes and the loop stops, so at most one absence
                                    // counts. Absences are fetched here only when the discount
                                    // step did not already fetch them.
                                    DataTable dtHoursPackageResumeConfig = _logic.DbMethods.GetAllHoursPackageReasonsConfigurations();

                                    if (dtHoursPackageResumeConfig != null && dtHoursPackageResumeConfig.Rows.Count > 0)
                                    {
                                        if (dtAbsences == null)
                                        {
                                            dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, schedule.StartOfDay, schedule.EndOfDay, date, schedule.Isento, false, true);
                                        }
                                        if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in dtAbsences.Rows)
                                            {
                                                // The filter string is built from the row's reason
                                                // value, and Select returns the configuration rows
                                                // with that idReasons.
                                                DataRow[] drConfig = dtHoursPackageResumeConfig.Select(string.Format("idReasons = '{0}'", dr["idReason"]));

                                                if (drConfig != null && drConfig.Length != 0)
                                                {
                                                    valueToUpdate += Convert.ToInt32(drConfig[0]["numberMinutes"]);

                                                    break;
                                                }
                                            }
                                        }

                                        // The configuration row with this fixed reason id supplies
                                        // minutes that are added when GetEmployeeVacationFromDate
                                        // returns any row for the date. This adds at most once, on
                                        // top of any absence match above.
                                        DataRow[] drVacation = dtHoursPackageResumeConfig.Select("idReasons = '00000000-0000-0000-0000-000000000000'");

                                        if (drVacation != null && drVacation.Length != 0)
                                        {
                                            DataTable dtVacation = _logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, date);
                                            if (dtVacation != null && dtVacation.Rows.Count > 0)
                                            {
                                                valueToUpdate += Convert.ToInt32(drVacation[0]["numberMinutes"]);
                                            }
                                        }
                                    }
                                }

                                //Check if employee works on saturday, sunday or holiday and apply custom percentages
                                if (valueToUpdate > 0)
                                {
                                    //Custom value to holiday
                                    if (isHoliday && employeeParameters.HourPackageHolidayPercentage > 0)
                                    {
                                        valueToUpdate = (valueToUpdate * employeeParameters.HourPackageHolidayPercentage) / 100;
                                    }
                                    //Custom value to sunday
                                    else if (dayOfWeek == "1" && employeeParameters.HourPackageDayToUse.Contains(dayOfWeek) && employeeParameters.HourPackageSundayPercentage > 0)
                                    {
                                        valueToUpdate = (valueToUpdate * employeeParameters.HourPackageSundayPercentage) / 100;
                                    }
                                    //Custom value to saturday
                                    else if (dayOfWeek == "7" && employeeParameters.HourPackageDayToUse.Contains(dayOfWeek) && employeeParameters.HourPackageSaturdayPercentage > 0)
                                    {
                                        valueToUpdate = (valueToUpdate * employeeParameters.HourPackageSaturdayPercentage) / 100;
                                    }
                                    //Check if will give a custom value for each hour
                                    else if (employeeParameters.HourPackageFirstHourPercentage > 0 || employeeParameters.HourPackageSecondHourPercentage > 0 || employeeParameters.HourPackageThirdHourPercentage > 0)
                                    {
                                        // The tiers split the credit into the first hour, the
                                        // second hour and the time beyond two hours, each with its
                                        // own percentage, working from the top down. With 200
                                        // minutes at 100, 125 and 150 percent, the 80 minutes
                                        // beyond two hours give 120, the second hour gives 75 and
                                        // the first gives 60, for a total of 255.
                                        int minutesForFirstHour = 0;
                                        int minutesForSecondHour = 0;
                                        int minutesForThirdHour = 0;

                                        //Check third hour
                                        if (valueToUpdate > 120 && employeeParameters.HourPackageThirdHourPercentage > 0)
                                        {
                                            // A tier whose percentage is 0 does not split off its
                                            // minutes, so they fall to the tier below. The first
                                            // hour is the exception: with its percentage at 0, its
                                            // minutes count as 0.
                                            minutesForThirdHour = valueToUpdate - 120;
                                            valueToUpdate = 120;
                                            minutesForThirdHour = (minutesForThirdHour * employeeParameters.HourPackageThirdHourPercentage) / 100;
                                        }

                                        //Check second hour
                                        if (valueToUpdate > 60 && employeeParameters.HourPackageSecondHourPercentage > 0)
                                        {
                                            minutesForSecondHour = valueToUpdate - 60;
                                            valueToUpdate = 60;
                                            minutesForSecondHour = (minutesForSecondHour * employeeParameters.HourPackageSecondHourPercentage) / 100;
                                        }

                                        //Check first hour
                                        if (valueToUpdate > 0 && employeeParameters.HourPackageFirstHourPercentage > 0)
                                        {
                                            minutesForFirstHour = valueToUpdate;
                                            minutesForFirstHour = (minutesForFirstHour * employeeParameters.HourPackageFirstHourPercentage) / 100;
                                        }

                                        valueToUpdate = minutesForFirstHour + minutesForSecondHour + minutesForThirdHour;
                                    }
                                }

                                //Check if employee have already values for this month
                                int monthValue = SharedUtils.GetInt(_logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, date.Month, date.Year, date.Day).Rows[0][0]);
                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "value To Update before conditions: " + valueToUpdate);
                                //Check if today was a negative
                                if (valueToUpdate < 0)
                                {
                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Negative value, has to discount");
                                    //Verify if max of minutes defined to that day was defined
                                    if (valueToUpdate < packageHourMaxDayMinutesNegative && packageHourMaxDayMinutesNegative < 0)
                                    {
                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Minutes to discount greater than the defined for the day!:   " + valueToUpdate + "  <  " + packageHourMaxDayMinutesNegative);
                                        valueToUpdate = packageHourMaxDayMinutesNegative;
                                    }

                                    //Check if max of minutes of month was defined
                                    if (valueToUpdate + monthValue < packageHourMaxMonthMinutesNegative && packageHourMaxMonthMinutesNegative < 0)
                                    {
                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Minutes to discount greater than the defined to the max of the month, valueToUpdate: " + valueToUpdate + " + monthValue: " + monthValue + "  >  " + employeeParameters.HourPackageMaxMonthMinutesNegative);
                                        valueToUpdate = packageHourMaxMonthMinutesNegative - monthValue;
                                    }
                                }
                                else if (valueToUpdate >= employeeParameters.HourPackageMinDayMinutes)
                                {
                                    //Check if have to round the value
                                    if (_logic.Parameters.ParametersDto.HourPackageRoundValues)
                                    {
                                        // A non-negative value at or above
                                        // HourPackageMinDayMinutes may be rounded to blocks of
                                        // HourPackageRoundValuesBlock minutes, using the first
                                        // mode that is set. With block 15 and 52 minutes, the
                                        // remainder is 7. Lower gives 45. Higher adds (15-7)%15 =
                                        // 8 to give 60. RoundUp, whose half block is 15/2 = 7 by
                                        // integer division, also gives 60 because 7 >= 7. An exact
                                        // multiple stays unchanged in every mode.
                                        int roundValue = _logic.Parameters.ParametersDto.HourPackageRoundValuesBlock;
                                        int remainingFromBlock = valueToUpdate % roundValue;
                                        if (_logic.Parameters.ParametersDto.HourPackageRoundLower)
                                        {
                                            valueToUpdate -= remainingFromBlock;
                                        }
                                        else if (_logic.Parameters.ParametersDto.HourPackageRoundHigher)
                                        {
                                            valueToUpdate += (roundValue - remainingFromBlock) % roundValue;
                                        }
                                        else if (_logic.Parameters.ParametersDto.HourPackageRoundUp)
                                        {
                                            if (remainingFromBlock >= (roundValue / 2))
                                            {
                                                valueToUpdate += (roundValue - remainingFromBlock);
                                            }
                                            else
                                            {
                                                valueToUpdate -= remainingFromBlock;
                                            }
                                        }
                                    }

                                    //Verify if max of minutes defined to that day was defined
                                    if (valueToUpdate > employeeParameters.HourPackageMaxDayMinutes && employeeParameters.HourPackageMaxDayMinutes > 0)
                                    {
                                        // Positive caps apply after rounding, daily first and then
                                        // monthly. With a daily cap of 120, monthValue 900 and a
                                        // monthly cap of 960, a credit of 150 is cut to 120 and
                                        // then to 60.
                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Minutes to add greater than the defined for the day!:   " + valueToUpdate + "  >  " + employeeParameters.HourPackageMaxDayMinutes);
                                        valueToUpdate = employeeParameters.HourPackageMaxDayMinutes;
                                    }

                                    //Check if max of minutes of month was defined
                                    if (valueToUpdate + monthValue > employeeParameters.HourPackageMaxMonthMinutes && employeeParameters.HourPackageMaxMonthMinutes > 0)
                                    {
                                        Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Minutes to add greater than the defined to the max of the month, valueToUpdate: " + valueToUpdate + " + monthValue: " + monthValue + "  >  " + employeeParameters.HourPackageMaxMonthMinutes);
                                        valueToUpdate = employeeParameters.HourPackageMaxMonthMinutes - monthValue;
                                    }
                                }
                                else
                                {
                                    // A credit below HourPackageMinDayMinutes is dropped, so 20
                                    // minutes with a minimum of 30 stores 0. A 0 value with a
                                    // minimum of 0 takes the rounding branch instead and stays 0.
                                    valueToUpdate = 0;
                                    Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Not enough minutes to count to package hours!");
                                }
                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "value To Update after conditions: " + valueToUpdate);
                            }
                            else
                            {
                                Log.Debug((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "This day is not day of package hours");
                            }

                            //Update the total page hours of today
                            if (dtHoursPackageResume == null || dtHoursPackageResume.Rows.Count == 0)
                            {
                                // A new row is inserted only for a non-zero value. It gets a fixed
                                // reason id, approval from HoursPackageAutomaticallyApproved, and
                                // a last flag set when no employee justification is needed.
                                if (valueToUpdate != 0)
                                {
                                    _logic.DbMethods.InsertHoursPackageResume(idEmployee, valueToUpdate, date, employeeParameters.HoursPackageAutomaticallyApproved, "28e78659-e182-484f-9a16-3db0aaffd012", !employeeParameters.HourPackageNeedEmployeeJustification);
                                }
                            }
                            else
                            {
                                // An existing day row, which is row 0 after the cleanup above, is
                                // overwritten every time, even with 0.
                                _logic.DbMethods.UpdateHoursPackageResume(dtHoursPackageResume.Rows[0]["idHoursPackageResume"].ToString(), valueToUpdate);
                            }

                            //Update employee package hours table
                            this.updateHoursPackageTable(idEmployee, date, employeeParameters, dtEmployee);
                        }
                    }
                    catch (Exception e)
                    {
                        // Earlier writes are not undone by this handler. Duplicate rows may
                        // already be deleted, absence reasons updated or displayed extra hours
                        // rewritten before the exception.
                        Log.Error((this._logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "saveWorkResume: if (_logic.Parameters.ParametersDto.DefaultHourPackage)  ", e);
                    }
                }
            }

            // true is returned when the package feature is off, when the employee table is empty,
            // on success and after a logged error. Only the month and week delegates can return
            // another value.
            return true;
        }
    }
}
