/*
 * Holds one extra-hours interval of a WorkResume row as a row of WorkResumeExtraHours, linked
 * through IdWorkResume: start, end, amount, approval flag and text fields.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("WorkResumeExtraHours")]
    public class WorkResumeExtraHourDto
    {

        [Key]
        public Guid IdWorkResumeExtraHours { get; set; } = Guid.NewGuid();
        public Guid IdWorkResume { get; set; } = Guid.Empty;
        public DateTime ExtraStart { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime ExtraEnd { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Stored beside ExtraStart and ExtraEnd rather than computed from them, so changing either
        /// end leaves it unchanged.
        /// </summary>
        public DateTime ExtraHours { get; set; } = SharedUtils.GetMinimunDate();
        public bool ExtraHoursApproved { get; set; } = false;
        public string ValidationObs { get; set; } = "";
        public string Compensation { get; set; } = "";
        public string Fundament { get; set; } = "";
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
