/*
 * Links an employee to a fingerprint record by Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesFingerPrint")]
    public class EmployeeFingerPrintDto
    {
        [Key]
        public Guid IdEmployeesFingerPrint { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Both references start as new random Guids, not Guid.Empty, so comparing with Guid.Empty
        /// cannot tell an unset link from a real one.
        /// </summary>
        public Guid IdEmployees { get; set; } = Guid.NewGuid();
        public Guid IdFingerPrint { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
