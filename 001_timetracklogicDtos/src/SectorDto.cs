/*
 * Record for table Sectors with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Sectors")]
    public class SectorDto
    {
        [Key]
        public Guid IdSectors { get; set; } = Guid.NewGuid();
    }
}
