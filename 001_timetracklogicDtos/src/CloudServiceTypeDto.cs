/*
 * Record for table CloudServiceType holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CloudServiceType")]
    public class CloudServiceTypeDto
    {
        [Key]
        public Guid IdCloudServiceType { get; set; } = Guid.NewGuid();
    }
}
