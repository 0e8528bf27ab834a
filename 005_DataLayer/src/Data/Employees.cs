/*
 * Reads and writes the database rows for employees and the records hung on them: absences,
 * vacations and their yearly resume, profiles, biometrics and cards, personal records, automatic
 * ins and outs, scale services, approvals, cost centers and proof of life. It does all of this
 * through Repository helpers such as Query, QuerySet, Scalar, Execute, InsertRow, UpdateRow and
 * SoftDelete. Most reads join a fixed SELECT constant with WHERE fragments that each begin with
 * AND, so every parameter a fragment names must be present in the anonymous object sent with it.
 * Deletion mostly stamps deletedAt, and most reads skip stamped rows, while scale service children
 * are removed outright. Most Add methods make a Guid key and return it as text, or "-1" when
 * nothing was inserted, and link rows take the ids those methods return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Data
{
    public partial class Employees : Repository
    {
        /// <summary>
        /// All queries run against the connection string handed to Repository here.
        /// </summary>
        public Employees(string connectionString) : base(connectionString) { }

        // Absences with their reason (idReason, name, colours and flags) and employee; the employee link is Absences.idEmployees.
        const string AbsencesSql = "SELECT a.*, r.*, a.reason AS idReason, r.name AS nameReason, a.idEmployees AS idEmployee, e.number, e.name AS employeeName FROM [Absences] a LEFT JOIN [Reasons] r ON r.idReasons = a.reason LEFT JOIN [Employees] e ON e.idEmployees = a.idEmployees WHERE a.deletedAt IS NULL";
        /// <summary>
        /// Fragments appended after the WHERE of AbsencesSql; each begins with AND and needs its @
        /// parameters in the object sent with the query.
        /// </summary>
        const string OfEmployee = " AND a.idEmployees = @idEmployee";
        /// <summary>
        /// Overlap test: an absence counts when it starts on or before the window end and ends on
        /// or after the window start, so one spanning the whole window matches too. Example: an
        /// absence over days 3 to 10 matches a window covering only days 5 to 6.
        /// </summary>
        const string Overlaps = " AND a.startDate <= @endDate AND a.endDate >= @startDate";
        /// <summary>
        /// Only the absence's start must fall in the window, unlike Overlaps; an absence begun the
        /// day before the window is left out even though it runs into it.
        /// </summary>
        const string StartsIn = " AND a.startDate >= @startDate AND a.startDate <= @endDate";
        /// <summary>
        /// Both approval flags must be 1, so an absence approved by only one side is not yet
        /// counted as approved.
        /// </summary>
        const string AbsApproved = " AND a.approved = 1 AND a.approvedBySuperior = 1";
        /// <summary>
        /// Either flag still 0 puts the absence in the queue, which makes this the complement of
        /// AbsApproved for rows whose flags are set.
        /// </summary>
        const string AbsToApprove = " AND (a.approved = 0 OR a.approvedBySuperior = 0)";

        /// <summary>
        /// Same pattern as AbsencesSql for vacations; the idEmployee alias lets callers read the
        /// employee id under the singular name too.
        /// </summary>
        const string VacationsSql = "SELECT v.*, v.idEmployees AS idEmployee, e.number, e.name FROM [Vacations] v LEFT JOIN [Employees] e ON e.idEmployees = v.idEmployees WHERE v.deletedAt IS NULL";
        /// <summary>
        /// Vacation counterparts of OfEmployee, Overlaps and AbsApproved, written against the v
        /// alias.
        /// </summary>
        const string VacOfEmployee = " AND v.idEmployees = @idEmployee";
        const string VacOverlaps = " AND v.startDate <= @endDate AND v.endDate >= @startDate";
        const string VacApproved = " AND v.approved = 1 AND v.approvedBySuperior = 1";

        /// <summary>
        /// Yearly vacation balance rows of one employee; the key is returned a second time as
        /// idVacationsResume, and callers append their own year filter and ORDER BY.
        /// </summary>
        const string ResumeSql = "SELECT *, idVacationResume AS idVacationsResume FROM [VacationsResume] WHERE idEmployee = @idEmployee AND deletedAt IS NULL";
        /// <summary>
        /// Profile assignments joined to the profile name and code; ep.idEmployee is repeated as
        /// idEmployees, and callers add AND filters and the ORDER BY.
        /// </summary>
        const string ProfilesSql = "SELECT ep.*, ep.idEmployee AS idEmployees, p.name, p.code FROM [EmployeeProfile] ep LEFT JOIN [Profile] p ON p.idProfile = ep.idProfile WHERE ep.deletedAt IS NULL";
        const string ByDepartmentsSql = "SELECT * FROM [Employees] WHERE deletedAt IS NULL AND enable = 1 AND idDepartment IN @ids ORDER BY number";
        /// <summary>
        /// The INNER JOIN drops rules whose employee row is missing or soft-deleted.
        /// </summary>
        const string AutomaticInsOutsSql = "SELECT a.*, e.number, e.name FROM [EmployeesAutomaticInsOuts] a INNER JOIN [Employees] e ON e.idEmployees = a.idEmployee WHERE a.deletedAt IS NULL AND e.deletedAt IS NULL";
        /// <summary>
        /// One column list used both in SELECT and in GROUP BY, so the two lists cannot drift
        /// apart; rules that match in all of these columns collapse into one group.
        /// </summary>
        const string AutomaticInsOutsGroup = "accordingToSchedule, movimentType, [time], active, [repeat], daysToRepeat";
        /// <summary>
        /// A fingerprint shows up only while the fingerprint, its link row and the employee are all
        /// live.
        /// </summary>
        const string FingerPrintsSql = "SELECT f.*, ef.idEmployeesFingerPrint, ef.idEmployees, e.number, e.name FROM [FingerPrint] f INNER JOIN [EmployeesFingerPrint] ef ON ef.idFingerPrint = f.idFingerPrint AND ef.deletedAt IS NULL INNER JOIN [Employees] e ON e.idEmployees = ef.idEmployees WHERE f.deletedAt IS NULL AND e.deletedAt IS NULL";
        const string CardsSql = "SELECT r.*, er.idEmployeesRfidCards, er.idEmployees FROM [RfidCards] r INNER JOIN [EmployeesRfidCards] er ON er.idRfidCards = r.idRfidCards WHERE er.idEmployees = @idEmployee AND er.deletedAt IS NULL AND r.deletedAt IS NULL";
        /// <summary>
        /// Cost center allocations with the cost center name and code; the LEFT JOIN keeps
        /// allocations whose cost center row is missing.
        /// </summary>
        const string CostCenterAllocationSql = "SELECT a.*, c.name, c.code FROM [EmployeesCostCenterAllocation] a LEFT JOIN [CostCenter] c ON c.idCostCenter = a.idCostCenter WHERE a.deletedAt IS NULL";

        // Employees of the user's departments; a user without departments sees everyone.
        const string UserFilter = " AND (e.idDepartment IN (SELECT idDepartment FROM [UsersDepartment] WHERE idUsers = @idUser AND deletedAt IS NULL) OR NOT EXISTS (SELECT 1 FROM [UsersDepartment] WHERE idUsers = @idUser AND deletedAt IS NULL))";

        // Contingent code that marks the travel break contingent.
        const string TravelBreakCode = "TravelBreak";

        /// <summary>
        /// Adds the caller's fragments and then the ordering, so a fragment must never carry its
        /// own ORDER BY; the Set and Table pairs differ only in which container they return.
        /// </summary>
        DataSet AbsencesSet(string where, object param) => QuerySet(AbsencesSql + where + " ORDER BY a.startDate", param);

        DataTable AbsencesTable(string where, object param) => Query(AbsencesSql + where + " ORDER BY a.startDate", param);

        DataSet VacationsSet(string where, object param) => QuerySet(VacationsSql + where + " ORDER BY v.startDate", param);

        DataTable VacationsTable(string where, object param) => Query(VacationsSql + where + " ORDER BY v.startDate", param);

        // The employees as @employees (Ids).
        const string AbsencesOf = " AND a.idEmployees IN @employees";

        /// <summary>
        /// One-day window for the Overlaps fragments: from midnight of date to whatever GetEndDay
        /// returns for it.
        /// </summary>
        static object OnDay(string idEmployee, DateTime date) => new { idEmployee, startDate = date.Date, endDate = date.GetEndDay() };

        // The month, or the whole year when month is 0 or less.
        static object InMonth(string idEmployee, int year, int month)
        {
            // Math.Max turns a month of 0 or less into month 1, so the window starts on the first
            // day of the year.
            DateTime start = new DateTime(year, Math.Max(month, 1), 1);
            // Month 3 spans one month: from the first of month 3 to one second before the first of
            // month 4. Month 0 adds 12 months instead, so the window ends one second before the
            // next year begins.
            return new { idEmployee, startDate = start, endDate = start.AddMonths(month > 0 ? 1 : 12).AddSeconds(-1) };
        }

        // Reasons the program creates itself when it calculates a day.
        static string SystemFaults(bool includeJustify) =>
            string.Join(",", new[] { Oids.idReasonsFault, Oids.idReasonsFaultFixedSchedule, Oids.idReasonsLate, Oids.idReasonsEarlyExit, includeJustify ? Oids.idReasonsFaultJustify : Oids.idReasonsFault }.Select(id => $"'{id}'"));

        /// <summary>
        /// Turns the InsertRow count into the Add methods' result: with a count of 1 it returns the
        /// new Guid, and with 0 it returns "-1".
        /// </summary>
        static string Added(string id, int rows) => rows > 0 ? id : "-1";

        #region Employees

        /// <summary>
        /// Passing all as true drops the enable = 1 condition, so disabled but undeleted employees
        /// are found too; decrypt is handed straight to Decrypt.
        /// </summary>
        public DataTable GetEmployeeFromNumber(int number, bool decrypt, bool all) =>
            Decrypt(Query("SELECT * FROM [Employees] WHERE number = @number AND deletedAt IS NULL AND (@all = 1 OR enable = 1)", new { number, all }), decrypt);

        /// <summary>
        /// The number is sent as text to be compared with deviceNumber, and only enabled employees
        /// match.
        /// </summary>
        public DataTable GetEmployeeFromDeviceNumber(int number, bool decrypt) =>
            Decrypt(Query("SELECT * FROM [Employees] WHERE deviceNumber = @deviceNumber AND deletedAt IS NULL AND enable = 1", new { deviceNumber = number.ToString() }), decrypt);

        /// <summary>
        /// Same all switch as GetEmployeeFromNumber, but the number is matched as given against
        /// rhEmployeeNumber and nothing is decrypted.
        /// </summary>
        public DataTable GetEmployeeFromRHNumber(string number, bool all) =>
            Query("SELECT * FROM [Employees] WHERE rhEmployeeNumber = @number AND deletedAt IS NULL AND (@all = 1 OR enable = 1)", new { number, all });

        /// <summary>
        /// Exact match on notes, with no enable filter.
        /// </summary>
        public DataTable GetEmployeeFromNotes(string notes) => Query("SELECT * FROM [Employees] WHERE notes = @notes AND deletedAt IS NULL", new { notes });

        /// <summary>
        /// listIdEmployees goes through Ids and is used as the IN list; the department name comes
        /// from a LEFT JOIN, so employees without a department still appear.
        /// </summary>
        public DataTable GetEmployeesCustomExport(string listIdEmployees, bool decrypt) =>
            Decrypt(Query("SELECT e.*, d.name AS departmentName FROM [Employees] e LEFT JOIN [Department] d ON d.idDepartment = e.idDepartment WHERE e.deletedAt IS NULL AND e.idEmployees IN @ids ORDER BY e.number", new { ids = Ids(listIdEmployees) }), decrypt);

        /// <summary>
        /// Changes only idProfile and updatedAt on the row keyed by idEmployees, and returns
        /// UpdateRow's count.
        /// </summary>
        public int ChangeEmployeeProfile(string idEmployee, string idProfile) => UpdateRow("Employees", "idEmployees", new { idEmployees = idEmployee, idProfile, updatedAt = DateTime.Now });

        public int ChangeEmployeeDepartment(string idEmployee, string idDepartment) => UpdateRow("Employees", "idEmployees", new { idEmployees = idEmployee, idDepartment, updatedAt = DateTime.Now });

        /// <summary>
        /// Writes the three device fields together, and updatedAt is set to now.
        /// </summary>
        public int ChangeEmployeeDeviceParam(string idEmployee, string password, string deviceName, int devicePrivilege) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees = idEmployee, password, deviceName, devicePrivilege, updatedAt = DateTime.Now });

        /// <summary>
        /// The same query as GetEmployeesByDepartments, returned as a DataSet.
        /// </summary>
        public DataSet GetEmployeesByDep(string idsDepartment) => QuerySet(ByDepartmentsSql, new { ids = Ids(idsDepartment) });

        public DataTable GetEmployeesByDepartments(string listDepartaments) => Query(ByDepartmentsSql, new { ids = Ids(listDepartaments) });

        /// <summary>
        /// Each ArrayList item becomes text through string.Join, and the joined list then follows
        /// the same path as a comma list.
        /// </summary>
        public DataTable GetEmployeesByDepArrayList(ArrayList idsDepartments) => GetEmployeesByDepartments(string.Join(",", idsDepartments.Cast<object>()));

        /// <summary>
        /// Joins the list with commas, runs GetEmployeesByDepartments and passes decrypt on to
        /// Decrypt.
        /// </summary>
        public DataTable GetEmployeesByDepList(List<string> idsDepartments, bool decrypt) => Decrypt(GetEmployeesByDepartments(string.Join(",", idsDepartments)), decrypt);

        /// <summary>
        /// Also returns the department of a soft-deleted employee, since neither table is filtered
        /// on deletedAt.
        /// </summary>
        public DataTable GetEmployeeDepartment(string idEmployees) =>
            Query("SELECT d.*, e.idEmployees FROM [Department] d INNER JOIN [Employees] e ON e.idDepartment = d.idDepartment WHERE e.idEmployees = @idEmployees", new { idEmployees });

        public DataTable GetEmployeesContactsByDepartmentsList(string listDepartments) => Decrypt(Query(
            "SELECT e.idEmployees, e.number, e.name, e.idDepartment, e.companyPhone, e.companyMobilePhone, e.companyEmail, e.personalHousePhone, e.personalMobilePhone, e.personalEmail, e.emergencyName1, e.emergencyPhone1, e.emergencyName2, e.emergencyPhone2 " +
            "FROM [Employees] e WHERE e.deletedAt IS NULL AND e.enable = 1" + DepartmentFilter(listDepartments) + " ORDER BY e.number", new { departments = Ids(listDepartments) }), true);

        // Birth dates may be stored encrypted, so the day is matched after decrypting.
        public DataTable GetEmployeesListOfBirthday(DateTime date)
        {
            // The full enabled list is read and decrypted first, because the birth date can only
            // be compared once it is readable.
            DataTable table = Decrypt(Query("SELECT idEmployees, number, name, idDepartment, dateBirth, companyEmail, personalEmail FROM [Employees] WHERE deletedAt IS NULL AND enable = 1 ORDER BY number"), true);
            // Select() gives an array of the rows, so rows can be deleted while looping. A row is
            // dropped when its text does not parse as a date or its month or day differs from
            // date; the year is never compared.
            foreach (DataRow row in table.Select())
                if (!DateTime.TryParse(row["dateBirth"].ToString(), out DateTime birth) || birth.Month != date.Month || birth.Day != date.Day)
                    row.Delete();
            // Turns the rows marked by Delete into real removals, so the returned table holds only
            // the matches.
            table.AcceptChanges();
            return table;
        }

        // Employees whose users work in the sector; filterEmployees keeps only those of idUser's departments.
        public DataTable GetAllEmployeesByUserAndSector(string idUser, string idSectors, bool filterEmployees) => Query(
            "SELECT DISTINCT e.idEmployees, e.number, e.name, e.idDepartment FROM [Employees] e INNER JOIN [Users] u ON u.idEmployees = e.idEmployees INNER JOIN [UsersSectors] us ON us.idUsers = u.idUsers AND us.deletedAt IS NULL " +
            "WHERE us.idSectors = @idSectors AND e.deletedAt IS NULL AND e.enable = 1 AND u.deletedAt IS NULL AND COALESCE(u.notAppearOnSectorsAddMovements, 0) = 0" + (filterEmployees ? UserFilter : "") + " ORDER BY e.number",
            new { idUser, idSectors });

        // Employees allowed on the task: assigned to it or allowed on all tasks.
        public DataTable GetEmployeesByTask(string idTaskManagement, string listDepartments, string idEmployees) => Query(
            "SELECT e.idEmployees, e.number, e.name, e.idDepartment FROM [Employees] e WHERE e.deletedAt IS NULL AND e.enable = 1 AND (e.allowAllTasks = 1 OR EXISTS (SELECT 1 FROM [EmployeesTaskManagement] t WHERE t.idEmployees = e.idEmployees AND t.idTaskManagement = @idTaskManagement AND t.deletedAt IS NULL))" +
            DepartmentFilter(listDepartments) + (string.IsNullOrEmpty(idEmployees) ? "" : " AND e.idEmployees IN @ids") + " ORDER BY e.number", new { idTaskManagement, departments = Ids(listDepartments), ids = Ids(idEmployees) });

        // The superiors the employee depends on.
        public DataTable GetEmployeesDependencies(string idEmployeesChild) => Query(
            "SELECT s.*, e.number, e.name FROM [EmployeeSuperior] s INNER JOIN [Employees] e ON e.idEmployees = s.idEmployeesSuperior WHERE s.idEmployee = @idEmployeesChild AND s.deletedAt IS NULL AND e.deletedAt IS NULL ORDER BY s.level", new { idEmployeesChild });

        /// <summary>
        /// Both ends of the createdAt range are inclusive, and only live changes of live employees
        /// in the list are returned.
        /// </summary>
        public DataTable GetAllChanges(string listIdEmployees, DateTime startDate, DateTime endDate) => Query(
            "SELECT d.*, e.number, e.name AS employeeName FROM [EmployeesDataChanged] d INNER JOIN [Employees] e ON e.idEmployees = d.idEmployees WHERE d.deletedAt IS NULL AND d.idEmployees IN @ids AND d.createdAt >= @startDate AND d.createdAt <= @endDate ORDER BY d.createdAt",
            new { startDate, endDate, ids = Ids(listIdEmployees) });

        // Movements of the employees with number and name; the employee column is read under both names the callers use.
        public DataTable GetAllEmployeesMovements(string listIdEmployees, DateTime startDate, DateTime endDate) => Query(
            "SELECT COALESCE(m.idEmployees, m.idEmployee) AS idEmployee, COALESCE(m.idEmployees, m.idEmployee) AS idEmployees, m.*, m.manuallyClassified AS manualyClassified, e.number, e.name, d.idCostCenter, d.idCostCenterAffectation " +
            "FROM [Moviments] m INNER JOIN [Employees] e ON e.idEmployees = COALESCE(m.idEmployees, m.idEmployee) LEFT JOIN [Devices] d ON d.idDevices = m.device " +
            "WHERE m.deletedAt IS NULL AND COALESCE(m.idEmployees, m.idEmployee) IN @ids AND m.date >= @startDate AND m.date <= @endDate ORDER BY m.date", new { startDate, endDate, ids = Ids(listIdEmployees) });

        #endregion

        #region Profiles

        /// <summary>
        /// data.Date removes the time so the day compares against dataInit and dataEnd; when no
        /// live assignment covers that day, Scalar gives null and the method returns "".
        /// </summary>
        public string GetEmployeeProfile(string idEmployee, DateTime data) =>
            Scalar("SELECT idProfile FROM [EmployeeProfile] WHERE idEmployee = @idEmployee AND dataInit <= @data AND dataEnd >= @data AND deletedAt IS NULL", new { idEmployee, data = data.Date })?.ToString() ?? "";

        /// <summary>
        /// Every live profile assignment of the employee, oldest first, with the profile name and
        /// code.
        /// </summary>
        public DataTable GetEmployeeAllProfiles(string idEmployee) => Query(ProfilesSql + " AND ep.idEmployee = @idEmployee ORDER BY ep.dataInit", new { idEmployee });

        // Only the profiles with a code, the key SAP knows them by.
        public DataTable GetEmployeeAllProfilesSAP(string idEmployee) => Query(ProfilesSql + " AND ep.idEmployee = @idEmployee AND COALESCE(p.code, '') <> '' ORDER BY ep.dataInit", new { idEmployee });

        /// <summary>
        /// An overlap test against the period, with startDate cut to midnight; a blank employee or
        /// profile list leaves its IN filter out, so a blank list means no restriction. Rows come
        /// grouped per employee, oldest first.
        /// </summary>
        public DataTable GetEmployeesProfilesByDate(string listIdEmployees, string listIdProfiles, DateTime startDate, DateTime endDate) => Query(ProfilesSql + " AND ep.dataInit <= @endDate AND ep.dataEnd >= @startDate" +
            (string.IsNullOrWhiteSpace(listIdEmployees) ? "" : " AND ep.idEmployee IN @employees") + (string.IsNullOrWhiteSpace(listIdProfiles) ? "" : " AND ep.idProfile IN @profiles") +
            " ORDER BY ep.idEmployee, ep.dataInit", new { startDate = startDate.Date, endDate, employees = Ids(listIdEmployees), profiles = Ids(listIdProfiles) });

        public DataSet GetAllProfileEmployees(string idProfile, string idUser, DateTime data) => QuerySet(
            "SELECT e.idEmployees, e.number, e.name, ep.idEmployeeProfile, ep.idProfile, ep.dataInit, ep.dataEnd FROM [EmployeeProfile] ep INNER JOIN [Employees] e ON e.idEmployees = ep.idEmployee " +
            "WHERE ep.deletedAt IS NULL AND e.deletedAt IS NULL AND e.enable = 1 AND ep.idProfile = @idProfile AND ep.dataInit <= @data AND ep.dataEnd >= @data" + UserFilter + " ORDER BY e.number", new { idProfile, idUser, data = data.Date });

        #endregion

        #region Absences

        /// <summary>
        /// Stores one absence for the employee; numbDays, hours and minutes are saved as given and
        /// not checked against the dates.
        /// </summary>
        public string AddAbsence(DateTime start, DateTime end, int numbDays, string reason, string comm, bool approved, int hours, int minutes, string idEmployees, bool approvedBySuperior)
        {
            string id = Guid.NewGuid().ToString();
            // Returns the new id, or "-1" when InsertRow reports no row.
            return Added(id, InsertRow("Absences", new { idAbsences = id, idEmployees, startDate = start, endDate = end, reason, numberDays = numbDays, hours, minutes, comments = comm, approved, approvedBySuperior, createdAt = DateTime.Now }));
        }

        /// <summary>
        /// No link row is made: the absence's own idEmployees is moved to the employee.
        /// </summary>
        public int AddEmployeeAbsences(string idEmployees, string idAbsence) => UpdateRow("Absences", "idAbsences", new { idAbsences = idAbsence, idEmployees, updatedAt = DateTime.Now });

        /// <summary>
        /// Stamps the absence only when it belongs to that employee and is still live, so a
        /// mismatched pair returns 0.
        /// </summary>
        public int DelEmployeeAbsences(string idEmployee, string idAbsences) =>
            Execute("UPDATE [Absences] SET deletedAt = @now WHERE idAbsences = @idAbsences AND idEmployees = @idEmployee AND deletedAt IS NULL", new { idEmployee, idAbsences, now = DateTime.Now });

        /// <summary>
        /// Soft deletion by key through SoftDelete, without the employee check of
        /// DelEmployeeAbsences.
        /// </summary>
        public int DelAbsences(string idAbsences) => SoftDelete("Absences", "idAbsences", idAbsences);

        /// <summary>
        /// The justification is written even on an absence already deleted, and COALESCE keeps the
        /// first deletion time instead of replacing it.
        /// </summary>
        public int DeleteAbsencesWithJustification(string idAbsences, string justification) =>
            Execute("UPDATE [Absences] SET justify = @justification, deletedAt = COALESCE(deletedAt, @now) WHERE idAbsences = @idAbsences", new { idAbsences, justification, now = DateTime.Now });

        /// <summary>
        /// Only absences starting on or after date are stamped; one that started earlier and still
        /// runs past date is kept.
        /// </summary>
        public int DelAbsencesFromDate(string idEmployee, DateTime date) =>
            Execute("UPDATE [Absences] SET deletedAt = @now WHERE idEmployees = @idEmployee AND startDate >= @date AND deletedAt IS NULL", new { idEmployee, date, now = DateTime.Now });

        // The employee link is the absence's own idEmployees, so removing the links removes the absences.
        public int DelEmployeeAbsencesRelationFromDate(string idEmployee, DateTime date) => DelAbsencesFromDate(idEmployee, date);

        /// <summary>
        /// Removes the system faults whose start lies in the period for all listed employees,
        /// sparing any that carry a comment. The reason ids are placed in the SQL text as quoted
        /// literals, not as parameters.
        /// </summary>
        public int DeleteAllEmployeesSystemFaults(string listIdEmployees, DateTime startDate, DateTime endDate) => Execute(
            $"UPDATE [Absences] SET deletedAt = @now WHERE deletedAt IS NULL AND idEmployees IN @ids AND reason IN ({SystemFaults(false)}) AND COALESCE(comments, '') = '' AND startDate >= @startDate AND startDate <= @endDate",
            new { startDate, endDate, now = DateTime.Now, ids = Ids(listIdEmployees) });

        /// <summary>
        /// All live absences of the employee in any approval state, ordered by start.
        /// </summary>
        public DataSet GetEmployeeAbsences(string idEmployee) => AbsencesSet(OfEmployee, new { idEmployee });

        public DataSet GetEmployeeAbsencesToApprove(string idEmployee) => AbsencesSet(OfEmployee + AbsToApprove, new { idEmployee });

        public DataSet GetEmployeeAbsencesApproved(string idEmployee) => AbsencesSet(OfEmployee + AbsApproved, new { idEmployee });

        /// <summary>
        /// Fully approved absences that overlap the span from start to stop.
        /// </summary>
        public DataSet GetEmployeeAbsencesApprovedByDate(string idEmployee, DateTime start, DateTime stop) => AbsencesSet(OfEmployee + Overlaps + AbsApproved, new { idEmployee, startDate = start, endDate = stop });

        /// <summary>
        /// Fully approved absences that touch the given day at any point.
        /// </summary>
        public DataSet GetEmployeeAbsencesFromDate(string idEmployee, DateTime date) => AbsencesSet(OfEmployee + Overlaps + AbsApproved, OnDay(idEmployee, date));

        // isento (no fixed hours) takes the whole day; all takes every approval state, otherwise approved picks approved or not approved ones.
        public DataSet GetEmployeeAbsencesFromDate(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento, bool all, bool approved) =>
            AbsencesSet(OfEmployee + Overlaps + " AND (@all = 1 OR a.approved = @approved)", new { idEmployee, startDate = isento ? date.Date : startDate, endDate = isento ? date.GetEndDay() : endDate, all, approved });

        // option 0: approved absences only; any other option also counts the absences not approved.
        public DataSet GetEmployeeAbsencesFromDateWithOptions(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, int option) =>
            AbsencesSet(OfEmployee + Overlaps + (option == 0 ? AbsApproved : ""), new { idEmployee, startDate, endDate });

        // System faults without comments in the period, which a recalculation replaces.
        public DataTable GetEmployeeAbsencesToRemove(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento) =>
            AbsencesTable(OfEmployee + Overlaps + $" AND a.reason IN ({SystemFaults(true)}) AND COALESCE(a.comments, '') = ''", new { idEmployee, startDate = isento ? date.Date : startDate, endDate = isento ? date.GetEndDay() : endDate });

        /// <summary>
        /// Fully approved absences whose start lies in the period; absences running in from before
        /// it are left out.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsences(string idEmployee, DateTime startDate, DateTime endDate) => AbsencesSet(OfEmployee + StartsIn + AbsApproved, new { idEmployee, startDate, endDate });

        /// <summary>
        /// Absences still waiting on either approval that overlap the period.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsencesToApprove(string idEmployee, DateTime startDate, DateTime endDate) => AbsencesSet(OfEmployee + Overlaps + AbsToApprove, new { idEmployee, startDate, endDate });

        /// <summary>
        /// countAbsenteeism comes from the reason row, so an absence whose reason is missing gives
        /// NULL there and is left out.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsencesAbsenteeism(string idEmployee, DateTime startDate, DateTime endDate) =>
            AbsencesSet(OfEmployee + StartsIn + AbsApproved + " AND r.countAbsenteeism = 1", new { idEmployee, startDate, endDate });

        // Absences that touch the period at all, approved / in any state.
        public DataSet GetEmployeeDatePeriodAbsencesWithInclude(string idEmployee, DateTime startDate, DateTime endDate) => AbsencesSet(OfEmployee + Overlaps + AbsApproved, new { idEmployee, startDate, endDate });

        /// <summary>
        /// Same overlap as the method above without an approval filter, so pending absences are
        /// included.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(string idEmployee, DateTime startDate, DateTime endDate) => AbsencesSet(OfEmployee + Overlaps, new { idEmployee, startDate, endDate });

        /// <summary>
        /// onlyToExport adds the reason's isExported flag; without it every absence starting in the
        /// period is returned, whatever its approval.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsencesAll(string idEmployee, DateTime startDate, DateTime endDate, bool onlyToExport) =>
            AbsencesSet(OfEmployee + StartsIn + (onlyToExport ? " AND r.isExported = 1" : ""), new { idEmployee, startDate, endDate });

        /// <summary>
        /// Absences of one reason starting in the period, whatever their approval state.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsencesByReason(string idEmployee, DateTime startDate, DateTime endDate, string idReason) =>
            AbsencesSet(OfEmployee + StartsIn + " AND a.reason = @idReason", new { idEmployee, startDate, endDate, idReason });

        /// <summary>
        /// COALESCE treats a NULL flag, and a reason row that is missing, as not justified, so such
        /// absences are returned.
        /// </summary>
        public DataSet GetEmployeeDatePeriodAbsencesUnjustified(string idEmployee, DateTime startDate, DateTime endDate) =>
            AbsencesSet(OfEmployee + StartsIn + " AND COALESCE(r.justifiedAbsences, 0) = 0", new { idEmployee, startDate, endDate });

        // opeartion compares the absence month with the given one: "=" (default), "<", "<=", ">", ">=" within the year.
        public DataSet GetEmployeeMonthAbsences(string idEmployee, int year, int month, string opeartion)
        {
            // month must be 1 to 12, or the DateTime constructor throws; first and next bound the
            // month, and yearStart and yearEnd bound the year.
            DateTime first = new DateTime(year, month, 1), next = first.AddMonths(1), yearStart = new DateTime(year, 1, 1), yearEnd = yearStart.AddYears(1);
            // Start of the window: "<" and "<=" start at the year's beginning, ">" starts at the
            // month after, and "=", ">=" or any other text start at the month's first day.
            DateTime from = opeartion == "<" || opeartion == "<=" ? yearStart : opeartion == ">" ? next : first;
            // End of the window: "<" stops at the month's first day, ">" and ">=" run to the end
            // of the year, and the rest stop at the next month. Example: "<=" with month 4 covers
            // months 1 to 4.
            DateTime to = opeartion == "<" ? first : opeartion == ">" || opeartion == ">=" ? yearEnd : next;
            // One second is taken off the end so the exclusive bound becomes an inclusive one for
            // StartsIn.
            return AbsencesSet(OfEmployee + StartsIn, new { idEmployee, startDate = from, endDate = to.AddSeconds(-1) });
        }

        /// <summary>
        /// Approved absences starting in the month, or in the whole year for month 0, whose reason
        /// deducts from vacations.
        /// </summary>
        public DataSet GetEmployeeAbsencesDiscountVacations(string idEmployee, int year, int month) => AbsencesSet(OfEmployee + StartsIn + AbsApproved + " AND r.discountFromVacations = 1", InMonth(idEmployee, year, month));

        public DataSet GetEmployeeAbsencesDiscountVacationsNextYear(string idEmployee, int year, int month) => AbsencesSet(OfEmployee + StartsIn + AbsApproved + " AND r.discountFromVacationsNextYear = 1", InMonth(idEmployee, year, month));

        /// <summary>
        /// Uses Overlaps rather than StartsIn and no approval filter, so any absence touching the
        /// month with a showInVacations reason appears.
        /// </summary>
        public DataSet GetEmployeeAbsencesShowInVacations(string idEmployee, int year, int month) => AbsencesSet(OfEmployee + Overlaps + " AND r.showInVacations = 1", InMonth(idEmployee, year, month));

        // The first column is the employee id.
        public DataSet GetEmployeesOnAbsencesFromDate(DateTime date, string idUser) => QuerySet(
            "SELECT a.idEmployees, a.reason, a.idAbsences, a.startDate, a.endDate, e.number, e.name FROM [Absences] a INNER JOIN [Employees] e ON e.idEmployees = a.idEmployees WHERE a.deletedAt IS NULL AND e.deletedAt IS NULL" +
            AbsApproved + Overlaps + UserFilter + " ORDER BY e.number", new { idUser, startDate = date.Date, endDate = date.GetEndDay() });

        public DataTable GetAbsencesToApproveAdmin(string idEmployees) => AbsencesTable(AbsencesOf + AbsToApprove, new { employees = Ids(idEmployees) });

        public DataTable GetAbsencesToApproveAdminByDate(string idEmployees, DateTime startTime, DateTime endTime) => AbsencesTable(AbsencesOf + Overlaps + AbsToApprove, new { startDate = startTime, endDate = endTime, employees = Ids(idEmployees) });

        /// <summary>
        /// Approved absences of the listed employees overlapping the period, optionally only those
        /// with exportable reasons.
        /// </summary>
        public DataTable GetEmployeesAbsencesByList(string listEmployees, DateTime startDate, DateTime endDate, bool onlyToExport) =>
            AbsencesTable(AbsencesOf + Overlaps + AbsApproved + (onlyToExport ? " AND r.isExported = 1" : ""), new { startDate, endDate, employees = Ids(listEmployees) });

        /// <summary>
        /// onlyApproved false returns pending absences as well.
        /// </summary>
        public DataTable GetAllEmployeesAbsences(string listIdEmployees, DateTime startDate, DateTime endDate, bool onlyApproved) =>
            AbsencesTable(AbsencesOf + Overlaps + (onlyApproved ? AbsApproved : ""), new { startDate, endDate, employees = Ids(listIdEmployees) });

        #endregion

        #region Vacations

        /// <summary>
        /// numbDays is a double here, so fractions of days can be stored.
        /// </summary>
        public string AddVacation(DateTime start, DateTime end, double numbDays, string comm, bool approved, string vacationsType, bool approvedBySuperior, string idEmployees)
        {
            string id = Guid.NewGuid().ToString();
            // An empty vacationsType falls back to Oids.idVacationsDay.
            return Added(id, InsertRow("Vacations", new { idVacations = id, idEmployees, startDate = start, endDate = end, numberDays = numbDays, observations = comm, approved,
                idVacationsType = string.IsNullOrEmpty(vacationsType) ? Oids.idVacationsDay.ToString() : vacationsType, approvedBySuperior, createdAt = DateTime.Now }));
        }

        /// <summary>
        /// As with absences, the vacation's own idEmployees is moved to the employee instead of a
        /// link row being added.
        /// </summary>
        public int AddEmployeeVacations(string idEmployees, string idVacations) => UpdateRow("Vacations", "idVacations", new { idVacations, idEmployees, updatedAt = DateTime.Now });

        /// <summary>
        /// Stamps the vacation only when it belongs to that employee and is still live, so
        /// otherwise it returns 0.
        /// </summary>
        public int DelEmployeeVacations(string idEmployee, string idVacations) =>
            Execute("UPDATE [Vacations] SET deletedAt = @now WHERE idVacations = @idVacations AND idEmployees = @idEmployee AND deletedAt IS NULL", new { idEmployee, idVacations, now = DateTime.Now });

        public int DelVacations(string idVacations) => SoftDelete("Vacations", "idVacations", idVacations);

        /// <summary>
        /// The justification overwrites observations, and COALESCE keeps a deletion time already
        /// set.
        /// </summary>
        public int DeleteVacationsWithJustification(string idVacations, string justification) =>
            Execute("UPDATE [Vacations] SET observations = @justification, deletedAt = COALESCE(deletedAt, @now) WHERE idVacations = @idVacations", new { idVacations, justification, now = DateTime.Now });

        // Without all, only the vacations of this year on.
        public DataSet GetEmployeeVacations(string idEmployee, bool all) => VacationsSet(VacOfEmployee + " AND (@all = 1 OR v.endDate >= @from)", new { idEmployee, all, from = new DateTime(DateTime.Now.Year, 1, 1) });

        /// <summary>
        /// Approved vacations overlapping the month, or the whole year when month is 0.
        /// </summary>
        public DataSet GetEmployeeMonthVacations(string idEmployee, int year, int month) => VacationsSet(VacOfEmployee + VacOverlaps + VacApproved, InMonth(idEmployee, year, month));

        /// <summary>
        /// Same window as GetEmployeeMonthVacations, with approval required only when onlyApproved
        /// is set.
        /// </summary>
        public DataSet GetEmployeeAllMonthVacations(string idEmployee, int year, int month, bool onlyApproved) => VacationsSet(VacOfEmployee + VacOverlaps + (onlyApproved ? VacApproved : ""), InMonth(idEmployee, year, month));

        /// <summary>
        /// Approved vacations that touch the given day, returned as a table; the overload below
        /// takes an explicit range and returns a set.
        /// </summary>
        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime date) => VacationsTable(VacOfEmployee + VacOverlaps + VacApproved, OnDay(idEmployee, date));

        public DataSet GetEmployeeVacationFromDate(string idEmployee, DateTime startDate, DateTime endDate) => VacationsSet(VacOfEmployee + VacOverlaps + VacApproved, new { idEmployee, startDate, endDate });

        /// <summary>
        /// Vacations touching the day in any approval state.
        /// </summary>
        public DataSet GetEmployeeVacationFromDateWithNotApproved(string idEmployee, DateTime date) => VacationsSet(VacOfEmployee + VacOverlaps, OnDay(idEmployee, date));

        public DataSet GetEmployeeDatePeriodVacations(string idEmployee, DateTime startDate, DateTime endDate) => VacationsSet(VacOfEmployee + VacOverlaps, new { idEmployee, startDate, endDate });

        /// <summary>
        /// Month 0 makes InMonth span the whole year, and any approval state is returned.
        /// </summary>
        public DataTable GetEmployeeAllVacationsYear(string idEmployee, int year) => VacationsTable(VacOfEmployee + VacOverlaps, InMonth(idEmployee, year, 0));

        /// <summary>
        /// Rows never updated are compared by createdAt through COALESCE; the year runs from its
        /// first day to the GetEndDay of its last day.
        /// </summary>
        public DataTable GetEmployeeAllVacationsYearByUpdatedAt(string idEmployee, int year, DateTime updatedAt) =>
            VacationsTable(VacOfEmployee + VacOverlaps + " AND COALESCE(v.updatedAt, v.createdAt) >= @updatedAt", new { idEmployee, startDate = new DateTime(year, 1, 1), endDate = new DateTime(year, 12, 31).GetEndDay(), updatedAt });

        public DataTable GetAllEmployeesVacations(string listIdEmployees, DateTime startDate, DateTime endDate) =>
            VacationsTable(" AND v.idEmployees IN @ids" + VacOverlaps + VacApproved, new { startDate, endDate, ids = Ids(listIdEmployees) });

        // The first column is the employee id.
        public DataSet GetEmployeesOnVacationsFromDate(DateTime date, string idUser) => QuerySet(
            "SELECT v.idEmployees, v.idVacations, v.startDate, v.endDate, e.number, e.name FROM [Vacations] v INNER JOIN [Employees] e ON e.idEmployees = v.idEmployees WHERE v.deletedAt IS NULL AND e.deletedAt IS NULL" +
            VacApproved + VacOverlaps + UserFilter + " ORDER BY e.number", new { idUser, startDate = date.Date, endDate = date.GetEndDay() });

        /// <summary>
        /// Every live balance row of the employee, ordered by year.
        /// </summary>
        public DataSet GetEmployeeAllVacationsResume(string idEmployee) => QuerySet(ResumeSql + " ORDER BY year", new { idEmployee });

        public DataSet GetEmployeeYearVacationsResume(string idEmployee, int year) => QuerySet(ResumeSql + " AND year = @year", new { idEmployee, year });

        // The resume rows with a code, the quota key SAP sends.
        public DataSet GetEmployeeYearVacationsResumeSAP(string idEmployee, int year) => QuerySet(ResumeSql + " AND year = @year AND COALESCE(code, '') <> ''", new { idEmployee, year });

        /// <summary>
        /// Stores one year's balance; manualyClassified always starts false.
        /// </summary>
        public string AddVacationsResume(string idEmployee, int year, double total, double used, double older, string code, string notes, bool olderApproved)
        {
            string id = Guid.NewGuid().ToString();
            // Returns the new id, or "-1" when InsertRow reports no row.
            return Added(id, InsertRow("VacationsResume", new { idVacationResume = id, idEmployee, year, total, used, older, code, notes, olderApproved, manualyClassified = false, createdAt = DateTime.Now }));
        }

        #endregion

        #region Contingents

        /// <summary>
        /// Matches only contingents with code TravelBreakCode, and date is compared with its time
        /// of day intact, not cut to midnight.
        /// </summary>
        public DataTable GetEmployeeContingentValuesTravelBreakByDate(string idEmployee, DateTime date) => Query(
            "SELECT v.*, c.code, c.name FROM [EmployeesContingentValues] v INNER JOIN [Contingent] c ON c.idContingent = v.idContingent WHERE v.deletedAt IS NULL AND v.idEmployee = @idEmployee AND c.code = @code AND v.startDate <= @date AND v.endDate >= @date",
            new { idEmployee, date, code = TravelBreakCode });

        // The employee's absences that day whose reason counts on the travel break contingent.
        public DataTable GetAbsencesEmployeeContingentValuesTravelBreakByDate(string idEmployee, DateTime date) => AbsencesTable(OfEmployee + Overlaps +
            " AND a.reason IN (SELECT rc.idReasons FROM [ReasonsContingent] rc INNER JOIN [Contingent] c ON c.idContingent = rc.idContingent WHERE rc.deletedAt IS NULL AND c.code = @code)",
            new { idEmployee, startDate = date.Date, endDate = date.GetEndDay(), code = TravelBreakCode });

        #endregion

        #region Biometrics and cards

        /// <summary>
        /// Stores the template as text and as bytes; the employee link is added separately with
        /// AddEmployeeFingerPrint using the returned id.
        /// </summary>
        public string AddFingerPrint(int index, string template, bool active, int password, string idFingerPrintType, byte[] templateBytes)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("FingerPrint", new { idFingerPrint = id, index, template, active, password, idFingerPrintType, templateBytes, createdAt = DateTime.Now }));
        }

        /// <summary>
        /// The link row gets a fresh Guid and the result is InsertRow's count, not the new key.
        /// </summary>
        public int AddEmployeeFingerPrint(string idEmployee, string idFingerPrint) =>
            InsertRow("EmployeesFingerPrint", new { idEmployeesFingerPrint = Guid.NewGuid(), idEmployees = idEmployee, idFingerPrint, createdAt = DateTime.Now });

        /// <summary>
        /// Stamps only the fingerprint row; its link rows stay live.
        /// </summary>
        public int DelFingerPrint(string idFingerPrint) => SoftDelete("FingerPrint", "idFingerPrint", idFingerPrint);

        public int DelEmployeeFingerPrint(string idEmployee, string idFingerPrint) =>
            Execute("UPDATE [EmployeesFingerPrint] SET deletedAt = @now WHERE idEmployees = @idEmployee AND idFingerPrint = @idFingerPrint AND deletedAt IS NULL", new { idEmployee, idFingerPrint, now = DateTime.Now });

        /// <summary>
        /// One param object is used for both updates, so the fingerprints and their links get the
        /// same deletedAt.
        /// </summary>
        public int DeleteEmployeeFingerPrintAll(string idEmployee)
        {
            var param = new { idEmployee, now = DateTime.Now };
            // Must run first: its subquery finds the fingerprints through the still-live links,
            // and once the links are stamped it would match nothing.
            Execute("UPDATE [FingerPrint] SET deletedAt = @now WHERE deletedAt IS NULL AND idFingerPrint IN (SELECT idFingerPrint FROM [EmployeesFingerPrint] WHERE idEmployees = @idEmployee AND deletedAt IS NULL)", param);
            // The count returned is the number of link rows stamped, not of fingerprints.
            return Execute("UPDATE [EmployeesFingerPrint] SET deletedAt = @now WHERE idEmployees = @idEmployee AND deletedAt IS NULL", param);
        }

        /// <summary>
        /// Every live fingerprint of every live employee, grouped by employee number and then by
        /// index.
        /// </summary>
        public DataSet GetAllFingerPrints() => QuerySet(FingerPrintsSql + " ORDER BY e.number, f.[index]");

        public DataSet GetEmployeeFingerPrint(string idEmployee) => QuerySet(FingerPrintsSql + " AND ef.idEmployees = @idEmployee ORDER BY f.[index]", new { idEmployee });

        /// <summary>
        /// The face template and the image are stored together with their counts and lengths as
        /// given; link it with AddEmployeeFace using the returned id.
        /// </summary>
        public string AddFace(int index, string template, bool active, byte[] templateBytes, int numOfTemplate, int flag, int imageLen, byte[] imageData)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("Face", new { idFace = id, index, template, active, templateBytes, numOfTemplate, flag, imageLen, imageData, createdAt = DateTime.Now }));
        }

        /// <summary>
        /// The face link uses the singular columns idEmployeeFace and idEmployee, unlike the
        /// fingerprint link.
        /// </summary>
        public int AddEmployeeFace(string idEmployee, string idFace) => InsertRow("EmployeesFace", new { idEmployeeFace = Guid.NewGuid(), idEmployee, idFace, createdAt = DateTime.Now });

        public int DelFace(string idFace) => SoftDelete("Face", "idFace", idFace);

        public int DelEmployeeFace(string idEmployee, string idFace) =>
            Execute("UPDATE [EmployeesFace] SET deletedAt = @now WHERE idEmployee = @idEmployee AND idFace = @idFace AND deletedAt IS NULL", new { idEmployee, idFace, now = DateTime.Now });

        /// <summary>
        /// Same order as DeleteEmployeeFingerPrintAll: faces are stamped through the live links
        /// before the links themselves are.
        /// </summary>
        public int DeleteEmployeeFaceAll(string idEmployee)
        {
            var param = new { idEmployee, now = DateTime.Now };
            Execute("UPDATE [Face] SET deletedAt = @now WHERE deletedAt IS NULL AND idFace IN (SELECT idFace FROM [EmployeesFace] WHERE idEmployee = @idEmployee AND deletedAt IS NULL)", param);
            return Execute("UPDATE [EmployeesFace] SET deletedAt = @now WHERE idEmployee = @idEmployee AND deletedAt IS NULL", param);
        }

        /// <summary>
        /// Live faces of the employee through live links, ordered by index.
        /// </summary>
        public DataSet GetEmployeeFaces(string idEmployee) =>
            QuerySet("SELECT f.*, ef.idEmployeeFace, ef.idEmployee FROM [Face] f INNER JOIN [EmployeesFace] ef ON ef.idFace = f.idFace WHERE ef.idEmployee = @idEmployee AND ef.deletedAt IS NULL AND f.deletedAt IS NULL ORDER BY f.[index]", new { idEmployee });

        /// <summary>
        /// Stores the card alone; AddEmployeeRfidCards ties it to an employee.
        /// </summary>
        public string AddRfidCard(string number, bool active, string customID)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("RfidCards", new { idRfidCards = id, number, active, customID, createdAt = DateTime.Now }));
        }

        public int AddEmployeeRfidCards(string idEmployee, string idRfidCard) =>
            InsertRow("EmployeesRfidCards", new { idEmployeesRfidCards = Guid.NewGuid(), idEmployees = idEmployee, idRfidCards = idRfidCard, createdAt = DateTime.Now });

        /// <summary>
        /// onlyActive adds r.active = 1 before the ordering.
        /// </summary>
        public DataSet GetEmployeeRfidCards(string idEmployee, bool onlyActive) => QuerySet(CardsSql + (onlyActive ? " AND r.active = 1" : "") + " ORDER BY r.number", new { idEmployee });

        /// <summary>
        /// Every live linked card of the employee, active or not, ordered by number.
        /// </summary>
        public DataTable GetAllEmployeeCardNumber(string idEmployee) => Query(CardsSql + " ORDER BY r.number", new { idEmployee });

        #endregion

        #region Employee records: contracts, skills, career functions, exams, activations, documents, trainings

        /// <summary>
        /// Live contracts of the employee with the contract name, oldest start first.
        /// </summary>
        public DataTable GetEmployeeContracts(string idEmployee) =>
            Query("SELECT ec.*, c.name FROM [EmployeesContracts] ec LEFT JOIN [Contracts] c ON c.idContract = ec.idContract WHERE ec.idEmployee = @idEmployee AND ec.deletedAt IS NULL ORDER BY ec.startDate", new { idEmployee });

        /// <summary>
        /// Each of these Del methods stamps deletedAt by the key of its own table through
        /// SoftDelete.
        /// </summary>
        public int DelEmployeeContracts(string selectedIdEmpContract) => SoftDelete("EmployeesContracts", "idEmployeesContracts", selectedIdEmpContract);

        public DataTable GetEmployeeSkills(string idEmployee) =>
            Query("SELECT es.*, s.name FROM [EmployeeSkill] es LEFT JOIN [Skills] s ON s.idSkills = es.idSkill WHERE es.idEmployee = @idEmployee AND es.deletedAt IS NULL ORDER BY s.name", new { idEmployee });

        public int DelEmployeeSkill(string selectedIdEmpSkill) => SoftDelete("EmployeeSkill", "idEmployeeSkill", selectedIdEmpSkill);

        public DataTable GetEmployeeOperationalSkills(string idEmployee) =>
            Query("SELECT eo.*, s.name FROM [EmployeesOperationalSkills] eo LEFT JOIN [Skills] s ON s.idSkills = eo.idSkill WHERE eo.idEmployee = @idEmployee AND eo.deletedAt IS NULL ORDER BY s.name", new { idEmployee });

        public int DelEmployeeOperationalSkill(string selectedIdEmpSkill) => SoftDelete("EmployeesOperationalSkills", "idEmployeesOperationalSkills", selectedIdEmpSkill);

        public DataTable GetEmployeeCareerFunction(string idEmployee) =>
            Query("SELECT ec.*, c.name FROM [EmployeesCareerFunctions] ec LEFT JOIN [CareerFunctions] c ON c.idCareerFunctions = ec.idCareerFunctions WHERE ec.idEmployee = @idEmployee AND ec.deletedAt IS NULL ORDER BY ec.startDate", new { idEmployee });

        // The id is the employee career function row, as in updateEmployeeCareerFunction.
        public int DelEmployeeCareerFunction(string idEmployees) => SoftDelete("EmployeesCareerFunctions", "idEmployeesCareerFunctions", idEmployees);

        public int DelEmployeeAptitudeExam(string selectedIdAptitudeExamsEmployee) => SoftDelete("EmployeesAptitudeExams", "idEmployeesAptitudeExams", selectedIdAptitudeExamsEmployee);

        public int DelEmployeeActivation(string selectedIdActiv) => SoftDelete("EmployeesActivations", "idEmployeesActivations", selectedIdActiv);

        /// <summary>
        /// A blank type list leaves out the IN filter and returns documents of every type.
        /// </summary>
        public DataTable GetEmployeeDocuments(string idEmployee, string listIdDocumentsType) => Query(
            "SELECT d.*, t.name AS documentsTypeName FROM [EmployeesDocuments] d LEFT JOIN [DocumentsType] t ON t.idDocumentsType = d.idDocumentsType WHERE d.idEmployee = @idEmployee AND d.deletedAt IS NULL" +
            (string.IsNullOrWhiteSpace(listIdDocumentsType) ? "" : " AND d.idDocumentsType IN @ids") + " ORDER BY d.name", new { idEmployee, ids = Ids(listIdDocumentsType) });

        /// <summary>
        /// Looks the document up by its own key, not by employee.
        /// </summary>
        public DataTable GetEmployeeDocumentsById(string idDocuments) => Query("SELECT * FROM [EmployeesDocuments] WHERE idEmployeesDocuments = @idDocuments AND deletedAt IS NULL", new { idDocuments });

        public int DelEmployeeDocuments(string idDocument) => SoftDelete("EmployeesDocuments", "idEmployeesDocuments", idDocument);

        /// <summary>
        /// Live trainings of the employee ordered by dateTraining.
        /// </summary>
        public DataTable GetAllTraining(string idEmployee) => Query("SELECT * FROM [Trainings] WHERE idEmployee = @idEmployee AND deletedAt IS NULL ORDER BY dateTraining", new { idEmployee });

        #endregion

        #region Automatic ins and outs

        /// <summary>
        /// Every live rule of every live employee, ordered by employee number.
        /// </summary>
        public DataTable GetAllEmployeesAutomaticInsOuts() => Query(AutomaticInsOutsSql + " ORDER BY e.number");

        /// <summary>
        /// Live rules of one employee, oldest beginDate first.
        /// </summary>
        public DataTable GetEmployeesAutomaticInsOuts(string idEmployee) => Query(AutomaticInsOutsSql + " AND a.idEmployee = @idEmployee ORDER BY a.beginDate", new { idEmployee });

        // Active rules of the employee with days left to run.
        public DataTable GetEmployeesAutomaticInsOutsToProcess(string idEmployee) =>
            Query(AutomaticInsOutsSql + " AND a.idEmployee = @idEmployee AND a.active = 1 AND a.beginDate <= @now AND a.lastRun < @today AND a.lastRun < a.endDate ORDER BY a.beginDate", new { idEmployee, now = DateTime.Now, today = DateTime.Today });

        // The rules shared by several employees, one row per rule.
        public DataTable GetEmployeesAutomaticInsOutsGroup() =>
            Query($"SELECT {AutomaticInsOutsGroup}, COUNT(*) AS numberOfEmployees FROM [EmployeesAutomaticInsOuts] WHERE deletedAt IS NULL GROUP BY {AutomaticInsOutsGroup} ORDER BY movimentType, [time]");

        /// <summary>
        /// Like the grouping above, but beginDate and endDate also split the groups, so the same
        /// rule over different periods gives separate rows.
        /// </summary>
        public DataTable GetEmployeesAutomaticInsOutsGroupWithDate() =>
            Query($"SELECT {AutomaticInsOutsGroup}, beginDate, endDate, COUNT(*) AS numberOfEmployees FROM [EmployeesAutomaticInsOuts] WHERE deletedAt IS NULL GROUP BY {AutomaticInsOutsGroup}, beginDate, endDate ORDER BY beginDate, movimentType, [time]");

        public int DeleteEmployeesAutomaticInsOuts(string idEmployeesAutomaticInsOuts) => SoftDelete("EmployeesAutomaticInsOuts", "idEmployeesAutomaticInsOuts", idEmployeesAutomaticInsOuts);

        #endregion

        #region Scale services

        /// <summary>
        /// A real DELETE, not a soft delete, so the skill rows are gone for good before being added
        /// again.
        /// </summary>
        public int DelAllScaleServiceSkills(string idScaleServices) => Execute("DELETE FROM [ScalesServicesSkills] WHERE idScalesServices = @idScaleServices", new { idScaleServices });

        /// <summary>
        /// Adds one skill row with a new Guid; the table has no createdAt here.
        /// </summary>
        public int AddScaleServiceSkills(string idScaleServices, string skill) =>
            InsertRow("ScalesServicesSkills", new { idScalesServicesSkills = Guid.NewGuid(), idScalesServices = idScaleServices, idSkills = skill });

        /// <summary>
        /// Also a real DELETE, clearing the schedules of the service.
        /// </summary>
        public int DelAllScaleServiceSchedules(string idScaleServices) => Execute("DELETE FROM [ScalesServicesSchedules] WHERE idScalesServices = @idScaleServices", new { idScaleServices });

        /// <summary>
        /// Each bool is stored in the column of the same name, next to the employee count and the
        /// compensation hours.
        /// </summary>
        public int AddScaleServiceSchedules(string idScaleServices, string idSchedules, bool seg, bool ter, bool qua, bool qui, bool sex, bool sab, bool dom, bool vFer, bool fer, bool aFer, int numberOfEmpl, int numberOfHoursCompensation) =>
            InsertRow("ScalesServicesSchedules", new { idScalesServicesSchedules = Guid.NewGuid(), idScalesServices = idScaleServices, idSchedules, seg, ter, qua, qui, sex, sab, dom, vFer, fer, aFer, numberOfEmpl, numberOfHoursCompensation });

        #endregion

        #region Approvals, cost centers, documents types, proof of life

        /// <summary>
        /// Live approvals for one item, in the order they were made.
        /// </summary>
        public DataTable GetApprovalsById(string idGeneral) => Query("SELECT * FROM [Approvals] WHERE idGeneral = @idGeneral AND deletedAt IS NULL ORDER BY createdAt", new { idGeneral });

        /// <summary>
        /// Records one approval step for the item in idGeneral, with its level and count as given.
        /// </summary>
        public string AddApprovals(string typeOfApproval, string idGeneral, string idEmployeesWhoApproved, int numberOfApprovals, int levelOfApproval, bool approved)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("Approvals", new { idApprovals = id, typeOfApproval, idGeneral, idEmployeesWhoApproved, numberOfApprovals, levelOfApproval, approved, createdAt = DateTime.Now }));
        }

        public int DeleteApprovals(string idApprovals) => SoftDelete("Approvals", "idApprovals", idApprovals);

        /// <summary>
        /// This table is keyed by a column named id, and DeleteEmployeesCostCenter soft-deletes by
        /// that key.
        /// </summary>
        public string AddEmployeesCostCenter(string idEmployees, string idCostCenter)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("EmployeesCostCenter", new { id, idEmployees, idCostCenter, createdAt = DateTime.Now }));
        }

        public int DeleteEmployeesCostCenter(string id) => SoftDelete("EmployeesCostCenter", "id", id);

        /// <summary>
        /// The LEFT JOIN keeps links whose cost center row is missing, and rows are ordered by the
        /// cost center name.
        /// </summary>
        public DataTable GetEmployeesCostCenter(string idEmployees) =>
            Query("SELECT ec.*, c.name, c.code FROM [EmployeesCostCenter] ec LEFT JOIN [CostCenter] c ON c.idCostCenter = ec.idCostCenter WHERE ec.idEmployees = @idEmployees AND ec.deletedAt IS NULL ORDER BY c.name", new { idEmployees });

        /// <summary>
        /// Stores the percentage as given; nothing here checks that allocations add up or do not
        /// overlap.
        /// </summary>
        public string AddEmployeesCostCenterAllocation(string idEmployees, string idCostCenter, DateTime startDate, DateTime endDate, int percentage, bool manualChange, bool approved)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("EmployeesCostCenterAllocation", new { id, idEmployees, idCostCenter, startDate, endDate, percentage, manualChange, approved, createdAt = DateTime.Now }));
        }

        public int DeleteEmployeesCostCenterAllocation(string id) => SoftDelete("EmployeesCostCenterAllocation", "id", id);

        /// <summary>
        /// Allocations of the listed employees overlapping the period, oldest first.
        /// </summary>
        public DataTable GetEmployeesCostCenterAllocation(string listIdEmployees, DateTime startDate, DateTime endDate) =>
            Query(CostCenterAllocationSql + " AND a.idEmployees IN @ids AND a.startDate <= @endDate AND a.endDate >= @startDate ORDER BY a.startDate", new { startDate, endDate, ids = Ids(listIdEmployees) });

        /// <summary>
        /// Returns the new id, or "-1" when InsertRow reports no row.
        /// </summary>
        public string AddEmployeesDocumentsType(string idEmployees, string idDocumentsType)
        {
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("EmployeesDocumentsType", new { id, idEmployees, idDocumentsType, createdAt = DateTime.Now }));
        }

        public int DeleteEmployeesDocumentsType(string id) => SoftDelete("EmployeesDocumentsType", "id", id);

        /// <summary>
        /// Document types attached to the employee, ordered by type name.
        /// </summary>
        public DataTable GetEmployeesDocumentsType(string idEmployees) =>
            Query("SELECT et.*, t.name FROM [EmployeesDocumentsType] et LEFT JOIN [DocumentsType] t ON t.idDocumentsType = et.idDocumentsType WHERE et.idEmployees = @idEmployees AND et.deletedAt IS NULL ORDER BY t.name", new { idEmployees });

        /// <summary>
        /// Returns InsertRow's count, not the new id, unlike the other Add methods in this region.
        /// </summary>
        public int AddEmployeesProofOfLife(string idEmployees, DateTime dateProofOfLife, DateTime dateNextProofOfLife, DateTime dateRealProofOfLife, string notes, bool valid) =>
            InsertRow("EmployeesProofOfLife", new { id = Guid.NewGuid(), idEmployees, dateProofOfLife, dateNextProofOfLife, dateRealProofOfLife, notes, valid, createdAt = DateTime.Now });

        public int DeleteEmployeesProofOfLife(string id) => SoftDelete("EmployeesProofOfLife", "id", id);

        /// <summary>
        /// Latest proof of life first.
        /// </summary>
        public DataTable GetEmployeesProofOfLife(string idEmployees) => Query("SELECT * FROM [EmployeesProofOfLife] WHERE idEmployees = @idEmployees AND deletedAt IS NULL ORDER BY dateProofOfLife DESC", new { idEmployees });

        // status: 0 all, 1 valid, 2 not valid.
        public DataTable GetEmployeesProofOfLife(int status, DateTime startDate, DateTime endDate, string listDepartments) =>
            Query(ProofOfLifeSql + DepartmentFilter(listDepartments) + " AND (@status = 0 OR (@status = 1 AND p.valid = 1) OR (@status = 2 AND COALESCE(p.valid, 0) = 0)) ORDER BY p.dateProofOfLife, e.number", new { startDate, endDate, status, departments = Ids(listDepartments) });

        #endregion
    }
}
