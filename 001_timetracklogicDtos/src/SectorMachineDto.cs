/*
 * Table SectorsMachines row: one Guid key, given a fresh Guid by each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SectorsMachines")]
    public class SectorMachineDto
    {
        [Key]
        public Guid IdSectorsMachines { get; set; } = Guid.NewGuid();
    }
}
