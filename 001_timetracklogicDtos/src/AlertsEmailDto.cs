/*
 * Record for table AlertsEmail holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AlertsEmail")]
    public class AlertsEmailDto
    {
        [Key]
        public Guid IdAlertsEmail { get; set; } = Guid.NewGuid();
    }
}
