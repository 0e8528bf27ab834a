using System;

namespace time.track_portal
{
    /// <summary>
    /// Types of the schedule pages (~/Schedules).
    /// </summary>
    public static class Schedules
    {
        /// <summary>
        /// A break of the schedule being edited: its type, duration and exit/entry times.
        /// </summary>
        public class Break
        {
            public Break(string id, string breakTypeId, string breakTypeName, DateTime duration, DateTime exit, DateTime entry)
            {
                Id = id;
                BreakTypeId = breakTypeId;
                BreakTypeName = breakTypeName;
                Duration = duration;
                Exit = exit;
                Entry = entry;
            }

            public string Id { get; }
            public string BreakTypeId { get; }
            public string BreakTypeName { get; }
            public DateTime Duration { get; }
            public DateTime Exit { get; }
            public DateTime Entry { get; }
        }
    }
}
