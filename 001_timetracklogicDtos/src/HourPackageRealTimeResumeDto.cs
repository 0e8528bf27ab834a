/*
 * Record for table HoursPackageRealTimeResume with one Guid key, freshly generated for each new
 * instance constructed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageRealTimeResume")]
    public class HourPackageRealTimeResumeDto
    {
        [Key]
        public Guid IdHoursPackageRealTimeResume { get; set; } = Guid.NewGuid();
    }
}
