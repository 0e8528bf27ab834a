/*
 * Stores alarms in the Alarm table through the repository base. Saving is an upsert that tries an
 * update first and inserts only when nothing matched. Lookups skip soft-deleted rows, and deleting
 * only stamps deletedAt.
 */
using System;
using System.Data;

namespace Data
{
    public class Alarm : Repository
    {
        public Alarm(string connectionString) : base(connectionString) { }

        /// <summary>Updates the alarm oidAlarm, or adds it when there is none; returns its id.</summary>
        public string newOrUpdateAlarm(string oidAlarm, string name, string time, DateTime date, int active, int repeat, string daysToRepeat, int secondsToPlay, bool allDevices, string devicesIds, int relay)
        {
            // Any text that is not a GUID, such as an empty string, gets a fresh id, so the update
            // below matches nothing and an insert follows.
            string id = Guid.TryParse(oidAlarm, out _) ? oidAlarm : Guid.NewGuid().ToString();
            // One parameter object serves both statements; now fills updatedAt on an update and
            // createdAt on an insert.
            var param = new { id, name, time, date, active, repeat, daysToRepeat, secondsToPlay, allDevices, devicesIds, relay, now = DateTime.Now };
            // Soft-deleted rows never match, so passing the id of a deleted alarm leads to an
            // insert attempt under that same id.
            if (Execute("UPDATE [Alarm] SET name = @name, [time] = @time, [date] = @date, active = @active, [repeat] = @repeat, daysToRepeat = @daysToRepeat, secondsToPlay = @secondsToPlay, allDevices = @allDevices, devicesIds = @devicesIds, relay = @relay, updatedAt = @now WHERE idAlarm = @id AND deletedAt IS NULL", param) > 0)
                return id;
            // Returns -1 when the insert affected no rows.
            return Execute("INSERT INTO [Alarm] (idAlarm, name, [time], [date], active, [repeat], daysToRepeat, secondsToPlay, allDevices, devicesIds, relay, createdAt) VALUES (@id, @name, @time, @date, @active, @repeat, @daysToRepeat, @secondsToPlay, @allDevices, @devicesIds, @relay, @now)", param) > 0 ? id : "-1";
        }

        /// <summary>
        /// With includeDisable true, every alarm that is not deleted is returned; with false, only
        /// rows with active = 1 are kept.
        /// </summary>
        public DataTable getAllAlarm(bool includeDisable) => Query("SELECT * FROM [Alarm] WHERE deletedAt IS NULL AND (@includeDisable = 1 OR active = 1) ORDER BY [time]", new { includeDisable });

        public DataTable getAlarmById(string oidAlarm) => Query("SELECT * FROM [Alarm] WHERE idAlarm = @oidAlarm AND deletedAt IS NULL", new { oidAlarm });

        public DataTable getAlarmByName(string name) => Query("SELECT * FROM [Alarm] WHERE name = @name AND deletedAt IS NULL", new { name });

        /// <summary>
        /// There is no deletedAt IS NULL filter here, so deleting an already deleted alarm moves
        /// its deletedAt to now. The raw row count is returned.
        /// </summary>
        public int deleteAlarm(string oidAlarm) => Execute("UPDATE [Alarm] SET deletedAt = @now WHERE idAlarm = @oidAlarm", new { oidAlarm, now = DateTime.Now });
    }
}
