/*
 * Record for table ScheduleSequence holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ScheduleSequence")]
    public class ScheduleSequenceDto
    {
        [Key]
        public Guid IdScheduleSequence { get; set; } = Guid.NewGuid();
    }
}
