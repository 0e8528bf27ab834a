/*
 * Links a user to a department as a row with its own key and audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersDepartment")]
    public class UserDepartmentDto
    {
        [Key] public Guid IdUsersDepartment { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Unlike the cost-center and device links, both ids here default to fresh random Guids.
        /// They must be assigned before the row refers to a real user and department.
        /// </summary>
        public Guid IdUsers { get; set; } = Guid.NewGuid();
        public Guid IdDepartment { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
