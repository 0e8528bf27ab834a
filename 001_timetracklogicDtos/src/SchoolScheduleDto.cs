/*
 * Record for table SchoolSchedules holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SchoolSchedules")]
    public class SchoolScheduleDto
    {
        [Key]
        public Guid IdSchoolSchedules { get; set; } = Guid.NewGuid();
    }
}
