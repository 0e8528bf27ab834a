/*
 * Record for table Alerts with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Alerts")]
    public class AlertDto
    {
        [Key]
        public Guid IdAlerts { get; set; } = Guid.NewGuid();
    }
}
