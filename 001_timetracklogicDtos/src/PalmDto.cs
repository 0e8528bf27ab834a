/*
 * Record for table Palm with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Palm")]
    public class PalmDto
    {
        [Key]
        public Guid IdPalm { get; set; } = Guid.NewGuid();
    }
}
