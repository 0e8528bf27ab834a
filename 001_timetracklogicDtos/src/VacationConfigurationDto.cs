/*
 * Holds one row of VacationsConfiguration: a FirstYear to LastYear range, a number of days to add,
 * and two per-month accrual flags, plus audit timestamps.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("VacationsConfiguration")]
    public class VacationConfigurationDto
    {

        [Key]
        public Guid IdVacationsConfiguration { get; set; } = Guid.NewGuid();
        public int FirstYear { get; set; }
        public int LastYear { get; set; }
        public int NumberDaysToAdd { get; set; }
        /// <summary>
        /// Both flags start false, and the class does not stop both from being true at once.
        /// </summary>
        public bool TwoDayForEachMonthOfWork { get; set; } = false;
        public bool OneDayForEachMonthOfWork { get; set; } = false;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
