/*
 * Manages services stored in ScalesServices together with their linked schedules, employees and
 * operational requirements, all through the inherited Query and Execute. A service is created in
 * two steps: a bare row holding only the id and creation time is inserted, then
 * UpdateScalesServices writes every other column. Services and employee links are removed by
 * setting deletedAt, while schedule and requirement links are removed with DELETE statements. The
 * replace methods clear the links of a service or an employee first, then insert the new set one
 * row at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Data
{
    public class scalesServices : Repository
    {
        /// <summary>
        /// Base filter for live services; every read appends AND conditions and usually an ORDER BY
        /// to it.
        /// </summary>
        const string ServiceSql = "SELECT * FROM [ScalesServices] WHERE deletedAt IS NULL";
        const string EmployeesSql = "SELECT ess.*, e.number, e.name FROM [EmployeesScalesServices] ess INNER JOIN [Employees] e ON e.idEmployees = ess.idEmployee WHERE ess.idScaleService = @idScalesServices AND ess.deletedAt IS NULL AND e.deletedAt IS NULL";
        const string ServiceColumns = "idFather = @id_Father, name = @name, unitary = @unitary, description = @description, minEmp = @minEmp, maxEmp = @maxEmp, switchTimeLim = @switchTimeLim, prefTimeLim = @prefTimeLim, code = @code, abbre = @abbre, xmlRules = @xmlRules, idDepartment = @idDep, otherText = @otherText, startDate = @init, endDate = @end, clientName = @clientName, clientPhone = @clientPhone, clientMail = @clientMail, servicePeriod = @servicePeriod, servType = @servType, financeData = @financeData, contactPerson = @contactPerson, inspPeriod = @inspPeriod, serviceLocal = @serviceLocal, serviceResp = @serviceResp, characterizationPhysicalSpace = @characterizationPhysicalSpace, deliverReport = @deliverReport, reportFrequency = @reportFrequency, numberOfHoursPerWorkingDay = @numberOfHoursPerWorkingDay";

        public scalesServices(string connectionString) : base(connectionString) { }

        /// <summary>Returns the new id, or "-1" when nothing was written.</summary>
        public string AddScalesServices(string id_Father, string name, int unitary, string description, int minEmp, int maxEmp, int switchTimeLim, int prefTimeLim, string code, string abbre, string xmlRules, string idDep, string otherText, DateTime init, DateTime end, string clientName, string clientPhone, string clientMail, int servicePeriod, string servType, string financeData, string contactPerson, string inspPeriod, string serviceLocal, string serviceResp, string characterizationPhysicalSpace, string deliverReport, string reportFrequency, int numberOfHoursPerWorkingDay)
        {
            // The id is generated here as a Guid string, so it is known before the row exists and
            // can be returned to the caller.
            string id = Guid.NewGuid().ToString();
            // Only the key and creation time go in first. The returned count is ignored, and the
            // remaining columns are filled by the update below.
            Execute("INSERT INTO [ScalesServices] (idScalesServices, createdAt) VALUES (@id, @now)", new { id, now = DateTime.Now });
            // Success is judged by the update's count: above zero returns the new id, otherwise
            // the string -1. The bare row inserted above is not removed in that case.
            return UpdateScalesServices(id, id_Father, name, unitary, description, minEmp, maxEmp, switchTimeLim, prefTimeLim, code, abbre, xmlRules, idDep, otherText, init, end, clientName, clientPhone, clientMail, servicePeriod, servType, financeData, contactPerson, inspPeriod, serviceLocal, serviceResp, characterizationPhysicalSpace, deliverReport, reportFrequency, numberOfHoursPerWorkingDay) > 0 ? id : "-1";
        }

        /// <summary>
        /// Overwrites all listed columns at once, so a caller changing one field must pass the
        /// current values of every other field. The row is matched by id whether or not it is
        /// soft-deleted.
        /// </summary>
        public int UpdateScalesServices(string id_ScalesServices, string id_Father, string name, int unitary, string description, int minEmp, int maxEmp, int switchTimeLim, int prefTimeLim, string code, string abbre, string xmlRules, string idDep, string otherText, DateTime init, DateTime end, string clientName, string clientPhone, string clientMail, int servicePeriod, string servType, string financeData, string contactPerson, string inspPeriod, string serviceLocal, string serviceResp, string characterizationPhysicalSpace, string deliverReport, string reportFrequency, int numberOfHoursPerWorkingDay) =>
            Execute("UPDATE [ScalesServices] SET " + ServiceColumns + ", updatedAt = @now WHERE idScalesServices = @id_ScalesServices",
                new { id_ScalesServices, id_Father, name, unitary, description, minEmp, maxEmp, switchTimeLim, prefTimeLim, code, abbre, xmlRules, idDep, otherText, init, end, clientName, clientPhone, clientMail, servicePeriod, servType, financeData, contactPerson, inspPeriod, serviceLocal, serviceResp, characterizationPhysicalSpace, deliverReport, reportFrequency, numberOfHoursPerWorkingDay, now = DateTime.Now });

        /// <summary>
        /// Soft delete: only deletedAt is set, so the row drops out of every read built on
        /// ServiceSql.
        /// </summary>
        public int DelScalesServices(string id_ScalesServices) => Execute("UPDATE [ScalesServices] SET deletedAt = @now WHERE idScalesServices = @id_ScalesServices", new { id_ScalesServices, now = DateTime.Now });

        public DataTable GetAllscalesServices() => Query(ServiceSql + " ORDER BY name");

        public DataTable GetScalesServicesByID(string idScalesServices) => Query(ServiceSql + " AND idScalesServices = @idScalesServices", new { idScalesServices });

        /// <summary>The services under idScalesServices.</summary>
        public DataTable GetScalesServices(string idScalesServices) => Query(ServiceSql + " AND idFather = @idScalesServices ORDER BY name", new { idScalesServices });

        /// <summary>
        /// Matches idDepartment exactly and orders the result by name.
        /// </summary>
        public DataTable GetScalesServicesByDepTree(string idDepartment) => Query(ServiceSql + " AND idDepartment = @idDepartment ORDER BY name", new { idDepartment });

        // schedules of a service
        public DataTable GetScalesServicesSchedules(string idScalesServices) => Query("SELECT * FROM [ScalesServicesSchedules] WHERE idScalesServices = @idScalesServices", new { idScalesServices });

        /// <summary>
        /// Joins schedule links to their schedules and drops links whose schedule is soft-deleted,
        /// unlike GetScalesServicesSchedules, which returns the raw link rows.
        /// </summary>
        public DataTable GetScalesServicesSchedulesInfo(string idScalesServices) =>
            Query("SELECT s.*, ss.idScalesServicesSchedules FROM [ScalesServicesSchedules] ss INNER JOIN [Schedules] s ON s.idSchedules = ss.idSchedules WHERE ss.idScalesServices = @idScalesServices AND s.deletedAt IS NULL ORDER BY s.name", new { idScalesServices });

        /// <summary>Replaces the schedules of the service.</summary>
        public int UpdateScalesServicesSchedules(string idServ, List<string> idSchedules)
        {
            // Clears every link of the service before inserting, so an empty list leaves the
            // service with no schedules and returns 0.
            Execute("DELETE FROM [ScalesServicesSchedules] WHERE idScalesServices = @idServ", new { idServ });
            int count = 0;
            // The count adds one insert per id, so it does not include the deleted rows; a
            // duplicate id in the list produces two link rows.
            foreach (string idSchedule in idSchedules)
                count += Execute("INSERT INTO [ScalesServicesSchedules] (idScalesServicesSchedules, idScalesServices, idSchedules) VALUES (@id, @idServ, @idSchedule)", new { id = Guid.NewGuid(), idServ, idSchedule });
            return count;
        }

        // employees of a service
        public DataTable GetScalesServicesEmployee(string idScalesServices) => Query(EmployeesSql + " ORDER BY e.number", new { idScalesServices });

        /// <summary>
        /// Overlap test: a link counts when it starts on or before endDate and ends on or after
        /// startDate. For example, a link running from day 10 to day 20 is kept for a window from
        /// day 15 to day 25. The argument is renamed to idScalesServices to fit EmployeesSql.
        /// </summary>
        public DataTable GetEmployeeScales(string idScalesService, DateTime startDate, DateTime endDate) =>
            Query(EmployeesSql + " AND ess.startDate <= @endDate AND ess.endDate >= @startDate ORDER BY e.number", new { idScalesServices = idScalesService, startDate, endDate });

        /// <summary>
        /// Per-employee view keyed on the link table, returning link columns plus service name and
        /// code; GetScalesServicesOfEmployee returns the service columns instead, ordered by name.
        /// </summary>
        public DataTable GetEmployeeScalesServicesByEmployee(string idEmployee) =>
            Query("SELECT ess.*, s.name, s.code FROM [EmployeesScalesServices] ess INNER JOIN [ScalesServices] s ON s.idScalesServices = ess.idScaleService WHERE ess.idEmployee = @idEmployee AND ess.deletedAt IS NULL AND s.deletedAt IS NULL", new { idEmployee });

        public DataTable GetScalesServicesOfEmployee(string idEmployee) =>
            Query("SELECT s.* FROM [ScalesServices] s INNER JOIN [EmployeesScalesServices] ess ON ess.idScaleService = s.idScalesServices WHERE ess.idEmployee = @idEmployee AND ess.deletedAt IS NULL AND s.deletedAt IS NULL ORDER BY s.name", new { idEmployee });

        /// <summary>Removes every employee from the service ScalesServices.</summary>
        public int delEmployeeScalesServices(string ScalesServices) => Execute("UPDATE [EmployeesScalesServices] SET deletedAt = @now WHERE idScaleService = @ScalesServices AND deletedAt IS NULL", new { ScalesServices, now = DateTime.Now });

        public int DeleleEmployeesScalesServices(string idEmployee) => Execute("UPDATE [EmployeesScalesServices] SET deletedAt = @now WHERE idEmployee = @idEmployee AND deletedAt IS NULL", new { idEmployee, now = DateTime.Now });

        /// <summary>Adds the employee to each service id of the list.</summary>
        public int InsertEmployeesScalesServices(string idEmployee, ArrayList arrayList)
        {
            int count = 0;
            // Each element is turned into text with ToString, so the list may hold ids of any
            // type. Every row gets percentage 100 and the same fixed start and end dates.
            foreach (object idScaleService in arrayList)
                count += Execute("INSERT INTO [EmployeesScalesServices] (idEmployeeScaleService, idEmployee, idScaleService, percentage, startDate, endDate, createdAt) VALUES (@id, @idEmployee, @idScaleService, 100, @startDate, @endDate, @now)",
                    new { id = Guid.NewGuid(), idEmployee, idScaleService = idScaleService.ToString(), startDate = new DateTime(2000, 1, 1), endDate = new DateTime(2100, 1, 1), now = DateTime.Now });
            return count;
        }

        /// <summary>Replaces the services of the employee.</summary>
        public int SetEmployeeScalesServices(string idEmployee, ArrayList scalesServicesIds)
        {
            // The old links are soft-deleted before inserting, so the return value counts only the
            // new rows.
            DeleleEmployeesScalesServices(idEmployee);
            return InsertEmployeesScalesServices(idEmployee, scalesServicesIds);
        }

        // operational requirements of a service
        public DataTable getAllOperatRequirementsService(string idService) =>
            Query("SELECT ors.*, o.name FROM [OperationalRequirementsService] ors INNER JOIN [OperationalRequirements] o ON o.idOperationalRequirements = ors.idOperationalRequirements WHERE ors.idService = @idService AND o.deletedAt IS NULL ORDER BY o.name", new { idService });

        /// <summary>
        /// Inserts without checking for an existing pair, so repeated calls add duplicate rows.
        /// </summary>
        public int addOperatRequirementsService(string idOperationalRequirements, string idService) =>
            Execute("INSERT INTO [OperationalRequirementsService] (idOperationalRequirementsService, idOperationalRequirements, idService) VALUES (@id, @idOperationalRequirements, @idService)", new { id = Guid.NewGuid(), idOperationalRequirements, idService });

        /// <summary>
        /// Re-points one link row, found by its own id, to a requirement and a service.
        /// </summary>
        public int updateOperatRequirementsService(string selectIdOperatRequirementsService, string idOperationalRequirements, string idService) =>
            Execute("UPDATE [OperationalRequirementsService] SET idOperationalRequirements = @idOperationalRequirements, idService = @idService WHERE idOperationalRequirementsService = @selectIdOperatRequirementsService", new { selectIdOperatRequirementsService, idOperationalRequirements, idService });

        /// <summary>Removes every requirement of the service.</summary>
        public int DelOperatRequirementsService(string selectedIdService) => Execute("DELETE FROM [OperationalRequirementsService] WHERE idService = @selectedIdService", new { selectedIdService });
    }
}
