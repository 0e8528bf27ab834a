/*
 * Table TaskManagementSectors row: only a Guid key, fresh per instance, overwritable by its
 * setter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TaskManagementSectors")]
    public class TaskManagementSectorDto
    {
        [Key]
        public Guid IdTaskManagementSectors { get; set; } = Guid.NewGuid();
    }
}
