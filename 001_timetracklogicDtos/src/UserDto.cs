/*
 * Holds one row of the Users table, named by the TableName attribute: account fields, permission
 * flags and audit timestamps, plus NotMapped token and session fields. Unlike most DTOs here,
 * IdUsers has no initializer and stays Guid.Empty until assigned. No string property has an
 * initializer either, so every string is null on a new instance.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    [TableName("Users")]
    public class UserDto
    {
        [Key]
        public Guid IdUsers { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public string UsernameAD { get; set; }
        public string Password { get; set; }
        public bool Active { get; set; }
        public string Phone { get; set; }
        public Guid IdEmployees { get; set; }
        public bool AutomaticApproval { get; set; }
        public bool ChangePasswordNextLogin { get; set; }
        /// <summary>
        /// AdminApproval is stored as an int, while the NotMapped AdminApprovalBool below is a
        /// bool; the class itself never converts between them.
        /// </summary>
        public int AdminApproval { get; set; }
        public bool Need2FA { get; set; }
        public bool AllReasonsAvailable { get; set; }
        public bool AllScalesAvailable { get; set; }
        public bool AllSectorsAvailable { get; set; }
        public bool AllowCloseTasks { get; set; }
        public bool ShowAllTasks { get; set; }
        public bool ShowAllSectorOnSectorsAddMovements { get; set; }
        public bool NotAppearOnSectorsAddMovements { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        [NotMapped]
        public bool AdminApprovalBool { get; set; }
        /// <summary>
        /// RefreshToken, AccessToken, ExpireInSeconds and Client are NotMapped, so they are never
        /// written to the Users table.
        /// </summary>
        [NotMapped]
        public string RefreshToken { get; set; }
        [NotMapped]
        public string AccessToken { get; set; }
        [NotMapped]
        public int ExpireInSeconds { get; set; }
        [NotMapped]
        public string Client { get; set; }


    }
}
