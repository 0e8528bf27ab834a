/*
 * Records which percentage of an employee goes to a cost center between two dates, with flags for
 * a manual change and for approval.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesCostCenterAllocation")]
    public class EmployeeCostCenterAllocationDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdCostCenter { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Percentage is a whole number, so a split like 33.5 cannot be stored; it starts at 0 and
        /// both flags start false.
        /// </summary>
        public int Percentage { get; set; }
        public bool ManualChange { get; set; }
        public bool Approved { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
