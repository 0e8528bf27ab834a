/*
 * Lists the program's menu entries as one public enum, ListMenus, with related entries written
 * together on the same line, such as employee screens, reports, package hours, schedules, devices,
 * task management and patrols. No member has an explicit value, so each takes the next integer in
 * declaration order, starting at zero for Home.
 */
namespace time.track.logic
{
    /// <summary>
    /// Because values are implicit, inserting or reordering members shifts the number of every
    /// member after the change, and any code or stored data that keeps these as integers would then
    /// refer to a different menu. New members added at the end keep existing numbers unchanged.
    /// </summary>
    public enum ListMenus
    {
        /// <summary>
        /// Home is the first member and therefore zero, which is also the value of
        /// default(ListMenus) and of any unassigned field of this type.
        /// </summary>
        Home, Monitor, Statistics, MovimentsDashboard, Employees, EmployeesCreate, EmployeesUpdate, EmployeesApprovals, HistoricDataChanged, EmployeesAbsences, EmployeesAbsencesApprovals, EmployeesVacations, EmployeesVacationsApprovals, EmployeesVacationsNotAllowed, MarksEmployees, EmployeesSchedule, EmployeeMoviments, MovementsApprovals, EmployeesWorkResume, EmployeesWorkResumeExtraHours, EmployeeSuperior, 

        ReportAllEmployee, ReportOneEmployee, ReportBirthdays, ValidityOfContracts, ReportCareerFunction, ReportTraining, ReportSalary, ReportEmpRegister,

        PackageHours, PackageHoursAvailable, PackageHoursApprovals, PackageHoursManuals, PackageHoursReportDayResume, PackageHoursReportTotalsPeriod, PackageHoursReportDetailsPeriod,

        Schedules, SchedulesCreate, SchedulesUpdate, SchedulesDelete, ConsultSchedule, Profiles, ProfilesConsult, 

        SequencialWorkPlane, ApplySequentialWorkPlane, ServiceScales, ServiceScalesCreate, ServiceScalesUpdate, ConsultScales, Services, SchoolSchedules, SchoolSchedulesCreate, SchoolSchedulesUpdate, SchoolSchedulesScales, SchoolSchedulesReport, Exceptions, ExceptionsTreatment, ChangeSchedules, ChangeSchedulesPeriod, Holidays,

        ReportScales, ReportChanges, ReportWeekSchedule, ReportMonthSchedule, ReportYearSchedule,

        Devices, AddDevices, SearchAndEditDevices, DevicesEmployees, DevicesMovements, 

        Alerts, AlertsCreate, AlertsUpdate, AlertsDelete,

        Constructions, ConstructionsCreate, ConstructionsUpdate, ConstructionsDelete, ConstructionsDevices,

        ReportConstructionsCostCenter, ReportConstructionsEmployees,
        
        Buzzer, BuzzerCreate, BuzzerUpdate, BuzzerDelete,

        Service, ServiceCreate, ServiceUpdate, ServiceDelete,

        TaskManagementProduction, TaskManagementDashboard, TaskManagement, TaskManagementCreate, TaskManagementUpdate, TaskManagementDelete, TaskManagementMachines, TaskManagementMachinesCreate, TaskManagementMachinesUpdate, TaskManagementMachinesDelete, TaskManagementProfile, TaskManagementDevices, TaskManagementExceptions, TaskManagementUnit, TaskManagementScheduling, TaskManagementMovements,

        TaskManagementReportEmployees, TaskManagementReportTask, TaskManagementReportCode, TaskManagementReportTaskDetails, TaskManagementReportProduction, TaskManagementReportPackageHours, TaskManagementReportResume,

        OrdainedSheet, Payroll, SocialSecurity, IRS,

        /// <summary>
        /// Report members are spread over several lines, not only this one, so code that needs
        /// every report cannot rely on a single contiguous range of values.
        /// </summary>
        ReportWorkDays, ReportWorkHours, ReportMonthResume, ReportMealAllowance, ReportExtraHours, ReportExtraHoursTyped, ReportNightShift, ReportExtraHoursSpecial, ReportExtraHoursDetails, ReportBalances, ReportTotalDetails, ReportVacations, ReportEmployeeFaults, ReportAbsencesTypes, ReportAllAbsences, ReportAbsenteeism, ReportAllMovs, ReportAccessMoviment, ReportWorkResume, ReportEfectiveWork, ReportSimple, ReportWeekWork, ReportAbsencesExceptions, ReportMovimentsFromDevice, ReportAccumulatedPerWeek, ReportSystemAudit,

        Parameters, PackageHoursConfigurations, VacationsConfigurations,

        ImportExport, Users, Roles, Nationalities, Cities, Countries, Departments, CostCenter, AcademicDegree, AptitudeExams, Contracts, Skills, CareerFunctions, OperationalRequirements, Contingents, BreaksTypes, TypesAbsences, TypesAbsencesCreate, TypesAbsencesUpdate, TypesAbsencesSend, TypeExtraHours,

        /// <summary>
        /// Member names are what ToString and Enum.Parse work with, so the spellings here stay as
        /// they stand for anything that matches menus by name.
        /// </summary>
        Reports, AccumulatedPerDevice, ReportDeviceCommunications, TemperatureDashboard, TemperatureReport, EmployeesTreatment, EmployeesDataAssignment, ReportAccumulatedPerZone, ReportEmployeeDayResumeWithoutSchedule, EmployeesOlderVacationsApprovals, ReportVacationsOverall, ReportMovimentsDescription, MovimentsReasons, ShowEmployeeWorkResumeExtraHoursDetails, ReportSchedulesMonthWithTotals, ReportEmployeeDayResumeFilterByDevices,

        PatrolPoints, PatrolEvents, PatrolRoute, PatrolRouteCreate, PatrolRouteUpdate, PatrolRouteDelete, PatrolSendToDevices, PatrolMovements, PatrolReportMovements,

        ReportAccumulatedPackageHours, Sectors, SectorsCreate, SectorsUpdate, SectorsDelete, ReportTaskSector, ReportEmployeesSector, ReportMachinesSector, ReportSectorTime, ReportEmployeesByDevice, PackageHoursToJustificationByEmployee,

        AddMovementUsb, ProofOfLifeDashboard, ProofOfLifeReportStatistics, ProofOfLifeReport, ProofOfLifeReportEmployees, ReportEmpRegisterProofOfLife,

        /// <summary>
        /// The space before the comma has no effect, and ReportSGACustomExcel, as the last member,
        /// holds the highest value.
        /// </summary>
        Timesheet, ReportTaskEmployee, TotalsPerEmployee, ReportMonthlyTimeSheet, EmployeesCostCenterAllocation , ReportSGACustomExcel
    };
}
