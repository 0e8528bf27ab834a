/*
 * Record for table ProfileMonthSchedules tying a profile, a year and a month to a MonthSchedules
 * row Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ProfileMonthSchedules")]
    public class ProfileMonthScheduleDto
    {
        [Key]
        public Guid IdProfileMonthSchedules { get; set; } = Guid.NewGuid();
        public Guid IdProfile { get; set; }
        /// <summary>
        /// Year and Month are plain ints; no range, such as 1 to 12, is checked here.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
        public Guid IdMonthSchedules { get; set; }
        /// <summary>
        /// Nullable, unlike the int and Guid fields.
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
