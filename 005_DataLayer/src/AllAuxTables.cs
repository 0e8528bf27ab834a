/*
 * Holds in memory the auxiliary lookup tables a client loads once, one DataTable for each,
 * together with whether its user is an administrator. Besides carrying the tables, it derives
 * ListDepartments from the Departments table. That string is only as current as the last call to
 * LoadListDepartments, so later replacing Departments or IsAdmin does not refresh it by itself.
 */
namespace DataLayer
{
    using System.Data;

    /// <summary>
    /// The auxiliary tables a client keeps in memory (getAllAuxTables), and the department filter of its user.
    /// </summary>
    public class AllAuxTables
    {
        public DataTable BreakType { get; set; }
        public DataTable Cities { get; set; }
        public DataTable Countries { get; set; }
        public DataTable Devices { get; set; }
        public DataTable DevicesType { get; set; }
        public DataTable Functions { get; set; }
        public DataTable Roles { get; set; }
        public DataTable Holidays { get; set; }
        public DataTable MovimentsType { get; set; }
        public DataTable Nationalities { get; set; }
        public DataTable Profiles { get; set; }
        public DataTable Reasons { get; set; }
        public DataTable Parameters { get; set; }
        public DataTable AcademicDegree { get; set; }
        public DataTable TypeExtraHours { get; set; }
        public DataTable Skills { get; set; }
        public DataTable Contracts { get; set; }
        public DataTable AptitudeExams { get; set; }
        public DataTable OperationalRequirements { get; set; }
        public DataTable TaskManagementProfile { get; set; }
        public DataTable TaskManagementUnits { get; set; }
        public DataTable SystemAuditType { get; set; }
        public DataTable Contingent { get; set; }
        public DataTable MovimentsReasons { get; set; }
        public DataTable Constructions { get; set; }
        public DataTable CostCenter { get; set; }
        public DataTable Departments { get; set; }
        public DataTable Employees { get; set; }
        public DataTable EmployeesCareerFunctions { get; set; }
        /// <summary>
        /// Set by the full constructor. LoadListDepartments takes its own flag and neither reads
        /// nor changes this property.
        /// </summary>
        public bool IsAdmin { get; set; }
        /// <summary>The user's departments as a quoted id list for SQL IN; empty (all) for an administrator.</summary>
        public string ListDepartments { get; set; } = "";

        /// <summary>
        /// Leaves every table null and ListDepartments empty. After filling Departments, call
        /// LoadListDepartments to build the list.
        /// </summary>
        public AllAuxTables()
        {
        }

        /// <summary>
        /// The parameters follow the property order of the class. Since all but the last are
        /// DataTables, two swapped arguments still compile and silently land in the wrong
        /// properties.
        /// </summary>
        public AllAuxTables(DataTable breakType, DataTable cities, DataTable countries, DataTable devices, DataTable devicesType, DataTable functions, DataTable roles, DataTable holidays, DataTable movimentsType, DataTable nationalities, DataTable profiles, DataTable reasons, DataTable parameters, DataTable academicDegree, DataTable typeExtraHours, DataTable skills, DataTable contracts, DataTable aptitudeExams, DataTable operationalRequirements,
            DataTable taskManagementProfile, DataTable taskManagementUnits, DataTable systemAuditType, DataTable contingent, DataTable movimentsReasons, DataTable constructions, DataTable costCenter, DataTable departments, DataTable employees, DataTable employeesCareerFunctions, bool isAdmin)
        {
            BreakType = breakType; Cities = cities; Countries = countries; Devices = devices; DevicesType = devicesType; Functions = functions;
            Roles = roles; Holidays = holidays; MovimentsType = movimentsType; Nationalities = nationalities; Profiles = profiles; Reasons = reasons;
            Parameters = parameters; AcademicDegree = academicDegree; TypeExtraHours = typeExtraHours; Skills = skills; Contracts = contracts;
            AptitudeExams = aptitudeExams; OperationalRequirements = operationalRequirements; TaskManagementProfile = taskManagementProfile;
            TaskManagementUnits = taskManagementUnits; SystemAuditType = systemAuditType; Contingent = contingent; MovimentsReasons = movimentsReasons;
            Constructions = constructions; CostCenter = costCenter; Departments = departments; Employees = employees;
            EmployeesCareerFunctions = employeesCareerFunctions; IsAdmin = isAdmin;
            // Runs last because it reads Departments, which is assigned just above. Called
            // earlier, it would see null and leave the list empty.
            LoadListDepartments(isAdmin);
        }

        /// <summary>
        /// An administrator and a null Departments table both give an empty string, so a
        /// non-administrator whose table is null gets the same value as an administrator. Otherwise
        /// the idDepartment column of the rows is turned into the list by
        /// ConvertDataTableToListString.
        /// </summary>
        public void LoadListDepartments(bool isAdmin)
        {
            ListDepartments = isAdmin || Departments == null ? "" : Departments.ConvertDataTableToListString("idDepartment");
        }
    }
}
