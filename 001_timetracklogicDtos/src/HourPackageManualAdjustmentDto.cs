/*
 * Record for table HoursPackageManualAdjustments with one Guid key, freshly generated for each new
 * instance constructed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageManualAdjustments")]
    public class HourPackageManualAdjustmentDto
    {
        [Key]
        public Guid IdHoursPackageManualAdjustments { get; set; } = Guid.NewGuid();
    }
}
