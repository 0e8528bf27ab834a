/*
 * Links a user to a function as a row with its own key and audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersFunctions")]
    public class UserFunctionDto
    {
        [Key] public Guid IdUserFunction { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Both ids default to fresh random Guids rather than Guid.Empty, so a caller must assign
        /// them before the row refers to real records.
        /// </summary>
        public Guid IdUser { get; set; } = Guid.NewGuid();
        public Guid IdFunction { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
