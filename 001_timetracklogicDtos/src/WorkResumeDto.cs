/*
 * Holds one row of WorkResume: the record of a single employee's day, tied to a work information
 * entry and a schedule. It carries worked, expected, extra, night, break and holiday amounts,
 * absence and approval flags, display colours and texts, and manual values. Every property except
 * UpdatedAt and DeletedAt has an initializer, so no string starts null. Reference ids start as
 * Guid.Empty and the key as a fresh Guid. Time amounts are stored as DateTime rather than
 * TimeSpan, and three different starting values are in use.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("WorkResume")]
    public class WorkResumeDto
    {

        [Key]
        public Guid IdWorkResume { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.Empty;
        public Guid IdWorkInformation { get; set; } = Guid.Empty;
        public Guid IdSchedule { get; set; } = Guid.Empty;
        /// <summary>
        /// Day, Month and Year start at 0 and Date starts at SharedUtils.GetMinimunDate(); the
        /// class does not keep the two forms in step, so updating one leaves the other unchanged.
        /// </summary>
        public int Day { get; set; } = 0;
        public int Month { get; set; } = 0;
        public int Year { get; set; } = 0;
        /// <summary>
        /// These three default through SharedUtils.GetMinimunDate(), while most later DateTime
        /// fields use the literal 2000-01-01 00:00:00, so code comparing against an empty value
        /// must know which default a field uses.
        /// </summary>
        public DateTime MinWorkHours { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EfectiveWorkHours { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime ExtraHours { get; set; } = SharedUtils.GetMinimunDate();
        public string Comments { get; set; } = string.Empty;
        public bool IsOnVacancies { get; set; } = false;
        public bool IsOnAbsences { get; set; } = false;
        public bool ChangedSchedule { get; set; } = false;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public bool Isento { get; set; } = false;
        public DateTime LateTime { get; set; } = SharedUtils.GetMinimunDate();
        public bool Late { get; set; } = false;
        public bool Fault { get; set; } = false;
        public bool NotTratedExceptions { get; set; } = false;
        /// <summary>
        /// The absence amount is held as two ints, hours and minutes, instead of one DateTime like
        /// the other amounts.
        /// </summary>
        public int AbsenceHours { get; set; } = 0;
        public int AbsenceMinutes { get; set; } = 0;
        /// <summary>
        /// Parsing a string that holds only a time gives the current date at midnight, so
        /// ExpectedBreakHours and BreakHours start on the day the object is built, unlike the
        /// fields fixed at 2000-01-01.
        /// </summary>
        public DateTime ExpectedBreakHours { get; set; } = DateTime.Parse("00:00:00");
        public DateTime BreakHours { get; set; } = DateTime.Parse("00:00:00");
        public bool RemoveBreakHour { get; set; } = false;
        public int AppLevel { get; set; } = 0;
        public int ScaleDayHasErrors { get; set; } = 0;
        public bool Closed { get; set; } = false;
        public string ValidationObs { get; set; } = string.Empty;
        public string Compensation { get; set; } = string.Empty;
        public string Fundament { get; set; } = string.Empty;
        public bool ExtraHoursAproved { get; set; } = false;
        /// <summary>
        /// An int count of seconds kept beside the DateTime CompensatoryBreak below; nothing here
        /// keeps the two consistent.
        /// </summary>
        public int CompensatoryBreakSeconds { get; set; } = 0;
        /// <summary>
        /// The literal is parsed anew for each instance, and every field using it starts at
        /// midnight on 1 January 2000.
        /// </summary>
        public DateTime FullEfectiveWorkHours { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        /// <summary>
        /// Meal, IsPackageHoursDay and HasExceptions are ints starting at 0, while similar yes/no
        /// values such as Late and Fault are bools.
        /// </summary>
        public int Meal { get; set; } = 0;
        public int IsPackageHoursDay { get; set; } = 0;
        public int HasExceptions { get; set; } = 0;
        public DateTime HoursPackage { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        /// <summary>
        /// M1 through M10 are ten DateTime slots, each starting at 2000-01-01 00:00:00.
        /// </summary>
        public DateTime M1 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M2 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M3 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M4 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M5 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M6 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M7 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M8 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M9 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime M10 { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraDiurnal { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraStart { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraEnd { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraNight { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraNightStart { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraNightEnd { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime WeeklyComplementaryBreakUntil8h { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime WeeklyComplementaryBreakAfter8h { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime HolidayUntil8h { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime HolidayAfter8h { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime CompensatoryBreak { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime WeeklyRequiredBreakUntil8h { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime WeeklyRequiredBreakAfter8h { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public string ExtraHoursToDisplay { get; set; } = string.Empty;
        public string TextColor { get; set; } = string.Empty;
        public string BackColor { get; set; } = string.Empty;
        public string AbsenceDescription { get; set; } = string.Empty;
        public string AbsenceDescriptionDetails { get; set; } = string.Empty;
        public string AbsenceDescriptionCode { get; set; } = string.Empty;
        public string AbsenceDescriptionOnlyName { get; set; } = string.Empty;
        /// <summary>
        /// These sit alongside ExtraHoursManualValue and EfectiveWorkHoursManualValue below; the
        /// class only stores them and never chooses between original and manual values.
        /// </summary>
        public bool ExtraHoursManual { get; set; } = false;
        public bool HasMovementsToApprove { get; set; } = false;
        public bool HasAbsencesToApprove { get; set; } = false;
        public bool HasVacationsToApprove { get; set; } = false;
        public bool HasHoursPackageToApprove { get; set; } = false;
        public bool IsHoliday { get; set; } = false;
        public bool EfectiveWorkHoursManual { get; set; } = false;
        public bool DriveHour { get; set; } = false;
        public bool ValidatedForExport { get; set; } = false;
        public bool ClosedToEmployees { get; set; } = false;
        /// <summary>
        /// Unlike ScheduleDto, where StartOfDay and EndOfDay are NotMapped with no initializer,
        /// here they are mapped and start at 2000-01-01 00:00:00.
        /// </summary>
        public DateTime StartOfDay { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime EndOfDay { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime NightWork { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraHoursOriginalValue { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime ExtraHoursManualValue { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime EfectiveWorkHoursManualValue { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public string Observations { get; set; } = string.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
