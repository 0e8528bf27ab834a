/*
 * Record for table SchedulesChangesRequest with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SchedulesChangesRequest")]
    public class ScheduleChangesRequestDto
    {
        [Key]
        public Guid IdSchedulesChangesRequest { get; set; } = Guid.NewGuid();
    }
}
