/*
 * Links an employee to an RFID card by Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesRfidCards")]
    public class EmployeeRfidCardDto
    {
        [Key]
        public Guid IdEmployeesRfidCards { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Like the key, both references start as new random Guids, not Guid.Empty, so each must be
        /// set explicitly.
        /// </summary>
        public Guid IdEmployees { get; set; } = Guid.NewGuid();
        public Guid IdRfidCards { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
