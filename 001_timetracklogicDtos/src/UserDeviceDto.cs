/*
 * Links a user to a device as a row with its own key and audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{    [TableName("UsersDevices")]
    public class UserDeviceDto
    {
        [Key] public Guid IdUsersDevice { get; set; } = Guid.NewGuid();
        /// <summary>
        /// IdUser and IdDevice start as Guid.Empty, so the link is blank until both are assigned.
        /// </summary>
        public Guid IdUser { get; set; } = Guid.Empty;
        public Guid IdDevice { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
