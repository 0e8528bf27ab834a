/*
 * Record for table ScalesServices holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ScalesServices")]
    public class ScaleServiceDto
    {
        [Key]
        public Guid IdScalesServices { get; set; } = Guid.NewGuid();
    }
}
