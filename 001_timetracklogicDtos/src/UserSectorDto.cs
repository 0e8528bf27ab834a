/*
 * Links a user to a sector as a row with its own key and audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersSectors")]
    public class UserSectorDto
    {
        [Key] public Guid IdUsersSectors { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Both link ids start as Guid.Empty until the caller assigns them.
        /// </summary>
        public Guid IdUsers { get; set; } = Guid.Empty;
        public Guid IdSectors { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
