/*
 * Record for table Scale assigning a schedule Guid to an employee Guid on a date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Scale")]
    public class ScaleDto
    {
        [Key]
        public Guid IdScale { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Stored employee Guid; the IdEmployee alias below reads from it.
        /// </summary>
        public Guid IdEmployees { get; set; }
        public DateTime Date { get; set; }
        public Guid IdSchedules { get; set; }
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// Read-only, unmapped alias returning IdEmployees, so writes must go through IdEmployees.
        /// </summary>
        [NotMapped]
        public Guid IdEmployee => IdEmployees;
    }
}
