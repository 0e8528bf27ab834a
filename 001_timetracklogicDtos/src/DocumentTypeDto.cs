/*
 * Record for table DocumentsType holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("DocumentsType")]
    public class DocumentTypeDto
    {
        [Key]
        public Guid IdDocumentsType { get; set; } = Guid.NewGuid();
    }
}
