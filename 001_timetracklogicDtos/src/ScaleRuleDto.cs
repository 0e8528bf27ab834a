/*
 * Record for table ScalesRules holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ScalesRules")]
    public class ScaleRuleDto
    {
        [Key]
        public Guid IdScalesRules { get; set; } = Guid.NewGuid();
    }
}
