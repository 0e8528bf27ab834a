/*
 * Links a function to a role and carries a System flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("FunctionsRoles")]
    public class FunctionRoleDto
    {
        [Key]
        public Guid IdFunctionRole { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Both references start as new random Guids, not Guid.Empty, so callers must set them
        /// explicitly; System starts false.
        /// </summary>
        public Guid IdFunction { get; set; } = Guid.NewGuid();
        public Guid IdRole { get; set; } = Guid.NewGuid();
        public bool System { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
