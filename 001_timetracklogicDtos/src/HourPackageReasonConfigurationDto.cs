/*
 * Record for table HoursPackageReasonsConfigurations with one Guid key, freshly generated for each
 * new instance constructed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackageReasonsConfigurations")]
    public class HourPackageReasonConfigurationDto
    {
        [Key]
        public Guid IdHoursPackageReasonsConfigurations { get; set; } = Guid.NewGuid();
    }
}
