/*
 * Record for table SchedulesBreaks holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SchedulesBreaks")]
    public class ScheduleBreakDto
    {
        [Key]
        public Guid IdSchedulesBreaks { get; set; } = Guid.NewGuid();
    }
}
