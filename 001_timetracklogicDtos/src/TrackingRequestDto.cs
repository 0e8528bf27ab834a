/*
 * Records one tracking request: the employee it concerns, the employee who made it, and its
 * approval and deletion state, each with its own date. The approved/rejected and deleted states
 * are free-form strings that default to empty. The employee ids for those states are strings too,
 * unlike the Guid ids for the requester and the subject.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TrackingRequests")]
    public class TrackingRequestDto
    {
        [Key] public Guid IdTrackingRequest { get; set; } = Guid.NewGuid();
        public string TypeOfTracking { get; set; } = "";
        public Guid IdGeneral { get; set; } = Guid.Empty;
        public Guid IdEmployeeRequest { get; set; } = Guid.Empty;
        public Guid IdEmployeeWhoMadeTheRequest { get; set; } = Guid.Empty;
        /// <summary>
        /// Each date field starts at whatever SharedUtils.GetMinimunDate returns, evaluated
        /// separately for every instance.
        /// </summary>
        public DateTime DateRequest { get; set; } = SharedUtils.GetMinimunDate();
        public string ApprovedRejected { get; set; } = "";
        public string IdEmployeeApprovedRejected { get; set; } = "";
        public DateTime DateApprovedRejected { get; set; } = SharedUtils.GetMinimunDate();
        public string Deleted { get; set; } = "";
        public string IdEmployeeDeleted { get; set; } = "";
        public DateTime DateDeleted { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }

    }

}
