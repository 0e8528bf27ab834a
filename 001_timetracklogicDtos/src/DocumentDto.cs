/*
 * Record for table Documents with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Documents")]
    public class DocumentDto
    {
        [Key]
        public Guid IdDocuments { get; set; } = Guid.NewGuid();
    }
}
