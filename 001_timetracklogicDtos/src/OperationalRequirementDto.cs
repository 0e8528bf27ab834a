/*
 * Record for table OperationalRequirements with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("OperationalRequirements")]
    public class OperationalRequirementDto
    {
        [Key]
        public Guid IdOperationalRequirements { get; set; } = Guid.NewGuid();
    }
}
