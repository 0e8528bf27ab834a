/*
 * Record for table News with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("News")]
    public class NewDto
    {
        [Key]
        public Guid IdNews { get; set; } = Guid.NewGuid();
    }
}
