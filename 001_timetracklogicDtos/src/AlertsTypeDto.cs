/*
 * Record for table AlertsType holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AlertsType")]
    public class AlertsTypeDto
    {
        [Key]
        public Guid IdAlertsType { get; set; } = Guid.NewGuid();
    }
}
