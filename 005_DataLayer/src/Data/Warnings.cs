/*
 * Reads and updates warnings, their per-employee delivery rows and their per-employee document
 * rows, always through the inherited Query and Execute with named parameters. Reads skip
 * soft-deleted rows on every joined table. The update methods stamp updatedAt with the local
 * clock, and the read and download markers also record when each happened, using that same value.
 */
using System;
using System.Data;

namespace Data
{
    public class Warnings : Repository
    {
        /// <summary>
        /// Shared join of document-employee rows to their document, warning and employee, limited
        /// to rows that are not soft-deleted. It ends inside the WHERE clause, so callers append
        /// further conditions that start with AND.
        /// </summary>
        const string DocumentsSql = "SELECT wde.*, wd.idWarnings, wd.documentName, w.title, e.number, e.name FROM [WarningsDocumentsEmployees] wde INNER JOIN [WarningsDocuments] wd ON wd.idWarningsDocuments = wde.idWarningsDocuments INNER JOIN [Warnings] w ON w.idWarning = wd.idWarnings INNER JOIN [Employees] e ON e.idEmployees = wde.idEmployees WHERE wde.deletedAt IS NULL AND wd.deletedAt IS NULL AND w.deletedAt IS NULL";

        public Warnings(string connectionString) : base(connectionString) { }

        public int DeactivateWarning(string idEmployee, string idWarning) => UpdateEmployeeWarning("active = 0", idEmployee, idWarning);

        public int MarkWarning(string idEmployee, string idWarning) => UpdateEmployeeWarning("readed = 1, dateReaded = @now", idEmployee, idWarning);

        int UpdateEmployeeWarning(string set, string idEmployee, string idWarning) =>
            Execute("UPDATE [EmployeeWarnings] SET " + set + ", updatedAt = @now WHERE idEmployee = @idEmployee AND idWarning = @idWarning AND deletedAt IS NULL", new { idEmployee, idWarning, now = DateTime.Now });

        /// <summary>
        /// Employees soft-deleted since delivery are left out by the join, and rows come back
        /// ordered by employee number.
        /// </summary>
        public DataTable GetEmployeesByWarning(string idWarning) =>
            Query("SELECT ew.*, e.number, e.name FROM [EmployeeWarnings] ew INNER JOIN [Employees] e ON e.idEmployees = ew.idEmployee WHERE ew.idWarning = @idWarning AND ew.deletedAt IS NULL AND e.deletedAt IS NULL ORDER BY e.number", new { idWarning });

        /// <summary>The active warnings sent to the employee.</summary>
        public DataTable GetEmployeeWarnings(string idEmployees) =>
            Query("SELECT w.*, ew.idEmployeeWarning, ew.readed, ew.dateReaded, ew.active FROM [EmployeeWarnings] ew INNER JOIN [Warnings] w ON w.idWarning = ew.idWarning WHERE ew.idEmployee = @idEmployees AND ew.active = 1 AND ew.deletedAt IS NULL AND w.deletedAt IS NULL ORDER BY w.publishDate DESC", new { idEmployees });

        /// <summary>The warnings the employee wrote.</summary>
        public DataTable GetWarningsByEmployee(string idEmployees) =>
            Query("SELECT * FROM [Warnings] WHERE idEmployee = @idEmployees AND deletedAt IS NULL ORDER BY publishDate DESC", new { idEmployees });

        /// <summary>
        /// Narrows the shared join to one document and one employee.
        /// </summary>
        public DataTable GetWarningsDocumentsEmployees(string idWarningsDocuments, string idEmployees) =>
            Query(DocumentsSql + " AND wde.idWarningsDocuments = @idWarningsDocuments AND wde.idEmployees = @idEmployees", new { idWarningsDocuments, idEmployees });

        /// <summary>Both lists are quoted id lists; the dates bound the warnings' publish date.</summary>
        public DataTable GetWarningsDocumentsEmployeesByWarnings(string listIdWarnings, string listIdEmployees, DateTime startDate, DateTime endDate) =>
            Query(DocumentsSql + " AND wd.idWarnings IN @warnings AND wde.idEmployees IN @employees AND w.publishDate >= @startDate AND w.publishDate <= @endDate ORDER BY e.number, w.publishDate", new { startDate, endDate, warnings = Ids(listIdWarnings), employees = Ids(listIdEmployees) });

        public int UpdateWarningsDocumentsEmployeesDownload(string id) => Execute("UPDATE [WarningsDocumentsEmployees] SET download = 1, dateDownload = @now, updatedAt = @now WHERE id = @id", new { id, now = DateTime.Now });

        public int UpdateWarningsDocumentsEmployeesReaded(string id) => Execute("UPDATE [WarningsDocumentsEmployees] SET readed = 1, dateReaded = @now, updatedAt = @now WHERE id = @id", new { id, now = DateTime.Now });

        /// <summary>
        /// Keyed on idEmployeeWarning, unlike MarkWarning, which finds its row by the employee and
        /// warning pair and also skips soft-deleted rows.
        /// </summary>
        public int UpdateWarningsEmployeesReaded(string id) => Execute("UPDATE [EmployeeWarnings] SET readed = 1, dateReaded = @now, updatedAt = @now WHERE idEmployeeWarning = @id", new { id, now = DateTime.Now });
    }
}
