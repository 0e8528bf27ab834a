/*
 * Assigns an employee to a scale service at a percentage over a date range.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesScalesServices")]
    public class EmployeeScaleServiceDto
    {
        [Key]
        public Guid IdEmployeeScaleService { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public Guid IdScaleService { get; set; } = Guid.NewGuid();
        /// <summary>
        /// The defaults give a full assignment with a long range: 100 percent from 2000-01-01 to
        /// 2100-01-01. Both dates are parsed on each construction, and the Guid references start
        /// random.
        /// </summary>
        public int Percentage { get; set; } = 100;
        public DateTime StartDate { get; set; } = DateTime.Parse("2000-01-01");
        public DateTime EndDate { get; set; } = DateTime.Parse("2100-01-01");
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
