/*
 * Records one change to an employee field as a name, an old value and a new value, all strings,
 * and marks it approved by default.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesDataChanged")]
    public class EmployeeDataChangedDto
    {
        [Key]
        public Guid IdEmployeesDataChanged { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public string Name { get; set; } = "";
        public string OldValue { get; set; } = "";
        public string Value { get; set; } = "";
        public bool Approved { get; set; } = true;
        /// <summary>
        /// IdUsers defaults to one fixed Guid parsed from a literal, so every new record carries
        /// that same user id unless the caller sets it.
        /// </summary>
        public Guid IdUsers { get; set; } = Guid.Parse("4a4ba34f-3395-4544-843c-db227dd9c1fb");
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
