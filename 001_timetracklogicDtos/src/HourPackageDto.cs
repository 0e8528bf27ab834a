/*
 * Stores an employee's hours-package Balance for a month and year, along with a separate Date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("HoursPackage")]
    public class HourPackageDto
    {
        [Key]
        public Guid IdHoursPackage { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.Empty;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public int Month { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// Balance is a float. Month and Year are ints that start at 0 and are not derived from
        /// Date here, so they must be set along with it.
        /// </summary>
        public float Balance { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
