/*
 * Record for table Roles with an int OnlyIsData, an optional DeletedAt and two bools excluded from
 * mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Roles")]
    public class RoleDto
    {
        [Key]
        public Guid IdRoles { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Int kept apart from OnlyIsDataBool; nothing in this class keeps them in sync.
        /// </summary>
        public int OnlyIsData { get; set; }
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// NotMapped keeps these two bools out of the table mapping, so they hold only what code
        /// sets.
        /// </summary>
        [NotMapped]
        public bool IsAdmin { get; set; }
        [NotMapped]
        public bool OnlyIsDataBool { get; set; }
    }
}
