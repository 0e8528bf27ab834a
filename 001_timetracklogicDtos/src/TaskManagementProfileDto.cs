/*
 * Row of table TaskManagementProfile: one Guid key, freshly generated per instance, with a public
 * setter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TaskManagementProfile")]
    public class TaskManagementProfileDto
    {
        [Key]
        public Guid IdTaskManagementProfile { get; set; } = Guid.NewGuid();
    }
}
