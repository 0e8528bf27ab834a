/*
 * Holds one file attached to a warning as a row of WarningsDocuments: its name and raw bytes,
 * linked through IdWarnings.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("WarningsDocuments")]
    public class WarningDocumentDto
    {

        [Key]
        public Guid IdWarningsDocuments { get; set; } = Guid.NewGuid();
        public Guid IdWarnings { get; set; } = Guid.Empty;
        public string DocumentName { get; set; } = "";
        /// <summary>
        /// Starts as an empty array, not null, so reading Length on a new instance gives 0.
        /// </summary>
        public byte[] DocumentBytes { get; set; } = new byte[0];
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
