/*
 * Carries one break record tied to a schedule through IdSchedules, with its hour boundaries stored
 * as DateTime values. The NotMapped members hold TimeSpan and date-combined forms of those hours
 * that this class never fills itself. Only the mapped members are meant to round-trip to storage.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
  [TableName("Breaks")]
  public class BreakDto
  {
    /// <summary>
    /// Has no initializer, so a new instance keeps Guid.Empty as its key until one is assigned.
    /// </summary>
    [Key]
    public Guid IdBreaks { get; set; }
    public Guid IdSchedules { get; set; }
    public Guid BreakType { get; set; }
    public DateTime Duration { get; set; }
    public DateTime EntryHour { get; set; }
    public DateTime ExitHour { get; set; }
    public DateTime StartEntryHour { get; set; }
    public DateTime StopEntryHour { get; set; }
    public DateTime StartExitHour { get; set; }
    public DateTime StopExitHour { get; set; }
    public bool CountToRemoveLunchHour { get; set; } = false;
    public bool ProccessTimeAndMovs { get; set; } = false;
    /// <summary>
    /// The initializer runs at construction, so CreatedAt is the local time the object was built;
    /// UpdatedAt and DeletedAt start null.
    /// </summary>
    public DateTime? CreatedAt { get; set; } = DateTime.Now;
    public DateTime? UpdatedAt { get; set; }
    public DateTime? DeletedAt { get; set; }
    /// <summary>
    /// The well-known NotMapped annotation keeps this and the members below out of the mapping;
    /// they start at default(TimeSpan) or default(DateTime).
    /// </summary>
    [NotMapped]
    public TimeSpan TsDuration { get; set; }
    [NotMapped]
    public TimeSpan TsInterval { get; set; }
    [NotMapped]
    public DateTime EntryHourDate { get; set; }
    [NotMapped]
    public DateTime ExitHourDate { get; set; }
    [NotMapped]
    public DateTime StartEntryHourDate { get; set; }
    [NotMapped]
    public DateTime StopEntryHourDate { get; set; }
    [NotMapped]
    public DateTime StartExitHourDate { get; set; }
    [NotMapped]
    public DateTime StopExitHourDate { get; set; }
  }
}
