/*
 * Record for table EmployeesCareerFunctions with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesCareerFunctions")]
    public class EmployeeCareerFunctionDto
    {
        [Key]
        public Guid IdEmployeesCareerFunctions { get; set; } = Guid.NewGuid();
    }
}
