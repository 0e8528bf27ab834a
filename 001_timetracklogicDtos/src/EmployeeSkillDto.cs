/*
 * Links an employee to a skill, with a DateEnd and a nullable RecicleDate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeeSkill")]
    public class EmployeeSkillDto
    {
        [Key]
        public Guid IdEmployeeSkill { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public Guid IdSkill { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Both dates start at 1900-01-01, parsed for each instance. Both Guid references start as
        /// new random Guids, so callers must set them explicitly.
        /// </summary>
        public DateTime DateEnd { get; set; } = DateTime.Parse("1900-01-01");
        public DateTime? RecicleDate { get; set; } = DateTime.Parse("1900-01-01");
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
