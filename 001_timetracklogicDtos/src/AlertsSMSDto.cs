/*
 * Record for table AlertsSMS with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AlertsSMS")]
    public class AlertsSMSDto
    {
        [Key]
        public Guid IdAlertsSMS { get; set; } = Guid.NewGuid();
    }
}
