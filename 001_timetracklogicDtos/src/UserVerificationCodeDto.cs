/*
 * Holds a verification code issued for a user, keyed by its own Guid, with audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersVerificationCode")]
    public class UserVerificationCodeDto
    {
        [Key] public Guid IdUsersVerificationCode { get; set; } = Guid.NewGuid();
        public Guid IdUsers { get; set; } = Guid.Empty;
        /// <summary>
        /// The code is a plain string that starts empty; no format or length is enforced here.
        /// </summary>
        public string Code { get; set; } = "";
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
