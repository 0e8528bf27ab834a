/*
 * Table TeleworkPictures row: just a Guid key, which each new instance gets as a fresh Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TeleworkPictures")]
    public class TeleworkPictureDto
    {
        [Key]
        public Guid IdTeleworkPictures { get; set; } = Guid.NewGuid();
    }
}
