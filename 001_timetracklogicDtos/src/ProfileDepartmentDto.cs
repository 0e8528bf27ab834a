/*
 * Record for table ProfileDepartments linking a profile Guid to a department Guid, with optional
 * timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ProfileDepartments")]
    public class ProfileDepartmentDto
    {
        [Key]
        public Guid IdProfileDepartments { get; set; } = Guid.NewGuid();
        public Guid IdProfile { get; set; }
        public Guid IdDepartment { get; set; }
        /// <summary>
        /// Both timestamps are nullable and are not filled in by this class.
        /// </summary>
        public DateTime? CreatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
