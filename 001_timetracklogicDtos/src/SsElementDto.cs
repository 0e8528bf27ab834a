/*
 * Row of table SSElement: a lone Guid key, freshly generated for every new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SSElement")]
    public class SsElementDto
    {
        [Key]
        public Guid IdSSElement { get; set; } = Guid.NewGuid();
    }
}
