/*
 * Central application object that opens the data layer, checks the database version when a
 * connection string is present, and holds the parameters, the Core object, cached lookup tables
 * and the signed-in employee's details. The intended order is: constructor, then LoadParameters
 * (parameters, then every auxiliary table), then LoadEmployeeDetails (user, employee, role,
 * functions and flags derived from them), then LoadDetails. LoadDetails reads EmployeeDetails and,
 * for the portal, builds the header, company CSS, department and cost-center trees, and home page
 * URL. FunctionExists answers permission checks against the loaded function list, and
 * LogExceptions formats errors and logs them.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using time.track.logic.Dtos;
using log4net;
using System.Security.Cryptography.X509Certificates;
using static time.track.utils.Shared;
namespace time.track.logic
{
    public class Logic
    {
        #region Attributes

        DataLayer.DataLayer dbMethods;
        private readonly Core core;

        #endregion

        #region Properties

        public DataLayer.DataLayer DbMethods
        {
            get { return dbMethods; }
        }
        public Parameters Parameters { get; set; }
        public Core Core { get { return core; } }
        public AuxiliarTablesDto AuxiliarTables { get; set; }
        public EmployeeDetailsDto EmployeeDetails { get; set; }

        #endregion

        #region Constructors

        public Logic(string clientID, string picturesLocattion, string sqlConnectionString, bool useCloud, string path, string language, string appVersion)
        {
            dbMethods = new DataLayer.DataLayer(clientID, picturesLocattion, sqlConnectionString, useCloud);
            if (dbMethods.ConnectionString != "")
            {
                // The condition simplifies to "not in cloud mode, or a client id is given", so in
                // cloud mode with an empty client id the version check is skipped.
                if (!useCloud || (useCloud && clientID != ""))
                {
                    dbMethods.CheckDatabaseVersion(path, language, appVersion);
                }
            }
            // These are built whether or not the version check ran.
            Parameters = new Parameters(this);
            core = new Core(this);
            AuxiliarTables = new AuxiliarTablesDto();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Order matters: the raw parameter table is stored first, LoadParameters returns the
        /// object that replaces Parameters, the configuration load runs on that replacement, and
        /// the auxiliary tables are loaded last.
        /// </summary>
        public void LoadParameters(string picturesLocattion)
        {
            Parameters.AllAuxTab.Parameters = DbMethods.getAllParameters();
            Parameters = Parameters.LoadParameters(Parameters, Parameters.AllAuxTab.Parameters);
            Parameters.LoadConfigurationParametro(picturesLocattion);
            LoadAuxiliarTables();
        }

        /// <summary>
        /// Each table comes from one data layer call, made one after another; calling this again
        /// reloads every table.
        /// </summary>
        private void LoadAuxiliarTables()
        {
            AuxiliarTables.AcademicDegree = DbMethods.GetAllAcademicDegreeDto();
            AuxiliarTables.AptitudeExams = DbMethods.GetAllAptitudeExamDto();
            AuxiliarTables.Breaks = DbMethods.GetAllBreakDto();
            AuxiliarTables.BreakType = DbMethods.GetAllBreakTypeDto();
            AuxiliarTables.CareerFunctions = DbMethods.GetAllCareerFunctionDto();
            AuxiliarTables.Cities = DbMethods.GetAllCityDto();
            AuxiliarTables.Constructions = DbMethods.GetAllConstructionDto();
            AuxiliarTables.Contingents = DbMethods.GetAllContingentDto();
            AuxiliarTables.Contracts = DbMethods.GetAllContractDto();
            AuxiliarTables.CostCenters = DbMethods.GetAllCostCenterDto();
            AuxiliarTables.Countries = DbMethods.GetAllCountryDto();
            AuxiliarTables.Departments = DbMethods.GetAllDepartmentDto();
            AuxiliarTables.Devices = DbMethods.GetAllDeviceDto();
            AuxiliarTables.DevicesType = DbMethods.GetAllDeviceTypeDto();
            AuxiliarTables.Employees = DbMethods.GetAllEmployeeDto();
            AuxiliarTables.Functions = DbMethods.GetAllFunctionDto();
            AuxiliarTables.Holidays = DbMethods.GetAllHolidayDto();
            AuxiliarTables.MovimentsReasons = DbMethods.GetAllMovimentReasonDto();
            AuxiliarTables.MovimentsType = DbMethods.GetAllMovimentTypeDto();
            AuxiliarTables.Nationalities = DbMethods.GetAllNationalityDto();
            AuxiliarTables.OperationalRequirements = DbMethods.GetAllOperationalRequirementDto();
            AuxiliarTables.Profiles = DbMethods.GetAllProfileDto();
            AuxiliarTables.Schedules = DbMethods.GetAllScheduleDto();
            AuxiliarTables.Reasons = DbMethods.GetAllReasonDto();
            AuxiliarTables.Roles = DbMethods.GetAllRoleDto();
            AuxiliarTables.Skills = DbMethods.GetAllSkillDto();
            AuxiliarTables.SystemAuditType = DbMethods.GetAllSystemAuditTypeDto();
            AuxiliarTables.TaskManagementProfiles = DbMethods.GetAllTaskManagementProfileDto();
            AuxiliarTables.TypeExtraHours = DbMethods.GetAllTypeExtraHourDto();
        }

        /// <summary>
        /// Uses the given user or looks it up by idUsers. If neither gives a user, EmployeeDetails
        /// is not touched and keeps its earlier value, which may be null.
        /// </summary>
        public void LoadEmployeeDetails(UserDto userDto = null, Guid? idUsers = null, bool portal = false)
        {
            //Load User and Employee
            if (userDto == null)
            {
                userDto = DbMethods.GetUserDto(idUsers, "", "");
            }

            if (userDto != null)
            {
                EmployeeDetails = DbMethods.GetEmployeeDetailsDto(userDto.IdEmployees);
                EmployeeDetails.User = userDto;
                //Load Role and Functions
                EmployeeDetails.Role = DbMethods.GetRoleByUserDto(EmployeeDetails.User.IdUsers);
                EmployeeDetails.FunctionList = DbMethods.GetFunctionsDto(EmployeeDetails.Role.IdRoles);
                // -1 means no value is stored: approval then defaults to true for the admin role
                // only. Any other value is converted by SharedUtils.GetBool.
                if (EmployeeDetails.User.AdminApproval == -1)
                {
                    if (EmployeeDetails.Role.IdRoles == Oids.idRolesAdmin)
                    {
                        EmployeeDetails.User.AdminApprovalBool = true;
                    }
                    else
                    {
                        EmployeeDetails.User.AdminApprovalBool = false;
                    }
                }
                else
                {
                    EmployeeDetails.User.AdminApprovalBool = SharedUtils.GetBool(EmployeeDetails.User.AdminApproval, true);
                }
                // Same -1 rule as admin approval: unset values become true only for the two
                // employee roles.
                if (EmployeeDetails.Role.OnlyIsData == -1)
                {
                    if (EmployeeDetails.Role.IdRoles == Oids.idRolesEmployee || EmployeeDetails.Role.IdRoles == Oids.idRolesEmployeeMarketing)
                    {
                        EmployeeDetails.Role.OnlyIsDataBool = true;
                    }
                    else
                    {
                        EmployeeDetails.Role.OnlyIsDataBool = false;
                    }
                }
                else
                {
                    EmployeeDetails.Role.OnlyIsDataBool = SharedUtils.GetBool(EmployeeDetails.Role.OnlyIsData, true);
                }
                //Load Others
                EmployeeDetails.StartDateFilters = Utils.appStartDate;
                EmployeeDetails.EndDateFilters = Utils.appEndDate;
            }
        }

        /// <summary>
        /// Needs LoadEmployeeDetails to have set EmployeeDetails. Outside the portal it fills only
        /// the department list.
        /// </summary>
        public void LoadDetails(bool portal = false)
        {
            EmployeeDetails.DepartmentList = SharedUtils.MapDataTableToList<DepartmentDto>(Parameters.AllAuxTab.Departments, false);
            if (portal)
            {
                // Uses the employee name, or the username when the name is empty; in cloud mode
                // the client id is added, as in "Name (clientId)".
                EmployeeDetails.HeaderName = string.IsNullOrEmpty(EmployeeDetails.Employee.Name) ? EmployeeDetails.User.Username : EmployeeDetails.Employee.Name;
                if (dbMethods.UseCloud)
                {
                    EmployeeDetails.HeaderName += " (" + dbMethods.ClientId + ")";
                }
                GetTopDepartment(EmployeeDetails.Employee.IdDepartment.ToString());
                (EmployeeDetails.ListTreeDepartments, EmployeeDetails.ListTreeDepartmentsEmployees) = Utils.GetDepartmentsEmployeesTree(this);
                (EmployeeDetails.ListTreeCostCenter, EmployeeDetails.ListTreeCostCenterTasks) = Utils.GetCostCenterTask(this);
                //HOMEPAGE USER REDIRECT URL
                string homeUrl = "../Common/Dashboard.aspx";
                // The dashboard stays the home page when its function is granted. Otherwise the
                // first granted function in this fixed order decides the page, and if none is
                // granted the dashboard URL is kept.
                if (!FunctionExists(Oids.idFunctionstimetrackPortalDashboard))
                {
                    if (FunctionExists(Oids.idFunctionstimetrackPortalMovimentsUpdate))
                    {
                        homeUrl = "../Employees/EmployeeMovements.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalMovimentsRead))
                    {
                        homeUrl = "../Employees/Default.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalDayResume))
                    {
                        homeUrl = "../Employees/EmployeeWorkResumeNew.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalMonthResume))
                    {
                        homeUrl = "../Employees/EmployeeWorkResume.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalTrackingRequests))
                    {
                        homeUrl = "../WorkFlow/ConsultTrackingRequests.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalAbsencesRead))
                    {
                        homeUrl = "../WorkFlow/FormConsultAbsences.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalVacationsRead))
                    {
                        homeUrl = "../WorkFlow/Vacations.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsChangePassword))
                    {
                        homeUrl = "../Common/EditAcount.aspx";
                    }
                    else if (FunctionExists(Oids.idFunctionstimetrackPortalMaterialRequisition))
                    {
                        homeUrl = "../MaterialRequest/MaterialRequestList.aspx";
                    }
                }
                EmployeeDetails.HomeUrl = homeUrl;
            }
        }

        private void GetTopDepartment(string idDepartment)
        {
            DataTable dtDepartments = DbMethods.getAllDepartments();
            EmployeeDetails.CompanyCSS = GetTopCompanyCss(idDepartment, dtDepartments);
        }

        /// <summary>
        /// Climbs the department tree through idFather until a department with non-empty css is
        /// found, the fixed company id is reached, or an id matches no row; the last two return "".
        /// Example: department A has no css and its parent B has "blue", so the result is "blue".
        /// </summary>
        private string GetTopCompanyCss(string idDepartment, DataTable dtDepartments)
        {
            if (idDepartment == "623e6c22-5f51-469d-851e-818b95d5bf33") //hard coded company
            {
                return string.Empty;
            }
            else
            {
                DataRow[] dr = dtDepartments.Select($"idDepartment = '{idDepartment}'");
                if (dr.Length > 0)
                {
                    string css = dr[0]["css"].ToString();
                    if (!string.IsNullOrEmpty(css))
                    {
                        return css;
                    }
                    else
                    {
                        return GetTopCompanyCss(dr[0]["idFather"].ToString(), dtDepartments);
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public bool FunctionExists(string id)
        {
            // Guid.Parse throws FormatException for text that is not a GUID.
            return FunctionExists(Guid.Parse(id));
        }

        public bool FunctionExists(Guid id)
        {
            // Gives false when the function list is null. EmployeeDetails itself must already be
            // loaded.
            return EmployeeDetails.FunctionList != null && EmployeeDetails.FunctionList.Any(f => f.IdFunctions == id);
        }

        /// <summary>
        /// A caller's non-empty message is logged as is. Otherwise the message is built from the
        /// method name, the exception message and the stack trace.
        /// </summary>
        public void LogExceptions(string errorMessage, Exception ex, string methodName)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                // In cloud mode the client id is left-aligned and padded to 20 characters, so log
                // lines line up: "c1" becomes "c1" followed by 18 spaces.
                errorMessage = (dbMethods.UseCloud ? $"{dbMethods.ClientId,-20}" : "") + $"Error on {methodName}: {ex.Message} | StackTrace: {ex.StackTrace}";
            }

            Log.Error(errorMessage, ex);
        }
        #endregion
    }
}
