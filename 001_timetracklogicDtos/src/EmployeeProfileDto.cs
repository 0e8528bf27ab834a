/*
 * Record for table EmployeeProfile linking an employee Guid to a profile Guid over a date span.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeProfile")]
    public class EmployeeProfileDto
    {
        [Key]
        public Guid IdEmployeeProfile { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; }
        public Guid IdProfile { get; set; }
        /// <summary>
        /// DataInit and DataEnd are non-nullable, so both always carry a value; nothing here checks
        /// their order.
        /// </summary>
        public DateTime DataInit { get; set; }
        public DateTime DataEnd { get; set; }
        /// <summary>
        /// Only nullable date here.
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
