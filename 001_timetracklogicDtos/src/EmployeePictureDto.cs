/*
 * Stores one employee's picture as a file name plus raw bytes inside the record itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesPicture")]
    public class EmployeePictureDto
    {
        [Key]
        public Guid IdEmployeePicture { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.Empty;
        public string ImageName { get; set; } = "";
        /// <summary>
        /// Starts as an empty array, not null, so Length reads 0 on a new instance.
        /// </summary>
        public byte[] ImageBytes { get; set; } = new byte[0];
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
