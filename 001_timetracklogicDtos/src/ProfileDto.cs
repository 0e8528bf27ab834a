/*
 * Record for table Profile with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Profile")]
    public class ProfileDto
    {
        [Key]
        public Guid IdProfile { get; set; } = Guid.NewGuid();
    }
}
