/*
 * Holds one fingerprint template: its index, active flag, string form, a fingerprint type
 * reference and an int Password.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("FingerPrint")]
    public class FingerPrintDto
    {
        [Key]
        public Guid IdFingerPrint { get; set; } = Guid.NewGuid();
        public int Index { get; set; }
        public bool Active { get; set; }
        public string Template { get; set; } = string.Empty;
        public Guid IdFingerPrintType { get; set; } = Guid.NewGuid();
        public int Password { get; set; }
        /// <summary>
        /// TemplateBytes is typed object and starts as the boxed int 0, so readers must check its
        /// runtime type before treating it as a byte array.
        /// </summary>
        public object TemplateBytes { get; set; } = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
