/*
 * Record for table ScalesServicesRules with one Guid key, freshly generated for each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ScalesServicesRules")]
    public class ScaleServiceRuleDto
    {
        [Key]
        public Guid IdScalesServicesRules { get; set; } = Guid.NewGuid();
    }
}
