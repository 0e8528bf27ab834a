/*
 * Record for table CloudServiceEmployees with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CloudServiceEmployees")]
    public class CloudServiceEmployeeDto
    {
        [Key]
        public Guid IdCloudServiceEmployees { get; set; } = Guid.NewGuid();
    }
}
