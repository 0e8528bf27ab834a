/*
 * Record for table Alarm with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Alarm")]
    public class AlarmDto
    {
        [Key]
        public Guid IdAlarm { get; set; } = Guid.NewGuid();
    }
}
