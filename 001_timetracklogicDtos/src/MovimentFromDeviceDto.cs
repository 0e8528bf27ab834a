/*
 * Record for table MovimentsFromDevice carrying one raw device reading: device Guid, enroll
 * number, modes, codes and timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MovimentsFromDevice")]
    public class MovimentFromDeviceDto
    {
        [Key]
        public Guid IdMovimentsFromDevice { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Guid of the device the reading belongs to; set by callers, not generated.
        /// </summary>
        public Guid IdDevices { get; set; }
        public string DwEnrollNumber { get; set; }
        public int DwVerifyMode { get; set; }
        public int DwInOUTMode { get; set; }
        public string DwWorkCode { get; set; }
        /// <summary>
        /// DwDate is non-nullable, while CreatedAt and UpdatedAt below may be null.
        /// </summary>
        public DateTime DwDate { get; set; }
        public string DoorID { get; set; }
        public string TnaEvent { get; set; }
        public string EventType { get; set; }
        /// <summary>
        /// Defaults to false on a new instance until set.
        /// </summary>
        public bool Imported { get; set; }
        public string Description { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
    }
}
