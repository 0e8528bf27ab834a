/*
 * Describes one holiday by separate Day, Month and Year numbers, with Fixed and HalfDay flags and
 * a HolidayCity Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Holidays")]
    public class HolidayDto
    {
        [Key]
        public Guid IdHolidays { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// The date is split into three ints and there is no DateTime field, so callers build the
        /// date themselves; all three start at 0 and HolidayCity starts as Guid.Empty.
        /// </summary>
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public bool Fixed { get; set; }
        public bool HalfDay { get; set; }
        public Guid HolidayCity { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
