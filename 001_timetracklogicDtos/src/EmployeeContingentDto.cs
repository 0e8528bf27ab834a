/*
 * Record for table EmployeesContingent with one Guid key, freshly generated for each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesContingent")]
    public class EmployeeContingentDto
    {
        [Key]
        public Guid IdEmployeesContingent { get; set; } = Guid.NewGuid();
    }
}
