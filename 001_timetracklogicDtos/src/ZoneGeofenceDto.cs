/*
 * Holds one geofence shape of a zone as a row of ZonesGeofences, with its type, radius and
 * coordinates kept as strings and linked to a zone through IdZones.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("ZonesGeofences")]
    public class ZoneGeofenceDto
    {

        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Starts as a fresh random Guid, whereas IdZones starts as Guid.Empty.
        /// </summary>
        public Guid IdPolygons { get; set; } = Guid.NewGuid();
        public Guid IdZones { get; set; } = Guid.Empty;
        public string Type { get; set; } = "";
        public string Radius { get; set; } = "";
        public string Coordinates { get; set; } = "";
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
