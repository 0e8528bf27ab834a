/*
 * Record for table BioPhoto with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("BioPhoto")]
    public class BioPhotoDto
    {
        [Key]
        public Guid IdBioPhoto { get; set; } = Guid.NewGuid();
    }
}
