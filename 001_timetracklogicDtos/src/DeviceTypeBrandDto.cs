/*
 * Record for table DevicesTypeBrand holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("DevicesTypeBrand")]
    public class DeviceTypeBrandDto
    {
        [Key]
        public Guid IdDevicesTypeBrand { get; set; } = Guid.NewGuid();
    }
}
