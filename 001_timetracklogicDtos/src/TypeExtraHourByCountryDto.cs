/*
 * Ties an extra-hour type to a country through IdTypeExtraHours and IdCountry. It carries its own
 * Code, Description, Factor and NumberHours for that pairing.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TypeExtraHoursByCountry")]
    public class TypeExtraHourByCountryDto
    {
        [Key] public Guid IdTypeExtraHoursByCountry { get; set; } = Guid.NewGuid();
        public Guid IdTypeExtraHours { get; set; } = Guid.Empty;
        public Guid IdCountry { get; set; } = Guid.Empty;
        public string Code { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// decimal keeps the factor exact: for example, 1.5m stays 1.5 with no binary rounding. The
        /// default is 0.0m.
        /// </summary>
        public decimal Factor { get; set; } = 0.0m;
        public int NumberHours { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
