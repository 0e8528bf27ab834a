/*
 * Assigns an extra-hour type to an employee, together with its own Code, Description, decimal
 * Factor and NumberHours.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesTypeExtraHours")]
    public class EmployeeTypeExtraHourDto
    {
        [Key]
        public Guid IdEmployeesTypeExtraHours { get; set; } = Guid.NewGuid();
        public Guid IdTypeExtraHours { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public string Code { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// Factor is a decimal, so values such as 1.5 or 1.25 stay exact; it starts at 0.0, and
        /// NumberHours is a whole-hour int.
        /// </summary>
        public decimal Factor { get; set; } = 0.0M;
        public int NumberHours { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
