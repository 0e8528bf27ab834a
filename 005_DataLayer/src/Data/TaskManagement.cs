/*
 * Reads and edits tasks, their sectors, and the movements that record an employee or a machine
 * working on a task in a sector. Every movement read is built from MovSql. The running filter
 * marks a movement as open while its endDate is null or not later than MinDate. Writes to tasks
 * and movements go through UpdateTask and UpdateMovement. These add updatedAt and require the
 * parameter object to carry the key and now. Deleting a movement only sets deletedAt, and every
 * movement read excludes such rows.
 */
using System;
using System.Data;

namespace Data
{
    /// <summary>
    /// Tasks and the work of employees or machines on them (TaskManagementEmployeesOrMachinesMovements).
    /// A movement is running while its endDate is not set (at most the program's minimum date).
    /// </summary>
    public partial class TaskManagement : Repository
    {
        /// <summary>
        /// The inner join drops movements whose task row is missing. The left joins keep movements
        /// with no employee or no machine, so employeeName or machineName may be null. Callers
        /// append " AND ..." conditions after the closing WHERE.
        /// </summary>
        const string MovSql = "SELECT m.*, t.name AS taskName, e.number AS employeeNumber, e.name AS employeeName, mc.name AS machineName FROM [TaskManagementEmployeesOrMachinesMovements] m INNER JOIN [TaskManagement] t ON t.idTaskManagement = m.idTaskManagement LEFT JOIN [Employees] e ON e.idEmployees = m.idEmployees LEFT JOIN [Machines] mc ON mc.idMachines = m.idMachines WHERE m.deletedAt IS NULL";
        const string Running = " AND (m.endDate IS NULL OR m.endDate <= @minDate)";
        /// <summary>
        /// The test mc.idMachines IS NOT NULL keeps only movements tied to an existing machine.
        /// This leaves the running machine work that the given employee started on this task and
        /// sector.
        /// </summary>
        const string MachinesSql = MovSql + Running + " AND m.idEmployeesThatStarted = @idEmployees AND m.idTaskManagement = @idTaskManagement AND m.idSectors = @idSectors AND mc.idMachines IS NOT NULL";

        public TaskManagement(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Evaluated again on each access, so each query gets the current minimum date.
        /// </summary>
        static DateTime MinDate => SharedUtils.GetMinimunDate();

        // tasks
        public int UpdateTaskManagementIgnoreToSgm(string idTaskManagement, bool ignoreToSgm) => UpdateTask("ignoreToSgm = @ignoreToSgm", new { idTaskManagement, ignoreToSgm, now = DateTime.Now });

        /// <summary>
        /// Changes name and idEmployees together in one statement and leaves the other columns
        /// untouched.
        /// </summary>
        public int UpdateTaskManagementName(string idTaskManagement, string name, string idEmployees) => UpdateTask("name = @name, idEmployees = @idEmployees", new { idTaskManagement, name, idEmployees, now = DateTime.Now });

        public int UpdateTaskManagementNameAndDevice(string idTaskManagement, string name, string nameDevice) => UpdateTask("name = @name, nameDevice = @nameDevice", new { idTaskManagement, name, nameDevice, now = DateTime.Now });

        /// <summary>
        /// The set fragment is concatenated into the SQL, and every caller here passes a constant
        /// fragment. param must expose idTaskManagement and now, otherwise the statement has
        /// unbound parameters.
        /// </summary>
        int UpdateTask(string set, object param) => Execute("UPDATE [TaskManagement] SET " + set + ", updatedAt = @now WHERE idTaskManagement = @idTaskManagement", param);

        /// <summary>Sets active on the tasks created before date.</summary>
        public int UpdateTaskManagementActiveByCreatedAt(bool active, DateTime date) =>
            Execute("UPDATE [TaskManagement] SET active = @active, updatedAt = @now WHERE createdAt < @date AND deletedAt IS NULL", new { active, date, now = DateTime.Now });

        /// <summary>
        /// Returns one row per task and sector link, with the sector id added to the task columns.
        /// A task linked twice to the sector appears twice.
        /// </summary>
        public DataTable GetTasksInSector(string idSectors) =>
            Query("SELECT t.*, ts.idSectors FROM [TaskManagement] t INNER JOIN [TaskManagementSectors] ts ON ts.idTaskManagement = t.idTaskManagement WHERE ts.idSectors = @idSectors AND ts.deletedAt IS NULL AND t.deletedAt IS NULL ORDER BY t.name", new { idSectors });

        // sectors
        public DataTable GetSectorsByUserAndTask(string idUsers, string idTaskManagement) =>
            Query("SELECT s.* FROM [Sectors] s INNER JOIN [UsersSectors] us ON us.idSectors = s.idSectors INNER JOIN [TaskManagementSectors] ts ON ts.idSectors = s.idSectors WHERE us.idUsers = @idUsers AND ts.idTaskManagement = @idTaskManagement AND us.deletedAt IS NULL AND ts.deletedAt IS NULL AND s.deletedAt IS NULL ORDER BY s.name",
                new { idUsers, idTaskManagement });

        /// <summary>Tasks of the sectors (quoted id list) with their movements of the period; showAllTasks also lists tasks without movements.</summary>
        public DataTable GetSectorsTasksAndMovements(string listIdSectors, DateTime startDate, DateTime endDate, bool showAllTasks, string idEmployees) =>
            Query("SELECT s.idSectors, s.name AS sectorName, t.idTaskManagement, t.name AS taskName, m.* FROM [TaskManagementSectors] ts INNER JOIN [Sectors] s ON s.idSectors = ts.idSectors INNER JOIN [TaskManagement] t ON t.idTaskManagement = ts.idTaskManagement " +
                "LEFT JOIN [TaskManagementEmployeesOrMachinesMovements] m ON m.idTaskManagement = t.idTaskManagement AND m.idSectors = s.idSectors AND m.deletedAt IS NULL AND m.startDate >= @startDate AND m.startDate <= @endDate" + (string.IsNullOrEmpty(idEmployees) ? "" : " AND m.idEmployees = @idEmployees") +
                " WHERE ts.idSectors IN @ids AND ts.deletedAt IS NULL AND t.deletedAt IS NULL AND (@showAllTasks = 1 OR m.idTaskManagementEmployeesOrMachinesMovements IS NOT NULL) ORDER BY s.name, t.name, m.startDate",
                new { startDate, endDate, showAllTasks, idEmployees, ids = Ids(listIdSectors) });

        /// <summary>
        /// Returns each sector at most once when it has non-deleted movements. With showAll=true
        /// approval is ignored. With showAll=false and showApproved=false, only sectors with at
        /// least one unapproved movement are listed.
        /// </summary>
        public DataTable GetTaskManagementSectorsValidation(bool showApproved, bool showAll) =>
            Query("SELECT DISTINCT s.idSectors, s.name FROM [Sectors] s INNER JOIN [TaskManagementEmployeesOrMachinesMovements] m ON m.idSectors = s.idSectors WHERE m.deletedAt IS NULL AND s.deletedAt IS NULL AND (@showAll = 1 OR m.approved = @showApproved) ORDER BY s.name",
                new { showApproved, showAll });

        // movements
        public int InsertTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, string idEmployees, string idMachines, string idSectors, string idEmployeesThatStarted, string idEmployeesThatFinished, DateTime startDate, DateTime endDate, string done, bool onBreak, bool approved, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations) =>
            Execute("INSERT INTO [TaskManagementEmployeesOrMachinesMovements] (idTaskManagementEmployeesOrMachinesMovements, idTaskManagement, idEmployees, idMachines, idSectors, idEmployeesThatStarted, idEmployeesThatFinished, startDate, endDate, done, onBreak, approved, extraHours, breakHours, driveHours, observations, createdAt) " +
                "VALUES (@id, @idTaskManagement, @idEmployees, @idMachines, @idSectors, @idEmployeesThatStarted, @idEmployeesThatFinished, @startDate, @endDate, @done, @onBreak, @approved, @extraHours, @breakHours, @driveHours, @observations, @now)",
                new { id = Guid.NewGuid(), idTaskManagement, idEmployees, idMachines, idSectors, idEmployeesThatStarted, idEmployeesThatFinished, startDate, endDate, done, onBreak, approved, extraHours, breakHours, driveHours, observations, now = DateTime.Now });

        /// <summary>
        /// A soft delete: the row stays in the table, and MovSql's deletedAt filter hides it from
        /// every read here.
        /// </summary>
        public int DeleteTaskManagementEmployeesOrMachinesMovementsById(string idTaskManagementEmployeesOrMachinesMovements) =>
            UpdateMovement("deletedAt = @now", new { idTaskManagementEmployeesOrMachinesMovements, now = DateTime.Now });

        /// <summary>
        /// Changes only the break flag. This decides which of the two machine queries at the end
        /// returns a running machine movement.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(string idTaskManagementEmployeesOrMachinesMovements, bool onBreak) =>
            UpdateMovement("onBreak = @onBreak", new { idTaskManagementEmployeesOrMachinesMovements, onBreak, now = DateTime.Now });

        public int UpdateTaskManagementEmployeesOrMachinesMovementsApproved(string idTaskManagementEmployeesOrMachinesMovements, bool approved) =>
            UpdateMovement("approved = @approved", new { idTaskManagementEmployeesOrMachinesMovements, approved, now = DateTime.Now });

        /// <summary>
        /// Both dates are overwritten. Setting endDate to the minimum date or earlier makes the
        /// movement count as running again.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsDates(string idTaskManagementEmployeesOrMachinesMovements, DateTime startDate, DateTime endDate) =>
            UpdateMovement("startDate = @startDate, endDate = @endDate", new { idTaskManagementEmployeesOrMachinesMovements, startDate, endDate, now = DateTime.Now });

        public int UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(string idTaskManagementEmployeesOrMachinesMovements, DateTime normalHours) =>
            UpdateMovement("normalHours = @normalHours", new { idTaskManagementEmployeesOrMachinesMovements, normalHours, now = DateTime.Now });

        /// <summary>
        /// Writes every validated field and the approval in a single statement, so a partial
        /// validation cannot be stored.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsValidation(string idTaskManagementEmployeesOrMachinesMovements, DateTime startDate, DateTime endDate, DateTime normalHours, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations, bool approved) =>
            UpdateMovement("startDate = @startDate, endDate = @endDate, normalHours = @normalHours, extraHours = @extraHours, breakHours = @breakHours, driveHours = @driveHours, observations = @observations, approved = @approved",
                new { idTaskManagementEmployeesOrMachinesMovements, startDate, endDate, normalHours, extraHours, breakHours, driveHours, observations, approved, now = DateTime.Now });

        /// <summary>
        /// Follows the same rules as UpdateTask: the fragment is a constant, and param must carry
        /// the movement id and now.
        /// </summary>
        int UpdateMovement(string set, object param) =>
            Execute("UPDATE [TaskManagementEmployeesOrMachinesMovements] SET " + set + ", updatedAt = @now WHERE idTaskManagementEmployeesOrMachinesMovements = @idTaskManagementEmployeesOrMachinesMovements", param);

        /// <summary>
        /// All four ids must match with =. Under standard SQL null comparison, a null idEmployees
        /// or idMachines matches nothing, so this cannot find a movement whose employee or machine
        /// is empty. Newest rows come first.
        /// </summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idEmployees, string idMachines, string idTaskManagement, string idSectors) =>
            Query(MovSql + " AND m.idEmployees = @idEmployees AND m.idMachines = @idMachines AND m.idTaskManagement = @idTaskManagement AND m.idSectors = @idSectors ORDER BY m.startDate DESC", new { idEmployees, idMachines, idTaskManagement, idSectors });

        /// <summary>idTaskManagementList is a quoted id list.</summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idTaskManagementList, DateTime startDate, DateTime endDate) =>
            Query(MovSql + " AND m.idTaskManagement IN @ids AND m.startDate >= @startDate AND m.startDate <= @endDate ORDER BY m.startDate", new { startDate, endDate, ids = Ids(idTaskManagementList) });

        /// <summary>showAll: approved or not; otherwise those whose approved equals showApproved.</summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, bool showApproved, bool showAll, DateTime startDate, DateTime endDate) =>
            Query(MovSql + " AND m.idTaskManagement = @idTaskManagement AND (@showAll = 1 OR m.approved = @showApproved) AND m.startDate >= @startDate AND m.startDate <= @endDate ORDER BY m.startDate",
                new { idTaskManagement, showApproved, showAll, startDate, endDate });

        /// <summary>
        /// Returns all of the task's movements, finished or running, grouped by employee number and
        /// then in start order.
        /// </summary>
        public DataTable GetTaskEmployeesHours(string idTaskManagement) =>
            Query(MovSql + " AND m.idTaskManagement = @idTaskManagement ORDER BY e.number, m.startDate", new { idTaskManagement });

        /// <summary>Not approved movements of the employee that started before date.</summary>
        public DataTable GetTaskManagementMovementsToApprove(string idEmployees, DateTime date) =>
            Query(MovSql + " AND m.idEmployees = @idEmployees AND m.approved = 0 AND m.startDate < @date ORDER BY m.startDate", new { idEmployees, date });

        /// <summary>
        /// Matches only movements where the employee is the worker, not machine runs they started.
        /// GetEmployeesOrMachinesRunningByEmployeeToClose also covers those.
        /// </summary>
        public DataTable GetTasksInProgressByEmployee(string idEmployee) =>
            Query(MovSql + Running + " AND m.idEmployees = @idEmployee ORDER BY m.startDate", new { idEmployee, minDate = MinDate });

        /// <summary>Running movements of the employee and of the machines the employee started.</summary>
        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees) =>
            Query(MovSql + Running + " AND (m.idEmployees = @idEmployees OR m.idEmployeesThatStarted = @idEmployees) ORDER BY m.startDate", new { idEmployees, minDate = MinDate });

        /// <summary>
        /// Returns running machines that the employee started on this task and sector and that are
        /// paused.
        /// </summary>
        public DataTable GetMachinesOnBreakByEmployees(string idEmployees, string idTaskManagement, string idSectors) =>
            Query(MachinesSql + " AND m.onBreak = 1 ORDER BY m.startDate", new { idEmployees, idTaskManagement, idSectors, minDate = MinDate });

        /// <summary>
        /// Returns the same set as the break query with onBreak = 0, and the two queries split
        /// running machines by break state. A null onBreak matches neither query.
        /// </summary>
        public DataTable GetMachinesStartedByEmployees(string idEmployees, string idTaskManagement, string idSectors) =>
            Query(MachinesSql + " AND m.onBreak = 0 ORDER BY m.startDate", new { idEmployees, idTaskManagement, idSectors, minDate = MinDate });
    }
}
