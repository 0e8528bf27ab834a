/*
 * Record for table AccessZones holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AccessZones")]
    public class AccessZoneDto
    {
        [Key]
        public Guid IdAccessZones { get; set; } = Guid.NewGuid();
    }
}
