/*
 * Reads and writes employee data kept beside the Employees table: tracking requests, zones and
 * their geofence points, extra-hour types, parameters, superiors, and lookups of employees by card
 * or by department. It relies on the shared helpers of the Employees class, so tracking requests
 * are inserted through InsertRow and changed through UpdateRow, superiors' contact columns pass
 * through Decrypt, and the department limit comes from DepartmentFilter with the ids bound by Ids.
 * Every query here leaves out rows whose deletedAt is set.
 */
using System;
using System.Data;

namespace Data
{
    public partial class Employees
    {
        // The absence with the columns of its reason (approval levels and count).
        public DataTable GetAbsence(string idAbsence) => AbsencesTable(" AND a.idAbsences = @idAbsence", new { idAbsence });

        // The superiors of the employee by level, with their contacts (decrypted).
        public DataTable GetEmployeeSuperior(string idEmployee) => Decrypt(Query(
            "SELECT s.*, e.number, e.name, e.companyEmail, e.personalEmail, e.companyMobilePhone, e.personalMobilePhone FROM [EmployeeSuperior] s INNER JOIN [Employees] e ON e.idEmployees = s.idEmployeesSuperior WHERE s.idEmployee = @idEmployee AND s.deletedAt IS NULL AND e.deletedAt IS NULL ORDER BY s.level",
            new { idEmployee }), true);

        /// <summary>
        /// Every live parameter row of the employee; UpdateEmployeeParameter changes or adds them
        /// by name.
        /// </summary>
        public DataTable GetEmployeesParameters(string idEmployees) => Query("SELECT * FROM [EmployeesParameters] WHERE idEmployees = @idEmployees AND deletedAt IS NULL", new { idEmployees });

        #region Tracking requests

        /// <summary>
        /// Shared base for tracking-request reads; the aliases add plural-named copies of the key
        /// and employee columns next to the originals from *, so callers can read either name.
        /// Callers append " AND ..." conditions.
        /// </summary>
        const string TrackingSql = "SELECT *, idTrackingRequest AS idTrackingRequests, idEmployeeApprovedRejected AS idEmployeesApprovedRejected, idEmployeeDeleted AS idEmployeesDeleted FROM [TrackingRequests] WHERE deletedAt IS NULL";

        /// <summary>
        /// Records a request of the given type against idGeneral, the record it concerns, together
        /// with who asked and for whom.
        /// </summary>
        public string addTrackingRequests(string typeOfTracking, string idGeneral, string idEmployeeRequest, DateTime dateRequest, string idEmployeeWhoMadeTheRequest)
        {
            // Made before the insert so the same text is both the row key and what goes to Added
            // together with the insert count.
            string id = Guid.NewGuid().ToString();
            return Added(id, InsertRow("TrackingRequests", new { idTrackingRequest = id, typeOfTracking, idGeneral, idEmployeeRequest, idEmployeeWhoMadeTheRequest, dateRequest, createdAt = DateTime.Now }));
        }

        /// <summary>
        /// All live requests for one record, in the order they were requested.
        /// </summary>
        public DataTable getTrackingRequestsByIdGeneral(string idGeneral) => Query(TrackingSql + " AND idGeneral = @idGeneral ORDER BY dateRequest", new { idGeneral });

        // approvedRejected and deleted hold "true"/"false"; the employee columns hold the ";" list of who did it.
        public int updateTrackingRequestsApproved(string idTrackingRequests, string approvedRejected, string idEmployeeApprovedRejected, DateTime dateApprovedRejected) =>
            UpdateRow("TrackingRequests", "idTrackingRequest", new { idTrackingRequest = idTrackingRequests, approvedRejected, idEmployeeApprovedRejected, dateApprovedRejected, updatedAt = DateTime.Now });

        /// <summary>
        /// Sets the deleted flag with who and when, but leaves deletedAt empty, so the request
        /// still comes back from queries built on TrackingSql.
        /// </summary>
        public int updateTrackingRequestsDeleted(string idTrackingRequests, string deleted, string idEmployeeDeleted, DateTime dateDeleted) =>
            UpdateRow("TrackingRequests", "idTrackingRequest", new { idTrackingRequest = idTrackingRequests, deleted, idEmployeeDeleted, dateDeleted, updatedAt = DateTime.Now });

        #endregion

        #region Zones and extra hour types

        /// <summary>
        /// An empty or null filter becomes '' and switches the name test off; otherwise it is
        /// matched anywhere in the name, so "Nor" gives LIKE '%Nor%'. Any % or _ inside filter acts
        /// as a wildcard. onlyActive false lets inactive zones through.
        /// </summary>
        public DataTable GetZones(string filter, bool onlyActive) => Query("SELECT * FROM [Zones] WHERE deletedAt IS NULL AND (@filter = '' OR [name] LIKE @like) AND (@onlyActive = 0 OR active = 1) ORDER BY [name]",
            new { filter = filter ?? "", like = "%" + filter + "%", onlyActive });

        /// <summary>
        /// Zones linked to the employee, where both the link and the zone are live.
        /// </summary>
        public DataTable GetEmployeesZones(string idEmployee) => Query("SELECT z.* FROM [Zones] z INNER JOIN [EmployeesZones] ez ON ez.idZones = z.idZones WHERE ez.idEmployees = @idEmployee AND ez.deletedAt IS NULL AND z.deletedAt IS NULL ORDER BY z.[name]", new { idEmployee });

        // One row per point of each polygon (or the centre of a circle), in the order they were stored.
        public DataTable GetPolygons(string idZones) => Query("SELECT * FROM [ZonesGeofences] WHERE idZones = @idZones AND deletedAt IS NULL ORDER BY idPolygons, createdAt", new { idZones });

        /// <summary>
        /// The employee's own extra-hour types, sorted by code.
        /// </summary>
        public DataTable GetEmployeesTypeExtraHours(string idEmployees) => Query("SELECT * FROM [EmployeesTypeExtraHours] WHERE idEmployees = @idEmployees AND deletedAt IS NULL ORDER BY [code]", new { idEmployees });

        /// <summary>
        /// The extra-hour types defined for a country, sorted by code.
        /// </summary>
        public DataTable GetTypeExtraHoursByCountry(string idCountry) => Query("SELECT * FROM [TypeExtraHoursByCountry] WHERE idCountry = @idCountry AND deletedAt IS NULL ORDER BY [code]", new { idCountry });

        #endregion

        #region Employee lookups

        // The active employee holding the card, whatever the user's departments.
        public DataTable GetEmployeeFromCardNumberWithoutUser(string cardNumber) => Query(
            "SELECT e.* FROM [Employees] e INNER JOIN [EmployeesRfidCards] er ON er.idEmployees = e.idEmployees AND er.deletedAt IS NULL INNER JOIN [RfidCards] r ON r.idRfidCards = er.idRfidCards AND r.deletedAt IS NULL WHERE r.number = @cardNumber AND e.deletedAt IS NULL AND e.enable = 1",
            new { cardNumber });

        // Enabled employees that may appear on the sectors movements, limited to the departments or to one employee when given.
        public DataTable GetEmployeesBySectorAvailable(string listDepartments, string idEmployee) => Query(
            "SELECT e.idEmployees, e.number, e.name, e.idDepartment FROM [Employees] e WHERE e.deletedAt IS NULL AND e.enable = 1 AND NOT EXISTS (SELECT 1 FROM [Users] u WHERE u.idEmployees = e.idEmployees AND u.deletedAt IS NULL AND u.notAppearOnSectorsAddMovements = 1)" +
            DepartmentFilter(listDepartments) + (string.IsNullOrEmpty(idEmployee) ? "" : " AND e.idEmployees = @idEmployee") + " ORDER BY e.number", new { idEmployee, departments = Ids(listDepartments) });

        /// <summary>
        /// Only four columns, for enabled and live employees, sorted by number; an unknown
        /// department gives an empty table.
        /// </summary>
        public DataTable GetEmployeesFromSameDepartment(string idDepartment) =>
            Query("SELECT idEmployees, number, name, idDepartment FROM [Employees] WHERE idDepartment = @idDepartment AND deletedAt IS NULL AND enable = 1 ORDER BY number", new { idDepartment });

        #endregion
    }
}
