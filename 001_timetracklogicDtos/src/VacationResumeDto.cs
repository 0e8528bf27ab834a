/*
 * Holds one row of VacationsResume: a per-employee, per-year record of vacation amounts held as
 * floats (Total, Used, Older), with notes, a code and classification flags.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("VacationsResume")]
    public class VacationResumeDto
    {

        [Key]
        public Guid IdVacationResume { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Starts as a fresh random Guid rather than Guid.Empty, so a check against Guid.Empty
        /// cannot tell whether it was assigned.
        /// </summary>
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public int Year { get; set; }
        public float Total { get; set; } = 0;
        public float Used { get; set; } = 0;
        public float Older { get; set; } = 0;
        public string Code { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public bool OlderFixed { get; set; } = false;
        public bool ManualyClassified { get; set; } = false;
        public bool OlderApproved { get; set; } = true;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
