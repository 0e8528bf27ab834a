/*
 * Record for table EmployeesOperationalSkills with one Guid key, freshly generated for each new
 * instance constructed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesOperationalSkills")]
    public class EmployeeOperationalSkillDto
    {
        [Key]
        public Guid IdEmployeesOperationalSkills { get; set; } = Guid.NewGuid();
    }
}
