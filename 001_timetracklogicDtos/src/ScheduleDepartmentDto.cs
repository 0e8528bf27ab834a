/*
 * Record for table SchedulesDepartments with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SchedulesDepartments")]
    public class ScheduleDepartmentDto
    {
        [Key]
        public Guid IdSchedulesDepartments { get; set; } = Guid.NewGuid();
    }
}
