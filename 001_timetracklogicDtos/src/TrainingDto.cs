/*
 * Describes one training entry for an employee, with text details, an optional date, hour count,
 * presence and efficiency, and audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Trainings")]
    public class TrainingDto
    {
        [Key] public Guid IdTraining { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to a new random Guid, not Guid.Empty, so an instance built without setting
        /// IdEmployee carries an id that is unlikely to match any employee.
        /// </summary>
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public string Area { get; set; } = string.Empty;
        public string Initiative { get; set; } = string.Empty;
        public string Schedule { get; set; } = string.Empty;
        public string Entity { get; set; } = string.Empty;
        /// <summary>
        /// These four are nullable, so a missing value can be stored as null, distinct from 0 or
        /// false.
        /// </summary>
        public DateTime? DateTraining { get; set; }
        public int? NumberOfHours { get; set; }
        public bool? Presence { get; set; }
        public int? Efficiency { get; set; }
        public string Certified { get; set; } = string.Empty;
        public string Theme { get; set; } = string.Empty;
        public string EntityName { get; set; } = string.Empty;
        public string ValueTraining { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
