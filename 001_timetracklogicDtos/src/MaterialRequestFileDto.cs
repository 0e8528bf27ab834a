/*
 * Record for table MaterialRequestFiles with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequestFiles")]
    public class MaterialRequestFileDto
    {
        [Key]
        public Guid IdMaterialRequestFiles { get; set; } = Guid.NewGuid();
    }
}
