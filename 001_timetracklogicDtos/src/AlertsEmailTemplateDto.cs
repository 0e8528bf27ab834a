/*
 * Record for table AlertsEmailTemplates with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AlertsEmailTemplates")]
    public class AlertsEmailTemplateDto
    {
        [Key]
        public Guid IdAlertsEmailTemplates { get; set; } = Guid.NewGuid();
    }
}
