/*
 * Tracks an employee's proof of life through three dates (DateProofOfLife, DateNextProofOfLife,
 * DateRealProofOfLife), a Readed flag and coordinates kept as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesProofOfLife")]
    public class EmployeeProofOfLifeDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public DateTime DateProofOfLife { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime DateNextProofOfLife { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime DateRealProofOfLife { get; set; } = SharedUtils.GetMinimunDate();
        public bool Readed { get; set; }
        /// <summary>
        /// Coordinates is a plain string that starts empty, and nothing in this type sets its
        /// format, so readers must parse it themselves.
        /// </summary>
        public string Coordinates { get; set; } = "";
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
