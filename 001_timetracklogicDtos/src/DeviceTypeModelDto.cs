/*
 * Record for table DevicesTypeModel holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("DevicesTypeModel")]
    public class DeviceTypeModelDto
    {
        [Key]
        public Guid IdDevicesTypeModel { get; set; } = Guid.NewGuid();
    }
}
