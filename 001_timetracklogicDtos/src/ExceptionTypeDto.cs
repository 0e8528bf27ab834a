/*
 * Defines one exception type by Name and Description, both starting as string.Empty, keyed by a
 * new Guid for each instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ExceptionType")]
    public class ExceptionTypeDto
    {
        [Key]
        public Guid IdExceptionType { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
