/*
 * Describes one canteen menu row for the CanteenMenu table: a time window, plate selection
 * options, and limits on reserving and cancelling. Every flag and day count starts at false or 0,
 * so a new menu has only its key, creation time and empty Name filled in.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CanteenMenu")]
    public class CanteenMenuDto
    {

        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = "";
        /// <summary>
        /// Both times default to SharedUtils.GetMinimunDate(), so a check for an unset time must
        /// compare against that helper, not default(DateTime).
        /// </summary>
        public DateTime StartTime { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndTime { get; set; } = SharedUtils.GetMinimunDate();
        public bool OnlyOnePlateType { get; set; }
        public bool AllowSelectIndividualPlates { get; set; }
        public bool ReservationsNeedToBeInWeekBefore { get; set; }
        public int DayOfWeekUntilAllowReservation { get; set; }
        public int MinNumberDaysToMakeReservation { get; set; }
        public int MinNumberOfDaysToCancel { get; set; }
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
