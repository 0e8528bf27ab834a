/*
 * Records one employee's reservation of a canteen menu plate, with cancel and check-in states, for
 * the CanteenMenuReservations table. Each state pairs a bool with a date; the dates start at the
 * SharedUtils minimum date and the bools at false, so a new reservation is neither canceled nor
 * checked in and SendPhc is false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CanteenMenuReservations")]
    public class CanteenMenuReservationDto
    {

        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdCanteenMenuPlates { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public DateTime DateReservation { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Nothing here keeps Canceled and DateCancel in step, so set both together.
        /// </summary>
        public bool Canceled { get; set; }
        public DateTime DateCancel { get; set; } = SharedUtils.GetMinimunDate();
        public bool CheckIn { get; set; }
        public DateTime DateCheckIn { get; set; } = SharedUtils.GetMinimunDate();
        public bool SendPhc { get; set; }
        /// <summary>
        /// Data da Criação do registo
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        /// <summary>
        /// Data de alteração do registo
        /// </summary>
        public DateTime? UpdatedAt { get; set; }
        /// <summary>
        /// Data de eliminação do registo
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
