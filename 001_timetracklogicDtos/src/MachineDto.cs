/*
 * Record for table Machines with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Machines")]
    public class MachineDto
    {
        [Key]
        public Guid IdMachines { get; set; } = Guid.NewGuid();
    }
}
