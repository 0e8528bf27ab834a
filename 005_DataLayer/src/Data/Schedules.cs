/*
 * Stores and reads the scheduling data of a time-attendance database: schedules and their breaks,
 * month plans with one schedule column per day, profile and employee links to those plans, daily
 * scales, schedule change requests, schedule sequences, extra hours and the daily work resume. The
 * methods hand SQL text and anonymous objects to the Repository helpers, whose property names
 * become columns and @parameters. Several records are created in two steps: Add inserts a row
 * holding only a new GUID key and createdAt, then the matching update method writes the other
 * columns on that key. Deletes only stamp deletedAt, and most reads skip stamped rows. Lists of
 * employee ids go through Ids, so IN @ids expands to one parameter per id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Data
{
    public partial class Schedules : Repository
    {
        /// <summary>
        /// Only passes the connection string on. Each Repository helper opens its own connection
        /// per call.
        /// </summary>
        public Schedules(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Returns the first property's value as a string, which in every call here is the new GUID
        /// key. Returns "-1" when the insert changed no row, and callers test for "-1" before
        /// writing the rest.
        /// </summary>
        string Add(string table, object values) => Insert(table, values) > 0 ? SchedulesMovimentsSql.FirstValue(values) : "-1";
        int SoftDelete(string table, string where, object param) => Execute($"UPDATE [{table}] SET [deletedAt] = @now WHERE [deletedAt] IS NULL AND {where}", param);
        /// <summary>
        /// A new primary key for each inserted row, as a GUID string.
        /// </summary>
        static string Id() => Guid.NewGuid().ToString();
        /// <summary>
        /// Turns a blank or whitespace id into null, which CreateCommand sends as DBNull, so
        /// optional references are stored as NULL rather than as an empty string.
        /// </summary>
        static object Id(string id) => SchedulesMovimentsSql.Id(id);
        /// <summary>
        /// Local time of the machine running this code, used for createdAt, updatedAt and
        /// deletedAt.
        /// </summary>
        static DateTime Now => DateTime.Now;

        #region Schedules and breaks
        /// <summary>
        /// Works in two steps: a bare row with only the key and createdAt, then UpdateSchedules
        /// writes every other column on that key. The new id is returned once the insert worked,
        /// whatever the update's count; "-1" is returned otherwise.
        /// </summary>
        public string addSchedules(string name, DateTime minWorkHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isento, string colorHtml, int minEmpQuant, int maxEmpQuant, string abbrev, string textColor, bool ignoreBreakHours, bool weekIsento, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscountBreakIfWorkLessThan, bool availableToAllDepartments, bool enabled, bool weeklyComplementaryBreak, bool weeklyRequiredBreak, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            string id = Add("Schedules", new { idSchedules = Id(), createdAt = Now });
            if (id != "-1")
                UpdateSchedules(id, name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, colorHtml, minEmpQuant, maxEmpQuant, abbrev, textColor, ignoreBreakHours, weekIsento, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscountBreakIfWorkLessThan, availableToAllDepartments, enabled, weeklyComplementaryBreak, weeklyRequiredBreak, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours);
            return id;
        }

        /// <summary>
        /// Parameters whose names differ from their columns are renamed in the anonymous object:
        /// colorHtml goes to color, abbrev to abbreviation, and weekIsento to weekSchedule, the
        /// column GetWorkResume reads. idSchedules comes first, so it is the WHERE key.
        /// </summary>
        public int UpdateSchedules(string idSchedules, string name, DateTime minWorkHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isento, string colorHtml, int minEmpQuant, int maxEmpQuant, string abbrev, string textColor, bool ignoreBreakHours, bool weekIsento, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscountBreakIfWorkLessThan, bool availableToAllDepartments, bool enabled, bool weeklyComplementaryBreak, bool weeklyRequiredBreak, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
            => Update("Schedules", new { idSchedules, name, minWorkHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isento, color = colorHtml, minEmpQuant, maxEmpQuant, abbreviation = abbrev, textColor, ignoreBreakHours, weekSchedule = weekIsento, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscountBreakIfWorkLessThan, availableToAllDepartments, enabled, weeklyComplementaryBreak, weeklyRequiredBreak, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours, updatedAt = Now });

        /// <summary>
        /// Marks only the schedule row deleted. Its breaks and the month plans that name it are not
        /// touched here.
        /// </summary>
        public int DelSchedule(string idSchedule) => SoftDelete("Schedules", "[idSchedules] = @idSchedule", new { idSchedule, now = Now });
        /// <summary>
        /// These lookups return every active row that matches. A duplicated name, code or
        /// abbreviation gives several rows, and no match gives an empty table.
        /// </summary>
        public DataTable GetSchedule(string idSchedule) => Query("SELECT * FROM [Schedules] WHERE [idSchedules] = @idSchedule AND [deletedAt] IS NULL", new { idSchedule });
        public DataTable GetScheduleByName(string name) => Query("SELECT * FROM [Schedules] WHERE [name] = @name AND [deletedAt] IS NULL", new { name });
        public DataTable GetScheduleByCode(string code) => Query("SELECT * FROM [Schedules] WHERE [code] = @code AND [deletedAt] IS NULL", new { code });
        public DataTable GetScheduleByAbbreviation(string abbreviation) => Query("SELECT * FROM [Schedules] WHERE [abbreviation] = @abbreviation AND [deletedAt] IS NULL", new { abbreviation });

        public DataTable GetAllSchedules(string filter, bool onlyEnable)
            => Query("SELECT * FROM [Schedules] WHERE [deletedAt] IS NULL AND (@filter = '' OR [name] LIKE @like OR [code] LIKE @like OR [abbreviation] LIKE @like) AND (@onlyEnable = 0 OR [enabled] = 1) ORDER BY [name]",
                new { filter = filter ?? "", like = "%" + filter + "%", onlyEnable });

        /// <summary>
        /// The same two-step create as addSchedules: key and createdAt first, then UpdateBreaks
        /// fills the times on that key.
        /// </summary>
        public string addBreaks(string breakType, DateTime duration, DateTime startHour, DateTime stopHour, DateTime startExitHour, DateTime stopExitHour, DateTime startEntryHour, DateTime stopEntryHour, bool countToRemoveLunchHour, bool proccessTimeAndMovs)
        {
            string id = Add("Breaks", new { idBreaks = Id(), createdAt = Now });
            if (id != "-1")
                UpdateBreaks(id, breakType, duration, startHour, stopHour, startExitHour, stopExitHour, startEntryHour, stopEntryHour, countToRemoveLunchHour, proccessTimeAndMovs);
            return id;
        }

        // A break starts with the exit (startHour) and ends with the entry (stopHour).
        public int UpdateBreaks(string idBreak, string breakType, DateTime duration, DateTime startHour, DateTime stopHour, DateTime startExitHour, DateTime stopExitHour, DateTime startEntryHour, DateTime stopEntryHour, bool countToRemoveLunchHour, bool proccessTimeAndMovs)
            => Update("Breaks", new { idBreaks = idBreak, breakType = Id(breakType), duration, exitHour = startHour, entryHour = stopHour, startExitHour, stopExitHour, startEntryHour, stopEntryHour, countToRemoveLunchHour, proccessTimeAndMovs, updatedAt = Now });

        /// <summary>
        /// Marks one break deleted by its key, whether or not it is linked to a schedule.
        /// </summary>
        public int DelBreak(string idBreak) => SoftDelete("Breaks", "[idBreaks] = @idBreak", new { idBreak, now = Now });
        /// <summary>
        /// A break is tied to a schedule by its own idSchedules column, so linking an already
        /// linked break moves it to the new schedule. Returns the break id when a row with that key
        /// exists and "-1" when none does.
        /// </summary>
        public string addSchedulesBreaks(string idSchedules, string idBreaks) => Update("Breaks", new { idBreaks, idSchedules }) > 0 ? idBreaks : "-1";
        /// <summary>
        /// Marks every active break of the schedule deleted: the break rows themselves go, not only
        /// their link.
        /// </summary>
        public int DelSchedulesBreaks(string idSchedule) => SoftDelete("Breaks", "[idSchedules] = @idSchedule", new { idSchedule, now = Now });
        /// <summary>
        /// As above, limited to one break and only when that break belongs to the schedule.
        /// </summary>
        public int DelSchedulesBreaks(string idSchedule, string idBreak) => SoftDelete("Breaks", "[idSchedules] = @idSchedule AND [idBreaks] = @idBreak", new { idSchedule, idBreak, now = Now });
        /// <summary>
        /// Only breaks linked to a schedule are read, grouped by schedule and ordered by exitHour,
        /// which holds each break's start.
        /// </summary>
        public DataTable GetAllSchedulesBreaks() => Query("SELECT * FROM [Breaks] WHERE [idSchedules] IS NOT NULL AND [deletedAt] IS NULL ORDER BY [idSchedules], [exitHour]");
        public DataTable GetSchedulesBreaks(string idSchedules) => Query("SELECT * FROM [Breaks] WHERE [idSchedules] = @idSchedules AND [deletedAt] IS NULL ORDER BY [exitHour]", new { idSchedules });
        #endregion

        #region Month schedules and profiles
        /// <summary>
        /// Creates the plan row, then writes the days in order: the first string goes to day1, the
        /// second to day2. With no days given, updateMonthSchedules throws after the row already
        /// exists.
        /// </summary>
        public string addMonthSchedules(params string[] days)
        {
            string id = Add("MonthSchedules", new { idMonthSchedules = Id(), createdAt = Now });
            if (id != "-1")
                updateMonthSchedules(id, days);
            return id;
        }

        /// <summary>
        /// Runs one UPDATE per day and returns the smallest row count, so 0 means at least one day
        /// was not written. ToList makes every update run before Min reads the counts. An empty
        /// days array throws at Min.
        /// </summary>
        public int updateMonthSchedules(string idMonthSchedules, params string[] days) => days.Select((d, i) => SetMonthScheduleIdScheduleInDay(idMonthSchedules, i + 1, d)).ToList().Min();

        /// <summary>
        /// The day number is placed into the column name, so 5 writes [day5]. A blank idSchedule
        /// stores NULL and leaves that day without a schedule. Each day's update stamps updatedAt.
        /// </summary>
        public int SetMonthScheduleIdScheduleInDay(string idMonthSchedule, int day, string idSchedule)
            => Execute($"UPDATE [MonthSchedules] SET [day{day}] = @idSchedule, [updatedAt] = @now WHERE [idMonthSchedules] = @idMonthSchedule", new { idSchedule = Id(idSchedule), now = Now, idMonthSchedule });

        /// <summary>
        /// day must be a decimal number string; int.Parse throws on anything else before any SQL
        /// runs.
        /// </summary>
        public int UpdateMonthSchedulesDay(string idMonthSchedules, string day, string daySchedule) => SetMonthScheduleIdScheduleInDay(idMonthSchedules, int.Parse(day), daySchedule);
        /// <summary>
        /// Marks only the plan deleted; its links in ProfileMonthSchedules are not touched here.
        /// </summary>
        public int DelMonthSchedule(string idMonthSchedule) => SoftDelete("MonthSchedules", "[idMonthSchedules] = @idMonthSchedule", new { idMonthSchedule, now = Now });
        /// <summary>
        /// A DataSet holding one table with every active plan.
        /// </summary>
        public DataSet GetAllMonthSchedules() => QuerySet("SELECT * FROM [MonthSchedules] WHERE [deletedAt] IS NULL");

        /// <summary>
        /// The shared head of the profile-plan reads. It ends inside the WHERE clause with a
        /// trailing space, so callers append "AND ..." and their ORDER BY. The LEFT JOIN keeps a
        /// link whose plan row is missing, with the plan columns NULL.
        /// </summary>
        const string ProfileMonths = "SELECT pms.*, ms.* FROM [ProfileMonthSchedules] pms LEFT JOIN [MonthSchedules] ms ON ms.[idMonthSchedules] = pms.[idMonthSchedules] WHERE pms.[deletedAt] IS NULL ";

        /// <summary>
        /// Links a profile to a plan for one year and month. Returns the inserted row count, not
        /// the new key.
        /// </summary>
        public int addProfileMonthSchedules(int year, int month, string idProfile, string idMonthSchedule)
            => Insert("ProfileMonthSchedules", new { idProfileMonthSchedules = Id(), idProfile, year, month, idMonthSchedules = idMonthSchedule, createdAt = Now });

        /// <summary>
        /// Every linked month of the profile, in year then month order.
        /// </summary>
        public DataSet GetAllProfileMonthSchedules(string idProfile) => QuerySet(ProfileMonths + "AND pms.[idProfile] = @idProfile ORDER BY pms.[year], pms.[month]", new { idProfile });
        public DataSet GetAllProfileYearMonthSchedules(string idProfile, int year) => QuerySet(ProfileMonths + "AND pms.[idProfile] = @idProfile AND pms.[year] = @year ORDER BY pms.[month]", new { idProfile, year });
        /// <summary>
        /// One month of the profile. More than one active link for the same month yields more than
        /// one row.
        /// </summary>
        public DataTable GetProfileMonthSchedules(string idProfile, int month, int year) => Query(ProfileMonths + "AND pms.[idProfile] = @idProfile AND pms.[year] = @year AND pms.[month] = @month", new { idProfile, month, year });
        /// <summary>
        /// Finds links by plan rather than by profile, so a plan shared by several profiles gives a
        /// row for each.
        /// </summary>
        public DataSet GetProfileMonthSchedulesID(string idMonthSchedules) => QuerySet(ProfileMonths + "AND pms.[idMonthSchedules] = @idMonthSchedules", new { idMonthSchedules });
        /// <summary>
        /// Marks every active link to the plan deleted, whatever the profile.
        /// </summary>
        public int DeleteProfileMonthScheduleID(string idMonthSchedules) => SoftDelete("ProfileMonthSchedules", "[idMonthSchedules] = @idMonthSchedules", new { idMonthSchedules, now = Now });
        /// <summary>
        /// Only the year and month of date are used, so every day of a month gives the same links
        /// for all profiles.
        /// </summary>
        public DataSet GetTodayIdMonthSchedules(DateTime date) => QuerySet("SELECT * FROM [ProfileMonthSchedules] WHERE [year] = @year AND [month] = @month AND [deletedAt] IS NULL", new { year = date.Year, month = date.Month });

        /// <summary>
        /// Scalar turns DBNull into null, and ExecuteScalar gives null when no row matches, so both
        /// cases end as "-1". With several matches, the first row returned is used.
        /// </summary>
        public string GetIdMonthSchedule(string idProfile, DateTime date)
            => Scalar("SELECT [idMonthSchedules] FROM [ProfileMonthSchedules] WHERE [idProfile] = @idProfile AND [year] = @year AND [month] = @month AND [deletedAt] IS NULL", new { idProfile, year = date.Year, month = date.Month })?.ToString() ?? "-1";

        // 0 when the link was deleted, -1 when there was none (DelWorkPlane deletes the month schedule only on 0).
        public int DelProfileMonthSchedule(string idProfile, string idMonthSchedule)
            => SoftDelete("ProfileMonthSchedules", "[idProfile] = @idProfile AND [idMonthSchedules] = @idMonthSchedule", new { idProfile, idMonthSchedule, now = Now }) > 0 ? 0 : -1;

        /// <summary>
        /// The day picks the column, so 12 reads [day12]. A missing plan, or a day with no
        /// schedule, gives "-1".
        /// </summary>
        public string GetTodayIdSchedule(string idMonthSchedules, int day)
            => Scalar($"SELECT [day{day}] FROM [MonthSchedules] WHERE [idMonthSchedules] = @idMonthSchedules", new { idMonthSchedules })?.ToString() ?? "-1";

        /// <summary>
        /// The INNER JOIN drops a link whose plan row is missing. The chosen day column comes back
        /// as idSchedule.
        /// </summary>
        public DataSet GetProfileIdScheduleAndIdMonthScheduleFromDate(string idProfile, DateTime date)
            => QuerySet($"SELECT pms.[idProfile], pms.[idMonthSchedules], ms.[day{date.Day}] AS idSchedule FROM [ProfileMonthSchedules] pms INNER JOIN [MonthSchedules] ms ON ms.[idMonthSchedules] = pms.[idMonthSchedules] WHERE pms.[idProfile] = @idProfile AND pms.[year] = @year AND pms.[month] = @month AND pms.[deletedAt] IS NULL",
                new { idProfile, year = date.Year, month = date.Month });

        /// <summary>
        /// Gives one row per active profile link of that month whose day column is set. The LEFT
        /// JOIN leaves isento NULL when the schedule id has no Schedules row.
        /// </summary>
        public DataTable GetDateIdSchedules(DateTime date)
            => Query($"SELECT pms.[idProfile], ms.[day{date.Day}] AS idSchedule, s.[isento] FROM [ProfileMonthSchedules] pms INNER JOIN [MonthSchedules] ms ON ms.[idMonthSchedules] = pms.[idMonthSchedules] LEFT JOIN [Schedules] s ON s.[idSchedules] = ms.[day{date.Day}] WHERE pms.[year] = @year AND pms.[month] = @month AND pms.[deletedAt] IS NULL AND ms.[day{date.Day}] IS NOT NULL",
                new { year = date.Year, month = date.Month });

        // Schedules used in the month plan of the profile whose code is that number.
        public DataTable GetAllSchedulesOfOneMonthAndProfile(int profile, int month, int year)
            => Query("SELECT DISTINCT s.* FROM [Schedules] s INNER JOIN [MonthSchedules] ms ON s.[idSchedules] IN (" + string.Join(", ", Enumerable.Range(1, 31).Select(d => "ms.[day" + d + "]")) + ") INNER JOIN [ProfileMonthSchedules] pms ON pms.[idMonthSchedules] = ms.[idMonthSchedules] INNER JOIN [Profile] p ON p.[idProfile] = pms.[idProfile] WHERE p.[code] = @profile AND pms.[month] = @month AND pms.[year] = @year AND pms.[deletedAt] IS NULL AND s.[deletedAt] IS NULL",
                new { profile = profile.ToString(), month, year });

        /// <summary>
        /// startDate and endDate are stored as dataInit and dataEnd, the columns the by-date reads
        /// test. Returns the row count.
        /// </summary>
        public int addEmployeeProfile(string idEmployee, string idProfile, DateTime startDate, DateTime endDate)
            => Insert("EmployeeProfile", new { idEmployeeProfile = Id(), idEmployee, idProfile, dataInit = startDate, dataEnd = endDate, createdAt = Now });

        /// <summary>
        /// idEmployeeProfile is first, so it is the key; the employee of the link is not changed.
        /// </summary>
        public int updateEmployeeProfile(string idEmployeeProfile, string idProfile, DateTime startDate, DateTime endDate)
            => Update("EmployeeProfile", new { idEmployeeProfile, idProfile, dataInit = startDate, dataEnd = endDate, updatedAt = Now });

        /// <summary>
        /// Marks one employee-profile link deleted by its key.
        /// </summary>
        public int deleteEmployeeProfile(string idEmployeeProfile) => SoftDelete("EmployeeProfile", "[idEmployeeProfile] = @idEmployeeProfile", new { idEmployeeProfile, now = Now });
        /// <summary>
        /// Both ends are inclusive, and day is cut to midnight before the comparison.
        /// </summary>
        public DataTable GetEmployeeProfileByDate(string idEmployee, DateTime day) => Query("SELECT * FROM [EmployeeProfile] WHERE [idEmployee] = @idEmployee AND [dataInit] <= @day AND [dataEnd] >= @day AND [deletedAt] IS NULL", new { idEmployee, day = day.Date });
        /// <summary>
        /// Every employee-profile link active on that day, sorted by profile.
        /// </summary>
        public DataTable GetProfilesByDate(DateTime day) => Query("SELECT * FROM [EmployeeProfile] WHERE [dataInit] <= @day AND [dataEnd] >= @day AND [deletedAt] IS NULL ORDER BY [idProfile]", new { day = day.Date });
        #endregion

        #region Employee schedule and scale
        // The schedule of the employee's profile plan on that day.
        public DataTable GetEmployeeScheduleFromDate(string idEmployee, DateTime date)
            => Query($"SELECT s.*, ep.[idProfile], pms.[idMonthSchedules], @day AS [date] FROM [EmployeeProfile] ep INNER JOIN [ProfileMonthSchedules] pms ON pms.[idProfile] = ep.[idProfile] AND pms.[year] = @year AND pms.[month] = @month AND pms.[deletedAt] IS NULL INNER JOIN [MonthSchedules] ms ON ms.[idMonthSchedules] = pms.[idMonthSchedules] INNER JOIN [Schedules] s ON s.[idSchedules] = ms.[day{date.Day}] WHERE ep.[idEmployee] = @idEmployee AND ep.[dataInit] <= @day AND ep.[dataEnd] >= @day AND ep.[deletedAt] IS NULL",
                new { idEmployee, day = date.Date, year = date.Year, month = date.Month });

        /// <summary>
        /// Runs GetEmployeeScheduleFromDate once for each calendar day from startDate to endDate,
        /// both included, ignoring their times of day.
        /// </summary>
        public DataTable GetEmployeeScheduleFromInterval(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // The table starts with no columns, and the first merged day gives it its schema. With
            // no scheduled day, or with endDate before startDate, the result has no columns at
            // all.
            var table = new DataTable();
            for (DateTime day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                // One query per day, so a week costs seven round trips.
                DataTable schedule = GetEmployeeScheduleFromDate(idEmployee, day);
                // Days with no schedule are skipped, so the result has no row for them.
                if (schedule.Rows.Count > 0)
                    table.Merge(schedule);
            }
            return table;
        }

        // The enroll number on the terminals is the employee number.
        public DataTable GetScheduleFromEnrollNumberAndDate(int enrollNumber, string idDevice, int year, int month, int day)
            => GetEmployeeScheduleFromDate(Scalar("SELECT [idEmployees] FROM [Employees] WHERE [number] = @enrollNumber AND [deletedAt] IS NULL", new { enrollNumber })?.ToString(), new DateTime(year, month, day));

        /// <summary>
        /// The shared head of the scale reads, ending inside WHERE so callers can append AND
        /// clauses. The LEFT JOIN keeps scale rows whose schedule is missing, with the schedule
        /// fields NULL.
        /// </summary>
        const string ScaleSelect = "SELECT sc.*, s.[name], s.[abbreviation], s.[code], s.[color], s.[textColor] FROM [Scale] sc LEFT JOIN [Schedules] s ON s.[idSchedules] = sc.[idSchedules] WHERE sc.[deletedAt] IS NULL ";

        /// <summary>
        /// The half-open range from midnight to the next midnight catches a scale stored at any
        /// time of that day. The INNER JOIN skips scale entries without a matching schedule.
        /// </summary>
        public DataTable GetEmployeeShiftScheduleFromDate(string idEmployee, DateTime date)
            => Query("SELECT s.*, sc.[idScalesServices], sc.[date] FROM [Scale] sc INNER JOIN [Schedules] s ON s.[idSchedules] = sc.[idSchedules] WHERE sc.[idEmployees] = @idEmployee AND sc.[date] >= @start AND sc.[date] < @end AND sc.[deletedAt] IS NULL", new { idEmployee, start = date.Date, end = date.Date.AddDays(1) });

        /// <summary>
        /// init and end are compared with their times as given, both inclusive, so an end at
        /// midnight leaves out scales later that day.
        /// </summary>
        public DataTable GetScalesFromEmployeeBetweenDate(string idEmp, DateTime init, DateTime end)
            => Query(ScaleSelect + "AND sc.[idEmployees] = @idEmp AND sc.[date] >= @init AND sc.[date] <= @end ORDER BY sc.[date]", new { idEmp, init, end });

        /// <summary>
        /// An empty or null list gives IN (NULL), which matches nothing, so the result is empty.
        /// </summary>
        public DataTable GetEmployeesServiceScale(string listIdEmployees, DateTime startDate, DateTime endDate)
            => Query(ScaleSelect + "AND sc.[idEmployees] IN @ids AND sc.[date] >= @startDate AND sc.[date] <= @endDate ORDER BY sc.[idEmployees], sc.[date]", new { startDate, endDate, ids = Ids(listIdEmployees) });

        /// <summary>
        /// Replaces the employee's day: every active scale of that day is marked deleted before the
        /// new one is inserted. Only the insert count is returned.
        /// </summary>
        public int SetScaleFromEmployeeDate(string idEmp, string idShift, string idScalesServices, DateTime day)
        {
            // The delete's count is discarded. When nothing was there it returns 0, and the insert
            // still runs.
            DelAllScalesFromEmployeeDate(idEmp, day);
            // Blank shift or service ids go in as NULL through Id(string), and the date is cut to
            // midnight.
            return Insert("Scale", new { idScale = Id(), idEmployees = idEmp, idSchedules = Id(idShift), idScalesServices = Id(idScalesServices), date = day.Date, createdAt = Now });
        }

        /// <summary>
        /// Covers the half-open range from midnight to the next midnight, so entries at any time of
        /// the day are removed.
        /// </summary>
        public int DelAllScalesFromEmployeeDate(string idEmp, DateTime day)
            => SoftDelete("Scale", "[idEmployees] = @idEmp AND [date] >= @start AND [date] < @end", new { idEmp, start = day.Date, end = day.Date.AddDays(1), now = Now });
        #endregion

        #region Schedule changes and requests
        /// <summary>
        /// Returns the new change's key, or "-1" when the insert changed no row. Blank schedule ids
        /// are stored as NULL.
        /// </summary>
        public string addSchedulesChanges(DateTime date, string idEmployee, string idScheduleAfer, string idSchedueBefore, string comments, int status)
            => Add("SchedulesChanges", new { idSchedulesChanges = Id(), date, idEmployee, idScheduleAfter = Id(idScheduleAfer), idScheduleBefore = Id(idSchedueBefore), comments, status, createdAt = Now });

        /// <summary>
        /// idSchedulesChanges is first, so it is the WHERE key, and the rest of the change is
        /// rewritten.
        /// </summary>
        public int UpdateSchedulesChanges(string idSchedulesChanges, DateTime date, string idEmployee, string idScheduleAfter, string idSchedueBefore, string comments, int status)
            => Update("SchedulesChanges", new { idSchedulesChanges, date, idEmployee, idScheduleAfter = Id(idScheduleAfter), idScheduleBefore = Id(idSchedueBefore), comments, status, updatedAt = Now });

        /// <summary>
        /// Only the status and updatedAt change.
        /// </summary>
        public int UpdateSchedulesChangesStatus(string idSchedulesChanges, int status) => Update("SchedulesChanges", new { idSchedulesChanges, status, updatedAt = Now });
        /// <summary>
        /// Marks one change deleted by its key.
        /// </summary>
        public int DelSchedulesChanges(string idSchedulesChanges) => SoftDelete("SchedulesChanges", "[idSchedulesChanges] = @idSchedulesChanges", new { idSchedulesChanges, now = Now });

        /// <summary>
        /// The shared read of one employee's changes on one day, joined with the schedule the
        /// change moves to (idScheduleAfter). Callers add filters and the ORDER BY.
        /// </summary>
        const string ChangesOfDay = "SELECT sc.*, s.[name], s.[code], s.[isento], s.[entryHour], s.[startEntryHour], s.[exitHour] FROM [SchedulesChanges] sc LEFT JOIN [Schedules] s ON s.[idSchedules] = sc.[idScheduleAfter] WHERE sc.[idEmployee] = @idEmployee AND sc.[date] >= @start AND sc.[date] < @end AND sc.[deletedAt] IS NULL ";

        /// <summary>
        /// Newest change first, so row 0 is the latest change of that day.
        /// </summary>
        public DataTable GetEmployeeScheduleChangeFromDate(string idEmployee, DateTime date) => Query(ChangesOfDay + "ORDER BY sc.[createdAt] DESC", new { idEmployee, start = date.Date, end = date.Date.AddDays(1) });

        // For the SAP export: only changes that are approved (status 1).
        public DataTable GetEmployeeScheduleChangeFromDateSAP(string idEmployee, DateTime date) => Query(ChangesOfDay + "AND sc.[status] = 1 ORDER BY sc.[createdAt] DESC", new { idEmployee, start = date.Date, end = date.Date.AddDays(1) });

        // status < 0 gives every status.
        public DataTable GetSchedulesChanges(string listIdEmployees, DateTime startDate, DateTime endDate, int status)
            => Query("SELECT sc.*, e.[number], e.[name] FROM [SchedulesChanges] sc INNER JOIN [Employees] e ON e.[idEmployees] = sc.[idEmployee] WHERE sc.[deletedAt] IS NULL AND sc.[idEmployee] IN @ids AND sc.[date] >= @startDate AND sc.[date] <= @endDate AND (@status < 0 OR sc.[status] = @status) ORDER BY e.[number], sc.[date]",
                new { startDate, endDate, status, ids = Ids(listIdEmployees) });

        /// <summary>
        /// The requesting employee id is stored as given, while blank targets and schedules become
        /// NULL. Returns the inserted row count.
        /// </summary>
        public int AddSchedulesChangesRequest(string idEmployeesRequest, string idEmployeesTarget1, string idEmployeesTarget2, string idSchedulesEmployee1, string idSchedulesEmployee2, DateTime date, int status, int statusSuperior)
            => Insert("SchedulesChangesRequest", new { idSchedulesChangesRequest = Id(), idEmployeesRequest, idEmployeesTarget1 = Id(idEmployeesTarget1), idEmployeesTarget2 = Id(idEmployeesTarget2), idSchedulesEmployee1 = Id(idSchedulesEmployee1), idSchedulesEmployee2 = Id(idSchedulesEmployee2), date, status, statusSuperior, createdAt = Now });

        /// <summary>
        /// The id parameter is renamed to idSchedulesChangesRequest and placed first, so it is the
        /// WHERE key.
        /// </summary>
        public int UpdateSchedulesChangesRequest(string id, string idEmployeesRequest, string idEmployeesTarget1, string idEmployeesTarget2, string idSchedulesEmployee1, string idSchedulesEmployee2, DateTime date, int status, int statusSuperior)
            => Update("SchedulesChangesRequest", new { idSchedulesChangesRequest = id, idEmployeesRequest, idEmployeesTarget1 = Id(idEmployeesTarget1), idEmployeesTarget2 = Id(idEmployeesTarget2), idSchedulesEmployee1 = Id(idSchedulesEmployee1), idSchedulesEmployee2 = Id(idSchedulesEmployee2), date, status, statusSuperior, updatedAt = Now });

        /// <summary>
        /// Status and superior status are updated separately, and each update also stamps
        /// updatedAt.
        /// </summary>
        public int UpdateSchedulesChangesRequestStatus(string idSchedulesChangesRequest, int status) => Update("SchedulesChangesRequest", new { idSchedulesChangesRequest, status, updatedAt = Now });
        public int UpdateSchedulesChangesRequestStatusSuperior(string idSchedulesChangesRequest, int statusSuperior) => Update("SchedulesChangesRequest", new { idSchedulesChangesRequest, statusSuperior, updatedAt = Now });

        public DataTable GetSchedulesChangesRequests(string listIdEmployees, DateTime startDate, DateTime endDate, int status, int statusSuperior)
            => Query("SELECT r.*, e.[number], e.[name] FROM [SchedulesChangesRequest] r INNER JOIN [Employees] e ON e.[idEmployees] = r.[idEmployeesRequest] WHERE r.[deletedAt] IS NULL AND (r.[idEmployeesRequest] IN @ids OR r.[idEmployeesTarget1] IN @ids OR r.[idEmployeesTarget2] IN @ids) AND r.[date] >= @startDate AND r.[date] <= @endDate AND (@status < 0 OR r.[status] = @status) AND (@statusSuperior < 0 OR r.[statusSuperior] = @statusSuperior) ORDER BY r.[date]",
                new { startDate, endDate, status, statusSuperior, ids = Ids(listIdEmployees) });
        #endregion

        #region Schedule sequences
        /// <summary>
        /// Returns the new sequence's key or "-1".
        /// </summary>
        public string AddScheduleSequence(string code, string name, int numberDays, bool enable) => Add("ScheduleSequence", new { idScheduleSequence = Id(), code, name, numberDays, enable, createdAt = Now });
        public int UpdateScheduleSequence(string idScheduleSequence, string code, string name, int numberDays, bool enable) => Update("ScheduleSequence", new { idScheduleSequence, code, name, numberDays, enable, updatedAt = Now });
        /// <summary>
        /// Marks only the sequence deleted. Its elements are not touched here;
        /// DelAllSSElementFromScheduleSequence marks them.
        /// </summary>
        public int DelScheduleSequence(string idScheduleSequence) => SoftDelete("ScheduleSequence", "[idScheduleSequence] = @idScheduleSequence", new { idScheduleSequence, now = Now });
        public DataSet GetAllScheduleSequence() => QuerySet("SELECT * FROM [ScheduleSequence] WHERE [deletedAt] IS NULL ORDER BY [code]");
        public DataSet GetScheduleSequence(string idScheduleSequence) => QuerySet("SELECT * FROM [ScheduleSequence] WHERE [idScheduleSequence] = @idScheduleSequence AND [deletedAt] IS NULL", new { idScheduleSequence });
        /// <summary>
        /// An element places one schedule at position number in a sequence. A blank idSchedule
        /// stores NULL.
        /// </summary>
        public string AddSSElement(string idScheduleSequence, int number, string idSchedule) => Add("SSElement", new { idSSElement = Id(), idScheduleSequence, number, idSchedule = Id(idSchedule), createdAt = Now });
        public int UpdateSSElement(string idSSElement, string idScheduleSequence, int number, string idSchedule) => Update("SSElement", new { idSSElement, idScheduleSequence, number, idSchedule = Id(idSchedule), updatedAt = Now });
        public int DelSSElement(string idSSElement) => SoftDelete("SSElement", "[idSSElement] = @idSSElement", new { idSSElement, now = Now });
        public int DelAllSSElementFromScheduleSequence(string idScheduleSequence) => SoftDelete("SSElement", "[idScheduleSequence] = @idScheduleSequence", new { idScheduleSequence, now = Now });

        /// <summary>
        /// Elements in position order, with the schedule's display fields. The LEFT JOIN keeps
        /// elements that have no schedule.
        /// </summary>
        public DataSet GetAllSSElementFromScheduleSequence(string idScheduleSequence)
            => QuerySet("SELECT el.*, s.[name], s.[abbreviation], s.[color], s.[textColor] FROM [SSElement] el LEFT JOIN [Schedules] s ON s.[idSchedules] = el.[idSchedule] WHERE el.[idScheduleSequence] = @idScheduleSequence AND el.[deletedAt] IS NULL ORDER BY el.[number]", new { idScheduleSequence });
        #endregion

        #region Extra hours
        /// <summary>
        /// quantity is text converted by SharedUtils.GetDouble, and idEmployees goes into the
        /// idEmployee column. Returns the row count.
        /// </summary>
        public int AddExtraHours(DateTime date, string quantity, string idTypeExtrahours, string idEmployees, string idTypeExtraHoursByCountry, DateTime dateOfProccess)
            => Insert("ExtraHours", new { idExtraHour = Id(), date, quantity = SharedUtils.GetDouble(quantity), idTypeExtraHour = Id(idTypeExtrahours), idEmployee = idEmployees, idTypeExtraHourByCountry = Id(idTypeExtraHoursByCountry), dateOfProccess, createdAt = Now });

        public int DelExtraHours(string idExtraHours) => SoftDelete("ExtraHours", "[idExtraHour] = @idExtraHours", new { idExtraHours, now = Now });
        /// <summary>
        /// Covers the whole day as midnight through 23:59:59 of the same day, using the inclusive
        /// period delete.
        /// </summary>
        public int DelExtraHoursFromEmployeeOnDate(string idEmployees, DateTime date) => DeleteExtraHoursFromEmployeeOnPeriod(idEmployees, date.Date, date.Date.AddDays(1).AddSeconds(-1));
        /// <summary>
        /// Both ends are inclusive.
        /// </summary>
        public int DeleteExtraHoursFromEmployeeOnPeriod(string idEmployees, DateTime startDate, DateTime endDate) => SoftDelete("ExtraHours", "[idEmployee] = @idEmployees AND [date] >= @startDate AND [date] <= @endDate", new { idEmployees, startDate, endDate, now = Now });

        /// <summary>
        /// The shared head of the extra-hour reads for one employee, joined with the extra-hour
        /// type's code, description, factor and numberHours. Callers append date filters.
        /// </summary>
        const string ExtraHoursSelect = "SELECT x.*, t.[code], t.[description], t.[factor], t.[numberHours] FROM [ExtraHours] x LEFT JOIN [TypeExtraHours] t ON t.[idTypeExtraHours] = x.[idTypeExtraHour] WHERE x.[deletedAt] IS NULL AND x.[idEmployee] = @idEmployees ";

        /// <summary>
        /// Uses a half-open range over the day of date.
        /// </summary>
        public DataSet GetEmployeeExtraHours(string idEmployees, DateTime date) => QuerySet(ExtraHoursSelect + "AND x.[date] >= @start AND x.[date] < @end ORDER BY x.[date]", new { idEmployees, start = date.Date, end = date.Date.AddDays(1) });

        public DataTable GetEmployeeDatePeriodExtraHours(string idEmployees, DateTime startDate, DateTime endDate, string idTypeExtraHoursByCountry, string idTypeExtraHours)
            => Query(ExtraHoursSelect + "AND x.[date] >= @startDate AND x.[date] <= @endDate" + (string.IsNullOrEmpty(idTypeExtraHoursByCountry) ? "" : " AND x.[idTypeExtraHourByCountry] = @idTypeExtraHoursByCountry") + (string.IsNullOrEmpty(idTypeExtraHours) ? "" : " AND x.[idTypeExtraHour] = @idTypeExtraHours") + " ORDER BY x.[date]",
                new { idEmployees, startDate, endDate, idTypeExtraHoursByCountry = idTypeExtraHoursByCountry ?? "", idTypeExtraHours = idTypeExtraHours ?? "" });
        #endregion

        #region Work resume
        /// <summary>
        /// Inserts the key with the fields changeWorkResume does not write (approval, compensation
        /// and fundament), with closed and closedToEmployees both false. changeWorkResume then
        /// writes the rest on that key, where hours and minutes become absenceHours and
        /// absenceMinutes.
        /// </summary>
        public string addWorkResume(string idEmployee, DateTime date, string idSchedule, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, DateTime expectedWorkHours, DateTime efectiveWorkHours, DateTime extraHours, string comments, string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakHours, DateTime breakHours, int hours, int minutes, bool removeBreakHour, bool extraHoursAproved, string compensation, string fundament, DateTime fullEfectiveWorkHours, DateTime hoursPackage, DateTime m1, DateTime m2, DateTime m3, DateTime m4, DateTime m5, DateTime m6, DateTime m7, DateTime m8, DateTime m9, DateTime m10, DateTime extraDiurnal, DateTime extraStart, DateTime extraEnd, DateTime extraNight, DateTime extraNightStart, DateTime extraNightEnd, DateTime weeklyComplementaryBreakUntil8h, DateTime weeklyComplementaryBreakAfter8h, DateTime holidayUntil8h, DateTime holidayAfter8h, DateTime compensatoryBreak, DateTime weeklyRequiredBreakUntil8h, DateTime weeklyRequiredBreakAfter8h, int meal, int compensatoryBreakSeconds, bool isPackageHoursDay, bool hasExceptions, string extraHoursToDisplay, string textColor, string backColor, string absenceDescription, string absenceDescriptionDetails, string absenceDescriptionCode, string absenceDescriptionOnlyName, DateTime startOfDay, DateTime endOfDay, DateTime nightWork, bool extraHoursManual, DateTime extraHoursManualValue, bool hasMovementsToApprove, bool hasAbsencesToApprove, bool hasVacationsToApprove, bool hasHoursPackageToApprove, bool isHoliday)
        {
            string id = Add("WorkResume", new { idWorkResume = Id(), extraHoursAproved, compensation, fundament, closed = false, closedToEmployees = false, createdAt = Now });
            if (id != "-1")
                changeWorkResume(id, idEmployee, date, idSchedule, onAbsences, onVacancies, changedSchedule, isento, expectedWorkHours, efectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, existExceptions, expectedBreakHours, breakHours, hours, minutes, removeBreakHour, fullEfectiveWorkHours, hoursPackage, m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, extraDiurnal, extraStart, extraEnd, extraNight, extraNightStart, extraNightEnd, weeklyComplementaryBreakUntil8h, weeklyComplementaryBreakAfter8h, holidayUntil8h, holidayAfter8h, compensatoryBreak, weeklyRequiredBreakUntil8h, weeklyRequiredBreakAfter8h, meal, compensatoryBreakSeconds, isPackageHoursDay, hasExceptions, extraHoursToDisplay, textColor, backColor, absenceDescription, absenceDescriptionDetails, absenceDescriptionCode, absenceDescriptionOnlyName, startOfDay, endOfDay, nightWork, extraHoursManual, extraHoursManualValue, hasMovementsToApprove, hasAbsencesToApprove, hasVacationsToApprove, hasHoursPackageToApprove, isHoliday);
            return id;
        }

        /// <summary>
        /// Writes the full day. The date is also split into day, month and year columns, which
        /// DayHas matches. Several parameters are stored under other column names: onAbsences as
        /// isOnAbsences, existExceptions as notTratedExceptions, and expectedWorkHours as
        /// minWorkHours, the names GetWorkResume filters and reads. isPackageHoursDay and
        /// hasExceptions are stored as 1 or 0.
        /// </summary>
        public int changeWorkResume(string idWorkResume, string idEmployee, DateTime date, string idSchedule, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, DateTime expectedWorkHours, DateTime efectiveWorkHours, DateTime extraHours, string comments, string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakHours, DateTime breakHours, int absenceHours, int absenceMinutes, bool removeBreakHour, DateTime fullEfectiveWorkHours, DateTime hoursPackage, DateTime m1, DateTime m2, DateTime m3, DateTime m4, DateTime m5, DateTime m6, DateTime m7, DateTime m8, DateTime m9, DateTime m10, DateTime extraDiurnal, DateTime extraStart, DateTime extraEnd, DateTime extraNight, DateTime extraNightStart, DateTime extraNightEnd, DateTime weeklyComplementaryBreakUntil8h, DateTime weeklyComplementaryBreakAfter8h, DateTime holidayUntil8h, DateTime holidayAfter8h, DateTime compensatoryBreak, DateTime weeklyRequiredBreakUntil8h, DateTime weeklyRequiredBreakAfter8h, int meal, int compensatoryBreakSeconds, bool isPackageHoursDay, bool hasExceptions, string extraHoursToDisplay, string textColor, string backColor, string absenceDescription, string absenceDescriptionDetails, string absenceDescriptionCode, string absenceDescriptionOnlyName, DateTime startOfDay, DateTime endOfDay, DateTime nightWork, bool extraHoursManual, DateTime extraHoursManualValue, bool hasMovementsToApprove, bool hasAbsencesToApprove, bool hasVacationsToApprove, bool hasHoursPackageToApprove, bool isHoliday)
            => Update("WorkResume", new { idWorkResume, idEmployee, date, day = date.Day, month = date.Month, year = date.Year, idSchedule = Id(idSchedule), isOnAbsences = onAbsences, isOnVacancies = onVacancies, changedSchedule, isento, minWorkHours = expectedWorkHours, efectiveWorkHours, extraHours, comments, resumeInfo, late, fault, lateTime, notTratedExceptions = existExceptions, expectedBreakHours, breakHours, absenceHours, absenceMinutes, removeBreakHour, fullEfectiveWorkHours, hoursPackage, m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, extraDiurnal, extraStart, extraEnd, extraNight, extraNightStart, extraNightEnd, weeklyComplementaryBreakUntil8h, weeklyComplementaryBreakAfter8h, holidayUntil8h, holidayAfter8h, compensatoryBreak, weeklyRequiredBreakUntil8h, weeklyRequiredBreakAfter8h, meal, compensatoryBreakSeconds, isPackageHoursDay = isPackageHoursDay ? 1 : 0, hasExceptions = hasExceptions ? 1 : 0, extraHoursToDisplay, textColor, backColor, absenceDescription, absenceDescriptionDetails, absenceDescriptionCode, absenceDescriptionOnlyName, startOfDay, endOfDay, nightWork, extraHoursManual, extraHoursManualValue, hasMovementsToApprove, hasAbsencesToApprove, hasVacationsToApprove, hasHoursPackageToApprove, isHoliday, updatedAt = Now });

        /// <summary>
        /// Marks the day's resume deleted, so the reads here skip it afterwards.
        /// </summary>
        public int delWorkResume(string idWorkResume) => SoftDelete("WorkResume", "[idWorkResume] = @idWorkResume", new { idWorkResume, now = Now });
        /// <summary>
        /// Each of these writes one or two columns on the resume keyed by idWorkResume and returns
        /// the rows changed. Unlike changeWorkResume, they do not stamp updatedAt.
        /// isPackageHoursDay is stored as 1 or 0, as in changeWorkResume.
        /// </summary>
        public int changeWorkResumeIsPackageHoursDay(string idWorkResume, bool isPackageHoursDay) => Update("WorkResume", new { idWorkResume, isPackageHoursDay = isPackageHoursDay ? 1 : 0 });
        /// <summary>
        /// closed is the flag that CheckIfDayIsLocked tests.
        /// </summary>
        public int changeWorkResumeClosedState(string idWorkResume, bool closedState) => Update("WorkResume", new { idWorkResume, closed = closedState });
        public int changeWorkResumeExtraHoursManual(string idWorkResume, bool extraHoursManual, DateTime extraHoursManualValue) => Update("WorkResume", new { idWorkResume, extraHoursManual, extraHoursManualValue });
        public int changeWorkResumeExtraHoursToDisplay(string idWorkResume, DateTime extraHours, string extraHoursToDisplay) => Update("WorkResume", new { idWorkResume, extraHours, extraHoursToDisplay });
        /// <summary>
        /// Writes the approval, its validation remark, the compensation and the fundament in one
        /// update.
        /// </summary>
        public int changeWorkResumeExtraHoursApprovedAndComents(string idWorkResume, bool extraHoursAproved, string validationObs, string compensation, string fundament) => Update("WorkResume", new { idWorkResume, extraHoursAproved, validationObs, compensation, fundament });
        /// <summary>
        /// closedToEmployees is the flag that CheckIfDayIsLockedToEmployees tests.
        /// </summary>
        public int ChangeWorkResumeClosedToEmployeesState(string idWorkResume, bool closeclosedToEmployeesStateState) => Update("WorkResume", new { idWorkResume, closedToEmployees = closeclosedToEmployeesStateState });
        public int ChangeWorkResumeDriveHour(string idWorkResume, bool driveHour) => Update("WorkResume", new { idWorkResume, driveHour });
        public int ChangeWorkResumeEfectiveWorkHoursManual(string idWorkResume, bool efectiveWorkHoursManual) => Update("WorkResume", new { idWorkResume, efectiveWorkHoursManual });
        public int ChangeWorkResumeEfectiveWorkHoursManualValue(string idWorkResume, DateTime efectiveWorkHoursManualValue) => Update("WorkResume", new { idWorkResume, efectiveWorkHoursManualValue });
        public int ChangeWorkResumeObservations(string idWorkResume, string observations) => Update("WorkResume", new { idWorkResume, observations });
        public int ChangeWorkResumeValidatedForExport(string idWorkResume, bool validatedForExport) => Update("WorkResume", new { idWorkResume, validatedForExport });

        /// <summary>
        /// idEmployees is a list, as taken by Ids. Every active resume of those employees between
        /// the dates, both inclusive, gets the flag, and the row count is returned. An empty list
        /// updates nothing.
        /// </summary>
        public int UpdateWorkResumeClosedToEmployeesStateByDate(string idEmployees, bool closedState, DateTime startDate, DateTime endDate)
            => Execute("UPDATE [WorkResume] SET [closedToEmployees] = @closedState WHERE [deletedAt] IS NULL AND [idEmployee] IN @ids AND [date] >= @startDate AND [date] <= @endDate", new { closedState, startDate, endDate, ids = Ids(idEmployees) });

        /// <summary>
        /// flag is a column name placed into the SQL. The day is matched on the year, month and day
        /// columns that changeWorkResume fills, and any active row with the flag set gives true.
        /// </summary>
        bool DayHas(string flag, string idEmployees, DateTime date)
            => Convert.ToInt32(Scalar($"SELECT COUNT(*) FROM [WorkResume] WHERE [idEmployee] = @idEmployees AND [year] = @year AND [month] = @month AND [day] = @day AND [{flag}] = 1 AND [deletedAt] IS NULL", new { idEmployees, year = date.Year, month = date.Month, day = date.Day })) > 0;

        public bool CheckIfDayIsLocked(string idEmployees, DateTime date) => DayHas("closed", idEmployees, date);
        public bool CheckIfDayIsLockedToEmployees(string idEmployees, DateTime date) => DayHas("closedToEmployees", idEmployees, date);

        // Total extra time of the period, in minutes.
        public int GetTotalWorkResumeExtraHours(string listIdEmployees, DateTime startDate, DateTime endDate)
            => (int)Query("SELECT [extraHours] FROM [WorkResume] WHERE [deletedAt] IS NULL AND [idEmployee] IN @ids AND [date] >= @startDate AND [date] <= @endDate AND [extraHours] IS NOT NULL", new { startDate, endDate, ids = Ids(listIdEmployees) })
                .Rows.Cast<DataRow>().Sum(r => Convert.ToDateTime(r["extraHours"]).TimeOfDay.TotalMinutes);

        /// <summary>
        /// Gives one row per employee with the sum of meal over the period, counting NULL meals as
        /// 0. The INNER JOIN leaves out resumes whose employee row is missing.
        /// </summary>
        public DataTable GetWorkResumeMealAllowanceTotal(string listIdEmployees, DateTime startDate, DateTime endDate)
            => Query("SELECT w.[idEmployee], e.[number], e.[name], SUM(COALESCE(w.[meal], 0)) AS total FROM [WorkResume] w INNER JOIN [Employees] e ON e.[idEmployees] = w.[idEmployee] WHERE w.[deletedAt] IS NULL AND w.[idEmployee] IN @ids AND w.[date] >= @startDate AND w.[date] <= @endDate GROUP BY w.[idEmployee], e.[number], e.[name] ORDER BY e.[number]",
                new { startDate, endDate, ids = Ids(listIdEmployees) });
        #endregion
    }

    /// <summary>What Schedules and Moviments share: the key of an INSERT from an object's properties (the first one) and optional ids.</summary>
    internal static class SchedulesMovimentsSql
    {
        /// <summary>
        /// Takes the value of the first property GetProperties returns and calls ToString on it, so
        /// a null first value throws. Add only passes objects whose first property is a new Id().
        /// </summary>
        public static string FirstValue(object values) => values.GetType().GetProperties()[0].GetValue(values).ToString();

        /// <summary>
        /// Returns null for null, empty or whitespace ids and the id unchanged otherwise;
        /// Repository sends null as DBNull.
        /// </summary>
        public static object Id(string id) => string.IsNullOrWhiteSpace(id) ? null : id;
    }
}
