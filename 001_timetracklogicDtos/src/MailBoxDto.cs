/*
 * Record for table MailBox with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MailBox")]
    public class MailBoxDto
    {
        [Key]
        public Guid IdMailBox { get; set; } = Guid.NewGuid();
    }
}
