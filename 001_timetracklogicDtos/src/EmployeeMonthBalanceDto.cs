/*
 * Stores an employee's balance for one month and year as whole numbers, one record for each, keyed
 * by a new Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesMonthBalance")]
    public class EmployeeMonthBalanceDto
    {
        [Key]
        public Guid IdEmployeesMonthBalance { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        /// <summary>
        /// Balance is an int, so it holds no fractions; Month and Year start at 0 and the caller
        /// must set them.
        /// </summary>
        public int Balance { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
