/*
 * Records a date span in which an employee may not take vacation, together with creation, update
 * and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesNotAllowVacations")]
    public class EmployeeNotAllowVacationDto
    {
        [Key]
        public Guid IdEmployeesNotAllowVacations { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        /// <summary>
        /// Both dates start at the same SharedUtils.GetMinimunDate() value, so a new span has equal
        /// start and end and must be filled in before use.
        /// </summary>
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
