/*
 * Record for table SchoolSchedulesScales with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SchoolSchedulesScales")]
    public class SchoolScheduleScaleDto
    {
        [Key]
        public Guid IdSchoolSchedulesScales { get; set; } = Guid.NewGuid();
    }
}
