/*
 * Record for table CommandsDevices holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CommandsDevices")]
    public class CommandsDeviceDto
    {
        [Key]
        public Guid IdCommandsDevices { get; set; } = Guid.NewGuid();
    }
}
