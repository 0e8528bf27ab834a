/*
 * Represents one entry of the Reasons table: a named, coded reason with display colours and many
 * flags that switch behaviour on or off. The flags use two encodings, int and bool, and the class
 * does no conversion between them. Defaults give every new instance a fresh key, code "1", white
 * background with blue text, and CountToEffectiveHours, IsExported and AllSuperiorLevels set true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Reasons")]
    public class ReasonDto
    {
        [Key] public Guid IdReasons { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Abbreviation { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Code is a string that defaults to "1", so every unedited instance carries the same code.
        /// Nothing here enforces uniqueness.
        /// </summary>
        public string Code { get; set; } = "1";
        /// <summary>
        /// Colour names are plain strings that are not parsed or validated here. "White" and "Blue"
        /// are also the defaults for the WhenMovements pair further down.
        /// </summary>
        public string BackColor { get; set; } = "White";
        public string TextColor { get; set; } = "Blue";
        /// <summary>
        /// WorkDays and AddToEffectiveHours are the only int fields that default to 1; every other
        /// int starts at 0.
        /// </summary>
        public int WorkDays { get; set; } = 1;
        /// <summary>
        /// These are plain ints with no range check in this class. The minute-based
        /// MinDurationMinutes and MaxDurationMinutes further down are separate fields that nothing
        /// here keeps in step with these.
        /// </summary>
        public int MinDuration { get; set; }
        public int MaxDuration { get; set; }
        public int CalendarDays { get; set; }
        public int NeedContingent { get; set; }
        public int CountAbsenteeism { get; set; }
        public int DiscountFromExpectedHours { get; set; }
        public int AdjustFixedPeriod { get; set; }
        public int SeparateFixedPeriod { get; set; }
        public int DiscountFromPackageHours { get; set; }
        public int DiscountFromVacations { get; set; }
        public int CountAsPresence { get; set; }
        public int CountToMealAllowance { get; set; }
        public bool DiscountFromSalary { get; set; }
        public bool JustifiedAbsences { get; set; }
        public bool DiscountMealAllowance { get; set; }
        public bool CountBalanceReport { get; set; }
        public bool DiscountBalanceReport { get; set; }
        public bool DiscountFromCompensatoryBreak { get; set; }
        public int DiscountFromVacationsNextYear { get; set; }
        public int ShowInVacations { get; set; }
        public int BackColorYellowExportGerhup { get; set; }
        public int DifferentColorsWhenMovements { get; set; }
        public int AlertsWhenMovements { get; set; }
        public bool AllowEditHours { get; set; }
        public int AddToEffectiveHours { get; set; } = 1;
        public bool CountToEffectiveHours { get; set; } = true;
        public bool IsExported { get; set; } = true;
        public string BackColorWhenMovements { get; set; } = "White";
        public string TextColorWhenMovements { get; set; } = "Blue";
        public bool StandardReason { get; set; }
        public int NumberOfApprovalsRequired { get; set; }
        /// <summary>
        /// Defaults to true, while CustomApprovalLevels starts empty. The class does not tie either
        /// of them to NumberOfApprovalsRequired.
        /// </summary>
        public bool AllSuperiorLevels { get; set; } = true;
        public string CustomApprovalLevels { get; set; } = string.Empty;
        public int MinDurationMinutes { get; set; }
        public int MaxDurationMinutes { get; set; }
        public bool GroupOnExport { get; set; }
        public bool ExportedInDays { get; set; }
        public bool DeleteVacationDay { get; set; }
        public bool MandatoryAddJustificationDocument { get; set; }
        public bool AbsenceTimeIsAddedToTheEffectiveHoursColumn { get; set; }
        public bool AddAbsencesOnHolidaysIfHaveSchedule { get; set; }
        public bool CountAsDayOff { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }

    }

}
