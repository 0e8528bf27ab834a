/*
 * Row of table TaskManagementEmployeesOrMachinesMovements: only a Guid key, new per instance,
 * replaceable through its public setter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TaskManagementEmployeesOrMachinesMovements")]
    public class TaskManagementEmployeeOrMachineMovementDto
    {
        [Key]
        public Guid IdTaskManagementEmployeesOrMachinesMovements { get; set; } = Guid.NewGuid();
    }
}
