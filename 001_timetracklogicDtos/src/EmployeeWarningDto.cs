/*
 * Links an employee to a warning and tracks whether and when the employee read it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeWarnings")]
    public class EmployeeWarningDto
    {
        [Key]
        public Guid IdEmployeeWarning { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public Guid IdWarning { get; set; } = Guid.NewGuid();
        public bool Readed { get; set; }
        /// <summary>
        /// Active is an int flag that starts at 1, while Readed starts false and DateReaded stays
        /// null until it is set.
        /// </summary>
        public int Active { get; set; } = 1;
        public DateTime? DateReaded { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
