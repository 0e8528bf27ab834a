/*
 * Builds a day-by-day calendar for one or more employees, where each EmployeesCalendar object is
 * one employee's day with its schedule, vacation, absence, holiday and weekend flags and the
 * colours to show. The class is both the result row and, through its Logic instance, the builder.
 * GetListEmployeesCalendar loads employee data through Logic.Core, walks each employee from the
 * start date up to the end date and picks colours by a fixed priority. A day that throws is logged
 * and skipped, so the result can have gaps instead of the whole call failing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.logic.Properties;

namespace time.track.logic.Objects
{
    public class EmployeesCalendar
    {
        protected static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(EmployeesCalendar));

        /// <summary>
        /// Gives access to Parameters, DbMethods and Core; every result entry is constructed with
        /// this same instance.
        /// </summary>
        private readonly Logic _logic = null;

        /// <summary>
        /// Keeps the time of day of the startDate passed in, because each entry's date is that
        /// value advanced by whole days.
        /// </summary>
        public DateTime Date { get; set; }
        public string IdEmployees { get; set; } = null;
        public int Number { get; set; } = 0;
        public string Name { get; set; } = null;
        public string IdSchedules { get; set; } = null;
        public string ScheduleName { get; set; } = null;
        public string ScheduleAbbreviation { get; set; } = null;
        public string ScheduleInfo { get; set; } = null;
        public bool OnVacations { get; set; } = false;
        /// <summary>
        /// Filled from the parameters on every entry, whether or not OnVacations is true.
        /// </summary>
        public string VacationsCode { get; set; } = null;
        public bool OnAbsences { get; set; } = false;
        /// <summary>
        /// In produced entries this is never null: it is an empty list when the day has no
        /// absences.
        /// </summary>
        public List<Absences> ListAbsences { get; set; } = null;
        public bool IsHoliday { get; set; } = false;
        public string TextColor { get; set; } = null;
        public string BackColor { get; set; } = null;
        public bool IsWeekend { get; set; } = false;

        public EmployeesCalendar(Logic logic)
        {
            _logic = logic;
        }

        public List<EmployeesCalendar> GetListEmployeesCalendar(string idEmployees, DateTime startDate, DateTime endDate)
        {
            _logger.Debug("GetListEmployeesCalendar");
            List<EmployeesCalendar> calendars = new List<EmployeesCalendar>();

            // Employee details are cached on the shared Parameters.AllAuxTab and fetched only
            // while that cache is null, so later calls reuse the first result.
            if (_logic.Parameters.AllAuxTab.Employees == null)
                _logic.Parameters.AllAuxTab.Employees = _logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false, false);

            string employeesArray;

            // A null or empty idEmployees means all cached employees, with their idEmployees
            // column joined into one string; otherwise the given value goes through
            // CheckGuidStartAndEndChars.
            if (string.IsNullOrEmpty(idEmployees))
                employeesArray = _logic.Parameters.AllAuxTab.Employees.ConvertDataTableToListString("idEmployees");
            else
                employeesArray = idEmployees.CheckGuidStartAndEndChars();

            _logger.Debug("idEmployees: " + employeesArray);

            // startDate is reused as the day cursor, so its first value is kept here and restored
            // for each employee.
            DateTime firstDate = startDate;

            List<EmployeesWorkResumeInformation> lEmployees = _logic.Core.BuildEmployeesDataToWorkResume(employeesArray, startDate, endDate ,false);
            foreach (EmployeesWorkResumeInformation employee in lEmployees)
            {
                startDate = firstDate;

                // endDate is exclusive: a start at midnight of day D and an end at midnight of day
                // D+2 give entries for D and D+1 only.
                while (startDate < endDate)
                {
                    try
                    {
                        ScheduleDto schedule = null;

                        if (employee != null)
                            schedule = employee.Schedules[startDate.Date];

                        // When the preloaded schedules give null for this day, the schedule is
                        // computed directly, with changes and exceptions applied.
                        if (schedule == null)
                            schedule = new Schedules(_logic, idEmployees: employee.Employee.IdEmployees.ToString(), date: startDate, getChanges: true, getExceptions: true).SchedulesDto;

                        string text = "Black";
                        string back = "White";

                        // Matches vacation rows whose startDate lies between the cursor and
                        // startDate.GetEndDay(); the absences below use the same window on their
                        // StartDate.
                        DataRow[] vacation = employee.DtVacations.Select("startDate >= '" + startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss") + "' AND startDate <= '" + startDate.GetEndDay().DateTimeToString("yyyy-MM-dd HH:mm:ss") + "'");
                        var listAbsences = employee.ListAbsences.Where(x => x.Absence.StartDate >= startDate && x.Absence.StartDate <= startDate.GetEndDay()).ToList();
                        bool onAbsences = listAbsences.Count > 0 ? true : false;
                        List<Absences> absences = new List<Absences>();

                        if (onAbsences)
                        {
                            foreach (var ea in listAbsences)
                            {
                                // DiscountFromExpectedHours is numeric and becomes true only when
                                // it equals 1.
                                absences.Add(new Absences(_logic, ea.Absence.IdAbsences.ToString(), ea.Absence.StartDate, ea.Absence.EndDate, ea.Reason.IdReasons.ToString(), ea.Absence.NumberDays, ea.Absence.Hours, ea.Absence.Minutes, ea.Reason.DiscountFromExpectedHours == 1 ? true : false, ea.Reason.CountToEffectiveHours, ea.Reason.DiscountFromCompensatoryBreak, ea.Reason.TextColor, ea.Reason.BackColor, ea.Reason.Name, ea.Reason.Abbreviation, ea.Reason.CountAsDayOff));
                            }
                        }

                        bool isHoliday = _logic.Core.VerifyHolidays(startDate, employee.Employee.IdEmployees.ToString());

                        // Colour priority is vacation, then absence, then holiday, then weekend,
                        // then the schedule's own colours; when none applies, Black on White
                        // stays.
                        if (vacation.Length > 0)
                        {
                            text = _logic.Parameters.ParametersDto.VacationsTextColor;
                            back = _logic.Parameters.ParametersDto.VacationsBackColor;
                        }
                        else if (onAbsences)
                        {
                            // When one day has several absences, the first in the list decides the
                            // colours.
                            text = absences[0].TextColor;
                            back = absences[0].BackColor;
                        }
                        else if (isHoliday)
                        {
                            text = _logic.Parameters.ParametersDto.HolidaysTextColor;
                            back = _logic.Parameters.ParametersDto.HolidaysBackColor;
                        }
                        else if (startDate.DayOfWeek == DayOfWeek.Sunday || startDate.DayOfWeek == DayOfWeek.Saturday)
                        {
                            text = _logic.Parameters.ParametersDto.WeekendsTextColor;
                            back = _logic.Parameters.ParametersDto.WeekendsBackColor; 
                        }
                        else if (schedule.EmployeeHasSchedule)
                        {
                            text = schedule.TextColor;
                            back = schedule.Color;
                        }

                        EmployeesCalendar c = new EmployeesCalendar(_logic)
                        {
                            Date = startDate,
                            IdEmployees = employee.Employee.IdEmployees.ToString(),
                            Name = employee.Employee.Name,
                            Number = employee.Employee.Number,
                            IdSchedules = schedule.IdSchedules.ToString(),
                            ScheduleName = schedule.Name,
                            ScheduleAbbreviation = schedule.Abbreviation,
                            ScheduleInfo = Utils.GetStartStopSchedule(schedule),
                            OnVacations = vacation.Length > 0 ? true : false,
                            VacationsCode = _logic.Parameters.ParametersDto.VacationsCode,
                            OnAbsences = onAbsences,
                            ListAbsences = absences,
                            BackColor = back,
                            TextColor = text,
                            IsHoliday = isHoliday,
                            IsWeekend = startDate.DayOfWeek == DayOfWeek.Sunday || startDate.DayOfWeek == DayOfWeek.Saturday
                        };

                        // The cursor moves forward before the entry is added, and the catch moves
                        // it too, so every path advances one day and the loop ends.
                        startDate = startDate.AddDays(1);

                        calendars.Add(c);
                    }
                    catch (Exception ex)
                    {
                        // The failed day gets no entry, and processing goes on with the next day
                        // for the same employee.
                        _logger.Error("Error on GetListEmployeesCalendar", ex);
                        startDate = startDate.AddDays(1);
                    }
                }
            }

            return calendars;
        }
    }
}
