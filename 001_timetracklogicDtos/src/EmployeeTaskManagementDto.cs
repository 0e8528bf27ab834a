/*
 * Links one employee to one task-management entry by Guid. Both references start as Guid.Empty,
 * and the link gets its own new Guid key and creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesTaskManagement")]
    public class EmployeeTaskManagementDto
    {
        [Key]
        public Guid IdEmployeesTaskManagement { get; set; } = Guid.NewGuid();
        public Guid IdTaskManagement { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
