/*
 * Record for table EmployeesAptitudeExams with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesAptitudeExams")]
    public class AptitudeExamEmployeeDto
    {
        [Key]
        public Guid IdEmployeesAptitudeExams { get; set; } = Guid.NewGuid();
    }
}
