/*
 * Holds one named, described entry of the WorkInformation table, with a Guid key generated on
 * construction and the usual audit timestamps.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("WorkInformation")]
    public class WorkInformationDto
    {

        [Key]
        public Guid IdWorkInformation { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
