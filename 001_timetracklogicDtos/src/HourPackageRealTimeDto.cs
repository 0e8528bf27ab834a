/*
 * Record for table HoursPackageRealTime with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageRealTime")]
    public class HourPackageRealTimeDto
    {
        [Key]
        public Guid IdHoursPackageRealTime { get; set; } = Guid.NewGuid();
    }
}
