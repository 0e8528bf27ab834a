/*
 * Records one exception for an employee's movement on a date: its type Guid, a priority, the
 * Trated and Ignored flags and free-text comments.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Exceptions")]
    public class ExceptionDto
    {
        [Key]
        public Guid IdException { get; set; } = Guid.NewGuid();
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Day, Month and Year repeat parts of Date as separate ints. Nothing here derives them
        /// from Date, so a caller who sets one must set all of them.
        /// </summary>
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public Guid IdMoviment { get; set; } = Guid.NewGuid();
        /// <summary>
        /// ExceptionType is a Guid, not a name. Like IdEmployee and IdMoviment, it starts as a new
        /// random Guid, so all three must be set explicitly.
        /// </summary>
        public Guid ExceptionType { get; set; } = Guid.NewGuid();
        public int Priority { get; set; }
        public bool Trated { get; set; } = false;
        public bool Ignored { get; set; } = false;
        public string Comments { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
