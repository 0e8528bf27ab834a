/*
 * Record for table CommandsDevicesType with one Guid key, freshly generated for each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CommandsDevicesType")]
    public class CommandsDevicesTypeDto
    {
        [Key]
        public Guid IdCommandsDevicesType { get; set; } = Guid.NewGuid();
    }
}
