/*
 * Records an employee's registration on a device. It holds door and privilege values, which
 * credential types are present, an enable flag and a number, all as ints.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersInDevice")]
    public class UserInDeviceDto
    {
        [Key] public Guid IdUsersInDevice { get; set; } = Guid.NewGuid();
        public Guid IdDevice { get; set; } = Guid.Empty;
        public Guid IdEmployee { get; set; } = Guid.Empty;
        public int DoorsInBio { get; set; }
        public int Privilege { get; set; }
        /// <summary>
        /// The Has* fields and Enable are ints rather than bools, so any integer can be stored. The
        /// class does not restrict them to 0 and 1.
        /// </summary>
        public int HasPassword { get; set; }
        public int HasCard { get; set; }
        public int HasFingerPrint { get; set; }
        public int HasFace { get; set; }
        public int HasPalm { get; set; }
        public int Enable { get; set; }
        public int Number { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
