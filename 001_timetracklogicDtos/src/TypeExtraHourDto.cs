/*
 * Defines an extra-hour type by code, description, decimal factor and hour count.
 * TypeExtraHourByCountryDto references it through a field of the same name, IdTypeExtraHours.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TypeExtraHours")]
    public class TypeExtraHourDto
    {
        [Key] public Guid IdTypeExtraHours { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// The five-place literal equals zero, but decimal keeps the scale, so it prints as
        /// 0.00000.
        /// </summary>
        public decimal Factor { get; set; } = 0.00000m;
        public int NumberHours { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
