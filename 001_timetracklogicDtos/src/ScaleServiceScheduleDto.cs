/*
 * Record for table ScalesServicesSchedules with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ScalesServicesSchedules")]
    public class ScaleServiceScheduleDto
    {
        [Key]
        public Guid IdScalesServicesSchedules { get; set; } = Guid.NewGuid();
    }
}
