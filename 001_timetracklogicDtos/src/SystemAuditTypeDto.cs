/*
 * Row of table SystemAuditType holding only a Guid key that defaults to a new Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SystemAuditType")]
    public class SystemAuditTypeDto
    {
        [Key]
        public Guid IdSystemAuditType { get; set; } = Guid.NewGuid();
    }
}
