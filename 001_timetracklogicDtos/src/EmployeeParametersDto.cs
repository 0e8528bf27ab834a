/*
 * Groups movement rules (allowed channels, required movements per day, out-of-schedule approval)
 * and hour-package limits and percentages into one plain settings object. It has no TableName or
 * Key attribute and no initializers. A new instance therefore has every Boolean false, every Int32
 * zero, every string null and both DateTime properties at DateTime.MinValue.
 */
using System;

namespace time.track.logic.Dtos
{
    public class EmployeeParametersDto
    {
        public Boolean MandatoryToMake2Movements { get; set; }

        public Boolean MandatoryToMake4Movements { get; set; }

        public DateTime ExtraHourNightShift { get; set; }

        public DateTime ExtraHourNightShiftEnd { get; set; }

        /// <summary>
        /// DifferentTypeExtraHours is Boolean both here and in EmployeeDto, but DifferentParameters
        /// and DifferentPackageHoursConfigurations are Int32 there, so copying values between the
        /// two classes needs an explicit conversion.
        /// </summary>
        public Boolean DifferentTypeExtraHours { get; set; }

        public Boolean DifferentParameters { get; set; }

        public Boolean DifferentPackageHoursConfigurations { get; set; }

        public Int32 MinExtraHoursToExport { get; set; }

        public Boolean AllowMobileMovement { get; set; }

        public Boolean AllowPortalMovement { get; set; }

        public Boolean AllowTeleworkMovement { get; set; }

        public Boolean AllowDrag { get; set; }

        public Boolean NotAllowRemoveSendPosition { get; set; }

        public Boolean NeedToSendDetails { get; set; }

        /// <summary>
        /// GmtTime is kept as text, so any offset arithmetic needs parsing first.
        /// </summary>
        public string GmtTime { get; set; }

        public Boolean RequiredApprovalMovementsOutsideSchedule { get; set; }

        public Boolean RejectedMovementsOutsideScheduleCreateMovementOnSchedule { get; set; }

        public Boolean AllowOfflineMovements { get; set; }

        public Boolean SendDriveStatus { get; set; }

        public Boolean MandatoryChooseTask { get; set; }

        /// <summary>
        /// OneMoveADay, TwoMovesADay and FourMovesADay are independent flags, as are the two
        /// MandatoryToMake properties; nothing here stops several from being true at once.
        /// </summary>
        public Boolean OneMoveADay { get; set; }

        public Boolean TwoMovesADay { get; set; }

        public Boolean FourMovesADay { get; set; }

        /// <summary>
        /// HoursPackage is a Boolean here but an Int32 defaulting to 1 in EmployeeDto.
        /// </summary>
        public Boolean HoursPackage { get; set; }

        public Boolean HoursPackageAutomaticallyApproved { get; set; }

        public Boolean HoursPackageNegativeValues { get; set; }

        /// <summary>
        /// The day-to-use settings, including
        /// HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours, are strings, so their
        /// format is fixed only by whatever writes them.
        /// </summary>
        public String HourPackageDayToUse { get; set; }

        public String HourPackageDayToUseNegative { get; set; }

        public Boolean HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork { get; set; }

        public Boolean HourPackageUseAutomaticallyAbsences { get; set; }

        public Boolean HourPackageUseAutomaticallyDelays { get; set; }

        public Boolean HourPackagePermitDiscountFullDayOfAbsence { get; set; }

        /// <summary>
        /// The minute limits are plain Int32 counts with separate positive and negative maximums; 0
        /// is also what an unset limit holds.
        /// </summary>
        public Int32 HourPackageMaxDayMinutes { get; set; }

        public Int32 HourPackageMaxMonthMinutes { get; set; }

        public Int32 HourPackageMaxMonthPass { get; set; }

        public Int32 HourPackageMinDayMinutes { get; set; }

        public Boolean HourPackageFullDayHoliday { get; set; }

        public Boolean HourPackageNotCountNightWork { get; set; }

        public Int32 HourPackageFirstToExtraHours { get; set; }

        public Int32 HourPackageFirstToPackageHours { get; set; }

        public Int32 HoursPackagePercent { get; set; }

        public Int32 HourPackageMaxQuarterPass { get; set; }

        public Int32 HourPackageMaxDayMinutesNegative { get; set; }

        public Int32 HourPackageMaxMonthMinutesNegative { get; set; }

        public Int32 HourPackageNumberOfMinutesToAccumulateForEachExtraHours { get; set; }

        public String HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours { get; set; }

        public Boolean HourPackageOnlyUnroundedTimeOfExtraHoursCounts { get; set; }

        /// <summary>
        /// The percentage properties are whole-number Int32 values, so a fractional rate cannot be
        /// stored.
        /// </summary>
        public Int32 HourPackageFirstHourPercentage { get; set; }

        public Int32 HourPackageSecondHourPercentage { get; set; }

        public Int32 HourPackageThirdHourPercentage { get; set; }

        public Int32 HourPackageSaturdayPercentage { get; set; }

        public Int32 HourPackageSundayPercentage { get; set; }

        public Int32 HourPackageHolidayPercentage { get; set; }

        public Boolean HourPackageNeedEmployeeJustification { get; set; }

        public Int32 HourPackageHolidayFixedValue { get; set; }

        public Int32 HourPackageHolidayMinTimeToUseFixedValue { get; set; }

        public Boolean PackageHourDay { get; set; }
    }
}
