/*
 * Records a quantity of extra hours for an employee on a date, with the date it was processed and
 * two type references.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ExtraHours")]
    public class ExtraHourDto
    {
        [Key]
        public Guid IdExtraHour { get; set; } = Guid.NewGuid();
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Quantity is a decimal, so 1.75 hours is kept exactly. IdTypeExtraHour, IdEmployee and
        /// IdTypeExtraHourByCountry start as new random Guids, not Guid.Empty.
        /// </summary>
        public decimal Quantity { get; set; } = 0.00M;
        public DateTime DateOfProccess { get; set; } = SharedUtils.GetMinimunDate();
        public Guid IdTypeExtraHour { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public Guid IdTypeExtraHourByCountry { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
