/*
 * Gives the partial DataLayer class its schedule, employee, alert, task, movement, device and
 * auxiliary-table operations. Almost every member is a one-line forward to one of the repository
 * fields dbSchedules, dbEmployees, dbAlerts, dbTaskManagement, dbMoviments, dbDevices or
 * dbAuxTables, which returns that repository's result as is. The exception is
 * GetAbsencesWithReasonDto, which writes its own SQL and maps each joined row into an
 * absence/reason pair through GenericRepository. Nothing here holds state beyond the shared
 * repository fields, and no call order is imposed.
 */
using Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region Work resume
        /// <summary>
        /// Short form of the overload below. It always sends an empty listIdEmployees and sets all
        /// six only-flags to false, so callers filter by date range and a single idEmployee alone.
        /// </summary>
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string idEmployee) => dbSchedules.GetWorkResume(startDate, endDate, idEmployee, "", false, false, false, false, false, false);
        /// <summary>
        /// The six flags go to dbSchedules by position in the order late, fault, exceptions, extra
        /// hours, absences, vacations. Any reordering of this signature must be repeated in the
        /// forwarded call, because every one of them is a bool and a swap would still compile.
        /// </summary>
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string idEmployee, string listIdEmployees, bool onlyLate, bool onlyFault, bool onlyExceptions, bool onlyExtraHours, bool onlyAbsences, bool onlyVacations)
            => dbSchedules.GetWorkResume(startDate, endDate, idEmployee, listIdEmployees, onlyLate, onlyFault, onlyExceptions, onlyExtraHours, onlyAbsences, onlyVacations);
        /// <summary>
        /// Writes the absence summary strings and the two colour values of one work resume row in a
        /// single call. The int comes back unchanged from dbSchedules.
        /// </summary>
        public int changeWorkResumeAbsenceInfo(string idWorkResume, string absencesInfo, string absencesInfoApproved, string absencesInfoPending, string absencesInfoRejected, string textColor, string backColor)
            => dbSchedules.changeWorkResumeAbsenceInfo(idWorkResume, absencesInfo, absencesInfoApproved, absencesInfoPending, absencesInfoRejected, textColor, backColor);
        /// <summary>
        /// Only the holiday flag of the row named by idWorkResume is passed on; no other work
        /// resume field is touched by this wrapper.
        /// </summary>
        public int UpdateWorkResumeIsHoliday(string idWorkResume, bool isHoliday) => dbSchedules.UpdateWorkResumeIsHoliday(idWorkResume, isHoliday);
        /// <summary>
        /// extraHours is typed DateTime like extraStart and extraEnd. It is passed as given;
        /// nothing here computes it from the two bounds.
        /// </summary>
        public int AddWorkResumeExtraHours(string idWorkResume, DateTime extraStart, DateTime extraEnd, DateTime extraHours, bool extraHoursApproved) => dbSchedules.AddWorkResumeExtraHours(idWorkResume, extraStart, extraEnd, extraHours, extraHoursApproved);
        /// <summary>
        /// Reads the stored extra-hours detail rows for one work resume, the counterpart of
        /// AddWorkResumeExtraHours above.
        /// </summary>
        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume) => dbSchedules.GetWorkResumeExtraHoursDetails(idWorkResume);
        /// <summary>
        /// Two delete paths: this one is keyed by the work resume id and the next by the id of a
        /// single extra-hours row. Pick by which id the caller holds.
        /// </summary>
        public int DeleteWorkResumeExtraHours(string idWorkResume) => dbSchedules.DeleteWorkResumeExtraHours(idWorkResume);
        public int DeleteWorkResumeExtraHoursById(string idWorkResumeExtraHours) => dbSchedules.DeleteWorkResumeExtraHoursById(idWorkResumeExtraHours);
        #endregion

        #region Absences, superiors, parameters, tracking requests
        /// <summary>
        /// Returns every absence that overlaps the closed range startDate..endDate for the given
        /// employees, each paired with its reason. A row is kept when the absence starts on or
        /// before endDate and ends on or after startDate. For a window of days 10–20, an absence on
        /// days 5–12 is kept (5 ≤ 20 and 12 ≥ 10), while one on days 1–8 is dropped (8 &lt; 10).
        /// Results are ordered by employee, then by start date.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonDto(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            // The employee list is spliced into the IN clause as text from ToSafeIdEmployeesList,
            // while the dates are bound as @startDate and @endDate. The empty Split1 column marks
            // where Absences columns end and Reasons columns begin. The INNER JOIN drops any
            // absence whose reason has no matching Reasons row, and soft-deleted absences
            // (deletedAt set) are excluded.
            string sql = $@"
                SELECT a.*, '' AS Split1, r.*
                FROM Absences a
                INNER JOIN Reasons r ON r.idReasons = a.reason
                WHERE a.deletedAt IS NULL
                  AND a.idEmployees IN ({ToSafeIdEmployeesList(listIdEmployees)})
                  AND a.startDate <= @endDate AND a.endDate >= @startDate
                ORDER BY a.idEmployees, a.startDate";

            // The type array order must match the SELECT order: columns before Split1 fill
            // AbsenceDto (objects[0]) and the rest fill ReasonDto (objects[1]). The anonymous
            // object supplies the two bound date parameters, and "Split1" names the boundary
            // column.
            return GenericRepository.QueryMultipleObjects<AbsenceWithReasonDto>(sql, new[] { typeof(AbsenceDto), typeof(ReasonDto) },
                objects => new AbsenceWithReasonDto { Absence = (AbsenceDto)objects[0], Reason = (ReasonDto)objects[1] }, new { startDate, endDate }, "Split1").ToList();
        }

        /// <summary>
        /// Employee-related reads and writes in this region all forward unchanged to dbEmployees.
        /// </summary>
        public DataTable GetAbsence(string idAbsence) => dbEmployees.GetAbsence(idAbsence);
        public DataTable GetEmployeeSuperior(string idEmployee) => dbEmployees.GetEmployeeSuperior(idEmployee);
        public DataTable GetEmployeesParameters(string idEmployees) => dbEmployees.GetEmployeesParameters(idEmployees);
        /// <summary>
        /// Unlike the int-returning tracking-request updates below, this returns the repository's
        /// string result.
        /// </summary>
        public string addTrackingRequests(string typeOfTracking, string idGeneral, string idEmployeeRequest, DateTime dateRequest, string idEmployeeWhoMadeTheRequest)
            => dbEmployees.addTrackingRequests(typeOfTracking, idGeneral, idEmployeeRequest, dateRequest, idEmployeeWhoMadeTheRequest);
        public DataTable getTrackingRequestsByIdGeneral(string idGeneral) => dbEmployees.getTrackingRequestsByIdGeneral(idGeneral);
        /// <summary>
        /// approvedRejected here, and deleted in the next method, are strings rather than bools.
        /// They reach dbEmployees exactly as the caller wrote them, together with the acting
        /// employee and the caller-supplied date.
        /// </summary>
        public int updateTrackingRequestsApproved(string idTrackingRequests, string approvedRejected, string idEmployeesApprovedRejected, DateTime date) => dbEmployees.updateTrackingRequestsApproved(idTrackingRequests, approvedRejected, idEmployeesApprovedRejected, date);
        public int updateTrackingRequestsDeleted(string idTrackingRequests, string deleted, string idEmployeesDeleted, DateTime date) => dbEmployees.updateTrackingRequestsDeleted(idTrackingRequests, deleted, idEmployeesDeleted, date);
        #endregion

        #region Zones, extra hour types, employee lookups
        /// <summary>
        /// filter and onlyActive are forwarded untouched; no trimming or defaulting happens here.
        /// </summary>
        public DataTable GetZones(string filter, bool onlyActive) => dbEmployees.GetZones(filter, onlyActive);
        public DataTable GetEmployeesZones(string idEmployee) => dbEmployees.GetEmployeesZones(idEmployee);
        public DataTable GetPolygons(string idZones) => dbEmployees.GetPolygons(idZones);
        public DataTable GetEmployeesTypeExtraHours(string idEmployees) => dbEmployees.GetEmployeesTypeExtraHours(idEmployees);
        public DataTable GetTypeExtraHoursByCountry(string idCountry) => dbEmployees.GetTypeExtraHoursByCountry(idCountry);
        /// <summary>
        /// Looks an employee up by card number through dbEmployees; the lookup criteria beyond the
        /// card number live there.
        /// </summary>
        public DataTable GetEmployeeFromCardNumberWithoutUser(string cardNumber) => dbEmployees.GetEmployeeFromCardNumberWithoutUser(cardNumber);
        public DataTable GetEmployeesBySectorAvailable(string listDepartments, string idEmployee) => dbEmployees.GetEmployeesBySectorAvailable(listDepartments, idEmployee);
        public DataTable GetEmployeesFromSameDepartment(string idDepartment) => dbEmployees.GetEmployeesFromSameDepartment(idDepartment);
        #endregion

        #region Alerts and mailbox
        /// <summary>
        /// Alert reads and writes in this region forward unchanged to dbAlerts.
        /// </summary>
        public DataTable getEmployeesAlertsByEmployeeAndType(string idEmployee, string idAlertsType) => dbAlerts.getEmployeesAlertsByEmployeeAndType(idEmployee, idAlertsType);
        public int UpdateEmployeesAlertsLastProcess(string idEmployeesAlerts, DateTime lastProcess) => dbAlerts.UpdateEmployeesAlertsLastProcess(idEmployeesAlerts, lastProcess);
        /// <summary>
        /// sent, error and mergeEmailsIntoOne are stored values handed to dbAlerts. This method
        /// itself sends nothing.
        /// </summary>
        public int AddAlertsEmail(string idEmployeesAlerts, string email, string subject, string body, string attachment, bool sent, bool error, bool mergeEmailsIntoOne)
            => dbAlerts.AddAlertsEmail(idEmployeesAlerts, email, subject, body, attachment, sent, error, mergeEmailsIntoOne);
        public int AddAlertsSMS(string idEmployeesAlerts, string phone, string message, bool sent) => dbAlerts.AddAlertsSMS(idEmployeesAlerts, phone, message, sent);
        public int AddMailBox(string idEmployee, string idAlertsType, DateTime date, string message, bool forSuperiors) => dbAlerts.AddMailBox(idEmployee, idAlertsType, date, message, forSuperiors);
        /// <summary>
        /// The reference time comes from the caller; this wrapper reads no clock.
        /// </summary>
        public DataTable GetEmployeesAlertsDue(DateTime now) => dbAlerts.GetEmployeesAlertsDue(now);
        /// <summary>
        /// Queue pairs: GetAlertsEmailToSend goes with UpdateAlertsEmailSent, and
        /// GetAlertsSMSToSend with UpdateAlertsSMSSent. The getters take no arguments, so which
        /// rows are selected is decided wholly in dbAlerts.
        /// </summary>
        public DataTable GetAlertsEmailToSend() => dbAlerts.GetAlertsEmailToSend();
        public int UpdateAlertsEmailSent(string idAlertsEmail, bool sent, bool error) => dbAlerts.UpdateAlertsEmailSent(idAlertsEmail, sent, error);
        public DataTable GetAlertsSMSToSend() => dbAlerts.GetAlertsSMSToSend();
        public int UpdateAlertsSMSSent(string idAlertsSMS, bool sent) => dbAlerts.UpdateAlertsSMSSent(idAlertsSMS, sent);
        #endregion

        #region Tasks
        public DataTable getTaskManagementById(string idTaskManagement) => dbTaskManagement.getTaskManagementById(idTaskManagement);
        public DataTable getTaskManagementByCode(string code) => dbTaskManagement.getTaskManagementByCode(code);
        public DataTable getTaskManagementByBarcodeNumber(string barcodeNumber) => dbTaskManagement.getTaskManagementByBarcodeNumber(barcodeNumber);
        public DataTable getAllTaskManagement(string filter, bool showInactive, string idUser, bool showAllTasks, bool excludeClosedOnSgm, bool excludeIgnoreToSgm)
            => dbTaskManagement.getAllTaskManagement(filter, showInactive, idUser, showAllTasks, excludeClosedOnSgm, excludeIgnoreToSgm);
        /// <summary>
        /// Forwards all 31 arguments by position, including ten custom fields. Because most of them
        /// are strings, swapping two in either signature still compiles but hands values to the
        /// wrong parameters. The result is the repository's string.
        /// </summary>
        public string AddOrUpdateTaskManagement(string idTaskManagement, string code, string name, string idFather, int active, string barcodeNumber, string description, string observations, string idEmployees,
            int taskManagementIndexType, int plannedMinutes, int priority, double taskManagementIndexValue, string idCostCenter, string orderNumber, string client, DateTime startDate, string location, string contact, string nameDevice,
            string customField1, string customField2, string customField3, string customField4, string customField5, string customField6, string customField7, string customField8, string customField9, string customField10, bool ignoreToSgm)
            => dbTaskManagement.AddOrUpdateTaskManagement(idTaskManagement, code, name, idFather, active, barcodeNumber, description, observations, idEmployees, taskManagementIndexType, plannedMinutes, priority, taskManagementIndexValue,
                idCostCenter, orderNumber, client, startDate, location, contact, nameDevice, customField1, customField2, customField3, customField4, customField5, customField6, customField7, customField8, customField9, customField10, ignoreToSgm);
        public int UpdateTaskManagementClosedOnSgm(string idTaskManagement, bool closedOnSgm) => dbTaskManagement.UpdateTaskManagementClosedOnSgm(idTaskManagement, closedOnSgm);
        /// <summary>
        /// onlyNotTreated is an int, not a bool, and is forwarded with ip unchanged.
        /// </summary>
        public DataTable GetTaskMoviments(int onlyNotTreated, string ip) => dbTaskManagement.GetTaskMoviments(onlyNotTreated, ip);
        public int UpdateTaskManagementMoviments(string idTaskManagementMoviments, int state) => dbTaskManagement.UpdateTaskManagementMoviments(idTaskManagementMoviments, state);
        public int UpdateTaskManagementEmployeesOrMachinesMovementsDone(string idTaskManagementEmployeesOrMachinesMovements, string idEmployeesThatFinished, DateTime endDate, bool onBreak)
            => dbTaskManagement.UpdateTaskManagementEmployeesOrMachinesMovementsDone(idTaskManagementEmployeesOrMachinesMovements, idEmployeesThatFinished, endDate, onBreak);
        #endregion

        #region Movements and devices
        /// <summary>
        /// The movement reads in this region forward to dbMoviments, and the device calls to
        /// dbDevices.
        /// </summary>
        public DataTable GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployee, DateTime start, DateTime end, bool accessMoviments) => dbMoviments.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, start, end, accessMoviments);
        /// <summary>
        /// numbMovs is an int count handed on with the date bounds; no range check is made here.
        /// </summary>
        public DataTable GetLastMovimentsExclusiveOfTaskdevices(int numbMovs, DateTime start, DateTime end) => dbMoviments.GetLastMovimentsExclusiveOfTaskdevices(numbMovs, start, end);
        public DataTable GetEmployeesWithNewExitTaskMovsOnPeriod(string workCode, DateTime startDate, DateTime endDate, bool byCreated, bool onlyNotSent, string workCodes)
            => dbMoviments.GetEmployeesWithNewExitTaskMovsOnPeriod(workCode, startDate, endDate, byCreated, onlyNotSent, workCodes);
        public DataTable GetMovimentsFromDevice(string idDevices, bool onlyNotImported, bool byDate, DateTime startDate, DateTime endDate) => dbMoviments.GetMovimentsFromDevice(idDevices, onlyNotImported, byDate, startDate, endDate);
        public DataTable GetDeviceByIp(string ip) => dbDevices.GetDeviceByIp(ip);
        /// <summary>
        /// Records a command for a device through dbDevices; parameters is a single string passed
        /// as given.
        /// </summary>
        public int CreateCommand(string idDevices, string idCommandsDevicesType, string parameters, string idUsers, string description) => dbDevices.CreateCommand(idDevices, idCommandsDevicesType, parameters, idUsers, description);
        public DataTable GetTimeZonesOfEmployeeForDate(string idEmployee, DateTime date) => dbDevices.GetTimeZonesOfEmployeeForDate(idEmployee, date);
        #endregion

        #region Auxiliary tables
        /// <summary>
        /// Hands caller-built SQL text and the useTransaction flag to dbAuxTables.ExecuteQueries;
        /// the text is passed on as is.
        /// </summary>
        public int ExecuteQueries(string sql, bool useTransaction) => dbAuxTables.ExecuteQueries(sql, useTransaction);
        public DataTable GetCanteenPlatesType(string filter) => dbAuxTables.GetCanteenPlatesType(filter);
        public DataTable GetCanteenPlates(string idCanteenPlatesType, string filter) => dbAuxTables.GetCanteenPlates(idCanteenPlatesType, filter);
        public DataTable GetProfileDepartments(string idProfile) => dbAuxTables.GetProfileDepartments(idProfile);
        public DataTable GetCloudServiceEmployees(string idCloudService) => dbAuxTables.GetCloudServiceEmployees(idCloudService);
        #endregion
    }
}
