/*
 * Looks up, lists and saves tasks, and handles the task punch records and the closing of a running
 * movement. Every task read starts from TaskSql, so soft-deleted tasks never appear. Saving a new
 * task takes two steps: first a row holding only the id and createdAt is inserted, then all fields
 * are written through Update. Single-field changes go through UpdateTask and UpdateMovement, the
 * helpers in the main partial, which also stamp updatedAt.
 */
using System;
using System.Data;

namespace Data
{
    public partial class TaskManagement
    {
        /// <summary>
        /// Ends in a WHERE clause, so each caller appends its own conditions starting with " AND".
        /// </summary>
        const string TaskSql = "SELECT * FROM [TaskManagement] WHERE deletedAt IS NULL";

        /// <summary>
        /// None of the three lookups enforce uniqueness, so a repeated code or barcode returns
        /// several rows.
        /// </summary>
        public DataTable getTaskManagementById(string idTaskManagement) => Query(TaskSql + " AND idTaskManagement = @idTaskManagement", new { idTaskManagement });
        public DataTable getTaskManagementByCode(string code) => Query(TaskSql + " AND code = @code", new { code });
        public DataTable getTaskManagementByBarcodeNumber(string barcodeNumber) => Query(TaskSql + " AND barcodeNumber = @barcodeNumber", new { barcodeNumber });

        // Tasks matching filter (name or code); inactive ones only with showInactive; without showAllTasks only those of the user's sectors.
        public DataTable getAllTaskManagement(string filter, bool showInactive, string idUser, bool showAllTasks, bool excludeClosedOnSgm, bool excludeIgnoreToSgm) => Query(TaskSql +
            " AND (@filter = '' OR name LIKE @like OR code LIKE @like) AND (@showInactive = 1 OR active = 1)" +
            " AND (@showAllTasks = 1 OR idTaskManagement IN (SELECT ts.idTaskManagement FROM [TaskManagementSectors] ts INNER JOIN [UsersSectors] us ON us.idSectors = ts.idSectors WHERE us.idUsers = @idUser AND ts.deletedAt IS NULL AND us.deletedAt IS NULL))" +
            " AND (@excludeClosedOnSgm = 0 OR COALESCE(closedOnSgm, 0) = 0) AND (@excludeIgnoreToSgm = 0 OR COALESCE(ignoreToSgm, 0) = 0) ORDER BY name",
            new { filter = filter ?? "", like = "%" + filter + "%", showInactive, idUser, showAllTasks, excludeClosedOnSgm, excludeIgnoreToSgm });

        // idTaskManagement "-1" (or empty) adds the task; returns its id, or "-1" when nothing was written.
        public string AddOrUpdateTaskManagement(string idTaskManagement, string code, string name, string idFather, int active, string barcodeNumber, string description, string observations, string idEmployees,
            int taskManagementIndexType, int plannedMinutes, int priority, double taskManagementIndexValue, string idCostCenter, string orderNumber, string client, DateTime startDate, string location, string contact, string nameDevice,
            string customField1, string customField2, string customField3, string customField4, string customField5, string customField6, string customField7, string customField8, string customField9, string customField10, bool ignoreToSgm)
        {
            // Null, empty and "-1" all mean a new task. Any other value is treated as an existing
            // id and goes straight to the update.
            if (string.IsNullOrEmpty(idTaskManagement) || idTaskManagement == "-1")
            {
                // The new id is generated here, not by the database, so it can be returned to the
                // caller.
                idTaskManagement = Guid.NewGuid().ToString();
                // Only the key and createdAt are written here, and every other column is filled by
                // the Update below. If the insert writes no row, "-1" is returned before any
                // update runs.
                if (Execute("INSERT INTO [TaskManagement] (idTaskManagement, createdAt) VALUES (@idTaskManagement, @now)", new { idTaskManagement, now = DateTime.Now }) == 0)
                    return "-1";
            }
            // Any nonzero active becomes true. The three id arguments pass through
            // SchedulesMovimentsSql.Id before being written. updatedAt is stamped with the current
            // time.
            var row = new { idTaskManagement, code, name, idFather = SchedulesMovimentsSql.Id(idFather), active = active != 0, barcodeNumber, description, observations, idEmployees = SchedulesMovimentsSql.Id(idEmployees), taskManagementIndexType, plannedMinutes, priority, taskManagementIndexValue, idCostCenter = SchedulesMovimentsSql.Id(idCostCenter), orderNumber, client, startDate, location, contact, nameDevice,
                customField1, customField2, customField3, customField4, customField5, customField6, customField7, customField8, customField9, customField10, ignoreToSgm, updatedAt = DateTime.Now };
            // Gives back the task id when at least one row was updated, so callers can test the
            // result against "-1".
            return Update("TaskManagement", row) > 0 ? idTaskManagement : "-1";
        }

        /// <summary>
        /// Returns the number of rows changed, 0 when the id matches no task.
        /// </summary>
        public int UpdateTaskManagementClosedOnSgm(string idTaskManagement, bool closedOnSgm) => UpdateTask("closedOnSgm = @closedOnSgm", new { idTaskManagement, closedOnSgm, now = DateTime.Now });

        // Task punches read from a card and a task barcode; state 0 waits, 1 was imported, 2 had no employee for the card.
        public DataTable GetTaskMoviments(int onlyNotTreated, string ip) =>
            Query("SELECT * FROM [TaskManagementMoviments] WHERE (@onlyNotTreated = 0 OR COALESCE([state], 0) = 0) AND (@ip = '' OR ip = @ip) ORDER BY [date]", new { onlyNotTreated, ip = ip ?? "" });

        /// <summary>
        /// Sets the state code described above on one punch and returns the affected row count.
        /// </summary>
        public int UpdateTaskManagementMoviments(string idTaskManagementMoviments, int state) =>
            Execute("UPDATE [TaskManagementMoviments] SET [state] = @state, updatedAt = @now WHERE idTaskManagementMoviments = @idTaskManagementMoviments", new { idTaskManagementMoviments, state, now = DateTime.Now });

        // Closes the running movement at endDate.
        public int UpdateTaskManagementEmployeesOrMachinesMovementsDone(string idTaskManagementEmployeesOrMachinesMovements, string idEmployeesThatFinished, DateTime endDate, bool onBreak) =>
            UpdateMovement("idEmployeesThatFinished = @idEmployeesThatFinished, endDate = @endDate, onBreak = @onBreak", new { idTaskManagementEmployeesOrMachinesMovements, idEmployeesThatFinished, endDate, onBreak, now = DateTime.Now });
    }
}
