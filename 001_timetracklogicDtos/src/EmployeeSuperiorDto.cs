/*
 * Relates one employee to another through IdEmployeesSuperior, with a numeric Level and a
 * TypeOfLevel text label.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeSuperior")]
    public class EmployeeSuperiorDto
    {
        [Key]
        public Guid IdEmployeeSuperior { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.Empty;
        /// <summary>
        /// Both employee references start as Guid.Empty, Level starts at 0 and TypeOfLevel starts
        /// empty, so a new record points to nobody until it is filled in.
        /// </summary>
        public Guid IdEmployeesSuperior { get; set; } = Guid.Empty;
        public string TypeOfLevel { get; set; } = "";
        public int Level { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
