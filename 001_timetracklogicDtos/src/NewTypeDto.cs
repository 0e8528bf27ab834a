/*
 * Record for table NewsType with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("NewsType")]
    public class NewTypeDto
    {
        [Key]
        public Guid IdNewsType { get; set; } = Guid.NewGuid();
    }
}
