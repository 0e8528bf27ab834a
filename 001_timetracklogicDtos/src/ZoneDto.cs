/*
 * Holds one zone for an employee as a row of Zones: a name, an active flag, a daily hour window,
 * and a radius and coordinates kept as strings.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("Zones")]
    public class ZoneDto
    {

        [Key]
        public Guid IdZones { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public string Name { get; set; } = "";
        /// <summary>
        /// Parsing a string that holds only a time gives today's date, so StartHour and EndHour
        /// default to 00:00:00 and 23:59:59 on the day of construction.
        /// </summary>
        public DateTime StartHour { get; set; } = DateTime.Parse("00:00:00");
        public DateTime EndHour { get; set; } = DateTime.Parse("23:59:59");
        public string Radius { get; set; } = "";
        public string Coordinates { get; set; } = "";
        public bool Active { get; set; } = true;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
