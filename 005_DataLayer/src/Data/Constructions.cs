/*
 * Reads and writes construction records and their links to employees and devices through the
 * inherited Scalar, Execute, Query and QuerySet helpers, passing values as anonymous-object
 * parameters. Records are soft-deleted by stamping deletedAt, and the reads shown here skip rows
 * that carry that stamp. Link rows get their own new Guid and a createdAt time when they are
 * added.
 */
using System;
using System.Data;

namespace Data
{
    public class Constructions : Repository
    {
        /// <summary>
        /// Shared filter for live constructions; callers append further conditions, so each
        /// appended fragment must begin with " AND".
        /// </summary>
        const string ConstructionSql = "SELECT * FROM [Constructions] WHERE deletedAt IS NULL";
        /// <summary>
        /// Joins each live link to its live construction and to its device, adding the construction
        /// number and both names; callers append " AND ..." conditions to it.
        /// </summary>
        const string DevicesSql = "SELECT cd.*, c.number, c.name AS constructionName, d.name AS deviceName FROM [ConstructionDevices] cd INNER JOIN [Constructions] c ON c.idConstructions = cd.idConstruction INNER JOIN [Devices] d ON d.idDevices = cd.idDevice WHERE cd.deletedAt IS NULL AND c.deletedAt IS NULL";

        public Constructions(string connectionString) : base(connectionString) { }

        /// <summary>Adds (insert) or changes the construction with that number; returns its id, "-1" when nothing was written.</summary>
        public string NewOrUpdateConstruction(bool insert, int number, string name, string place, DateTime beginDate, DateTime endDate, bool active, string idCostCenter, string idDepartment)
        {
            // An update finds the row by number among undeleted constructions, so the number
            // itself is never changed by an update, and an update for an unknown number writes
            // nothing.
            var id = insert ? Guid.NewGuid() : Scalar("SELECT idConstructions FROM [Constructions] WHERE number = @number AND deletedAt IS NULL", new { number });
            var param = new { id, number, name, place, beginDate, endDate, active, idCostCenter, idDepartment, now = DateTime.Now };
            int rows = insert
                ? Execute("INSERT INTO [Constructions] (idConstructions, number, name, place, beginDate, endDate, active, idCostCenter, idDepartment, createdAt) VALUES (@id, @number, @name, @place, @beginDate, @endDate, @active, @idCostCenter, @idDepartment, @now)", param)
                : Execute("UPDATE [Constructions] SET name = @name, place = @place, beginDate = @beginDate, endDate = @endDate, active = @active, idCostCenter = @idCostCenter, idDepartment = @idDepartment, updatedAt = @now WHERE idConstructions = @id", param);
            // The id is returned only when a row was written, so an update that matched no row
            // yields "-1".
            return rows > 0 ? id.ToString() : "-1";
        }

        /// <summary>
        /// Closing only clears the active flag; the row keeps a null deletedAt and still appears
        /// when constructions are read with active false.
        /// </summary>
        public int closeConstruction(string idConstruction) => Execute("UPDATE [Constructions] SET active = 0, updatedAt = @now WHERE idConstructions = @idConstruction", new { idConstruction, now = DateTime.Now });

        /// <summary>active true: only the active constructions.</summary>
        public DataTable GetAllConstructions(bool active) => Query(ConstructionSql + " AND (@active = 0 OR active = 1) ORDER BY number", new { active });

        public DataTable GetConstructionsName(string name, bool active) => Query(ConstructionSql + " AND name = @name AND (@active = 0 OR active = 1)", new { name, active });

        public DataTable GetConstructionsByID(string id) => Query(ConstructionSql + " AND idConstructions = @id", new { id });

        // employees of a construction
        public int AddConstructionsEmployees(string idConstruction, string idEmployees) =>
            Execute("INSERT INTO [ConstructionEmployees] (idConstructionEmployee, idConstruction, idEmployee, createdAt) VALUES (@id, @idConstruction, @idEmployees, @now)", new { id = Guid.NewGuid(), idConstruction, idEmployees, now = DateTime.Now });

        /// <summary>
        /// Soft-deletes every live employee link of the construction in one statement; links that
        /// were already deleted keep their earlier deletedAt.
        /// </summary>
        public int DelConstructionsEmployees(string idConstruction) => Execute("UPDATE [ConstructionEmployees] SET deletedAt = @now WHERE idConstruction = @idConstruction AND deletedAt IS NULL", new { idConstruction, now = DateTime.Now });

        /// <summary>
        /// A link is dropped from the result when its employee is soft-deleted, even if the link
        /// itself is live; rows are sorted by employee number.
        /// </summary>
        public DataSet GetConstructionsEmployeesByIdConstructions(string idConstruction) =>
            QuerySet("SELECT ce.*, e.number, e.name FROM [ConstructionEmployees] ce INNER JOIN [Employees] e ON e.idEmployees = ce.idEmployee WHERE ce.idConstruction = @idConstruction AND ce.deletedAt IS NULL AND e.deletedAt IS NULL ORDER BY e.number", new { idConstruction });

        // devices of a construction
        public int AddConstructionsDevices(string idConstruction, string idDevices, DateTime beginDate, DateTime endDate) =>
            Execute("INSERT INTO [ConstructionDevices] (idConstructionDevice, idConstruction, idDevice, beginDate, endDate, createdAt) VALUES (@id, @idConstruction, @idDevices, @beginDate, @endDate, @now)", new { id = Guid.NewGuid(), idConstruction, idDevices, beginDate, endDate, now = DateTime.Now });

        /// <summary>
        /// Same bulk soft delete as for employees, applied to the construction's device links.
        /// </summary>
        public int DelConstructionsDevices(string idConstruction) => Execute("UPDATE [ConstructionDevices] SET deletedAt = @now WHERE idConstruction = @idConstruction AND deletedAt IS NULL", new { idConstruction, now = DateTime.Now });

        /// <summary>
        /// Returns device link rows from the shared device query that match both the given
        /// construction and the given device.
        /// </summary>
        public DataSet GetConstructionsEmployeesByIdConstructions(string idConstructions, string idDevices) => QuerySet(DevicesSql + " AND cd.idConstruction = @idConstructions AND cd.idDevice = @idDevices", new { idConstructions, idDevices });

        /// <summary>
        /// Live device links of one construction, earliest beginDate first.
        /// </summary>
        public DataSet getConstructionDevicesByIdConstructions(string idConstructions) => QuerySet(DevicesSql + " AND cd.idConstruction = @idConstructions ORDER BY cd.beginDate", new { idConstructions });

        /// <summary>
        /// Live device links of one device across constructions, earliest beginDate first.
        /// </summary>
        public DataSet getConstructionDevicesByIdDevices(string idDevices) => QuerySet(DevicesSql + " AND cd.idDevice = @idDevices ORDER BY cd.beginDate", new { idDevices });

        /// <summary>The device's construction links that begin between bDate and eDate or end between beginDate and endDate.</summary>
        public DataSet GetConstructionsEmployeesByDate(DateTime bDate, DateTime eDate, DateTime beginDate, DateTime endDate, string idDevices) =>
            QuerySet(DevicesSql + " AND cd.idDevice = @idDevices AND ((cd.beginDate >= @bDate AND cd.beginDate <= @eDate) OR (cd.endDate >= @beginDate AND cd.endDate <= @endDate))", new { bDate, eDate, beginDate, endDate, idDevices });
    }
}
