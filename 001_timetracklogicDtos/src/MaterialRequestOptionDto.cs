/*
 * Record for table MaterialRequestOptions with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequestOptions")]
    public class MaterialRequestOptionDto
    {
        [Key]
        public Guid IdMaterialRequestOptions { get; set; } = Guid.NewGuid();
    }
}
