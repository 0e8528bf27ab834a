/*
 * Adds canteen reservation, task and machine movement, warning, proof-of-life, document type, cost
 * center, schedule-change and other auxiliary operations to the partial DataLayer class. Most
 * methods forward their arguments unchanged, by position, to one of the repository fields
 * dbAuxTables, dbTaskManagement, dbMoviments, dbWarnings, dbEmployees, dbSchedules or dbAlerts,
 * and return that repository's result. The two methods at the end instead query through
 * GenericRepository and map rows onto DTOs: GetEmployeeDetailsDto joins an employee to its
 * department, and GetUserDto finds a user by id or by login. Nothing here keeps state of its own
 * beyond those shared repository fields.
 */
using log4net;
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using time.track.logic.Dtos;
using DataLayer.Repositories;
using time.track.utils;
using Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// Passes the reservation request and its booking limits (week-before rule, cut-off
        /// weekday, minimum days ahead and startTime) to dbAuxTables in the same order. This
        /// wrapper applies none of those limits itself.
        /// </summary>
        public int MakeCanteenMenuReservations(
            string idEmployees,
            string idCanteenMenuPlates,
            DateTime dateReservation,
            bool onlyOnePlateType,
            bool allowSelectIndividualPlates,
            bool reservationsNeedToBeInWeekBefore,
            int dayOfWeekUntilAllowReservation,
            int minNumberDaysToMakeReservation,
            DateTime startTime
        )
        {
            return dbAuxTables.MakeCanteenMenuReservations(idEmployees, idCanteenMenuPlates, dateReservation, onlyOnePlateType, allowSelectIndividualPlates, reservationsNeedToBeInWeekBefore, dayOfWeekUntilAllowReservation, minNumberDaysToMakeReservation, startTime);
        }

        /// <summary>
        /// Cancellation counterpart of MakeCanteenMenuReservations. listIds is one string carrying
        /// several ids, and minNumberOfDaysToCancel stands where the reservation method has its
        /// minimum days.
        /// </summary>
        public int DeleteCanteenMenuReservations(
           string listIds,
           DateTime dateReservation,
           bool reservationsNeedToBeInWeekBefore,
           int dayOfWeekUntilAllowReservation,
           int minNumberOfDaysToCancel,
           DateTime startTime)
        {
            return dbAuxTables.DeleteCanteenMenuReservations(listIds, dateReservation, reservationsNeedToBeInWeekBefore, dayOfWeekUntilAllowReservation, minNumberOfDaysToCancel, startTime);
        }

        /// <summary>
        /// option is an int forwarded unchanged. GetCanteenMenuReservationsPlates below takes the
        /// same four arguments, so both views can be read for one menu and range.
        /// </summary>
        public DataTable GetListCanteenMenuReservations(
            string idCanteenMenu,
            DateTime startDate,
            DateTime endDate,
            int option
        )
        {
            return dbAuxTables.GetListCanteenMenuReservations(idCanteenMenu, startDate, endDate, option);
        }

        /// <summary>
        /// Confirms all reservations whose ids are in listIds in one call; the string is not split
        /// or checked here.
        /// </summary>
        public int ConfirmCanteenMenuReservations(
           string listIds
        )
        {
            return dbAuxTables.ConfirmCanteenMenuReservations(listIds);
        }

        public DataTable GetCanteenMenuReservationsPlates(
          string idCanteenMenu,
          DateTime startDate,
          DateTime endDate,
          int option
        )
        {
            return dbAuxTables.GetCanteenMenuReservationsPlates(idCanteenMenu, startDate, endDate, option);
        }

        /// <summary>
        /// Writes only the ignore flag. The same flag is also set by AddOrUpdateTaskManagement
        /// through its ignoreToSgm argument.
        /// </summary>
        public int UpdateTaskManagementIgnoreToSgm(string idTaskManagement, bool ignoreToSgm)
        {
            return dbTaskManagement.UpdateTaskManagementIgnoreToSgm(idTaskManagement, ignoreToSgm);
        }

        public DataTable GetSectorsTasksAndMovements(string listIdSectors, DateTime startDate, DateTime endDate, bool showAllTasks, string idEmployees)
        {
            return dbTaskManagement.GetSectorsTasksAndMovements(listIdSectors, startDate, endDate, showAllTasks, idEmployees);
        }

        /// <summary>
        /// One of three overloads of GetTaskManagementEmployeesOrMachinesMovements in this class.
        /// This one takes four id strings and no dates, and C# chooses it by that argument shape.
        /// </summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idEmployees, string idMachines, string idTaskManagement, string idSectors)
        {
            return dbTaskManagement.GetTaskManagementEmployeesOrMachinesMovements(idEmployees, idMachines, idTaskManagement, idSectors);
        }

        /// <summary>
        /// Paired with UpdateMovimentsSentToEticadata below: read the unsent task movements, then
        /// pass their ids as one list string to mark them sent. The getter takes no filter.
        /// </summary>
        public DataTable GetTaskMovementsNotSentToEticadata()
        {
            return dbMoviments.GetTaskMovementsNotSentToEticadata();
        }

        public int UpdateMovimentsSentToEticadata(string listIdMoviments)
        {
            return dbMoviments.UpdateMovimentsSentToEticadata(listIdMoviments);
        }

        /// <summary>
        /// Toggles only the break flag of one movement row;
        /// UpdateTaskManagementEmployeesOrMachinesMovementsDone in the other part of the class also
        /// carries onBreak.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(string idTaskManagementEmployeesOrMachinesMovements, bool onBreak)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(idTaskManagementEmployeesOrMachinesMovements, onBreak);
        }

        /// <summary>
        /// Takes the same three filter arguments as GetMachinesStartedByEmployees below; the two
        /// differ only in which dbTaskManagement query runs.
        /// </summary>
        public DataTable GetMachinesOnBreakByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return dbTaskManagement.GetMachinesOnBreakByEmployees(idEmployees, idTaskManagement, idSectors);
        }

        public DataTable GetMachinesStartedByEmployees(string idEmployees, string idTaskManagement, string idSectors)
        {
            return dbTaskManagement.GetMachinesStartedByEmployees(idEmployees, idTaskManagement, idSectors);
        }

        /// <summary>
        /// Deletes one movement row by its id through dbTaskManagement.
        /// </summary>
        public int DeleteTaskManagementEmployeesOrMachinesMovementsById(string idTaskManagementEmployeesOrMachinesMovements)
        {
            return dbTaskManagement.DeleteTaskManagementEmployeesOrMachinesMovementsById(idTaskManagementEmployeesOrMachinesMovements);
        }

        public DataTable GetTasksInProgressByEmployee(string idEmployee)
        {
            return dbTaskManagement.GetTasksInProgressByEmployee(idEmployee);
        }

        public DataTable GetSectorsByUserAndTask(string idUsers, string idTaskManagement)
        {
            return dbTaskManagement.GetSectorsByUserAndTask(idUsers, idTaskManagement);
        }

        public DataTable GetAllEmployeesByUserAndSector(string idUser, string idSectors, bool filterEmployees)
        {
            return dbEmployees.GetAllEmployeesByUserAndSector(idUser, idSectors, filterEmployees);
        }

        /// <summary>
        /// Sets the approved flag on one movement row. GetTaskManagementMovementsToApprove below
        /// reads rows for an employee and a single date.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsApproved(string idTaskManagementEmployeesOrMachinesMovements, bool approved)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(idTaskManagementEmployeesOrMachinesMovements, approved);
        }

        public DataTable GetTaskManagementMovementsToApprove(string idEmployees, DateTime date)
        {
            return dbTaskManagement.GetTaskManagementMovementsToApprove(idEmployees, date);
        }

        /// <summary>
        /// Takes no arguments; the enabled filter is applied inside dbAuxTables.
        /// </summary>
        public DataTable GetAllUsersEnable()
        {
            return dbAuxTables.GetAllUsersEnable();
        }

        /// <summary>
        /// Reads meal allowance totals for a list of employees over the date range through
        /// dbSchedules.
        /// </summary>
        public DataTable GetWorkResumeMealAllowanceTotal(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbSchedules.GetWorkResumeMealAllowanceTotal(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// idEmployees is forwarded with the new name; this wrapper does nothing else with it.
        /// </summary>
        public int UpdateTaskManagementName(string idTaskManagement, string name, string idEmployees)
        {
            return dbTaskManagement.UpdateTaskManagementName(idTaskManagement, name, idEmployees);
        }

        /// <summary>
        /// parameterName picks the parameter to write, and value is always passed as a string
        /// whatever that parameter holds.
        /// </summary>
        public int UpdateEmployeeParameter(string idEmployees, string parameterName, string value)
        {
            return dbEmployees.UpdateEmployeeParameter(idEmployees, parameterName, value);
        }

        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees)
        {
            return dbTaskManagement.GetEmployeesOrMachinesRunningByEmployeeToClose(idEmployees);
        }

        /// <summary>
        /// Bulk change of the active flag for tasks selected by creation date. The comparison used
        /// against date is defined in dbTaskManagement.
        /// </summary>
        public int UpdateTaskManagementActiveByCreatedAt(bool active, DateTime date)
        {
            return dbTaskManagement.UpdateTaskManagementActiveByCreatedAt(active, date);
        }

        public DataTable GetTaskEmployeesHours(string idTaskManagement)
        {
            return dbTaskManagement.GetTaskEmployeesHours(idTaskManagement);
        }

        /// <summary>
        /// The three warning updates each take one id string and set a single download or read
        /// marker through dbWarnings.
        /// </summary>
        public int UpdateWarningsDocumentsEmployeesDownload(string id)
        {
            return dbWarnings.UpdateWarningsDocumentsEmployeesDownload(id);
        }

        public int UpdateWarningsDocumentsEmployeesReaded(string id)
        {
            return dbWarnings.UpdateWarningsDocumentsEmployeesReaded(id);
        }

        public int UpdateWarningsEmployeesReaded(string id)
        {
            return dbWarnings.UpdateWarningsEmployeesReaded(id);
        }

        public DataTable GetWarningsDocumentsEmployees(
            string idWarningsDocuments,
            string idEmployees
        )
        {
            return dbWarnings.GetWarningsDocumentsEmployees(idWarningsDocuments, idEmployees);
        }

        /// <summary>
        /// Filters warning documents by two list strings and a date range, unlike
        /// GetWarningsDocumentsEmployees above, which takes single ids.
        /// </summary>
        public DataTable GetWarningsDocumentsEmployeesByWarnings(
          string listIdWarnings,
          string listIdEmployees,
          DateTime startDate,
          DateTime endDate
        )
        {
            return dbWarnings.GetWarningsDocumentsEmployeesByWarnings(listIdWarnings, listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// valid is declared as Boolean, the same type as bool. The three dates are all supplied by
        /// the caller; none is derived from another here.
        /// </summary>
        public int AddEmployeesProofOfLife(
            string idEmployees,
            DateTime dateProofOfLife,
            DateTime dateNextProofOfLife,
            DateTime dateRealProofOfLife,
            string notes,
            Boolean valid
        )
        {
            return dbEmployees.AddEmployeesProofOfLife(
                idEmployees,
                dateProofOfLife,
                dateNextProofOfLife,
                dateRealProofOfLife,
                notes,
                valid
            );
        }

        /// <summary>
        /// Same fields as AddEmployeesProofOfLife, but keyed by the proof-of-life row id instead of
        /// the employee id.
        /// </summary>
        public int UpdateEmployeesProofOfLife(
            string id,
            DateTime dateProofOfLife,
            DateTime dateNextProofOfLife,
            DateTime dateRealProofOfLife,
            string notes,
            Boolean valid
        )
        {
            return dbEmployees.UpdateEmployeesProofOfLife(
                id,
                dateProofOfLife,
                dateNextProofOfLife,
                dateRealProofOfLife,
                notes,
                valid
            );
        }

        /// <summary>
        /// Removes one proof-of-life row by its id through dbEmployees.
        /// </summary>
        public int DeleteEmployeesProofOfLife(
            string id
        )
        {
            return dbEmployees.DeleteEmployeesProofOfLife(id);
        }

        /// <summary>
        /// Two overloads of GetEmployeesProofOfLife: this one takes an employee id, and the next
        /// takes status, a date range and a department list. The compiler picks between them by
        /// argument types.
        /// </summary>
        public DataTable GetEmployeesProofOfLife(string idEmployees)
        {
            return dbEmployees.GetEmployeesProofOfLife(idEmployees);
        }

        public DataTable GetEmployeesProofOfLife(int status, DateTime startDate, DateTime endDate, string listDepartments)
        {
            return dbEmployees.GetEmployeesProofOfLife(status, startDate, endDate, listDepartments);
        }

        /// <summary>
        /// Passes the target next-proof date and an employee id. How near to that date counts as
        /// approaching is decided in dbEmployees.
        /// </summary>
        public DataTable GetEmployeesProofOfLifeApprochingDate(
            DateTime dateNextProofOfLife,
            string idEmployees
        )
        {
            return dbEmployees.GetEmployeesProofOfLifeApprochingDate(dateNextProofOfLife, idEmployees);
        }

        /// <summary>
        /// The proof-of-life report reads below all take listDepartments as one string and forward
        /// it unchanged.
        /// </summary>
        public DataTable GetEmployeesProofOfLifeTotalByDay(
            DateTime startDate,
            DateTime endDate,
            string listDepartments
        )
        {
            return dbEmployees.GetEmployeesProofOfLifeTotalByDay(startDate, endDate, listDepartments);
        }

        public DataTable GetEmployeesProofOfLifeByYear(
            string listDepartments
        )
        {
            return dbEmployees.GetEmployeesProofOfLifeByYear(listDepartments);
        }

        /// <summary>
        /// groupByDay is forwarded as given; the daily or other grouping is built in dbEmployees.
        /// </summary>
        public DataTable GetProofOfLifeReportStatistics(DateTime startDate, DateTime endDate, string listDepartments, bool groupByDay)
        {
            return dbEmployees.GetProofOfLifeReportStatistics(startDate, endDate, listDepartments, groupByDay);
        }

        public DataTable GetProofOfLifeReport(
            DateTime startDate,
            DateTime endDate,
            string listDepartments
        )
        {
            return dbEmployees.GetProofOfLifeReport(startDate, endDate, listDepartments);
        }

        /// <summary>
        /// showNotDone and status are forwarded with the range and departments; no combination is
        /// rejected here.
        /// </summary>
        public DataTable GetProofOfLifeReportEmployees(
            DateTime startDate,
            DateTime endDate,
            int status,
            string listDepartments,
            bool showNotDone
        )
        {
            return dbEmployees.GetProofOfLifeReportEmployees(startDate, endDate, status, listDepartments, showNotDone);
        }

        /// <summary>
        /// Links a movement to a zone by passing both ids to dbMoviments.
        /// </summary>
        public int UpdateMovementsZones(string idMoviments, string idZones)
        {
            return dbMoviments.UpdateMovementsZones(idMoviments, idZones);
        }

        /// <summary>
        /// The manual flag and its value are set by separate methods, this one and
        /// ChangeWorkResumeEfectiveWorkHoursManualValue below. A caller that changes both must make
        /// both calls.
        /// </summary>
        public int ChangeWorkResumeEfectiveWorkHoursManual(string idWorkResume, bool efectiveWorkHoursManual)
        {
            return dbSchedules.ChangeWorkResumeEfectiveWorkHoursManual(idWorkResume, efectiveWorkHoursManual);
        }

        public int ChangeWorkResumeObservations(string idWorkResume, string observations)
        {
            return dbSchedules.ChangeWorkResumeObservations(idWorkResume, observations);
        }

        public int ChangeWorkResumeEfectiveWorkHoursManualValue(string idWorkResume, DateTime efectiveWorkHoursManualValue)
        {
            return dbSchedules.ChangeWorkResumeEfectiveWorkHoursManualValue(idWorkResume, efectiveWorkHoursManualValue);
        }

        /// <summary>
        /// Reads drive movements for a list of employees over the date range through dbMoviments.
        /// </summary>
        public DataTable GetDriveMovements(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbMoviments.GetDriveMovements(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// The drive-hour and validated-for-export setters each write one bool on one work resume
        /// row.
        /// </summary>
        public int ChangeWorkResumeDriveHour(string idWorkResume, bool driveHour)
        {
            return dbSchedules.ChangeWorkResumeDriveHour(idWorkResume, driveHour);
        }

        public int ChangeWorkResumeValidatedForExport(string idWorkResume, bool validatedForExport)
        {
            return dbSchedules.ChangeWorkResumeValidatedForExport(idWorkResume, validatedForExport);
        }

        /// <summary>
        /// The optional listIdDocumentsType defaults to an empty string and is forwarded as such;
        /// what that selects is decided in dbAuxTables.
        /// </summary>
        public DataTable GetAllDocumentsType(string listIdDocumentsType = "")
        {
            return dbAuxTables.GetAllDocumentsType(listIdDocumentsType);
        }

        public DataTable GetDocumentsType(string id)
        {
            return dbAuxTables.GetDocumentsType(id);
        }

        /// <summary>
        /// The document type add, update and delete methods below return the int from dbAuxTables
        /// and take only a name, an id, or both.
        /// </summary>
        public int AddDocumentsType(
            string name
        )
        {
            return dbAuxTables.AddDocumentsType(name);
        }

        public int UpdateDocumentsType(
           string id,
           string name
        )
        {
            return dbAuxTables.UpdateDocumentsType(id, name);
        }

        public int DeleteDocumentsType(
            string id
        )
        {
            return dbAuxTables.DeleteDocumentsType(id);
        }

        /// <summary>
        /// Returns the repository's string result, unlike the int returned by
        /// DeleteEmployeesDocumentsType below.
        /// </summary>
        public string AddEmployeesDocumentsType(
            string idEmployees,
            string idDocumentsType
        )
        {
            return dbEmployees.AddEmployeesDocumentsType(
                idEmployees,
                idDocumentsType
            );
        }

        public int DeleteEmployeesDocumentsType(
            string id
        )
        {
            return dbEmployees.DeleteEmployeesDocumentsType(id);
        }

        public DataTable GetEmployeesDocumentsType(
            string idEmployees
        )
        {
            return dbEmployees.GetEmployeesDocumentsType(idEmployees);
        }

        /// <summary>
        /// Returns a single string built by dbEmployees rather than a table.
        /// </summary>
        public string GetListOfIdsEmployeesDocumentsType(
            string idEmployees
        )
        {
            return dbEmployees.GetListOfIdsEmployeesDocumentsType(idEmployees);
        }

        /// <summary>
        /// Writes username and usernameAD, the two columns matched by GetUserDto's login-only
        /// branch at the end of this class.
        /// </summary>
        public int UpdateUserLogin(string idUser, string username, string usernameAD)
        {
            return dbAuxTables.UpdateUserLogin(idUser, username, usernameAD);
        }

        /// <summary>
        /// As with the document types, adding a cost center link returns a string while deleting
        /// one returns an int.
        /// </summary>
        public string AddEmployeesCostCenter(
            string idEmployees,
            string idCostCenter
        )
        {
            return dbEmployees.AddEmployeesCostCenter(idEmployees, idCostCenter);
        }

        public int DeleteEmployeesCostCenter(
            string id
        )
        {
            return dbEmployees.DeleteEmployeesCostCenter(id);
        }

        public DataTable GetEmployeesCostCenter(
            string idEmployees
        )
        {
            return dbEmployees.GetEmployeesCostCenter(idEmployees);
        }

        public DataTable GetDeviceMovementsLocation(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbMoviments.GetDeviceMovementsLocation(idEmployees, startDate, endDate);
        }

        /// <summary>
        /// AddUsersScales links a user to one scales service. DeleteUsersScales takes only the user
        /// id, so it is keyed by user rather than by link.
        /// </summary>
        public int AddUsersScales(string idUser, string id_ScalesServices)
        {
            return dbAuxTables.AddUsersScales(idUser, id_ScalesServices);
        }

        public int DeleteUsersScales(string idUsers)
        {
            return dbAuxTables.DeleteUsersScales(idUsers);
        }

        public DataTable GetUsersScales(
            string idUsers
        )
        {
            return dbAuxTables.GetUsersScales(idUsers);
        }

        /// <summary>
        /// Both name lookups forward the name text as given, with no trimming or case change here.
        /// </summary>
        public DataTable GetCanteenPlatesByName(string name)
        {
            return dbAuxTables.GetCanteenPlatesByName(name);
        }

        public DataTable GetCanteenMenuByName(string name)
        {
            return dbAuxTables.GetCanteenMenuByName(name);
        }

        /// <summary>
        /// Paired with UpdateCanteenMenuReservationsSendToPhc: read the reservations for the
        /// employees and range, then mark each sent by its own id, one call per row.
        /// </summary>
        public DataTable GetCanteenMenuReservationsToPhc(
            string listIdEmployees,
            DateTime startDate,
            DateTime endDate)
        {
            return dbAuxTables.GetCanteenMenuReservationsToPhc(listIdEmployees, startDate, endDate);
        }

        public int UpdateCanteenMenuReservationsSendToPhc(string id)
        {
            return dbAuxTables.UpdateCanteenMenuReservationsSendToPhc(id);
        }

        /// <summary>
        /// The next two reads take the same employee and date. One reads contingent values and the
        /// other reads the absences tied to them.
        /// </summary>
        public DataTable GetEmployeeContingentValuesTravelBreakByDate(string idEmployee, DateTime date)
        {
            return dbEmployees.GetEmployeeContingentValuesTravelBreakByDate(idEmployee, date);
        }

        public DataTable GetAbsencesEmployeeContingentValuesTravelBreakByDate(string idEmployee, DateTime date)
        {
            return dbEmployees.GetAbsencesEmployeeContingentValuesTravelBreakByDate(idEmployee, date);
        }

        /// <summary>
        /// Overwrites both dates of one movement row; nothing here checks that endDate follows
        /// startDate.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsDates(string idTaskManagementEmployeesOrMachinesMovements, DateTime startDate, DateTime endDate)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsDates(idTaskManagementEmployeesOrMachinesMovements, startDate, endDate);
        }

        public int UpdateTaskManagementNameAndDevice(string idTaskManagement, string name, string nameDevice)
        {
            return dbTaskManagement.UpdateTaskManagementNameAndDevice(idTaskManagement, name, nameDevice);
        }

        /// <summary>
        /// day and daySchedule are strings passed unchanged to dbSchedules for the month schedule
        /// row.
        /// </summary>
        public int UpdateMonthSchedulesDay(string idMonthSchedules, string day, string daySchedule)
        {
            return dbSchedules.UpdateMonthSchedulesDay(idMonthSchedules, day, daySchedule);
        }

        public DataTable GetEmployeesMovimentsFromInterval(string listIdEmployees, DateTime start, DateTime end)
        {
            return dbMoviments.GetEmployeesMovimentsFromInterval(listIdEmployees, start, end);
        }

        /// <summary>
        /// Export pair: read the movements not yet exported for the employees, then pass their ids
        /// as one list string to UpdateMovimentsExported.
        /// </summary>
        public DataTable GetMovementsNotExported(string listIdEmployees)
        {
            return dbMoviments.GetMovementsNotExported(listIdEmployees);
        }

        public int UpdateMovimentsExported(string listIdMoviments)
        {
            return dbMoviments.UpdateMovimentsExported(listIdMoviments);
        }

        public DataTable GetTaskManagementMovements(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbMoviments.GetTaskManagementMovements(listIdEmployees, startDate, endDate);
        }

        public DataTable GetWarningsByEmployee(
            string idEmployees
        )
        {
            return dbWarnings.GetWarningsByEmployee(idEmployees);
        }

        /// <summary>
        /// Counts by zone over the date range come from dbAuxTables. The access zone reads below
        /// take no filter, one zone id, or a list of device ids.
        /// </summary>
        public DataTable GetTotalDistinctEntriesByZones(
            DateTime startDate,
            DateTime endDate
        )
        {
            return dbAuxTables.GetTotalDistinctEntriesByZones(startDate, endDate);
        }

        public DataTable GetAllAcessZones()
        {
            return dbAuxTables.GetAllAcessZones();
        }

        public DataTable GetAllAccessZonesDevices(string idAccessZones)
        {
            return dbAuxTables.GetAllAccessZonesDevices(idAccessZones);
        }

        public DataTable GetLastCountPeopleRegisterByDevices(string listIdDevices)
        {
            return dbAuxTables.GetLastCountPeopleRegisterByDevices(listIdDevices);
        }

        /// <summary>
        /// Reads sent emails for a list of employees over a date range, through dbAuxTables rather
        /// than dbAlerts.
        /// </summary>
        public DataTable GetEmailsSentByEmployeesAndDate(
            string listIdEmployees,
            DateTime startDate,
            DateTime endDate
        )
        {
            return dbAuxTables.GetEmailsSentByEmployeesAndDate(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// Returns a bool from dbSchedules for one employee and date. CheckIfDayIsLockedToEmployees
        /// further down is the separate employee-facing check.
        /// </summary>
        public bool CheckIfDayIsLocked(string idEmployees, DateTime date)
        {
            return dbSchedules.CheckIfDayIsLocked(idEmployees, date);
        }

        public DataTable GetAlertsEmailByAlert(string idAlerts)
        {
            return dbAlerts.GetAlertsEmailByAlert(idAlerts);
        }

        /// <summary>
        /// Both parameters are optional, with defaults of an empty list string and all set to true,
        /// and are forwarded as given.
        /// </summary>
        public DataTable GetAllMaterialRequestOptions(
            string listIdMaterialRequestOptions = "",
            bool all = true
        )
        {
            return dbAuxTables.GetAllMaterialRequestOptions(listIdMaterialRequestOptions, all);
        }

        public DataTable GetMaterialRequestOptions(string id)
        {
            return dbAuxTables.GetMaterialRequestOptions(id);
        }

        /// <summary>
        /// The material request option add, update and delete methods return the int from
        /// dbAuxTables; enable is stored with the name.
        /// </summary>
        public int AddMaterialRequestOptions(
            string name,
            bool enable
        )
        {
            return dbAuxTables.AddMaterialRequestOptions(name, enable);
        }

        public int UpdateMaterialRequestOptions(
           string id,
           string name,
           bool enable
        )
        {
            return dbAuxTables.UpdateMaterialRequestOptions(id, name, enable);
        }

        public int DeleteMaterialRequestOptions(
            string id
        )
        {
            return dbAuxTables.DeleteMaterialRequestOptions(id);
        }

        public DataTable GetAllHoursPackageReasonsConfigurations()
        {
            return dbAuxTables.GetAllHoursPackageReasonsConfigurations();
        }

        /// <summary>
        /// numberMinutes is an int passed unchanged. An update changes only the minutes for an id,
        /// not the name.
        /// </summary>
        public int AddHoursPackageReasonsConfigurations(
            string name,
            int numberMinutes
        )
        {
            return dbAuxTables.AddHoursPackageReasonsConfigurations(name, numberMinutes);
        }

        public int UpdateHoursPackageReasonsConfigurations(
           string id,
           int numberMinutes
        )
        {
            return dbAuxTables.UpdateHoursPackageReasonsConfigurations(id, numberMinutes);
        }

        public int DeleteHoursPackageReasonsConfigurations(
            string id
        )
        {
            return dbAuxTables.DeleteHoursPackageReasonsConfigurations(id);
        }

        /// <summary>
        /// Looks dependencies up by the child employee id.
        /// </summary>
        public DataTable GetEmployeesDependencies(string idEmployeesChild)
        {
            return dbEmployees.GetEmployeesDependencies(idEmployeesChild);
        }

        public DataTable GetTasksInSector(string idSectors)
        {
            return dbTaskManagement.GetTasksInSector(idSectors);
        }

        /// <summary>
        /// Filters employees by task, a department list and an employee id, all forwarded unchanged
        /// to dbEmployees.
        /// </summary>
        public DataTable GetEmployeesByTask(string idTaskManagement, string listDepartments, string idEmployees)
        {
            return dbEmployees.GetEmployeesByTask(idTaskManagement, listDepartments, idEmployees);
        }

        /// <summary>
        /// The second parameter name is used as it stands and forwarded as the new closed state.
        /// </summary>
        public int ChangeWorkResumeClosedToEmployeesState(string idWorkResume, bool closeclosedToEmployeesStateState)
        {
            return dbSchedules.ChangeWorkResumeClosedToEmployeesState(idWorkResume, closeclosedToEmployeesStateState);
        }

        public bool CheckIfDayIsLockedToEmployees(string idEmployees, DateTime date)
        {
            return dbSchedules.CheckIfDayIsLockedToEmployees(idEmployees, date);
        }

        /// <summary>
        /// Sets the closed state over a date range for idEmployees in one call, while
        /// ChangeWorkResumeClosedToEmployeesState above works on a single work resume row.
        /// </summary>
        public int UpdateWorkResumeClosedToEmployeesStateByDate(string idEmployees, bool closedState, DateTime startDate, DateTime endDate)
        {
            return dbSchedules.UpdateWorkResumeClosedToEmployeesStateByDate(idEmployees, closedState, startDate, endDate);
        }

        /// <summary>
        /// Second overload: a list of task ids and a date range.
        /// </summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idTaskManagementList, DateTime startDate, DateTime endDate)
        {
            return dbTaskManagement.GetTaskManagementEmployeesOrMachinesMovements(idTaskManagementList, startDate, endDate);
        }

        /// <summary>
        /// Third overload: one task id, two visibility flags and a date range.
        /// </summary>
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, bool showApproved, bool showAll, DateTime startDate, DateTime endDate)
        {
            return dbTaskManagement.GetTaskManagementEmployeesOrMachinesMovements(idTaskManagement, showApproved, showAll, startDate, endDate);
        }

        /// <summary>
        /// Fifteen arguments go by position, several of them DateTime and several strings, so their
        /// order must match dbTaskManagement exactly. done is a string, not a bool.
        /// </summary>
        public int InsertTaskManagementEmployeesOrMachinesMovements(string idTaskManagement, string idEmployees, string idMachines, string idSectors, string idEmployeesThatStarted, string idEmployeesThatFinished, DateTime startDate, DateTime endDate, string done, bool onBreak, bool approved, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations)
        {
            return dbTaskManagement.InsertTaskManagementEmployeesOrMachinesMovements(idTaskManagement, idEmployees, idMachines, idSectors, idEmployeesThatStarted, idEmployeesThatFinished, startDate, endDate, done, onBreak, approved, extraHours, breakHours, driveHours, observations);
        }

        public DataTable GetAllExceptionType()
        {
            return dbAuxTables.GetAllExceptionType();
        }

        /// <summary>
        /// showApproved and showAll are forwarded unchanged, the same pair used by the
        /// five-argument movements overload above.
        /// </summary>
        public DataTable GetTaskManagementSectorsValidation(bool showApproved, bool showAll)
        {
            return dbTaskManagement.GetTaskManagementSectorsValidation(showApproved, showAll);
        }

        /// <summary>
        /// Writes only the normal hours. The validation update below rewrites dates, all four hour
        /// values, observations and approval together.
        /// </summary>
        public int UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(string idTaskManagementEmployeesOrMachinesMovements, DateTime normalHours)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(idTaskManagementEmployeesOrMachinesMovements, normalHours);
        }

        public int UpdateTaskManagementEmployeesOrMachinesMovementsValidation(string idTaskManagementEmployeesOrMachinesMovements, DateTime startDate, DateTime endDate, DateTime normalHours, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations, bool approved)
        {
            return dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsValidation(idTaskManagementEmployeesOrMachinesMovements, startDate, endDate, normalHours, extraHours, breakHours, driveHours, observations, approved);
        }

        /// <summary>
        /// The schedule reads below take a date range with one employee or a list, and
        /// GetSchedulesChanges adds an int status filter.
        /// </summary>
        public DataTable GetEmployeeScheduleFromInterval(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbSchedules.GetEmployeeScheduleFromInterval(idEmployee, startDate, endDate);
        }

        public DataTable GetSchedulesChanges(string listIdEmployees, DateTime startDate, DateTime endDate, int status)
        {
            return dbSchedules.GetSchedulesChanges(listIdEmployees, startDate, endDate, status);
        }

        public DataTable GetEmployeesServiceScale(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbSchedules.GetEmployeesServiceScale(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// onlyApproved is forwarded unchanged; the vacations and movements reads that follow take
        /// no such flag.
        /// </summary>
        public DataTable GetAllEmployeesAbsences(string listIdEmployees, DateTime startDate, DateTime endDate, bool onlyApproved)
        {
            return dbEmployees.GetAllEmployeesAbsences(listIdEmployees, startDate, endDate, onlyApproved);
        }

        public DataTable GetAllEmployeesVacations(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetAllEmployeesVacations(listIdEmployees, startDate, endDate);
        }

        public DataTable GetAllEmployeesMovements(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetAllEmployeesMovements(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// Bulk delete across every listed employee and the whole date range in one call. The next
        /// method does the same for system faults through dbEmployees.
        /// </summary>
        public int DeleteExceptions(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbMoviments.DeleteExceptions(listIdEmployees, startDate, endDate);
        }

        public int DeleteAllEmployeesSystemFaults(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.DeleteAllEmployeesSystemFaults(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// Writes a reason's name, description, code and abbreviation in one call.
        /// </summary>
        public int UpdateReasonsCode(string idReasons, string name, string description, string code, string abbreviation)
        {
            return dbAuxTables.UpdateReasonsCode(idReasons, name, description, code, abbreviation);
        }

        /// <summary>
        /// percentage is an int stored as given; no check here that allocations for an employee add
        /// up. The add returns a string and the update and delete return ints.
        /// </summary>
        public string AddEmployeesCostCenterAllocation(string idEmployees, string idCostCenter, DateTime startDate, DateTime endDate, int percentage, bool manualChange, bool approved)
        {
            return dbEmployees.AddEmployeesCostCenterAllocation(idEmployees, idCostCenter, startDate, endDate, percentage, manualChange, approved);
        }

        public int UpdateEmployeesCostCenterAllocation(string id, string idEmployees, string idCostCenter, DateTime startDate, DateTime endDate, int percentage, bool manualChange, bool approved)
        {
            return dbEmployees.UpdateEmployeesCostCenterAllocation(id, idEmployees, idCostCenter, startDate, endDate, percentage, manualChange, approved);
        }

        public int DeleteEmployeesCostCenterAllocation(string id)
        {
            return dbEmployees.DeleteEmployeesCostCenterAllocation(id);
        }

        public DataTable GetEmployeesCostCenterAllocation(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeesCostCenterAllocation(listIdEmployees, startDate, endDate);
        }

        /// <summary>
        /// status and statusSuperior are separate fields, each with its own setter. A request
        /// carries both, as the add and update methods below show.
        /// </summary>
        public int UpdateSchedulesChangesRequestStatus(string idSchedulesChangesRequest, int status)
        {
            return dbSchedules.UpdateSchedulesChangesRequestStatus(idSchedulesChangesRequest, status);
        }

        public int UpdateSchedulesChangesRequestStatusSuperior(string idSchedulesChangesRequest, int statusSuperior)
        {
            return dbSchedules.UpdateSchedulesChangesRequestStatusSuperior(idSchedulesChangesRequest, statusSuperior);
        }

        public int AddSchedulesChangesRequest(string idEmployeesRequest, string idEmployeesTarget1, string idEmployeesTarget2, string idSchedulesEmployee1, string idSchedulesEmployee2, DateTime date, int status, int statusSuperior)
        {
            return dbSchedules.AddSchedulesChangesRequest(idEmployeesRequest, idEmployeesTarget1, idEmployeesTarget2, idSchedulesEmployee1, idSchedulesEmployee2, date, status, statusSuperior);
        }

        /// <summary>
        /// Same eight values as AddSchedulesChangesRequest plus the row id, forwarded in the same
        /// order.
        /// </summary>
        public int UpdateSchedulesChangesRequest(string id,
            string idEmployeesRequest,
            string idEmployeesTarget1,
            string idEmployeesTarget2,
            string idSchedulesEmployee1,
            string idSchedulesEmployee2,
            DateTime date,
            int status,
            int statusSuperior)
        {
            return dbSchedules.UpdateSchedulesChangesRequest(
                id,
                idEmployeesRequest,
                idEmployeesTarget1,
                idEmployeesTarget2,
                idSchedulesEmployee1,
                idSchedulesEmployee2,
                date,
                status,
                statusSuperior
            );
        }

        /// <summary>
        /// Filters requests by both status values together with the employee list and range.
        /// </summary>
        public DataTable GetSchedulesChangesRequests(string listIdEmployees, DateTime startDate, DateTime endDate, int status, int statusSuperior)
        {
            return dbSchedules.GetSchedulesChangesRequests(listIdEmployees, startDate, endDate, status, statusSuperior);
        }


        /// <summary>
        /// Returns the employee with idEmployees together with its department, or null when no row
        /// matches. No row matches if the employee is soft-deleted, missing, or has no matching
        /// Department row, because of the INNER JOIN.
        /// </summary>
        public EmployeeDetailsDto GetEmployeeDetailsDto(Guid idEmployees)
        {
            // The Guid is written into the SQL text as its string form rather than bound as a
            // parameter. SET DATEFORMAT ymd runs first in the same batch. The empty Split1 column
            // marks where the Employees columns end and the Department columns begin.
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees = '{idEmployees}' ";
            // Columns before Split1 map to EmployeeDto (objects[0]) and the rest to DepartmentDto
            // (objects[1]). The parameter object is null because the id is already in the text.
            var result = GenericRepository.QueryMultipleObjects<EmployeeDetailsDto>(
                query,
                new[] { typeof(EmployeeDto), typeof(DepartmentDto) },
                (objects) =>
                {
                    var employee = (EmployeeDto)objects[0];
                    var department = (DepartmentDto)objects[1];

                    return new EmployeeDetailsDto
                    {
                        Employee = employee,
                        Department = department,
                    };
                },
                null,
                "Split1").FirstOrDefault();

            // Null when the query returned no rows, from FirstOrDefault.
            return result;
        }

        /// <summary>
        /// Chooses one lookup by which arguments are set, in a fixed priority. For example, with
        /// idUsers null, login "x" and password "", the first two tests fail and the login-only
        /// branch runs. A password without a login matches no branch and returns null.
        /// </summary>
        public UserDto GetUserDto(Guid? idUsers = null, string login = "", string password = "")
        {
            // An id wins over any login or password also passed; GenericRepository.Get fetches by
            // that key.
            if (idUsers != null)
            {
                return GenericRepository.Get<UserDto>(idUsers.Value);
            }
            else if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(password))
            {
                // Needs both login and password. The password is passed through
                // SharedUtils.GetMd5Hash before it is compared with the password column, and the
                // username must match exactly. Soft-deleted users are skipped, and the first row
                // found is returned.
                return GenericRepository.QueryCustom<UserDto>("SELECT * FROM Users WHERE deletedAt IS NULL AND password = @Password AND username = @Login", new { Password = SharedUtils.GetMd5Hash(password), Login = login }).FirstOrDefault();
            }
            else if (!string.IsNullOrEmpty(login))
            {
                // Reached with a login but no password. It matches either username or usernameAD
                // and returns the first non-deleted row.
                return GenericRepository.QueryCustom<UserDto>("SELECT * FROM Users WHERE deletedAt IS NULL AND (username = @Login OR usernameAD = @Login)", new { Login = login }).FirstOrDefault();
            }
            // Neither an id nor a login was given.
            return null;
        }
    }
}
