/*
 * Record for table SchedulesChanges pointing an employee's given date to a replacement schedule
 * Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SchedulesChanges")]
    public class ScheduleChangeDto
    {
        [Key]
        public Guid IdSchedulesChanges { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; }
        /// <summary>
        /// Non-nullable date, unlike DeletedAt below, which may be null.
        /// </summary>
        public DateTime Date { get; set; }
        public Guid IdScheduleAfter { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
