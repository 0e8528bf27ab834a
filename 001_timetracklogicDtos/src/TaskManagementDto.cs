/*
 * Table TaskManagement row carrying just its Guid key, which construction sets to a new Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TaskManagement")]
    public class TaskManagementDto
    {
        [Key]
        public Guid IdTaskManagement { get; set; } = Guid.NewGuid();
    }
}
