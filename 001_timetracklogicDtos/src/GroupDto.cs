/*
 * Describes a group: name, code and description, an optional IdResp, a nullable Enable flag, and
 * optional daily and weekly entry counts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Groups")]
    public class GroupDto
    {
        [Key]
        public Guid IdGroup { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public Guid? IdResp { get; set; }
        /// <summary>
        /// Base starts as a single space, not an empty string, so string.IsNullOrEmpty treats it as
        /// filled in while string.IsNullOrWhiteSpace does not.
        /// </summary>
        public string Base { get; set; } = " ";
        public bool? Enable { get; set; }
        public string Description { get; set; } = string.Empty;
        public int? DailyEntries { get; set; }
        public int? WeekEntries { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
