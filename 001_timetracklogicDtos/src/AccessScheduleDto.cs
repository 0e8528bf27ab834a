/*
 * Record for table AccessSchedules holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AccessSchedules")]
    public class AccessScheduleDto
    {
        [Key]
        public Guid IdAccessSchedules { get; set; } = Guid.NewGuid();
    }
}
