/*
 * Names one fingerprint type through FingerTypeName, keyed by a new Guid for each instance, with
 * CreatedAt from the local clock and null update and delete times.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("FingerPrintType")]
    public class FingerPrintTypeDto
    {
        [Key]
        public Guid IdFingerPrintType { get; set; } = Guid.NewGuid();
        public string FingerTypeName { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
