/*
 * Links one zone to one task-management record as a row of ZonesTaskManagement; both reference ids
 * start as Guid.Empty, and only the key is generated.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("ZonesTaskManagement")]
    public class ZoneTaskManagementDto
    {

        [Key]
        public Guid IdZonesTaskManagement { get; set; } = Guid.NewGuid();
        public Guid IdZones { get; set; } = Guid.Empty;
        public Guid IdTaskManagement { get; set; } = Guid.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
