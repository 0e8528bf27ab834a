/*
 * Stores and reads employee hour-bank data through parameterized SQL that the Repository base
 * runs. The data covers single minute entries, running per-type minute totals, daily resume rows
 * with approval, justification and lock flags, monthly balances, and manual monthly adjustments.
 * No method issues a DELETE: removal stamps deletedAt, and every read filters on deletedAt IS
 * NULL, so stamped rows drop out of all results. Each insert creates a fresh Guid key and stamps
 * createdAt from the local clock, and updates stamp updatedAt the same way. Several reads append
 * their own conditions to shared SQL prefixes, and the package-hours filters compare against one
 * fixed type id.
 */
using System;
using System.Data;

namespace Data
{
    public class HoursPackageRealTime : Repository
    {
        /// <summary>
        /// Fixed type id that GetHoursPackageResume, GetHoursPackageManualFromMonthOfEmployee and
        /// both package-total reads compare idTypeHourPackageReal against.
        /// </summary>
        const string PackageType = "28e78659-e182-484f-9a16-3db0aaffd012";
        /// <summary>
        /// Shared by both single-entry inserts, so they write identical columns and differ only in
        /// what they return.
        /// </summary>
        const string InsertRealSql = "INSERT INTO [HoursPackageRealTime] (idHoursPackageRealTime, idEmployee, idTypeHourPackageReal, [date], nMinutes, createdAt) VALUES (@id, @idEmployee, @idType, @date, @nMinutes, @now)";
        /// <summary>
        /// Prefix that selects the live resume rows of one employee; callers append conditions
        /// starting with " AND" and an optional ORDER BY, so the text must keep ending in a WHERE
        /// clause.
        /// </summary>
        const string ResumeSql = "SELECT * FROM [HoursPackageResume] WHERE idEmployee = @idEmployee AND deletedAt IS NULL";
        /// <summary>
        /// Prefix that selects the live monthly balance rows of one employee, extended by the
        /// HoursPackage reads in the same way as ResumeSql.
        /// </summary>
        const string PackageSql = "SELECT * FROM [HoursPackage] WHERE idEmployee = @idEmployee AND deletedAt IS NULL";
        /// <summary>
        /// Sums only approved rows of one type, and COALESCE turns an empty match into 0 instead of
        /// NULL. GetTotalHoursPackageFromMonthOfEmployee appends a half-open date range: for day 10
        /// the end is the 10th at midnight, so days 1 to 9 count, and day -1 moves the end to the
        /// first of the next month.
        /// </summary>
        const string TotalSql = "SELECT COALESCE(SUM(total), 0) AS total FROM [HoursPackageResume] WHERE idEmployee = @idEmployee AND approved = 1 AND idTypeHourPackageReal = @type AND deletedAt IS NULL";

        /// <summary>
        /// Only hands the connection string to the base; no query runs here.
        /// </summary>
        public HoursPackageRealTime(string connectionString) : base(connectionString) { }

        // real time balance
        public int InsertHourBalanceDate(string idEmployee, string idType, DateTime date, int nMinutes) => Execute(InsertRealSql, new { id = Guid.NewGuid(), idEmployee, idType, date, nMinutes, now = DateTime.Now });

        /// <summary>
        /// Same insert as InsertHourBalanceDate, but it keeps the generated Guid so the caller gets
        /// the new key back.
        /// </summary>
        public string InsertHourPackageRealTimeDB(string idEmployee, string idType, DateTime date, int nMinutes)
        {
            Guid id = Guid.NewGuid();
            // When Execute reports more than 0 the new key is returned as text; otherwise the
            // string "-1" signals that no row was written.
            return Execute(InsertRealSql, new { id, idEmployee, idType, date, nMinutes, now = DateTime.Now }) > 0 ? id.ToString() : "-1";
        }

        /// <summary>
        /// Both bounds are inclusive and the rows come back in date order.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeBetweenDate(string idEmployee, DateTime startDate, DateTime endDate) =>
            Query("SELECT * FROM [HoursPackageRealTime] WHERE idEmployee = @idEmployee AND [date] >= @startDate AND [date] <= @endDate AND deletedAt IS NULL ORDER BY [date]", new { idEmployee, startDate, endDate });

        /// <summary>
        /// Turns one timestamp into the day from 00:00:00 to 23:59:59 inclusive, whatever its time
        /// of day, and reuses the range query above.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeDate(string idEmployee, DateTime date) => GetRealHourBalanceByEmployeeBetweenDate(idEmployee, date.Date, date.Date.AddDays(1).AddSeconds(-1));

        /// <summary>
        /// Uses a half-open range from midnight to the next midnight and also filters by type id;
        /// no ORDER BY is given.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeDateType(string idEmployee, DateTime date, string idType) =>
            Query("SELECT * FROM [HoursPackageRealTime] WHERE idEmployee = @idEmployee AND idTypeHourPackageReal = @idType AND [date] >= @startDate AND [date] < @endDate AND deletedAt IS NULL", new { idEmployee, idType, startDate = date.Date, endDate = date.Date.AddDays(1) });

        /// <summary>
        /// Overwrites every editable column of the entry matched by its key.
        /// </summary>
        public int UpdateHourPackageRealDB(string id, string idEmployee, string idType, DateTime date, int nMinutes) =>
            Execute("UPDATE [HoursPackageRealTime] SET idEmployee = @idEmployee, idTypeHourPackageReal = @idType, [date] = @date, nMinutes = @nMinutes, updatedAt = @now WHERE idHoursPackageRealTime = @id", new { id, idEmployee, idType, date, nMinutes, now = DateTime.Now });

        /// <summary>
        /// Soft delete of one entry: after deletedAt is set, every read in this class skips it.
        /// </summary>
        public int DeleteHourPackageRealDB(string id) => Execute("UPDATE [HoursPackageRealTime] SET deletedAt = @now WHERE idHoursPackageRealTime = @id", new { id, now = DateTime.Now });

        /// <summary>
        /// Running total of one type up to and including date, returned as a one-row table with a
        /// total column that is 0 when no entry matches.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeTotalByTypeDT(string idEmployee, string type, DateTime date) =>
            Query("SELECT COALESCE(SUM(nMinutes), 0) AS total FROM [HoursPackageRealTime] WHERE idEmployee = @idEmployee AND idTypeHourPackageReal = @type AND [date] <= @date AND deletedAt IS NULL", new { idEmployee, type, date });

        /// <summary>type is the code of TypeHoursPackageReal.</summary>
        public int GetRealHourBalanceByEmployeeTotalByType(string idEmployee, int type) =>
            Convert.ToInt32(Scalar("SELECT COALESCE(SUM(r.nMinutes), 0) FROM [HoursPackageRealTimeResume] r INNER JOIN [TypeHoursPackageReal] t ON t.idTypeHourPackageReal = r.idTypeHourPackageReal WHERE r.idEmployee = @idEmployee AND t.code = @type AND r.deletedAt IS NULL", new { idEmployee, type }) ?? 0);

        /// <summary>
        /// The LEFT JOIN keeps resume rows whose type id has no match, leaving code and description
        /// null for them.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeTotal(string idEmployee) =>
            Query("SELECT r.*, t.code, t.description FROM [HoursPackageRealTimeResume] r LEFT JOIN [TypeHoursPackageReal] t ON t.idTypeHourPackageReal = r.idTypeHourPackageReal WHERE r.idEmployee = @idEmployee AND r.deletedAt IS NULL", new { idEmployee });

        /// <summary>
        /// Adds a per-type running-total row and returns its new key, or "-1" when Execute reports
        /// no write.
        /// </summary>
        public string InsertHourPackageRealTimeResumeDB(string idEmployee, string idType, int nMinutes, DateTime date)
        {
            Guid id = Guid.NewGuid();
            return Execute("INSERT INTO [HoursPackageRealTimeResume] (idHoursPackageRealTimeResume, idEmployee, idTypeHourPackageReal, nMinutes, [date], createdAt) VALUES (@id, @idEmployee, @idType, @nMinutes, @date, @now)",
                new { id, idEmployee, idType, nMinutes, date, now = DateTime.Now }) > 0 ? id.ToString() : "-1";
        }

        /// <summary>
        /// Returns the id it was given when Execute reports more than 0, and "-1" otherwise.
        /// </summary>
        public string UpdateHourPackageRealResumeDB(string id, string idEmployee, string idType, int nMinutes) =>
            Execute("UPDATE [HoursPackageRealTimeResume] SET idEmployee = @idEmployee, idTypeHourPackageReal = @idType, nMinutes = @nMinutes, updatedAt = @now WHERE idHoursPackageRealTimeResume = @id", new { id, idEmployee, idType, nMinutes, now = DateTime.Now }) > 0 ? id : "-1";

        /// <summary>Updates the employee's resume row of that type, adding it when there is none; returns its id.</summary>
        public string UpdateHourPackageRealResumeOfEmpAndTypeDB(string idEmployee, string idType, int nMinutes, DateTime date)
        {
            // Looks up the live running-total row for this employee and type; a null result is
            // taken to mean no such row exists yet.
            object id = Scalar("SELECT idHoursPackageRealTimeResume FROM [HoursPackageRealTimeResume] WHERE idEmployee = @idEmployee AND idTypeHourPackageReal = @idType AND deletedAt IS NULL", new { idEmployee, idType });
            // With no row yet, the call becomes an insert, so the first call for a type creates
            // the row and later calls overwrite it.
            if (id == null)
                return InsertHourPackageRealTimeResumeDB(idEmployee, idType, nMinutes, date);
            // Replaces nMinutes rather than adding to it, so the caller must pass the new full
            // total. The count Execute returns is not read.
            Execute("UPDATE [HoursPackageRealTimeResume] SET nMinutes = @nMinutes, [date] = @date, updatedAt = @now WHERE idHoursPackageRealTimeResume = @id", new { id, nMinutes, date, now = DateTime.Now });
            // Returns the existing key, converted to text from the object Scalar produced.
            return id.ToString();
        }

        /// <summary>
        /// Soft delete of one running-total row by its key.
        /// </summary>
        public int DeleteHourPackageRealResumeDB(string id) => Execute("UPDATE [HoursPackageRealTimeResume] SET deletedAt = @now WHERE idHoursPackageRealTimeResume = @id", new { id, now = DateTime.Now });

        // hours package resume (one row per employee and day, total in minutes)
        public string InsertHoursPackageResume(string idEmployee, int total, DateTime date, bool approved, string idTypeHourPackageReal, bool justificationByEmployee)
        {
            // New daily resume rows always start with locked = 0; approval and justification come
            // from the caller.
            Guid id = Guid.NewGuid();
            return Execute("INSERT INTO [HoursPackageResume] (idHoursPackageResume, idEmployee, total, [date], approved, idTypeHourPackageReal, justificationByEmployee, locked, createdAt) VALUES (@id, @idEmployee, @total, @date, @approved, @idTypeHourPackageReal, @justificationByEmployee, 0, @now)",
                new { id, idEmployee, total, date, approved, idTypeHourPackageReal, justificationByEmployee, now = DateTime.Now }) > 0 ? id.ToString() : "-1";
        }

        /// <summary>
        /// Soft delete of one resume row by its key.
        /// </summary>
        public int DeleteHoursPackageResumeById(string idHoursPackageResume) => Execute("UPDATE [HoursPackageResume] SET deletedAt = @now WHERE idHoursPackageResume = @idHoursPackageResume", new { idHoursPackageResume, now = DateTime.Now });

        /// <summary>
        /// Soft-deletes all live resume rows of the employee on the calendar day of date, from its
        /// midnight up to the next midnight.
        /// </summary>
        public int DeleteHoursPackageResume(string idEmployee, DateTime date) =>
            Execute("UPDATE [HoursPackageResume] SET deletedAt = @now WHERE idEmployee = @idEmployee AND [date] >= @startDate AND [date] < @endDate AND deletedAt IS NULL", new { idEmployee, startDate = date.Date, endDate = date.Date.AddDays(1), now = DateTime.Now });

        /// <summary>
        /// Replaces the minute total of one resume row through UpdateResume.
        /// </summary>
        public int UpdateHoursPackageResume(string idHoursPackageResume, int total) => UpdateResume("total = @total", new { idHoursPackageResume, total, now = DateTime.Now });

        /// <summary>
        /// Changes the type and the lock flag of one resume row together.
        /// </summary>
        public int UpdateHoursPackageResumeTypeAndLocked(string idHoursPackageResume, string idTypeHourPackageReal, bool locked) =>
            UpdateResume("idTypeHourPackageReal = @idTypeHourPackageReal, locked = @locked", new { idHoursPackageResume, idTypeHourPackageReal, locked, now = DateTime.Now });

        /// <summary>
        /// Sets approval together with the type, so approving can also move the row to another
        /// type.
        /// </summary>
        public int UpdateHoursPackageResumeApproved(string idHoursPackageResume, bool approved, string idTypeHourPackageReal) =>
            UpdateResume("approved = @approved, idTypeHourPackageReal = @idTypeHourPackageReal", new { idHoursPackageResume, approved, idTypeHourPackageReal, now = DateTime.Now });

        /// <summary>
        /// Records whether the employee has justified the row, together with their notes.
        /// </summary>
        public int UpdateHoursPackageResumeJustificationAndNotesByEmployee(string idHoursPackageResume, bool justificationByEmployee, string notesByEmployee) =>
            UpdateResume("justificationByEmployee = @justificationByEmployee, notesByEmployee = @notesByEmployee", new { idHoursPackageResume, justificationByEmployee, notesByEmployee, now = DateTime.Now });

        /// <summary>
        /// Toggles only the lock flag of one resume row.
        /// </summary>
        public int UpdateHoursPackageResumeLocked(string idHoursPackageResume, bool locked) => UpdateResume("locked = @locked", new { idHoursPackageResume, locked, now = DateTime.Now });

        /// <summary>
        /// Shared by the resume updates: each caller passes a fixed SET fragment plus a parameter
        /// object that must carry idHoursPackageResume and now, and updatedAt is appended after the
        /// fragment.
        /// </summary>
        int UpdateResume(string set, object param) => Execute("UPDATE [HoursPackageResume] SET " + set + ", updatedAt = @now WHERE idHoursPackageResume = @idHoursPackageResume", param);

        /// <summary>
        /// With all true, unapproved rows are included too; with onlyPackageHours true, only rows
        /// of the fixed package type remain. Both bools are bound as parameters and tested against
        /// 1 and 0 in the SQL.
        /// </summary>
        public DataTable GetHoursPackageResume(string idEmployee, DateTime startDate, DateTime endDate, bool onlyPackageHours, bool all) =>
            Query(ResumeSql + " AND [date] >= @startDate AND [date] <= @endDate AND (@all = 1 OR approved = 1) AND (@onlyPackageHours = 0 OR idTypeHourPackageReal = @type) ORDER BY [date]",
                new { idEmployee, startDate, endDate, all, onlyPackageHours, type = PackageType });

        /// <summary>
        /// Every live resume row of the employee, oldest date first, with no approval or type
        /// filter.
        /// </summary>
        public DataTable GetHoursPackageResume(string idEmployee) => Query(ResumeSql + " ORDER BY [date]", new { idEmployee });

        /// <summary>Not approved rows that need no more justification from the employee.</summary>
        public DataTable GetHoursPackageToApprove(string idEmployee, DateTime startDate, DateTime endDate) =>
            Query(ResumeSql + " AND [date] >= @startDate AND [date] <= @endDate AND approved = 0 AND justificationByEmployee = 1 ORDER BY [date]", new { idEmployee, startDate, endDate });

        /// <summary>
        /// Rows the employee has not justified yet, whether approved or not, in date order within
        /// an inclusive range.
        /// </summary>
        public DataTable GetHoursPackageToJustificationByEmployee(string idEmployee, DateTime startDate, DateTime endDate) =>
            Query(ResumeSql + " AND [date] >= @startDate AND [date] <= @endDate AND justificationByEmployee = 0 ORDER BY [date]", new { idEmployee, startDate, endDate });

        /// <summary>
        /// All live resume rows of one calendar day, ordered by creation time.
        /// </summary>
        public DataTable GetHoursPackageResumeDay(string idEmployee, DateTime date) =>
            Query(ResumeSql + " AND [date] >= @startDate AND [date] < @endDate ORDER BY createdAt", new { idEmployee, startDate = date.Date, endDate = date.Date.AddDays(1) });

        /// <summary>Rows of the month whose total was replaced by hand (totalManual).</summary>
        public DataTable GetHoursPackageManualFromMonthOfEmployee(string idEmployee, int month, int year) =>
            Query("SELECT idHoursPackageResume, [date], total, totalManual FROM [HoursPackageResume] WHERE idEmployee = @idEmployee AND [date] >= @startDate AND [date] < @endDate AND totalManual IS NOT NULL AND approved = 1 AND idTypeHourPackageReal = @type AND deletedAt IS NULL",
                new { idEmployee, startDate = new DateTime(year, month, 1), endDate = new DateTime(year, month, 1).AddMonths(1), type = PackageType });

        /// <summary>Approved package minutes of the month, up to the day before day (the whole month when day is -1).</summary>
        public DataTable GetTotalHoursPackageFromMonthOfEmployee(string idEmployee, int month, int year, int day) =>
            Query(TotalSql + " AND [date] >= @startDate AND [date] < @endDate",
                new { idEmployee, type = PackageType, startDate = new DateTime(year, month, 1), endDate = day == -1 ? new DateTime(year, month, 1).AddMonths(1) : new DateTime(year, month, day) });

        /// <summary>
        /// Same approved package sum as the monthly variant but over all dates, again a one-row
        /// table that is 0 when nothing matches.
        /// </summary>
        public DataTable GetTotalHoursPackageFromEmployee(string idEmployee) => Query(TotalSql, new { idEmployee, type = PackageType });

        // monthly balance
        public int InsertHoursPackage(string idEmployee, DateTime date, int balance) =>
            Execute("INSERT INTO [HoursPackage] (idHoursPackage, idEmployee, [date], [month], [year], balance, createdAt) VALUES (@id, @idEmployee, @date, @month, @year, @balance, @now)",
                new { id = Guid.NewGuid(), idEmployee, date, month = date.Month, year = date.Year, balance, now = DateTime.Now });

        /// <summary>
        /// Matches the row by the month and year of date, not by the exact date, then stores date
        /// as the new date. It returns what Execute reports, which is 0 when that month has no live
        /// row; InsertHoursPackage is the method that adds one.
        /// </summary>
        public int UpdateHoursPackage(string idEmployee, DateTime date, int balance) =>
            Execute("UPDATE [HoursPackage] SET [date] = @date, balance = @balance, updatedAt = @now WHERE idEmployee = @idEmployee AND [month] = @month AND [year] = @year AND deletedAt IS NULL",
                new { idEmployee, date, balance, month = date.Month, year = date.Year, now = DateTime.Now });

        /// <summary>
        /// Soft-deletes the live balance of the month and year that date falls in.
        /// </summary>
        public int DeleteHoursPackage(string idEmployee, DateTime date) =>
            Execute("UPDATE [HoursPackage] SET deletedAt = @now WHERE idEmployee = @idEmployee AND [month] = @month AND [year] = @year AND deletedAt IS NULL", new { idEmployee, month = date.Month, year = date.Year, now = DateTime.Now });

        /// <summary>
        /// Sends two UPDATE statements in one batch, so a single call soft-deletes both the
        /// employee's monthly balances and their daily resume rows.
        /// </summary>
        public int ClearHoursPackage(string idEmployee) =>
            Execute("UPDATE [HoursPackage] SET deletedAt = @now WHERE idEmployee = @idEmployee AND deletedAt IS NULL; UPDATE [HoursPackageResume] SET deletedAt = @now WHERE idEmployee = @idEmployee AND deletedAt IS NULL", new { idEmployee, now = DateTime.Now });

        /// <summary>
        /// Live balance rows of one month and year, in no set order.
        /// </summary>
        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndDate(string idEmployee, int month, int year) =>
            Query(PackageSql + " AND [month] = @month AND [year] = @year", new { idEmployee, month, year });

        /// <summary>
        /// All live balances of the employee in calendar order, oldest year and month first.
        /// </summary>
        public DataTable GetAllHoursPackageFiltrerByIdEmployee(string idEmployee) => Query(PackageSql + " ORDER BY [year], [month]", new { idEmployee });

        /// <summary>idEmployees is a quoted id list.</summary>
        public DataTable GetAllHoursPackageFiltrerByAllEmployeesMonth(string idEmployees, DateTime startDate, DateTime endDate) =>
            Query("SELECT h.*, e.number, e.name FROM [HoursPackage] h INNER JOIN [Employees] e ON e.idEmployees = h.idEmployee WHERE h.idEmployee IN @ids AND h.[date] >= @startDate AND h.[date] <= @endDate AND h.deletedAt IS NULL ORDER BY e.number, h.[year], h.[month]",
                new { startDate, endDate, ids = Ids(idEmployees) });

        /// <summary>Newest balance of the months before the month of date.</summary>
        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(string idEmployee, DateTime date) =>
            Query(PackageSql + " AND ([year] < @year OR ([year] = @year AND [month] < @month)) ORDER BY [year] DESC, [month] DESC", new { idEmployee, month = date.Month, year = date.Year });

        // manual adjustments
        public int InsertHoursPackageManualAdjustments(string idEmployees, int month, int year, int balance) =>
            Execute("INSERT INTO [HoursPackageManualAdjustments] (idHoursPackageManualAdjustments, idEmployee, [month], [year], balance, createdAt) VALUES (@id, @idEmployees, @month, @year, @balance, @now)",
                new { id = Guid.NewGuid(), idEmployees, month, year, balance, now = DateTime.Now });

        /// <summary>
        /// Soft delete of one manual adjustment by its key.
        /// </summary>
        public int DeleteHoursPackageManualAdjustments(string idHoursPackageManualAdjustments) =>
            Execute("UPDATE [HoursPackageManualAdjustments] SET deletedAt = @now WHERE idHoursPackageManualAdjustments = @idHoursPackageManualAdjustments", new { idHoursPackageManualAdjustments, now = DateTime.Now });

        /// <summary>
        /// Live manual adjustments of one month and year for the employee.
        /// </summary>
        public DataTable GetHoursPackageManualAdjustmentsByDate(string idEmployee, int month, int year) =>
            Query("SELECT * FROM [HoursPackageManualAdjustments] WHERE idEmployee = @idEmployee AND [month] = @month AND [year] = @year AND deletedAt IS NULL", new { idEmployee, month, year });

        /// <summary>
        /// All live manual adjustments of the employee in calendar order.
        /// </summary>
        public DataTable GetHoursPackageManualAdjustments(string idEmployee) =>
            Query("SELECT * FROM [HoursPackageManualAdjustments] WHERE idEmployee = @idEmployee AND deletedAt IS NULL ORDER BY [year], [month]", new { idEmployee });
    }
}
