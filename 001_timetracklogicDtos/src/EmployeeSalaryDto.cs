/*
 * Records one salary value of a given salary type for an employee on a date, with an attached
 * document kept as a name and raw bytes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesSalary")]
    public class EmployeeSalaryDto
    {
        [Key]
        public Guid IdEmployeesSalary { get; set; } = Guid.NewGuid();
        public Guid IdSalaryType { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Value is a float with about seven significant digits, so for example 1234567.89 is
        /// stored as 1234567.875.
        /// </summary>
        public float Value { get; set; }
        public string DocumentName { get; set; } = "";
        /// <summary>
        /// Starts as an empty array, not null, so a record with no document has Length 0.
        /// </summary>
        public byte[] DocumentBytes { get; set; } = new byte[0];
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
