/*
 * Row of table TaskManagementUnits with one Guid key, new for every instance and publicly
 * settable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TaskManagementUnits")]
    public class TaskManagementUnitDto
    {
        [Key]
        public Guid IdTaskManagementUnits { get; set; } = Guid.NewGuid();
    }
}
