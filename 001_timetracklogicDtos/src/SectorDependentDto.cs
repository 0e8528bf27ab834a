/*
 * Record for table SectorsDependents holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SectorsDependents")]
    public class SectorDependentDto
    {
        [Key]
        public Guid IdSectorsDependents { get; set; } = Guid.NewGuid();
    }
}
