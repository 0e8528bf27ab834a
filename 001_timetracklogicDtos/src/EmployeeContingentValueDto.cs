/*
 * Holds one employee's balance and usage for a contingent over a date range, in both days and
 * hours, as one record keyed by a new Guid made for each instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesContingentValues")]
    public class EmployeeContingentValueDto
    {
        [Key]
        public Guid IdEmployeeContingentValues { get; set; } = Guid.NewGuid();
        public Guid IdEmployeeContingent { get; set; } = Guid.Empty;
        public Guid IdEmployee { get; set; } = Guid.Empty;
        public Guid IdContingent { get; set; } = Guid.Empty;
        /// <summary>
        /// The balances and usages are float, so fractions such as 0.5 days or 3.75 hours fit, and
        /// all four start at 0.
        /// </summary>
        public float BalanceDays { get; set; } = 0;
        public float BalanceHours { get; set; } = 0;
        public float UsedDays { get; set; } = 0;
        public float UsedHours { get; set; } = 0;
        /// <summary>
        /// Both dates start at the same SharedUtils.GetMinimunDate() value, so the range has to be
        /// set before use.
        /// </summary>
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public int Manual { get; set; } = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
