/*
 * Record for table CloudService holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CloudService")]
    public class CloudServiceDto
    {
        [Key]
        public Guid IdCloudService { get; set; } = Guid.NewGuid();
    }
}
