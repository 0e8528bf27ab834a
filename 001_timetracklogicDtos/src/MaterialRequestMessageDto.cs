/*
 * Record for table MaterialRequestMessages with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequestMessages")]
    public class MaterialRequestMessageDto
    {
        [Key]
        public Guid IdMaterialRequestMessages { get; set; } = Guid.NewGuid();
    }
}
