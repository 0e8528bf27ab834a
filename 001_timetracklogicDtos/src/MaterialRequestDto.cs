/*
 * Record for table MaterialRequests holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequests")]
    public class MaterialRequestDto
    {
        [Key]
        public Guid IdMaterialRequests { get; set; } = Guid.NewGuid();
    }
}
