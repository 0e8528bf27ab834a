/*
 * Record for table AbsencesJustification with one Guid key, freshly generated for each new
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AbsencesJustification")]
    public class AbsencesJustificationDto
    {
        [Key]
        public Guid IdAbsencesJustification { get; set; } = Guid.NewGuid();
    }
}
