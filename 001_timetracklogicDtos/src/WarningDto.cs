/*
 * Holds one warning as a row of Warnings: title, description, publish and entry dates and an
 * employee id, plus audit timestamps.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("Warnings")]
    public class WarningDto
    {

        [Key]
        public Guid IdWarning { get; set; } = Guid.NewGuid();
        public string Title { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime PublishDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EntryDate { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Defaults to a fresh random Guid, not Guid.Empty.
        /// </summary>
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
