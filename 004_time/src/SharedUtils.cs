/*
 * Static helpers that turn loosely typed database and text values into dates, numbers and
 * booleans, falling back to a default instead of throwing. Dates that can't be read become the
 * base date from GetMinimunDate, on which times of day and durations are also stored; CorrectDate
 * moves such a time onto a real day. Other helpers classify movement, work-code and reason ids,
 * build quoted comma lists, map tables to objects and compute a scheduled service's next run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using time.track.logic;

/// <summary>
/// Conversions and date rules shared by every part.
/// </summary>
public static class SharedUtils
{
    public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Movement type ids counted as entries, and exits below, matched exactly as written in lower
    /// case.
    /// </summary>
    static readonly string[] entryTypes = { "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", "efbee471-0088-4938-b963-2d3ef7b63a55" };
    static readonly string[] exitTypes = { "15fdeb65-f005-4af2-bce3-b65007b2044a", "0570cc01-35b1-4060-a64b-dc047fcb5276", "537680e4-965b-4464-a75d-9571fca36bb5" };

    /// <summary>Base date of time-of-day and duration values stored as DateTime.</summary>
    public static DateTime GetMinimunDate()
    {
        return new DateTime(2001, 1, 1, 0, 0, 0);
    }

    public static DateTime GetDateTime(this object value, bool ignoreSeconds = false)
    {
        DateTime result;
        if (value is DateTime d)
            result = d;
        else if (value == null || value == DBNull.Value || !DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            return GetMinimunDate();
        return ignoreSeconds ? result.IgnoreSeconds() : result;
    }

    public static DateTime GetDateTimeFromString(this string value, bool ignoreSeconds)
    {
        return GetDateTime(value, ignoreSeconds);
    }

    public static DateTime IgnoreSeconds(this DateTime date)
    {
        // Drops seconds and milliseconds; the result's Kind is Unspecified whatever the input's
        // was.
        return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
    }

    public static DateTime GetEndDay(this DateTime date)
    {
        // Ends at 23:59:59, so a value later within that last second is past it.
        return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
    }

    public static string DateTimeToString(this DateTime date, string format)
    {
        return date.ToString(format, CultureInfo.InvariantCulture);
    }

    public static string DateTimeNowToString(string format, bool withSeconds)
    {
        return DateTimeToString(withSeconds ? DateTime.Now : DateTime.Now.IgnoreSeconds(), format);
    }

    public static string DateTimeToStringOnlyDate(DateTime date)
    {
        return DateTimeToString(date, "yyyy-MM-dd");
    }

    public static int GetInt(object value, int defaultValue = 0)
    {
        // Parses with the current culture, so "12.5", "" and DBNull all give defaultValue.
        return value == null || value == DBNull.Value || !int.TryParse(value.ToString(), out int result) ? defaultValue : result;
    }

    public static double GetDouble(object value, double defaultValue = 0)
    {
        if (value == null || value == DBNull.Value)
            return defaultValue;
        // Commas become points before parsing: "1,5" reads 1.5, but a thousands comma reads as a
        // decimal point too, so "1,234" gives 1.234.
        string text = value.ToString().Replace(',', '.');
        return double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double result) ? result : defaultValue;
    }

    public static bool GetBool(this object value, bool defaultValue = false)
    {
        if (value == null || value == DBNull.Value)
            return defaultValue;
        if (value is bool b)
            return b;
        return GetBoolFromString(value.ToString(), defaultValue);
    }

    public static bool GetBoolFromString(this string value, bool defaultValue)
    {
        // "true" or "False" parse directly; otherwise a whole number counts, "1" true, "0" or "-2"
        // false; anything else, such as "yes", gives defaultValue.
        if (bool.TryParse(value, out bool result))
            return result;
        if (int.TryParse(value, out int number))
            return number > 0;
        return defaultValue;
    }

    public static bool IsEntryMovement(this string movementType, bool ignoreCase = false)
    {
        // ignoreCase lowercases only the argument, which matches because the stored ids are lower
        // case; null matches nothing.
        return entryTypes.Contains(ignoreCase ? movementType?.ToLower() : movementType);
    }

    public static bool IsExitMovement(this string movementType, bool ignoreCase = false)
    {
        return exitTypes.Contains(ignoreCase ? movementType?.ToLower() : movementType);
    }

    /// <summary>Work codes 0 to 10 are attendance punches; any other code names a task or a justification.</summary>
    public static bool IsWorkCodeMovement(this string workCode)
    {
        // Example: "7" is a punch (false); "11", "-1" or "ABC" name a task (true); null or blank
        // gives false.
        return !string.IsNullOrWhiteSpace(workCode) && !(int.TryParse(workCode, out int code) && code >= 0 && code <= 10);
    }

    /// <summary>Reasons that the system writes itself: faults, lates and early exits.</summary>
    public static bool IsSystemFault(this string idReason, bool includeJustify = false)
    {
        return Guid.TryParse(idReason, out Guid id) && IsSystemFault(id, includeJustify);
    }

    public static bool IsSystemFault(this Guid idReason, bool includeJustify)
    {
        return idReason == Oids.idReasonsFault || idReason == Oids.idReasonsFaultFixedSchedule || idReason == Oids.idReasonsLate
            || idReason == Oids.idReasonsEarlyExit || (includeJustify && idReason == Oids.idReasonsFaultJustify);
    }

    /// <summary>Day token of the hour packages: "1" Sunday to "7" Saturday, "8" a holiday.</summary>
    public static string GetDayOhWeek(this bool isHoliday, DateTime date)
    {
        // DayOfWeek counts Sunday as 0, hence the +1: Saturday (6) gives "7".
        return isHoliday ? "8" : ((int)date.DayOfWeek + 1).ToString();
    }

    /// <summary>Places a time of day (stored on the base date) in the window of the real day.</summary>
    public static DateTime CorrectDate(DateTime timeOfDay, DateTime startOfDay, DateTime endOfDay)
    {
        DateTime result = startOfDay.Date.Add(timeOfDay.TimeOfDay);
        // Example: window 22:00 to 06:00 the next day, time 02:00 lands before 22:00 on the start
        // day, and a day later it is within 06:00, so it moves. A time of 20:00 would pass the end
        // a day later, so it stays on the start day, before the window.
        if (result < startOfDay && result.AddDays(1) <= endOfDay)
            result = result.AddDays(1);
        return result;
    }

    public static T DeepClone<T>(T source)
    {
        // Copies through a Json.NET round trip, so only what Json.NET serializes by default
        // survives, and T must be deserializable.
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
    }

    public static string ConvertDataTableToListString(this DataTable table, string column)
    {
        return string.Join(",", table.Rows.Cast<DataRow>().Select(r => "'" + r[column] + "'"));
    }

    public static string ConvertArrayListToString(ArrayList list)
    {
        return string.Join(",", list.Cast<object>().Select(o => "'" + o + "'"));
    }

    public static string CheckGuidStartAndEndChars(this string ids)
    {
        // Normalizes a comma list: " a,'b',,c" becomes "'a','b','c'"; blank items are dropped, and
        // a null argument throws.
        return string.Join(",", ids.Split(',').Select(i => i.Trim().Trim('\'')).Where(i => i != "").Select(i => "'" + i + "'"));
    }

    public static List<T> MapDataTableToList<T>(DataTable table, bool ignoreCase) where T : new()
    {
        var list = new List<T>();
        var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | (ignoreCase ? System.Reflection.BindingFlags.IgnoreCase : 0);
        foreach (DataRow row in table.Rows)
        {
            var item = new T();
            foreach (DataColumn column in table.Columns)
            {
                var property = typeof(T).GetProperty(column.ColumnName, flags);
                // Columns with no writable property of that name, and DBNull cells, are skipped,
                // leaving the property at its initial value.
                if (property == null || !property.CanWrite || row[column] == DBNull.Value)
                    continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // Nullable types are unwrapped first; Guids are parsed from text because
                // Convert.ChangeType can't produce them; any other failed conversion throws.
                property.SetValue(item, type == typeof(Guid) ? Guid.Parse(row[column].ToString()) : Convert.ChangeType(row[column], type, CultureInfo.InvariantCulture));
            }
            list.Add(item);
        }
        return list;
    }

    public static DataTable FilterTable(this DataTable table, string filter)
    {
        DataRow[] rows = table.Select(filter);
        // CopyToDataTable throws on an empty row set, so no match returns an empty clone with the
        // same columns.
        return rows.Length > 0 ? rows.CopyToDataTable() : table.Clone();
    }

    public static string TimeSpanToHourFormat(TimeSpan value)
    {
        // Hours are total, not capped at 24, and truncated: 26 h 30 min gives "26:30", minus 1 h
        // 30 min gives "-01:30".
        return ((int)value.TotalHours).ToString("00") + ":" + Math.Abs(value.Minutes).ToString("00");
    }

    /// <summary>Rounds to whole blocks of the given minutes, up or down.</summary>
    public static TimeSpan RoundTimeSpan(TimeSpan value, double blockMinutes, bool roundUp)
    {
        // Example: 67 minutes in 15-minute blocks is 4.47 blocks, giving 75 rounded up and 60
        // rounded down; a block of zero or less returns value unchanged.
        if (blockMinutes <= 0)
            return value;
        double blocks = value.TotalMinutes / blockMinutes;
        return TimeSpan.FromMinutes((roundUp ? Math.Ceiling(blocks) : Math.Floor(blocks)) * blockMinutes);
    }

    public static TimeSpan GetTimeSpanFromString(string time)
    {
        // Text that isn't a time gives zero, so a bad start time in GetNextRunDate means midnight.
        return TimeSpan.TryParse(time, CultureInfo.InvariantCulture, out TimeSpan result) ? result : TimeSpan.Zero;
    }

    /// <summary>
    /// Next run of a scheduled service: from its start date and time, on the days to repeat (the digits of the
    /// days, 1 Sunday to 7 Saturday, as the alarms use them), or once a month on dayOfMonth; with repeatTime, again
    /// every timeToRepeat until repeatDuration has passed that day. A service that does not repeat runs once.
    /// </summary>
    public static DateTime GetNextRunDate(bool repeat, DateTime date, string daysToRepeat, string time, bool repeatTime, string timeToRepeat, string repeatDuration, bool oneTimePerMonth, int dayOfMonth)
    {
        DateTime now = DateTime.Now;
        TimeSpan start = GetTimeSpanFromString(time);
        TimeSpan step = GetTimeSpanFromString(timeToRepeat);
        TimeSpan duration = GetTimeSpanFromString(repeatDuration);
        if (!repeat)
        {
            DateTime once = date.Date.Add(start);
            // A past one-off run yields DateTime.MaxValue.Date, the same value returned when no
            // run is found.
            return once > now ? once : DateTime.MaxValue.Date;
        }
        // Scans day by day from the later of the start date and today, for up to a year and a
        // month ahead.
        for (DateTime day = (date.Date > now.Date ? date.Date : now.Date); day < now.Date.AddYears(1).AddMonths(1); day = day.AddDays(1))
        {
            // Monthly runs clamp to the month's length, so dayOfMonth 31 runs on the 30th of a
            // 30-day month; otherwise daysToRepeat "26" means Monday and Friday.
            bool runsToday = oneTimePerMonth ? day.Day == Math.Min(dayOfMonth, DateTime.DaysInMonth(day.Year, day.Month))
                : (daysToRepeat ?? "").Contains(((int)day.DayOfWeek + 1).ToString());
            if (!runsToday)
                continue;
            // Offsets run 0, step, 2×step up to duration when repeating within the day; otherwise
            // only offset 0 is tried, since the one-day increment ends the loop. Example: start
            // 08:00, step 02:00, duration 06:00 tries 08:00 to 14:00; at 11:00 it returns 12:00,
            // the first strictly later run.
            for (TimeSpan offset = TimeSpan.Zero; offset <= (repeatTime && step > TimeSpan.Zero ? duration : TimeSpan.Zero); offset += step > TimeSpan.Zero ? step : TimeSpan.FromDays(1))
            {
                DateTime candidate = day.Add(start).Add(offset);
                if (candidate > now)
                    return candidate;
            }
        }
        return DateTime.MaxValue.Date;
    }

    public static string GetMd5Hash(string input)
    {
        using (MD5 md5 = MD5.Create())
        {
            // Lowercase hex of the UTF-8 bytes, 32 characters; null hashes like an empty string.
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? "")).Select(b => b.ToString("x2")));
        }
    }
}
