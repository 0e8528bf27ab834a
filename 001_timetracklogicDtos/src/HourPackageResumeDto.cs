/*
 * Record for table HoursPackageResume with one Guid key, freshly generated for each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageResume")]
    public class HourPackageResumeDto
    {
        [Key]
        public Guid IdHoursPackageResume { get; set; } = Guid.NewGuid();
    }
}
