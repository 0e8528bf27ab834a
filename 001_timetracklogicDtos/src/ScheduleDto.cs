/*
 * Holds one work schedule as a row of the Schedules table, named by the TableName attribute:
 * time-of-day settings, staffing counts, flags and audit timestamps, followed by NotMapped
 * properties that have no column. Every stored non-nullable DateTime starts from
 * SharedUtils.GetMinimunDate(). The NotMapped properties ending in Date have no initializer, so
 * they stay at default(DateTime) until assigned. The key is a fresh Guid on construction.
 */
using time.track.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    [TableName("Schedules")]
    public class ScheduleDto
    {

        [Key]
        public Guid IdSchedules { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Durations such as MinWorkHours and MinWeekWorkHours are held as DateTime, not TimeSpan,
        /// and start at the same SharedUtils.GetMinimunDate() value as the clock-time fields.
        /// </summary>
        public DateTime MinWorkHours { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EntryHour { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime ExitHour { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime StartEntryHour { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime StopEntryHour { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime StartExitHour { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime StopExitHour { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Color and TextColor default to the plain strings "White" and "Black"; nothing here
        /// checks that a value is a valid color name.
        /// </summary>
        public string Color { get; set; } = "White";
        /// <summary>
        /// MinEmpQuant and MaxEmpQuant both start at 1, and the class does not enforce MinEmpQuant
        /// &lt;= MaxEmpQuant.
        /// </summary>
        public int MinEmpQuant { get; set; } = 1;
        public int MaxEmpQuant { get; set; } = 1;
        public string Abbreviation { get; set; } = string.Empty;
        public string TextColor { get; set; } = "Black";
        public bool Isento { get; set; } = false;
        public bool ScaleSchedule { get; set; } = false;
        public bool IgnoreBreakHours { get; set; } = false;
        public bool WeekSchedule { get; set; } = false;
        public DateTime MinWeekWorkHours { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime HourToChangeDay { get; set; } = SharedUtils.GetMinimunDate();
        public int ScheduleOrder { get; set; } = 0;
        public string Code { get; set; } = string.Empty;
        public bool StartPreviousDay { get; set; } = false;
        public bool Fixed1 { get; set; } = false;
        public DateTime IsentoBreakTime { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime FixedStart1 { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime FixedStop1 { get; set; } = SharedUtils.GetMinimunDate();
        public bool Fixed2 { get; set; } = false;
        public DateTime FixedStart2 { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime FixedStop2 { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime NotDiscountBreakIfWorkLessThan { get; set; } = SharedUtils.GetMinimunDate();
        public bool WeeklyComplementaryBreak { get; set; } = false;
        public bool WeeklyRequiredBreak { get; set; } = false;
        /// <summary>
        /// Unlike the other flags, which start false, AvailableToAllDepartments and Enabled start
        /// true, so a new schedule has both set unless changed.
        /// </summary>
        public bool AvailableToAllDepartments { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public DateTime ToleranceWeekIsento { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime MinMonthWorkHours { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime ToleranceMonthIsento { get; set; } = SharedUtils.GetMinimunDate();
        public bool MonthIsento { get; set; } = false;
        public bool CountAsNightHours { get; set; } = false;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// Taken from the local clock when the object is constructed; UpdatedAt and DeletedAt start
        /// null.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        /// <summary>
        /// NotMapped marks this and every property below as having no column, so mapping code that
        /// honors the attribute leaves them out of reads and writes.
        /// </summary>
        [NotMapped]
        public DateTime StartOfDay { get; set; }
        [NotMapped]
        public DateTime EndOfDay { get; set; }
        [NotMapped]
        public DateTime EntryHourDate { get; set; }
        [NotMapped]
        public DateTime ExitHourDate { get; set; }
        [NotMapped]
        public DateTime StartEntryHourDate { get; set; }
        [NotMapped]
        public DateTime StopEntryHourDate { get; set; }
        [NotMapped]
        public DateTime StartExitHourDate { get; set; }
        [NotMapped]
        public DateTime StopExitHourDate { get; set; }
        [NotMapped]
        public DateTime FixedStart1Date { get; set; }
        [NotMapped]
        public DateTime FixedStop1Date { get; set; }
        [NotMapped]
        public DateTime FixedStart2Date { get; set; }
        [NotMapped]
        public DateTime FixedStop2Date { get; set; }
        /// <summary>
        /// These two are TimeSpan, unlike the DateTime-stored durations above, and
        /// NotDiscountBreakIfWorkLessThanMinutes is a plain int; none of them has an initializer.
        /// </summary>
        [NotMapped]
        public TimeSpan TsExpectedWorkHours { get; set; }
        [NotMapped]
        public TimeSpan TsIsentoBreakTime { get; set; }
        [NotMapped]
        public int NotDiscountBreakIfWorkLessThanMinutes { get; set; }
        /// <summary>
        /// No initializer, so BreaksList is null on a new instance until assigned.
        /// </summary>
        [NotMapped]
        public List<BreakDto> BreaksList { get; set; }
        [NotMapped]
        public Guid IdEmployees { get; set; }
        [NotMapped]
        public DateTime Date { get; set; }
        [NotMapped]
        public bool IsEmpty { get; set; }
        [NotMapped]
        public bool EmployeeHasSchedule { get; set; }
        [NotMapped]
        public bool ChangedSchedule { get; set; }
        [NotMapped]
        public bool SchoolSchedule { get; set; }
    }
}
