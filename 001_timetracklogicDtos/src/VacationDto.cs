/*
 * Holds one vacation period for an employee, with start and end dates, a day count, approval flags
 * and links to a vacation type and an import. Several defaults come from static members elsewhere,
 * so a bare instance is already populated.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Vacations")]
    public class VacationDto
    {
        [Key] public Guid IdVacations { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Defaults come from Oids and SharedUtils and are evaluated per instance. An unedited
        /// vacation therefore already points at a fixed employee id and vacation-type id.
        /// </summary>
        public Guid IdEmployees { get; set; } = Oids.idEmployee;
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public string Observations { get; set; } = string.Empty;
        /// <summary>
        /// NumberDays is a double, so fractional days such as 0.5 can be stored. The class does not
        /// derive it from StartDate and EndDate.
        /// </summary>
        public double NumberDays { get; set; } = 0.0d;
        /// <summary>
        /// All three approval flags default to true, so a new vacation starts fully approved unless
        /// a caller clears them.
        /// </summary>
        public bool Approved { get; set; } = true;
        public Guid TypeVacation { get; set; } = Guid.Empty;
        public Guid IdVacationsImport { get; set; } = Guid.Empty;
        public Guid IdVacationsType { get; set; } = Oids.idVacationsDay;
        public bool ApprovedByAdmin { get; set; } = true;
        public bool ApprovedBySuperior { get; set; } = true;
        public bool Old { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
