/*
 * Flat settings record for table Parameters: mostly bool switches, plus int and double limits and
 * string values. The class computes nothing and enforces no relation between its members, so every
 * value is exactly what was assigned. A fresh instance has every bool false, every string null,
 * every double 0 and every int 0 except FirstDayOfProcessingExtraHoursUntilAndAfterLimit, which
 * starts at 1.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Parameters")]
    public class ParametersDto
    {
        /// <summary>
        /// A new Guid per construction; overwrite it when working with an existing row.
        /// </summary>
        [Key]
        public Guid IdParameters { get; set; } = Guid.NewGuid();
        /// <summary>
        /// The bool switches below are all independent; none is derived from another in this class.
        /// </summary>
        public bool AbsenceInNotApprove { get; set; }
        public bool AbsenceInNotFullWork { get; set; }
        public bool AccessTimeMovimentWithWorkCode { get; set; }
        public bool AddAbsenceIfBreakLongerThanDuration { get; set; }
        public bool AddAbsenceIfNoBreakMovements { get; set; }
        public bool AddAbsencesAndExtraHoursInExemptSchedules { get; set; }
        public bool AddFullDayAbsenceOnMaxLate { get; set; }
        public bool AddMonthlyAbsence { get; set; }
        public bool AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours { get; set; }
        public bool AllowMultipleTasksSimultaneously { get; set; }
        public bool AllowToSendWarningsToAll { get; set; }
        public bool AlwaysDiscountLateTime { get; set; }
        public bool ApprovalAbsencesRequired { get; set; }
        /// <summary>
        /// ApprovalByLevels and the four per-kind ApprovalByLevels flags are separate bools;
        /// nothing here makes the per-kind ones follow the general one.
        /// </summary>
        public bool ApprovalByLevels { get; set; }
        public bool ApprovalByLevelsAbsences { get; set; }
        public bool ApprovalByLevelsExtraHours { get; set; }
        public bool ApprovalByLevelsMoviments { get; set; }
        public bool ApprovalByLevelsVacations { get; set; }
        public bool ApprovalDeleteEmployeesRequired { get; set; }
        public bool ApprovalEditEmployeesRequired { get; set; }
        public bool ApprovalExtraHoursRequired { get; set; }
        public bool ApprovalLevelUp { get; set; }
        public bool ApprovalMovimentsRequired { get; set; }
        public bool ApprovalNewEmployeesRequired { get; set; }
        public bool ApprovalOlderVacationsRequired { get; set; }
        public bool ApprovalVacationsRequired { get; set; }
        /// <summary>
        /// Colour values are plain strings with no format check in this class; they stay null until
        /// set.
        /// </summary>
        public string ApprovalsBackColor { get; set; }
        public string ApprovalsTextColor { get; set; }
        public bool AutomaticAnalyseMovs { get; set; }
        public bool AutomaticApproveSystemFaults { get; set; }
        public bool AutomaticCloseTask { get; set; }
        public bool AutomaticOutOnDayEnd { get; set; }
        public bool AutomaticRecalcData { get; set; }
        public bool AutomaticStartAssiduity { get; set; }
        public bool BreakCountToLateTime { get; set; }
        public bool CompensatoryBreakCalculatedThroughRestHoursBetweenShifts { get; set; }
        public bool DiscountOneHourDinnerAfter20h { get; set; }
        public bool DiscountVacationsIfWork { get; set; }
        public string ExceptionsBackColor { get; set; }
        public string ExceptionsTextColor { get; set; }
        public bool ExtraHoursDiscountTolerancePeriod { get; set; }
        public bool ExtraHoursOnHolidaysGoesNormal { get; set; }
        public bool ExtraHoursOnSaturdayGoesNormal { get; set; }
        public bool ExtraHoursOnSundayGoesNormal { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExit { get; set; }
        public bool FaultInCaseOfLateEntryOrEarlyExitBreaks { get; set; }
        public bool FaultInCaseOfMissingFixedSchedule { get; set; }
        /// <summary>
        /// The only member with a non-default initializer: a new instance reads 1 here, not 0.
        /// </summary>
        public int FirstDayOfProcessingExtraHoursUntilAndAfterLimit { get; set; } = 1;
        public bool FullEffectiveHours { get; set; }
        public bool HiddeExtraHoursOnDayWithSchedule { get; set; }
        public bool HolidayAsNormalDayIfEmployeeHasSchedule { get; set; }
        public string HolidaysBackColor { get; set; }
        public string HolidaysTextColor { get; set; }
        public bool HourPackageDifferentValueSunday { get; set; }
        public bool HourPackageFixedValueSunday { get; set; }
        /// <summary>
        /// Int stored beside the bool HourPackageFixedValueSunday; the two are set independently.
        /// </summary>
        public int HourPackageFixedValueSundayMinutes { get; set; }
        public bool HourPackageFullDaySunday { get; set; }
        public bool HourPackageHalfDaySunday { get; set; }
        /// <summary>
        /// HourPackageRoundHigher, RoundLower, RoundUp and RoundValues are separate flags; nothing
        /// stops several being true at once, so consumers decide precedence.
        /// </summary>
        public bool HourPackageRoundHigher { get; set; }
        public bool HourPackageRoundLower { get; set; }
        public bool HourPackageRoundUp { get; set; }
        public bool HourPackageRoundValues { get; set; }
        /// <summary>
        /// Starts at 0 on a new instance like the other ints.
        /// </summary>
        public int HourPackageRoundValuesBlock { get; set; }
        public bool HourPackageShowExtraHours { get; set; }
        public bool IgnoreExtraHours { get; set; }
        public bool IgnoreHolidays { get; set; }
        public bool IgnoreMovimentsDateGreaterThanToday { get; set; }
        public bool IgnoreSecondsOfMovements { get; set; }
        /// <summary>
        /// Plain string with no parsing or validation here.
        /// </summary>
        public string IpServer { get; set; }
        /// <summary>
        /// The Max and Min limits below are ints that start at 0; this class fixes no unit or range
        /// for them.
        /// </summary>
        public int MaxAbsencesWorkDays { get; set; }
        public int MaxExtraHoursMonth { get; set; }
        public int MaxExtraHoursNotWorkDays { get; set; }
        public int MaxExtraHoursWeek { get; set; }
        public int MaxExtraHoursWorkDays { get; set; }
        public int MaxExtraHoursYear { get; set; }
        public int MaxLateMonth { get; set; }
        public int MinExtraHoursWorkDays { get; set; }
        public int MinTimeForExtraHours { get; set; }
        /// <summary>
        /// Double, so fractional values are kept, unlike the int limits around it.
        /// </summary>
        public double MinWorkTimeOnDayWithoutScheduleToRemoveTime { get; set; }
        public int MinimumWokTimeOnDayOffToCountMeal { get; set; }
        public int MinimumWokTimeToCountMeal { get; set; }
        public bool MovementsInBreakToleranceCountToWork { get; set; }
        public bool MovementsInToleranceCountToWork { get; set; }
        /// <summary>
        /// NumberOfApprovals is an int count, while RequiredNumberOfApprovals below is a separate
        /// bool.
        /// </summary>
        public int NumberOfApprovals { get; set; }
        public bool RejectedMovementsOutsideScheduleCreateMovementOnSchedule { get; set; }
        public bool RemoveToleranceTimeFromExtraHours { get; set; }
        public bool RequiredApprovalMovementsOutsideSchedule { get; set; }
        public bool RequiredNumberOfApprovals { get; set; }
        /// <summary>
        /// RoundExtraHours, RoundExtraHoursUp and RoundParamExtraHours are three independent bools.
        /// </summary>
        public bool RoundExtraHours { get; set; }
        public bool RoundExtraHoursUp { get; set; }
        public bool RoundParamExtraHours { get; set; }
        public bool ScheduleEntryAndExitHourFixed { get; set; }
        public bool TasksAreExportedAsEmployees { get; set; }
        public bool TimeBeforeOrAfterScheduleAsDayOff { get; set; }
        /// <summary>
        /// TimeBetweenAccessMovs is an int while TimeBetweenMovs is a double, so only the latter
        /// keeps fractions.
        /// </summary>
        public int TimeBetweenAccessMovs { get; set; }
        public double TimeBetweenMovs { get; set; }
        public int TimeIgnoreTaskMovs { get; set; }
        public bool TimeMovementsClassifiedWithWorkCode { get; set; }
        public int TimeToCheckOnStart { get; set; }
        public int TimeToRemoveOnDayWithoutSchedule { get; set; }
        public bool ToleranceCountToEarlyExit { get; set; }
        public bool ToleranceCountToLateEntry { get; set; }
        public int ToleranceForAssigningTasksToEmployees { get; set; }
        public int ToleranceNightWork { get; set; }
        public bool ToleranceTimeDoesNotCountToEffectiveHours { get; set; }
        public bool TypologyExtraHoursOnlyOnDaysWithoutSchedule { get; set; }
        public bool UseHourPackage { get; set; }
        public bool UseMonitor { get; set; }
        public bool UseScheduleTimeIfMovementsInTolerancePeriod { get; set; }
        public bool VacationsAlertsWhenMovements { get; set; }
        /// <summary>
        /// Vacation colours come in two sets; the WhenMovements pair sits beside the bool
        /// VacationsDifferentColorsWhenMovements, and nothing here ties them together.
        /// </summary>
        public string VacationsBackColor { get; set; }
        public string VacationsBackColorWhenMovements { get; set; }
        /// <summary>
        /// Plain string, null until assigned.
        /// </summary>
        public string VacationsCode { get; set; }
        /// <summary>
        /// Double, so a fractional day count is kept.
        /// </summary>
        public double VacationsDays { get; set; }
        public bool VacationsDifferentColorsWhenMovements { get; set; }
        public string VacationsTextColor { get; set; }
        public string VacationsTextColorWhenMovements { get; set; }
        /// <summary>
        /// Int starting at 0 on a new instance.
        /// </summary>
        public int ValueToDiscountFromExtraHours { get; set; }
        public string WeekendsBackColor { get; set; }
        public string WeekendsTextColor { get; set; }
        /// <summary>
        /// Last switch; bool, false on a new instance.
        /// </summary>
        public bool WorkHoursOnlyInScheduleTime { get; set; }
    }
}
