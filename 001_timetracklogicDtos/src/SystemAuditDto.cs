/*
 * Table SystemAudit row: its Guid key alone, which starts as a fresh Guid per instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SystemAudit")]
    public class SystemAuditDto
    {
        [Key]
        public Guid IdSystemAudit { get; set; } = Guid.NewGuid();
    }
}
