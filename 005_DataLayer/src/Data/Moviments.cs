/*
 * Builds and runs the SQL for employee clockings in the Moviments table, and also for their logs,
 * raw terminal clockings, suggested movements and exceptions. Results come back as DataTable or
 * DataSet, or as the counts returned by the Repository helpers. Most movement reads assemble a
 * WHERE tail from short constant fragments that each begin with AND. MovSql wraps that tail with
 * the shared columns, joins, deletedAt test and ORDER BY, and Movs runs it. The "last N" reads
 * fetch the whole ordered result and cut it down in memory with Take. Writes stamp createdAt or
 * updatedAt from the local clock, and nothing here issues a DELETE: rows are flagged, and
 * exceptions are removed by setting deletedAt.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Data
{
    public partial class Moviments : Repository
    {
        /// <summary>
        /// Every other member is a constant or a static helper, so the connection string passed to
        /// Repository is the only per-instance input.
        /// </summary>
        public Moviments(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Returns "-1" when Insert reports zero rows; otherwise returns
        /// SchedulesMovimentsSql.FirstValue of the same values object. Every caller puts its
        /// freshly generated Guid key as the first member of values, and
        /// addMovimentFromTimeTrackMobile feeds the result straight back as the row key, so that
        /// member order must be kept.
        /// </summary>
        string Add(string table, object values) => Insert(table, values) > 0 ? SchedulesMovimentsSql.FirstValue(values) : "-1";
        /// <summary>
        /// Each call gives a new random Guid string, used as the primary key of every row this
        /// class inserts.
        /// </summary>
        static string Id() => Guid.NewGuid().ToString();
        /// <summary>
        /// Reference ids such as movement type, device, user, zones and exception go through
        /// SchedulesMovimentsSql.Id before reaching a column or parameter; employee ids and row
        /// keys are passed without it.
        /// </summary>
        static object Id(string id) => SchedulesMovimentsSql.Id(id);
        /// <summary>
        /// Local clock time, read again on every access, so dateAdd and createdAt in one insert
        /// come from two separate reads.
        /// </summary>
        static DateTime Now => DateTime.Now;

        /// <summary>
        /// Keeps the first count rows and removes the rest from the end, one RemoveAt per pass;
        /// with newest-first order that leaves the newest. Example: 10 rows and count 3 removes
        /// rows 9 down to 3, leaving rows 0 to 2. A count of 0 or less empties the table. The table
        /// passed in is changed and returned, and the database still sends every matching row.
        /// </summary>
        static DataTable Take(DataTable table, int count)
        {
            while (table.Rows.Count > Math.Max(count, 0))
                table.Rows.RemoveAt(table.Rows.Count - 1);
            return table;
        }

        #region Movements: reading
        /// <summary>
        /// m.* already includes manuallyClassified; the extra alias returns the same value under
        /// the single-l name manualyClassified too.
        /// </summary>
        const string MovColumns = "m.*, m.[manuallyClassified] AS manualyClassified, e.[number], e.[name], e.[differentParameters], d.[name] AS deviceName, d.[idCostCenterAffectation], mt.[name] AS mtName";
        /// <summary>
        /// All joins are LEFT, so a movement with no matching employee, device or type still
        /// appears, with nulls in those columns.
        /// </summary>
        const string MovFrom = " FROM [Moviments] m LEFT JOIN [Employees] e ON e.[idEmployees] = m.[idEmployees] LEFT JOIN [Devices] d ON d.[idDevices] = m.[device] LEFT JOIN [MovimentsType] mt ON mt.[idMovimentsType] = m.[movimentType]";
        /// <summary>
        /// Each fragment starts with AND so it can follow MovSql's fixed deletedAt test in any
        /// order, and ends with a space so another fragment can follow. Its parameter names must
        /// exist in the anonymous object, which is why callers rename startDate and endDate to
        /// start and end.
        /// </summary>
        const string Emp = "AND m.[idEmployees] = @idEmployee ";
        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        const string Range = "AND m.[date] >= @start AND m.[date] <= @end ";
        /// <summary>
        /// A null ignored counts as not ignored.
        /// </summary>
        const string Valid = "AND COALESCE(m.[ignored], 0) = 0 ";
        /// <summary>
        /// A null isTimeMoviment counts as a time movement; only rows with 0 are dropped.
        /// </summary>
        const string Time = "AND COALESCE(m.[isTimeMoviment], 1) = 1 ";
        /// <summary>
        /// Null, '0' and '' all mean no task code; WithWorkCode is the exact complement, so
        /// together the two cover every row.
        /// </summary>
        const string NoWorkCode = "AND COALESCE(m.[workCode], '0') IN ('0', '') ";
        const string WithWorkCode = "AND COALESCE(m.[workCode], '0') NOT IN ('0', '') ";
        const string Desc = "m.[date] DESC";

        /// <summary>
        /// Every query built here puts WHERE m.[deletedAt] IS NULL first, so soft-deleted movements
        /// are left out, and an empty where string returns all live rows. order is pasted in as raw
        /// SQL, which lets callers pass multi-column orders such as e.[number], m.[date].
        /// </summary>
        static string MovSql(string where, string order) => "SELECT " + MovColumns + MovFrom + " WHERE m.[deletedAt] IS NULL " + where + " ORDER BY " + order;
        /// <summary>
        /// The default order is oldest first by movement date; passing Desc reverses it for the
        /// last-N readers.
        /// </summary>
        DataTable Movs(string where, object param, string order = "m.[date]") => Query(MovSql(where, order), param);
        const string EmployeesIn = "AND m.[idEmployees] IN @ids "; // the employees as @ids (Ids)
        static string Who(string listIdEmployees) => string.IsNullOrWhiteSpace(listIdEmployees) ? Emp : EmployeesIn;

        // Employees of the user's departments; a user without departments sees everyone.
        const string UserFilter = "AND (e.[idDepartment] IN (SELECT [idDepartment] FROM [UsersDepartment] WHERE [idUsers] = @idUser AND [deletedAt] IS NULL) OR NOT EXISTS (SELECT 1 FROM [UsersDepartment] WHERE [idUsers] = @idUser AND [deletedAt] IS NULL)) ";

        /// <summary>
        /// Goes through MovSql, so a soft-deleted movement returns no row here.
        /// </summary>
        public DataTable GetMovimentByID(string idMov) => Movs("AND m.[idMoviments] = @idMov", new { idMov });

        /// <summary>
        /// Writes its own WHERE without the deletedAt test, so unlike GetMovimentByID it still
        /// returns a soft-deleted movement. It also adds the device location and the username of
        /// the movement's user.
        /// </summary>
        public DataTable GetMovimentDetailsByID(string idMoviment)
            => Query("SELECT " + MovColumns + ", d.[location], u.[username]" + MovFrom + " LEFT JOIN [Users] u ON u.[idUsers] = m.[idUser] WHERE m.[idMoviments] = @idMoviment", new { idMoviment });

        /// <summary>
        /// Exact timestamp match, with ignored movements left out.
        /// </summary>
        public DataTable GetMoviment(string idEmployee, DateTime date) => Movs(Emp + Valid + "AND m.[date] = @date", new { idEmployee, date });
        /// <summary>
        /// Same match as GetMoviment but keeps ignored rows, so it finds any live row with that
        /// employee and timestamp.
        /// </summary>
        public DataTable GetMovimentInDB(string idEmployee, DateTime date) => Movs(Emp + "AND m.[date] = @date", new { idEmployee, date });
        /// <summary>
        /// Also keeps ignored rows, and compares device with the raw string, without Id.
        /// </summary>
        public DataTable GetMovimentFromDevice(string idEmployee, DateTime date, string device) => Movs(Emp + "AND m.[date] = @date AND m.[device] = @device", new { idEmployee, date, device });
        /// <summary>
        /// Counts the live movements of all employees, ignored ones included.
        /// </summary>
        public int getMovimentsCount() => Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [Moviments] WHERE [deletedAt] IS NULL"));

        /// <summary>
        /// The whole interval, ignored movements included.
        /// </summary>
        public DataTable GetEmployeeAllMovimentsFrominterval(string idEmployee, DateTime start, DateTime end) => Movs(Emp + Range, new { idEmployee, start, end });
        /// <summary>
        /// Ignored movements included; sorted by employee number, then date.
        /// </summary>
        public DataTable GetEmployeeAllMovimentsByListIdEmployeesAndInterval(string listIdEmployees, DateTime start, DateTime end) => Movs(EmployeesIn + Range, new { start, end, ids = Ids(listIdEmployees) }, "e.[number], m.[date]");
        /// <summary>
        /// Time movements only, with ignored ones left out.
        /// </summary>
        public DataTable GetAllLastEmployeeMovimentsFrominterval(string idEmployee, DateTime start, DateTime end) => Movs(Emp + Range + Valid + Time, new { idEmployee, start, end });

        /// <summary>
        /// A null approved or approvedBySuperior counts as approved here, unlike the approval lists
        /// below, which match only an explicit 0.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployee, DateTime start, DateTime end, bool onlyApproved)
            => Movs(Emp + Range + Valid + Time + (onlyApproved ? "AND COALESCE(m.[approved], 1) = 1 AND COALESCE(m.[approvedBySuperior], 1) = 1 " : ""), new { idEmployee, start, end });

        /// <summary>
        /// With excludeOwnDate, the movement at exactly date is dropped; date is always sent but
        /// only used under that flag.
        /// </summary>
        public DataSet GetLastEmployeeMovimentsFromintervalAll(string idEmployee, DateTime start, DateTime end, bool excludeOwnDate, DateTime date)
            => QuerySet(MovSql(Emp + Range + Valid + (excludeOwnDate ? "AND m.[date] <> @date " : ""), "m.[date]"), new { idEmployee, start, end, date });

        /// <summary>
        /// Filters on createdAt, the insert time, not on the clocking time, so movements inserted
        /// after date come back even when their clocking date is older.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsFromCreatedAt(string idEmployee, DateTime date) => Movs(Emp + Valid + "AND m.[createdAt] >= @date", new { idEmployee, date });
        /// <summary>
        /// approved = 0 has no COALESCE, so rows with a null approved are not listed. A blank
        /// listIdEmployees means the single idEmployee.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsFromintervalToApprove(string idEmployee, DateTime start, DateTime end, string listIdEmployees) => Movs(Who(listIdEmployees) + Range + Valid + "AND m.[approved] = 0", new { idEmployee, start, end, ids = Ids(listIdEmployees) }, "e.[number], m.[date]");
        /// <summary>
        /// Same as the previous method, applied to approvedBySuperior.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsFromintervalToApproveAdmin(string idEmployee, DateTime start, DateTime end, string listIdEmployees) => Movs(Who(listIdEmployees) + Range + Valid + "AND m.[approvedBySuperior] = 0", new { idEmployee, start, end, ids = Ids(listIdEmployees) }, "e.[number], m.[date]");
        /// <summary>
        /// Same filter as GetAllEmployeeMovimentsWithoutWorkCodeFrominterval, but with ignored
        /// movements left out. accessMoviments true drops the time filter, so access-only movements
        /// come in too.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployee, DateTime start, DateTime end, bool accessMoviments) => Movs(Emp + Range + Valid + NoWorkCode + (accessMoviments ? "" : Time), new { idEmployee, start, end });
        /// <summary>
        /// Any code other than null, '0' or ''.
        /// </summary>
        public DataTable GetLastEmployeeMovimentsWorkCodeFrominterval(string idEmployee, DateTime start, DateTime end) => Movs(Emp + Range + Valid + WithWorkCode, new { idEmployee, start, end });
        public DataTable GetLastEmployeeMovimentsFromintervalWithWorkCode(string idEmployee, DateTime start, DateTime end, string code) => Movs(Emp + Range + Valid + "AND m.[workCode] = @code", new { idEmployee, start, end, code });

        /// <summary>
        /// INNER JOIN plus DISTINCT gives one row per employee with at least one live, non-ignored
        /// movement with that code in the interval. Movements without an employee drop out.
        /// </summary>
        public DataTable GetEmployeeWithWorkCode(string code, DateTime start, DateTime end)
            => Query("SELECT DISTINCT e.[idEmployees], e.[number], e.[name] FROM [Moviments] m INNER JOIN [Employees] e ON e.[idEmployees] = m.[idEmployees] WHERE m.[deletedAt] IS NULL AND m.[workCode] = @code " + Range + Valid + "ORDER BY e.[number]", new { code, start, end });

        /// <summary>
        /// isAccessMoviment = 1 has no COALESCE, so a null flag does not count. Ordered by date
        /// only, so employees are interleaved.
        /// </summary>
        public DataTable GetAccessMovimentsFrominterval(string listIdEmployees, DateTime start, DateTime end) => Movs(EmployeesIn + Range + Valid + "AND m.[isAccessMoviment] = 1", new { start, end, ids = Ids(listIdEmployees) });
        public DataTable GetEmployeesMovimentsFromInterval(string listIdEmployees, DateTime start, DateTime end) => Movs(EmployeesIn + Range + Valid, new { start, end, ids = Ids(listIdEmployees) }, "e.[number], m.[date]");
        /// <summary>
        /// startDate and endDate are renamed to start and end because Range names those parameters.
        /// </summary>
        public DataTable GetDriveMovements(string listIdEmployees, DateTime startDate, DateTime endDate) => Movs(EmployeesIn + Range + Valid + "AND m.[driveMovement] = 1", new { start = startDate, end = endDate, ids = Ids(listIdEmployees) });
        public DataTable GetTaskManagementMovements(string listIdEmployees, DateTime startDate, DateTime endDate) => Movs(EmployeesIn + Range + Valid + "AND m.[idTaskManagement] IS NOT NULL", new { start = startDate, end = endDate, ids = Ids(listIdEmployees) });
        /// <summary>
        /// Same filter as GetEmployeesMovimentsFromInterval, but ordered by date only.
        /// </summary>
        public DataTable GetDeviceMovementsLocation(string idEmployees, DateTime startDate, DateTime endDate) => Movs(EmployeesIn + Range + Valid, new { start = startDate, end = endDate, ids = Ids(idEmployees) });
        /// <summary>
        /// No date limit: returns every non-ignored movement of the listed employees whose exported
        /// flag is 0 or null. UpdateMovimentsExported sets the flag that takes rows off this list.
        /// </summary>
        public DataTable GetMovementsNotExported(string listIdEmployees) => Movs(EmployeesIn + Valid + "AND COALESCE(m.[exported], 0) = 0", new { ids = Ids(listIdEmployees) });
        /// <summary>
        /// Task movements of all employees whose sent flag is 0 or null; null is passed as
        /// parameters because the SQL uses none.
        /// </summary>
        public DataTable GetTaskMovementsNotSentToEticadata() => Movs(Valid + WithWorkCode + "AND COALESCE(m.[sentToEticadata], 0) = 0", null);
        /// <summary>
        /// device is compared with the raw idDevice.
        /// </summary>
        public DataTable GetMovimentsByIdDeviceAndDate(string idDevice, DateTime start, DateTime end) => Movs("AND m.[device] = @idDevice " + Range + Valid, new { idDevice, start, end });
        public DataTable GetMovimentsFromIntervalByDep(string idDep, DateTime start, DateTime end) => Movs("AND e.[idDepartment] = @idDep " + Range + Valid, new { idDep, start, end }, "e.[number], m.[date]");
        /// <summary>
        /// The department list goes through Ids into the IN parameter.
        /// </summary>
        public DataTable GetMovimentsFromIntervalByDepList(List<string> idDep, DateTime start, DateTime end) => Movs("AND e.[idDepartment] IN @ids " + Range + Valid, new { start, end, ids = Ids(idDep) }, "e.[number], m.[date]");
        public DataTable GetMovimentsFromIntervalByEmpl(List<string> idEmpl, DateTime start, DateTime end) => Movs(EmployeesIn + Range + Valid, new { start, end, ids = Ids(idEmpl) }, "e.[number], m.[date]");
        /// <summary>
        /// Rows written by addMovimentFromTimeTrackMobile that updateMovimentsNotTrated has not
        /// marked yet; a null trated counts as untreated here.
        /// </summary>
        public DataTable GetMovimentsFromMobile() => Movs("AND m.[fromMobile] = 1 AND COALESCE(m.[trated], 0) = 0", null);
        /// <summary>
        /// Only an explicit trated = 0, so unlike GetMovimentsFromMobile a null trated is not
        /// listed, and ignored rows are included.
        /// </summary>
        public DataTable GetMovimentsNotTrated() => Movs("AND m.[trated] = 0", null);

        /// <summary>
        /// The window runs from midnight of date to one second before the next midnight. Results
        /// are newest first and not trimmed, so the first row is the day's last movement.
        /// </summary>
        public DataTable GetLastMovimentFromDate(string idEmployee, DateTime date) => Movs(Emp + Range + Valid, new { idEmployee, start = date.Date, end = date.Date.AddDays(1).AddSeconds(-1) }, Desc);
        public DataTable GetLastMovimentFromDateFiltredByMovimentType(string idEmployee, DateTime date, string idMovimentType) => Movs(Emp + Range + Valid + "AND m.[movimentType] = @idMovimentType", new { idEmployee, start = date.Date, end = date.Date.AddDays(1).AddSeconds(-1), idMovimentType }, Desc);
        /// <summary>
        /// date is inclusive. Example: numbMovs 2 returns the two newest movements at or before
        /// date, newest first.
        /// </summary>
        public DataTable GetLastMovimentFromDateTime(int numbMovs, string idEmployee, DateTime date) => Take(Movs(Emp + Valid + "AND m.[date] <= @date", new { idEmployee, date }, Desc), numbMovs);
        /// <summary>
        /// Same as GetLastMovimentFromDateTime, restricted to time movements.
        /// </summary>
        public DataTable GetLastTimeMovimentFromDateTime(int numbMovs, string idEmployee, DateTime date) => Take(Movs(Emp + Valid + Time + "AND m.[date] <= @date", new { idEmployee, date }, Desc), numbMovs);
        /// <summary>
        /// Same as GetLastMovimentFromDateTime, but only movements with a task code.
        /// </summary>
        public DataTable GetLastMovimentFromDateTimeExteriorWork(int numbMovs, string idEmployee, DateTime date) => Take(Movs(Emp + Valid + WithWorkCode + "AND m.[date] <= @date", new { idEmployee, date }, Desc), numbMovs);
        /// <summary>
        /// Uses a strict &gt; with ascending order, so Take keeps the numbMovs earliest movements
        /// after date, oldest first. A movement exactly at date is returned by
        /// GetLastMovimentFromDateTime instead.
        /// </summary>
        public DataTable GetNextMovimentFromDateTime(int numbMovs, string idEmployee, DateTime date) => Take(Movs(Emp + Valid + "AND m.[date] > @date", new { idEmployee, date }), numbMovs);
        public DataTable GetLastTimeMovementFromInterval(int numbMovs, string idEmployee, DateTime startDate, DateTime endDate) => Take(Movs(Emp + Range + Valid + Time, new { idEmployee, start = startDate, end = endDate }, Desc), numbMovs);
        /// <summary>
        /// No date limit; all of the employee's live movements are read before Take.
        /// </summary>
        public DataTable GetLastEmployeeMoviments(string idEmployee, int numberOfMovs) => Take(Movs(Emp + Valid, new { idEmployee }, Desc), numberOfMovs);
        /// <summary>
        /// No Valid filter, so an ignored movement can be the device's last one.
        /// </summary>
        public DataTable GetDeviceLastMoviment(string idDevice) => Take(Movs("AND m.[device] = @idDevice", new { idDevice }, Desc), 1);

        public DataTable GetLastMovimentFromEachEmployee(DateTime date)
            => Movs(Valid + "AND m.[date] = (SELECT MAX(m2.[date]) FROM [Moviments] m2 WHERE m2.[idEmployees] = m.[idEmployees] AND m2.[deletedAt] IS NULL AND COALESCE(m2.[ignored], 0) = 0 AND m2.[date] <= @date)", new { date }, "e.[number]");

        // The facade always passes false, 0 and "" for arg5, arg6 and arg8.
        public DataTable GetLastMoviments(int numberOfMovs, string idUser, DateTime startDate, DateTime endDate, bool arg5, int arg6, string idDevices, string arg8)
            => Take(Movs(Range + Valid + UserFilter + (string.IsNullOrWhiteSpace(idDevices) ? "" : "AND m.[device] IN @ids "), new { start = startDate, end = endDate, idUser = Id(idUser), ids = Ids(idDevices) }, Desc), numberOfMovs);

        /// <summary>
        /// UserFilter tests e.[idDepartment], so for a user with departments, a movement whose
        /// employee is missing from the LEFT JOIN has a null department and is left out.
        /// </summary>
        public DataTable GetLastMovimentsTasks(int numberOfMovs, string idUser) => Take(Movs(Valid + WithWorkCode + UserFilter, new { idUser = Id(idUser) }, Desc), numberOfMovs);
        /// <summary>
        /// The full list of live movement types, in alphabetical order.
        /// </summary>
        public DataTable GetMovimentsTypeToMobile() => Query("SELECT * FROM [MovimentsType] WHERE [deletedAt] IS NULL ORDER BY [name]");
        #endregion

        #region Movements: writing
        /// <summary>
        /// Shorter overload: no coordinates, and not manually classified.
        /// </summary>
        public string addMoviment(DateTime date, string idEmp, string movType, string device, string photo, string idUser, string just, string workCode, bool approved, bool isTimeMoviment, bool isAccessMoviment, bool approvedBySuperior, int insertType, string idZones, bool driveMovement)
            => addMoviment(date, idEmp, movType, device, photo, idUser, just, workCode, "", "", approved, isTimeMoviment, isAccessMoviment, approvedBySuperior, insertType, false, idZones, driveMovement);

        /// <summary>
        /// day, month and year are split out of date so they match it; updateMovimentTypeAndDate
        /// rewrites all four together. Latitude and longitude strings go through
        /// SharedUtils.GetDouble. Returns the new id, or "-1".
        /// </summary>
        public string addMoviment(DateTime date, string idEmp, string movimentType, string device, string photo, string idUser, string just, string workCode, string latitude, string longitude, bool approved, bool isTimeMoviment, bool isAccessMoviment, bool approvedBySuperior, int insertType, bool manualyClassified, string idZones, bool driveMovement)
            => Add("Moviments", new { idMoviments = Id(), idEmployees = idEmp, date, day = date.Day, month = date.Month, year = date.Year, movimentType = Id(movimentType), device = Id(device), photo, justification = just, idUser = Id(idUser), workCode, latitude = SharedUtils.GetDouble(latitude), longitude = SharedUtils.GetDouble(longitude), approved, isTimeMoviment, isAccessMoviment, approvedBySuperior, insertType, manuallyClassified = manualyClassified, idZones = Id(idZones), driveMovement, ignored = false, dateAdd = Now, createdAt = Now });

        // Mobile clockings wait (trated = 0) until the service takes them (updateMovimentsNotTrated).
        public string addMovimentFromTimeTrackMobile(DateTime date, string idEmp, string movimentType, string device, string photo, string idUser, string just, string workCode, string latitude, string longitude, bool approved, bool isTimeMoviment, bool isAccessMoviment, bool approvedBySuperior, string streetName, string infoString, string descriptionA, string descriptionB, string descriptionC, string descriptionD, bool driveMovement)
        {
            // Inserted with insertType 0 and no zone.
            string id = addMoviment(date, idEmp, movimentType, device, photo, idUser, just, workCode, latitude, longitude, approved, isTimeMoviment, isAccessMoviment, approvedBySuperior, 0, false, "", driveMovement);
            // The mobile columns are written only after a successful insert; fromMobile true and
            // trated false put the row in GetMovimentsFromMobile. The returned id does not depend
            // on this Update's count.
            if (id != "-1")
                Update("Moviments", new { idMoviments = id, streetName, infoString, descriptionA, descriptionB, descriptionC, descriptionD, fromMobile = true, trated = false });
            return id;
        }

        /// <summary>
        /// Flags the row rather than deleting it: readers using Valid then skip it, while
        /// GetMovimentInDB and GetMovimentByID still return it.
        /// </summary>
        public int setMovimentIgnored(string idMoviment, bool ignored) => Update("Moviments", new { idMoviments = idMoviment, ignored, updatedAt = Now });
        public int updateMovimentApproved(string idMoviment, bool approved) => Update("Moviments", new { idMoviments = idMoviment, approved, updatedAt = Now });
        public int updateMovimentApprovedAdmin(string idMoviment, bool approvedBySuperior) => Update("Moviments", new { idMoviments = idMoviment, approvedBySuperior, updatedAt = Now });
        /// <summary>
        /// trated true takes the row out of GetMovimentsFromMobile and GetMovimentsNotTrated.
        /// </summary>
        public int updateMovimentsNotTrated(string idMoviment) => Update("Moviments", new { idMoviments = idMoviment, trated = true, updatedAt = Now });
        public int updateManualyClassified(string idMoviment) => updateManualyClassifiedValue(idMoviment, true);
        public int updateManualyClassifiedValue(string idMoviment, bool value) => Update("Moviments", new { idMoviments = idMoviment, manuallyClassified = value, updatedAt = Now });
        public int updateMovimentWorkCode(string idMoviment, string workCode) => Update("Moviments", new { idMoviments = idMoviment, workCode, updatedAt = Now });
        public int updateMovimentType(string idMoviment, string idMovimentType) => Update("Moviments", new { idMoviments = idMoviment, movimentType = idMovimentType, updatedAt = Now });
        public int updateMovimentTypeAndManualyClassified(string idMoviment, string idMovimentType, bool manualyClassified) => Update("Moviments", new { idMoviments = idMoviment, movimentType = idMovimentType, manuallyClassified = manualyClassified, updatedAt = Now });
        public int updateMovimentTypeAndWorkCode(string idMoviment, string idMovimentType, string workCode) => Update("Moviments", new { idMoviments = idMoviment, movimentType = idMovimentType, workCode, updatedAt = Now });
        /// <summary>
        /// Keeps day, month and year in step with the new date, as addMoviment does.
        /// </summary>
        public int updateMovimentTypeAndDate(string idMoviment, string idMovimentType, DateTime date) => Update("Moviments", new { idMoviments = idMoviment, movimentType = idMovimentType, date, day = date.Day, month = date.Month, year = date.Year, updatedAt = Now });
        /// <summary>
        /// The movement type is stored raw, while idZones goes through Id.
        /// </summary>
        public int updateMovimentType(string idMoviment, string idMovimentType, bool isTimeMoviment, bool isAccessMoviment, bool ignoreToBreakTime, string idZones) => Update("Moviments", new { idMoviments = idMoviment, movimentType = idMovimentType, isTimeMoviment, isAccessMoviment, ignoreToBreakTime, idZones = Id(idZones), updatedAt = Now });
        public int updateTimeAccessMoviment(string idMoviment, bool isTimeMoviment, bool isAccessMoviment, bool ignoreToBreakTime, string idZones) => Update("Moviments", new { idMoviments = idMoviment, isTimeMoviment, isAccessMoviment, ignoreToBreakTime, idZones = Id(idZones), updatedAt = Now });

        /// <summary>
        /// COALESCE keeps the stored movimentType when the parameter is null, so a call can change
        /// insertType and the flags alone. The row is named in the WHERE clause.
        /// </summary>
        public int updateMovimentInsertType(string idMoviment, int insertType, bool isTimeMoviment, bool isAccessMoviment, string movimentType)
            => Execute("UPDATE [Moviments] SET [insertType] = @insertType, [isTimeMoviment] = @isTimeMoviment, [isAccessMoviment] = @isAccessMoviment, [movimentType] = COALESCE(@movimentType, [movimentType]), [updatedAt] = @now WHERE [idMoviments] = @idMoviment",
                new { insertType, isTimeMoviment, isAccessMoviment, movimentType = Id(movimentType), now = Now, idMoviment });

        /// <summary>
        /// idMoviments is a list string turned by Ids into the IN parameter; every listed row gets
        /// the same zone.
        /// </summary>
        public int UpdateMovementsZones(string idMoviments, string idZones) => Execute("UPDATE [Moviments] SET [idZones] = @idZones, [updatedAt] = @now WHERE [idMoviments] IN @ids", new { idZones = Id(idZones), now = Now, ids = Ids(idMoviments) });
        /// <summary>
        /// Sets the flag read by GetMovementsNotExported.
        /// </summary>
        public int UpdateMovimentsExported(string listIdMoviments) => Execute("UPDATE [Moviments] SET [exported] = 1, [updatedAt] = @now WHERE [idMoviments] IN @ids", new { now = Now, ids = Ids(listIdMoviments) });
        /// <summary>
        /// Sets the flag read by GetTaskMovementsNotSentToEticadata and by the onlyNotSent option
        /// of GetEmployeesWithNewExitTaskMovsOnPeriod.
        /// </summary>
        public int UpdateMovimentsSentToEticadata(string listIdMoviments) => Execute("UPDATE [Moviments] SET [sentToEticadata] = 1, [updatedAt] = @now WHERE [idMoviments] IN @ids", new { now = Now, ids = Ids(listIdMoviments) });
        #endregion

        #region Movement logs, GPRS and suggested movements
        /// <summary>
        /// Ends with a space so conditions can be appended; the LEFT JOIN keeps logs without a
        /// matching employee.
        /// </summary>
        const string Logs = "SELECT l.*, e.[number], e.[name] FROM [MovimentsLogs] l LEFT JOIN [Employees] e ON e.[idEmployees] = l.[idEmployees] WHERE l.[deletedAt] IS NULL ";

        /// <summary>
        /// day, month and year are taken as given rather than derived from date, so the caller must
        /// keep them consistent. idDevice goes through Id.
        /// </summary>
        public int AddMovimentsLogs(string idEmployee, DateTime date, int day, int month, int year, int accessMethod, string idDevice)
            => Insert("MovimentsLogs", new { idMovimentsLogs = Id(), idEmployees = idEmployee, date, day, month, year, accessMethod, idDevice = Id(idDevice), createdAt = Now });

        public DataTable GetMovimentLog(string idEmployee, DateTime date) => Query(Logs + "AND l.[idEmployees] = @idEmployee AND l.[date] = @date", new { idEmployee, date });
        public DataTable GetLastEmployeeMovimentsLogsFrominterval(string idEmployee, DateTime start, DateTime end) => Query(Logs + "AND l.[idEmployees] = @idEmployee AND l.[date] >= @start AND l.[date] <= @end ORDER BY l.[date]", new { idEmployee, start, end });
        /// <summary>
        /// Same rows, in the same order, as GetLastEmployeeMovimentsLogsFrominterval.
        /// </summary>
        public DataTable GetEmployeeALLMovimentsLogsFrominterval(string idEmployee, DateTime start, DateTime end) => GetLastEmployeeMovimentsLogsFrominterval(idEmployee, start, end);
        /// <summary>
        /// date is inclusive; results are newest first and cut by Take.
        /// </summary>
        public DataTable GetLastMovimentLogFromDateTime(int numbMovs, string idEmployee, DateTime date) => Take(Query(Logs + "AND l.[idEmployees] = @idEmployee AND l.[date] <= @date ORDER BY l.[date] DESC", new { idEmployee, date }), numbMovs);
        public DataTable GetDeviceLastMovimentLog(string idDevice) => Take(Query(Logs + "AND l.[idDevice] = @idDevice ORDER BY l.[date] DESC", new { idDevice }), 1);

        /// <summary>
        /// Every numeric terminal field is stored as text. trated comes from the caller, while
        /// ignored always starts false.
        /// </summary>
        public int AddGprsMoviment(int userID, DateTime checktime, int checktype, int verifycode, string sensorID, string memoInfo, int workCode, int machine, bool trated)
            => Insert("GprsMoviments", new { idGprsMoviments = Id(), userID = userID.ToString(), checktime, checktype = checktype.ToString(), verifycode = verifycode.ToString(), sensorID, memoInfo, workCode = workCode.ToString(), machine = machine.ToString(), trated, ignored = false, createdAt = Now });

        // A clocking pushed by the terminal (ADMS): user pin, time, status, verify mode and the terminal id.
        public int AddGprsMovimentNew(string pin, string time, string status, string verify, string id)
            => Insert("GprsMoviments", new { idGprsMoviments = Id(), userID = pin, checktime = Convert.ToDateTime(time), checktype = status, verifycode = verify, sensorID = id, trated = false, ignored = false, createdAt = Now });

        /// <summary>
        /// Oldest first by checktime. trated and ignored are compared with 0 without COALESCE, so
        /// rows with null flags are not returned; both GPRS inserts set them to false.
        /// </summary>
        public DataSet GetGprsMovimentNotTrated() => QuerySet("SELECT * FROM [GprsMoviments] WHERE [trated] = 0 AND [ignored] = 0 AND [deletedAt] IS NULL ORDER BY [checktime]");
        /// <summary>
        /// Sets only ignored and leaves trated as it is.
        /// </summary>
        public int setGPRSMovimentIgnored(string idGPRSMov) => Update("GprsMoviments", new { idGprsMoviments = idGPRSMov, ignored = true, updatedAt = Now });

        /// <summary>
        /// Returns the new id or "-1"; the movement type and exception id go through Id.
        /// </summary>
        public string addMovimentSuggested(DateTime date, string idEmp, string movimentType, string idExc)
            => Add("MovimentsSuggested", new { idMovimentsSuggested = Id(), date, idEmployees = idEmp, movimentType = Id(movimentType), idException = Id(idExc), createdAt = Now });

        /// <summary>
        /// Suggestions of one exception, oldest first.
        /// </summary>
        public DataSet GetExceptionSuggestedMovs(string idExc) => QuerySet("SELECT * FROM [MovimentsSuggested] WHERE [idException] = @idExc AND [deletedAt] IS NULL ORDER BY [date]", new { idExc });
        #endregion

        #region Exceptions
        /// <summary>
        /// The INNER JOIN on Employees hides any exception whose employee row is missing; type name
        /// and description come through a LEFT JOIN. Ends with a space so filters can follow.
        /// </summary>
        const string Exceptions = "SELECT x.*, e.[number], e.[name], e.[idDepartment], et.[name] AS exceptionName, et.[description] AS exceptionDescription FROM [Exceptions] x INNER JOIN [Employees] e ON e.[idEmployees] = x.[idEmployee] LEFT JOIN [ExceptionType] et ON et.[idExceptionType] = x.[exceptionType] WHERE x.[deletedAt] IS NULL ";
        /// <summary>
        /// Both columns are compared with 0, so null flags do not count as open.
        /// </summary>
        const string NotTrated = "AND x.[trated] = 0 AND x.[ignored] = 0 ";

        /// <summary>
        /// description goes into comments. New exceptions start with trated and ignored false,
        /// which puts them in the NotTrated lists.
        /// </summary>
        public string addException(DateTime date, string idEmployee, string idMoviment, string exceptionType, int priority, string description)
            => Add("Exceptions", new { idException = Id(), date, day = date.Day, month = date.Month, year = date.Year, idEmployee, idMoviment = Id(idMoviment), exceptionType = Id(exceptionType), priority, trated = false, ignored = false, comments = description, createdAt = Now });

        // exceptionType comes as an int here and the column holds the type id, so it is left as it is.
        public int changeException(string idException, DateTime date, string idEmployee, string idMoviment, int exceptionType, int priority, string description, bool trated, bool ignored)
            => Update("Exceptions", new { idException, date, day = date.Day, month = date.Month, year = date.Year, idEmployee, idMoviment = Id(idMoviment), priority, comments = description, trated, ignored, updatedAt = Now });

        public int setExceptionTrated(string idException, bool trated) => Update("Exceptions", new { idException, trated, updatedAt = Now });
        public int setExceptionIgnored(string idException, bool ignored) => Update("Exceptions", new { idException, ignored, updatedAt = Now });

        /// <summary>
        /// Soft delete by setting deletedAt. Because of the IS NULL test, rows deleted earlier keep
        /// their first deletedAt.
        /// </summary>
        public int DeleteExceptions(string listIdEmployees, DateTime startDate, DateTime endDate)
            => Execute("UPDATE [Exceptions] SET [deletedAt] = @now WHERE [deletedAt] IS NULL AND [idEmployee] IN @ids AND [date] >= @startDate AND [date] <= @endDate", new { now = Now, startDate, endDate, ids = Ids(listIdEmployees) });

        /// <summary>
        /// Whole-day window, from midnight to one second before the next midnight.
        /// </summary>
        public DataSet GetEmployeeExceptionFromDate(string idEmployee, DateTime date) => GetEmployeeExceptionFromDateInterval(idEmployee, date.Date, date.Date.AddDays(1).AddSeconds(-1));
        public DataSet GetEmployeeExceptionFromDateInterval(string idEmployee, DateTime start, DateTime stop) => QuerySet(Exceptions + "AND x.[idEmployee] = @idEmployee AND x.[date] >= @start AND x.[date] <= @stop ORDER BY x.[date]", new { idEmployee, start, stop });
        /// <summary>
        /// All open exceptions the user may see, with no date limit.
        /// </summary>
        public DataSet GetNotTratedExceptions(string idUser) => QuerySet(Exceptions + NotTrated + UserFilter + "ORDER BY x.[date]", new { idUser = Id(idUser) });

        /// <summary>
        /// A blank name or department adds no condition, though both parameters are still sent. The
        /// name is wrapped in %, so "sil" becomes %sil% and matches any name containing it.
        /// </summary>
        public DataSet GetNotTratedShowExceptions(string idUser, string emplName, string department, DateTime start, DateTime stop)
            => QuerySet(Exceptions + NotTrated + UserFilter + "AND x.[date] >= @start AND x.[date] <= @stop " + (string.IsNullOrWhiteSpace(emplName) ? "" : "AND e.[name] LIKE @emplName ") + (string.IsNullOrWhiteSpace(department) ? "" : "AND e.[idDepartment] = @department ") + "ORDER BY x.[date]",
                new { idUser = Id(idUser), start, stop, emplName = "%" + emplName + "%", department = department ?? "" });
        #endregion
    }
}
