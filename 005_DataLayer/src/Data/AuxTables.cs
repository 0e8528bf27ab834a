/*
 * A repository over SQL Server for lookup tables, users and roles, device commands, cloud-service
 * schedules, canteen bookings and audit data, plus database setup: existence check, creation,
 * version row, script runs, backup and restore. Most methods hand SQL text and an anonymous
 * parameter object to the inherited Query, QuerySet, Execute, Scalar, Insert, UpdateWhere,
 * SelectActive and MarkDeleted helpers. Most reads skip rows with deletedAt set. Database-level
 * commands go through Master, a second instance on the master catalog, and Run turns their
 * exceptions into a logged -1. The canteen methods share FirstOpenDay to decide which meal days
 * can still be booked or cancelled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using time.track.utils;

namespace Data
{
    public partial class AuxTables : Repository
    {
        /// <summary>
        /// DatabaseName and Master read the connection string that the base class keeps.
        /// </summary>
        public AuxTables(string connectionString) : base(connectionString) { }

        #region Database

        /// <summary>
        /// This is the Initial Catalog of the connection string; "...;Initial Catalog=Db1" gives
        /// Db1.
        /// </summary>
        string DatabaseName => new SqlConnectionStringBuilder(connectionString).InitialCatalog;

        /// <summary>
        /// A new instance is built on each use, with the same server and credentials but the master
        /// catalog. Creating, backing up and restoring therefore run outside the target database,
        /// which may not exist yet or may be the one being replaced.
        /// </summary>
        AuxTables Master => new AuxTables(new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" }.ConnectionString);

        // 0 or more on success, -1 (logged) on failure.
        static int Run(Func<int> action)
        {
            // Any exception from the action is caught here, so callers only see the return value.
            try
            {
                // Negative counts become 0, so -1 is left to mean failure only; for example,
                // ExecuteNonQuery returns -1 for a batch with no row count, and that is reported
                // as 0.
                return Math.Max(action(), 0);
            }
            catch (Exception ex)
            {
                // The shared error message and the exception are logged before -1 is returned.
                Shared.Log.Error(Shared.ERRORMSG, ex);
                return -1;
            }
        }

        /// <summary>
        /// The lookup runs against master by database name. It is not wrapped in Run, so a
        /// connection error reaches the caller.
        /// </summary>
        public bool CheckDatabaseExists() => Master.Query("SELECT name FROM sys.databases WHERE name = @name", new { name = DatabaseName }).Rows.Count > 0;

        /// <summary>
        /// The name is written inside brackets in the text because CREATE DATABASE takes no
        /// parameter for its name.
        /// </summary>
        public int CreateDatabase() => Run(() => Master.Execute($"CREATE DATABASE [{DatabaseName}]"));

        /// <summary>
        /// A null or DBNull result gives an empty string.
        /// </summary>
        public string GetDatabaseVersion() => Convert.ToString(Scalar("SELECT [version] FROM [DatabaseVersion]"));

        /// <summary>
        /// The version table is meant to hold one row: update it, and insert only if the update
        /// touched nothing.
        /// </summary>
        public void UpdateDatabaseVersion(string appVersion)
        {
            // A count of 0 means there is no version row yet, so the INSERT creates it.
            if (Execute("UPDATE [DatabaseVersion] SET [version] = @appVersion", new { appVersion }) == 0)
                Execute("INSERT INTO [DatabaseVersion] ([version]) VALUES (@appVersion)", new { appVersion });
        }

        // Runs path/Scripts/{option}_*.sql in name order, each split on GO lines; country data (4) only for language when it has files.
        public int RunScripts(int option, string path, string language) => Run(() =>
        {
            // For option 3 this matches 3_*.sql in the Scripts folder under path; a file named
            // 31_x.sql does not match because the pattern needs "3_".
            string[] files = Directory.GetFiles(Path.Combine(path, "Scripts"), option + "_*.sql");
            // Language files end in _ plus the language; for "en" that is names ending in _en.sql,
            // in any case.
            string[] ofLanguage = files.Where(f => f.EndsWith("_" + language + ".sql", StringComparison.OrdinalIgnoreCase)).ToArray();
            // Only option 4 is narrowed to one language, and only when that language has files;
            // otherwise every matching file runs, whatever its language suffix.
            if (option == 4 && ofLanguage.Length > 0)
                files = ofLanguage;
            // An ordinal sort puts 4_01 before 4_02, but 4_10 before 4_2.
            Array.Sort(files, StringComparer.Ordinal);
            // A line holding only GO, in any case, separates batches; \s* also takes the \r of
            // CRLF endings. Blank batches are skipped, and each batch is run on its own, with
            // negative counts taken as 0. No transaction is used, so if one batch throws, the
            // batches already run stay applied and Run returns -1.
            return files.SelectMany(f => Regex.Split(File.ReadAllText(f), @"^GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                .Where(batch => batch.Trim() != "").Sum(batch => Math.Max(Execute(batch), 0));
        });

        /// <summary>
        /// The backup path is a parameter and is a path as the SQL Server machine sees it; the
        /// database name is written into the text inside brackets.
        /// </summary>
        public int BackupDB(string pathBKLocation, string dbName) => Run(() => Master.Execute($"BACKUP DATABASE [{dbName}] TO DISK = @pathBKLocation", new { pathBKLocation }));

        /// <summary>
        /// WITH REPLACE overwrites an existing database of that name. The command runs from master,
        /// not from inside the database being restored.
        /// </summary>
        public int RestoreDB(string pathFile, string dbName) => Run(() => Master.Execute($"RESTORE DATABASE [{dbName}] FROM DISK = @pathFile WITH REPLACE", new { pathFile }));

        /// <summary>
        /// The text runs as given, with no parameters.
        /// </summary>
        public DataTable SelectQuery(string cmdText) => Query(cmdText);
        /// <summary>
        /// InsertQuery, UpateQuery and DeleteQuery make the same Execute call; only their names
        /// differ.
        /// </summary>
        public int InsertQuery(string cmdText) => Execute(cmdText);
        public int UpateQuery(string cmdText) => Execute(cmdText);
        public int DeleteQuery(string cmdText) => Execute(cmdText);

        #endregion

        #region Lookup tables

        /// <summary>
        /// The table name is written into the SQL inside brackets; rows with deletedAt set are left
        /// out.
        /// </summary>
        DataTable AllByName(string table) => Query($"SELECT * FROM [{table}] WHERE deletedAt IS NULL ORDER BY [name]");

        // list: a quoted id list made by the program ("" for all).
        DataTable AllInList(string table, string key, string list, bool enabledOnly = false) =>
            Query($"SELECT * FROM [{table}] WHERE deletedAt IS NULL{(string.IsNullOrEmpty(list) ? "" : $" AND [{key}] IN @ids")}{(enabledOnly ? " AND [enable] = @enable" : "")} ORDER BY [name]", new { ids = Ids(list), enable = true });

        public DataTable GetAllAcademicDegree() => AllByName("AcademicDegree");
        public DataTable GetAcademicDegreeById(string idAcademicDegree) => SelectActive("AcademicDegree", "idAcademicDegree", idAcademicDegree);
        /// <summary>
        /// The key is a new Guid made here, so callers never supply an id; the method returns
        /// whatever Insert returns.
        /// </summary>
        public int addAcademicDegree(string name, string description) => Insert("AcademicDegree", new { idAcademicDegree = Guid.NewGuid(), name, description });

        public DataTable GetAllAptitudeExams() => AllByName("AptitudeExams");
        public int addAptitudeExams(string name) => Insert("AptitudeExams", new { idAptitudeExams = Guid.NewGuid(), name });

        // Callers read the id as column 0 and the name as column 1.
        public DataTable GetAllBreakType() => Query("SELECT [idBreakType], [name], [description], [defaultDuration] FROM [BreakType] WHERE deletedAt IS NULL ORDER BY [name]");
        /// <summary>
        /// This returns a DataSet rather than a table, still limited to rows that are not deleted.
        /// </summary>
        public DataSet GetBreakTypeById(string idBreakType) => QuerySet("SELECT * FROM [BreakType] WHERE idBreakType = @idBreakType AND deletedAt IS NULL", new { idBreakType });
        public int addBreakType(string name, string description, DateTime defaultDuration) => Insert("BreakType", new { idBreakType = Guid.NewGuid(), name, description, defaultDuration });

        // The facade always passes arg2 empty.
        public string addCareerFunctions(string name, string arg2) => NewId("CareerFunctions", id => new { idCareerFunctions = id, name });

        public DataTable GetAllCities() => AllByName("City");
        public DataSet GetCitiesById(string idCity) => QuerySet("SELECT * FROM [City] WHERE idCity = @idCity AND deletedAt IS NULL", new { idCity });
        public DataTable GetCitiesByName(string name) => SelectActive("City", "name", name);
        public int addCity(string name) => Insert("City", new { idCity = Guid.NewGuid(), name });

        public DataTable GetAllCountries() => AllByName("Country");
        public DataTable GetCountryById(string idCountry) => SelectActive("Country", "idCountry", idCountry);
        public DataTable GetCountryByName(string countryName) => SelectActive("Country", "name", countryName);

        public DataTable GetAllContracts() => AllByName("Contracts");
        public DataTable GetAllDevicesType() => AllByName("DevicesType");
        public DataTable GetAllDevicesTypeBrand() => AllByName("DevicesTypeBrand");

        /// <summary>
        /// Each filter applies only when its argument is non-empty; a brand id with an empty type
        /// lists all models of that brand.
        /// </summary>
        public DataTable GetDevicesTypeModel(string idDevicesTypeBrand, string type) =>
            Query("SELECT * FROM [DevicesTypeModel] WHERE deletedAt IS NULL" + (string.IsNullOrEmpty(idDevicesTypeBrand) ? "" : " AND idDevicesTypeBrand = @idDevicesTypeBrand")
                + (string.IsNullOrEmpty(type) ? "" : " AND [type] = @type") + " ORDER BY [name]", new { idDevicesTypeBrand, type });

        public DataTable GetAllExceptionType() => AllByName("ExceptionType");
        public DataTable GetAllMovimentsReasons() => AllByName("MovimentsReasons");
        public DataTable GetAllMovimentsType() => AllByName("MovimentsType");

        public DataTable GetAllNationalities() => AllByName("Nationality");
        public DataTable GetNationalitiesById(string idNationality) => SelectActive("Nationality", "idNationality", idNationality);
        public DataTable GetNationalitiesByName(string name) => SelectActive("Nationality", "name", name);

        public DataTable GetAllOperationalRequirements() => AllByName("OperationalRequirements");
        public DataTable GetOperationalRequirementsById(string idOperationalRequirements) => SelectActive("OperationalRequirements", "idOperationalRequirements", idOperationalRequirements);

        /// <summary>
        /// This reads every row, with no deletedAt filter and no ordering.
        /// </summary>
        public DataTable GetAllParameters() => Query("SELECT * FROM [Parameters]");
        public DataTable GetAllSkills() => AllByName("Skills");
        /// <summary>
        /// Extra-hour types are sorted by code, not by name.
        /// </summary>
        public DataTable GetAllTypeExtraHours() => Query("SELECT * FROM [TypeExtraHours] WHERE deletedAt IS NULL ORDER BY [code]");

        /// <summary>
        /// A comma becomes a dot before the invariant parse, so "1,5" and "1.5" both give 1.5.
        /// "1.234,5" becomes "1.234.5" and decimal.Parse throws, and a null factor throws too;
        /// neither is caught here.
        /// </summary>
        public int ChangeTypeExtraHours(string idTypeExtraHours, string code, string factor, int numberHours) =>
            UpdateWhere("TypeExtraHours", "idTypeExtraHours", new { idTypeExtraHours, code, factor = decimal.Parse(factor.Replace(',', '.'), CultureInfo.InvariantCulture), numberHours });

        /// <summary>
        /// Rows are sorted by firstYear.
        /// </summary>
        public DataTable GetAllVacationsConfiguration() => Query("SELECT * FROM [VacationsConfiguration] WHERE deletedAt IS NULL ORDER BY [firstYear]");

        /// <summary>
        /// An empty list returns every type that is not deleted.
        /// </summary>
        public DataTable GetAllDocumentsType(string listIdDocumentsType) => AllInList("DocumentsType", "idDocumentsType", listIdDocumentsType);
        public DataTable GetDocumentsType(string id) => SelectActive("DocumentsType", "idDocumentsType", id);
        public int AddDocumentsType(string name) => Insert("DocumentsType", new { idDocumentsType = Guid.NewGuid(), name });
        public int UpdateDocumentsType(string id, string name) => UpdateWhere("DocumentsType", "idDocumentsType", new { idDocumentsType = id, name });
        /// <summary>
        /// The row is removed through MarkDeleted, not with a DELETE.
        /// </summary>
        public int DeleteDocumentsType(string id) => MarkDeleted("DocumentsType", "idDocumentsType", id);

        /// <summary>
        /// When all is true, disabled options are included; when it is false, only rows with enable
        /// = true are returned.
        /// </summary>
        public DataTable GetAllMaterialRequestOptions(string listIdMaterialRequestOptions, bool all) =>
            AllInList("MaterialRequestOptions", "idMaterialRequestOptions", listIdMaterialRequestOptions, !all);
        public DataTable GetMaterialRequestOptions(string id) => SelectActive("MaterialRequestOptions", "idMaterialRequestOptions", id);
        public int AddMaterialRequestOptions(string name, bool enable) => Insert("MaterialRequestOptions", new { idMaterialRequestOptions = Guid.NewGuid(), name, enable });
        public int UpdateMaterialRequestOptions(string id, string name, bool enable) => UpdateWhere("MaterialRequestOptions", "idMaterialRequestOptions", new { idMaterialRequestOptions = id, name, enable });
        public int DeleteMaterialRequestOptions(string id) => MarkDeleted("MaterialRequestOptions", "idMaterialRequestOptions", id);

        // Minutes added to the hours package on a holiday per absence reason (callers look rows up by idReasons).
        public DataTable GetAllHoursPackageReasonsConfigurations() => SelectActive("HoursPackageReasonsConfigurations");
        /// <summary>
        /// Each configuration gets a new Guid key and records the reason with its minutes.
        /// </summary>
        public int AddHoursPackageReasonsConfigurations(string idReasons, int numberMinutes) =>
            Insert("HoursPackageReasonsConfigurations", new { idHoursPackageReasonsConfigurations = Guid.NewGuid(), idReasons, numberMinutes });
        /// <summary>
        /// Only numberMinutes changes; the reason stays as it was.
        /// </summary>
        public int UpdateHoursPackageReasonsConfigurations(string id, int numberMinutes) =>
            UpdateWhere("HoursPackageReasonsConfigurations", "idHoursPackageReasonsConfigurations", new { idHoursPackageReasonsConfigurations = id, numberMinutes });
        public int DeleteHoursPackageReasonsConfigurations(string id) => MarkDeleted("HoursPackageReasonsConfigurations", "idHoursPackageReasonsConfigurations", id);

        #endregion

        #region Departments, holidays, profiles, reasons

        /// <summary>
        /// The key column and its value are passed in the same object as the new name.
        /// </summary>
        public int ChangeDepartmentName(string idDepartment, string name) => UpdateWhere("Department", "idDepartment", new { idDepartment, name });
        /// <summary>
        /// This gives an empty string when no active department has the name.
        /// </summary>
        public string GetDepartmentByName(string name) => Convert.ToString(Scalar("SELECT idDepartment FROM [Department] WHERE [name] = @name AND deletedAt IS NULL", new { name }));
        /// <summary>
        /// The name is matched only among departments whose idFather is father.
        /// </summary>
        public string GetDepartmentByNameAndFather(string name, string father) =>
            Convert.ToString(Scalar("SELECT idDepartment FROM [Department] WHERE [name] = @name AND idFather = @father AND deletedAt IS NULL", new { name, father }));
        public DataTable GetDepartmentDataTableByName(string name) => SelectActive("Department", "name", name);
        /// <summary>
        /// There is no deletedAt filter here, so a deleted department still yields its name.
        /// </summary>
        public DataTable GetDepartmentName(string id) => Query("SELECT [name] FROM [Department] WHERE idDepartment = @id", new { id });
        public DataTable GetDepartmentsDetails(string idDepartment) => SelectActive("Department", "idDepartment", idDepartment);

        // Fixed holidays come back every year.
        const string HolidaysOfYear = "SELECT * FROM [Holidays] WHERE deletedAt IS NULL AND ([fixed] = @yes OR [year] = @year)";

        /// <summary>
        /// Holidays of all years are listed in calendar order.
        /// </summary>
        public DataTable GetAllHolidays() => Query("SELECT * FROM [Holidays] WHERE deletedAt IS NULL ORDER BY [year], [month], [day]");
        public DataTable GetHolidaysByID(string idHoliday) => SelectActive("Holidays", "idHolidays", idHoliday);
        public DataTable GetHolidaysByYear(int year) => Query(HolidaysOfYear + " ORDER BY [month], [day]", new { yes = true, year });
        // Holidays without a city are for every city.
        public DataTable GetHolidaysByYearAndWorkCity(int year, string idCity) =>
            Query(HolidaysOfYear + " AND (holidayCity IS NULL OR holidayCity = @none OR holidayCity = @idCity) ORDER BY [month], [day]", new { yes = true, year, none = Guid.Empty, idCity });
        /// <summary>
        /// Fixed holidays match on month and day in any year; for a date on month 5, day 1, a fixed
        /// holiday stored as 5/1 is returned whatever its year.
        /// </summary>
        public DataTable GetHolidayFromDate(DateTime date) =>
            Query(HolidaysOfYear + " AND [month] = @month AND [day] = @day", new { yes = true, year = date.Year, month = date.Month, day = date.Day });

        // filter: the user's departments as a quoted id list ("" for all profiles).
        public DataTable GetAllProfiles(string filter) => Query("SELECT * FROM [Profile] WHERE deletedAt IS NULL" + (string.IsNullOrEmpty(filter) ? "" :
            $" AND (availableToAllDepartments = @yes OR idProfile IN (SELECT idProfile FROM [ProfileDepartments] WHERE deletedAt IS NULL AND idDepartment IN @filter))") + " ORDER BY [name]", new { yes = true, filter = Ids(filter) });
        /// <summary>
        /// Only the profile name changes.
        /// </summary>
        public int UpdateProfileName(string idProfile, string name) => UpdateWhere("Profile", "idProfile", new { idProfile, name });

        public DataTable GetAllReasons() => AllByName("Reasons");
        public DataTable GetReasonsById(string idReason) => SelectActive("Reasons", "idReasons", idReason);
        /// <summary>
        /// This is a single-column lookup of reasons by code.
        /// </summary>
        public DataTable GetReasonsByCode(string code) => SelectActive("Reasons", "code", code);
        /// <summary>
        /// Only name and code change; UpdateReasonsCode below also rewrites description and
        /// abbreviation.
        /// </summary>
        public int ChangeReasonNameCode(string idReasons, string name, string code) => UpdateWhere("Reasons", "idReasons", new { idReasons, name, code });
        public int UpdateReasonsCode(string idReasons, string name, string description, string code, string abbreviation) =>
            UpdateWhere("Reasons", "idReasons", new { idReasons, name, description, code, abbreviation });
        /// <summary>
        /// The reason is removed through MarkDeleted.
        /// </summary>
        public int DeleteReason(string idReasons) => MarkDeleted("Reasons", "idReasons", idReasons);

        #endregion

        #region Users, roles, functions

        /// <summary>
        /// The LEFT JOIN keeps users with no employee, whose employeeName is then null. The text
        /// ends inside the WHERE clause, so callers append with AND.
        /// </summary>
        const string UsersWithEmployee = "SELECT u.*, e.[name] AS employeeName FROM [Users] u LEFT JOIN [Employees] e ON e.idEmployees = u.idEmployees WHERE u.deletedAt IS NULL";

        // Users of the departments given to idUser (all users when it has none).
        public DataTable GetAllUsers(string idUser) => Query(UsersWithEmployee + @" AND (e.idDepartment IN (SELECT ud.idDepartment FROM [UsersDepartment] ud WHERE ud.idUsers = @idUser AND ud.deletedAt IS NULL)
            OR NOT EXISTS (SELECT 1 FROM [UsersDepartment] ud WHERE ud.idUsers = @idUser AND ud.deletedAt IS NULL)) ORDER BY u.[name]", new { idUser });
        /// <summary>
        /// Only users with active = true are returned, sorted by user name.
        /// </summary>
        public DataTable GetAllUsersEnable() => Query(UsersWithEmployee + " AND u.active = @yes ORDER BY u.[name]", new { yes = true });
        // The two extra lookup arguments are always empty.
        public DataTable GetUserData(string idUser, string arg2, string arg3) => Query(UsersWithEmployee + " AND u.idUsers = @idUser", new { idUser });
        // Passwords are stored as MD5; passwordHashed tells whether password already is.
        public DataTable GetUsers(string login, string password, bool passwordHashed) =>
            Query("SELECT * FROM [Users] WHERE deletedAt IS NULL AND username = @login AND password = @password", new { login, password = passwordHashed ? password : SharedUtils.GetMd5Hash(password) });
        /// <summary>
        /// The login may match either username or usernameAD; the password is not checked here.
        /// </summary>
        public DataTable GetUsers(string login) => Query("SELECT * FROM [Users] WHERE deletedAt IS NULL AND (username = @login OR usernameAD = @login)", new { login });
        /// <summary>
        /// Both login names are rewritten together.
        /// </summary>
        public int UpdateUserLogin(string idUser, string username, string usernameAD) => UpdateWhere("Users", "idUsers", new { idUsers = idUser, username, usernameAD });

        public DataTable GetAllRoles() => AllByName("Roles");
        public DataTable GetRolesByName(string name) => SelectActive("Roles", "name", name);
        public DataTable GetUserRoles(string idUser) => Query(@"SELECT ur.idUserRole, r.* FROM [UsersRoles] ur INNER JOIN [Roles] r ON r.idRoles = ur.idRoles
            WHERE ur.idUsers = @idUser AND ur.deletedAt IS NULL AND r.deletedAt IS NULL ORDER BY r.[name]", new { idUser });
        /// <summary>
        /// Every role link of the user goes through MarkDeleted, so new roles can be added afresh
        /// afterwards.
        /// </summary>
        public int DelAllUserRoles(string idUser) => MarkDeleted("UsersRoles", "idUsers", idUser);
        /// <summary>
        /// Every function link of the role goes through MarkDeleted.
        /// </summary>
        public int DeleteFunctionsRolesByRole(string idRoles) => MarkDeleted("FunctionsRoles", "idRoles", idRoles);

        public DataTable GetAllFunctions() => AllByName("Functions");
        /// <summary>
        /// LIKE with a trailing % keeps the functions whose name starts with "APP access".
        /// </summary>
        public DataSet GetAllFunctionsMobile() => QuerySet("SELECT * FROM [Functions] WHERE [name] LIKE @app AND deletedAt IS NULL ORDER BY [name]", new { app = "APP access%" });
        public DataSet GetUserFunctions(string idUser) => QuerySet(@"SELECT uf.idUserFunction, f.* FROM [UsersFunctions] uf INNER JOIN [Functions] f ON f.idFunctions = uf.idFunction
            WHERE uf.idUser = @idUser AND uf.deletedAt IS NULL AND f.deletedAt IS NULL ORDER BY f.[name]", new { idUser });
        /// <summary>
        /// The idFunctions argument is stored in the idFunction column, and each link gets a new
        /// Guid key.
        /// </summary>
        public int AddUserFunctions(string idUser, string idFunctions) => Insert("UsersFunctions", new { idUserFunction = Guid.NewGuid(), idUser, idFunction = idFunctions });
        /// <summary>
        /// Every function link of the user goes through MarkDeleted.
        /// </summary>
        public int DelUserFunctions(string idUser) => MarkDeleted("UsersFunctions", "idUser", idUser);

        /// <summary>
        /// Reasons are kept only when both the link and the reason are not deleted.
        /// </summary>
        public DataTable GetUsersReasons(string idUsers) => Query(@"SELECT r.* FROM [UsersReasons] ur INNER JOIN [Reasons] r ON r.idReasons = ur.idReasons
            WHERE ur.idUsers = @idUsers AND ur.deletedAt IS NULL AND r.deletedAt IS NULL ORDER BY r.[name]", new { idUsers });

        public DataTable GetUsersScales(string idUsers) => SelectActive("UsersScales", "idUsers", idUsers);
        /// <summary>
        /// The key column here is plain id, and id_ScalesServices goes into idScalesServices.
        /// </summary>
        public int AddUsersScales(string idUser, string id_ScalesServices) => Insert("UsersScales", new { id = Guid.NewGuid(), idUsers = idUser, idScalesServices = id_ScalesServices });
        public int DeleteUsersScales(string idUsers) => MarkDeleted("UsersScales", "idUsers", idUsers);

        #endregion

        #region Terminal commands (push protocol)

        /// <summary>
        /// Each command is stored as one row of text with the device serial number. Empty device or
        /// user ids are stored as null rather than "", and createdAt is local time.
        /// </summary>
        public int AddCommand(string command, string serialNumber, string idDevice, string idUser) =>
            Insert("Commands", new { idCommands = Guid.NewGuid(), command, serialNumber, idDevice = string.IsNullOrEmpty(idDevice) ? null : idDevice,
                idUser = string.IsNullOrEmpty(idUser) ? null : idUser, createdAt = DateTime.Now });

        /// <summary>
        /// The fields are joined as tab-separated key=value pairs; PIN 7 and name Ann begin "DATA
        /// UPDATE USERINFO PIN=7\tName=Ann\t". Values are inserted as given.
        /// </summary>
        public int AddUserToDevice(string PIN, string Name, string Pri, string Password, string Card, string Grp, string Tz, string serialNumber, string idDevice, string idUser) =>
            AddCommand($"DATA UPDATE USERINFO PIN={PIN}\tName={Name}\tPri={Pri}\tPasswd={Password}\tCard={Card}\tGrp={Grp}\tTZ={Tz}", serialNumber, idDevice, idUser);
        public int DelUserFromDevice(string PIN, string serialNumber, string idDevice, string idUser) => AddCommand($"DATA DELETE USERINFO PIN={PIN}", serialNumber, idDevice, idUser);
        /// <summary>
        /// Size is the character count of TMP; a 1200-character template gives Size=1200. No device
        /// or user id is recorded for fingerprint commands.
        /// </summary>
        public int AddUserFPToDevice(string PIN, string FPID, string Valid, string TMP, string serialNumber) =>
            AddCommand($"DATA UPDATE FINGERTMP PIN={PIN}\tFID={FPID}\tSize={TMP.Length}\tValid={Valid}\tTMP={TMP}", serialNumber, null, null);
        /// <summary>
        /// A fingerprint is removed by PIN and finger id, addressed by serial number only.
        /// </summary>
        public int DelUserFPFromDevice(string PIN, string FPID, string serialNumber) => AddCommand($"DATA DELETE FINGERTMP PIN={PIN}\tFID={FPID}", serialNumber, null, null);
        /// <summary>
        /// In the face command, Valid comes before Size; the fingerprint command has them the other
        /// way round.
        /// </summary>
        public int AddUserFaceToDevice(string PIN, string FID, string Valid, string TMP, string serialNumber, string idDevice, string idUser) =>
            AddCommand($"DATA UPDATE FACE PIN={PIN}\tFID={FID}\tValid={Valid}\tSize={TMP.Length}\tTMP={TMP}", serialNumber, idDevice, idUser);

        #endregion

        #region Cloud services

        /// <summary>
        /// An empty id creates a service, and any other id rewrites every column of that service
        /// with these values.
        /// </summary>
        public string AddOrUpdateService(string idCloudService, string idCloudServiceType, string name, string time, DateTime date, bool active, bool repeat, string daysToRepeat,
            int numberDaysBack, bool repeatTime, string timeToRepeat, string repeatDuration, bool allEmployees, string companyCode, bool onlyFromLastExport, string fileName,
            string sqlInstance, string sqlDatabase, string sqlLogin, string sqlPass, string apiUrl, bool oneTimePerMonth, int dayOfMonth)
        {
            // nextRun is cleared so that the service computes it again from the new schedule.
            var row = new { idCloudService = string.IsNullOrEmpty(idCloudService) ? Guid.NewGuid().ToString() : idCloudService, idCloudServiceType, name, time, date, active, repeat,
                daysToRepeat, numberDaysBack, repeatTime, timeToRepeat, repeatDuration, allEmployees, companyCode, onlyFromLastExport, fileName, sqlInstance, sqlDatabase, sqlLogin,
                sqlPass, apiUrl, oneTimePerMonth, dayOfMonth, nextRun = (DateTime?)null };
            // The new row gets the Guid generated above; an existing row is matched by its
            // idCloudService.
            if (string.IsNullOrEmpty(idCloudService))
                Insert("CloudService", row);
            else
                UpdateWhere("CloudService", "idCloudService", row);
            // The id is returned in both cases so the caller can queue tasks for the service. The
            // Insert or UpdateWhere count is not checked.
            return row.idCloudService;
        }

        // A queued task makes its service run at the next check.
        public string AddServiceTask(string idCloudService, bool delete) => NewId("CloudServiceTask", id => new { idCloudServiceTask = id, idCloudService, delete });

        /// <summary>
        /// Only active services that are not deleted are listed, sorted by name.
        /// </summary>
        public DataTable GetAllServiceEnabled() => Query("SELECT * FROM [CloudService] WHERE active = @yes AND deletedAt IS NULL ORDER BY [name]", new { yes = true });

        /// <summary>
        /// A service is due when nextRun is null, when nextRun is not later than now, or when it
        /// has an open task; with nextRun at 08:00 and now at 09:00 it is due.
        /// </summary>
        public DataTable GetServicesToRun() => Query(@"SELECT s.*, t.idCloudServiceTask FROM [CloudService] s
            LEFT JOIN [CloudServiceTask] t ON t.idCloudService = s.idCloudService AND t.deletedAt IS NULL
            WHERE s.active = @yes AND s.deletedAt IS NULL AND (s.nextRun IS NULL OR s.nextRun <= @now OR t.idCloudServiceTask IS NOT NULL)", new { yes = true, now = DateTime.Now });

        // A run ends the tasks queued for the service.
        public int UpdateServiceLastRun(string idCloudService, DateTime lastRun)
        {
            // The open tasks are closed first, with deletedAt set to lastRun, so GetServicesToRun
            // stops selecting the service because of them.
            Execute("UPDATE [CloudServiceTask] SET deletedAt = @lastRun WHERE idCloudService = @idCloudService AND deletedAt IS NULL", new { idCloudService, lastRun });
            // Only the CloudService update count is returned.
            return UpdateWhere("CloudService", "idCloudService", new { idCloudService, lastRun });
        }

        /// <summary>
        /// Once nextRun is in the future and no task is open, the service is not due again until
        /// that time.
        /// </summary>
        public int UpdateServiceNextRun(string idCloudService, DateTime nextRun) => UpdateWhere("CloudService", "idCloudService", new { idCloudService, nextRun });

        #endregion

        #region Scheduling tasks, school schedules

        /// <summary>
        /// Scheduling tasks are sorted by start date.
        /// </summary>
        public DataTable GetAllSchedulingTasks() => Query("SELECT * FROM [SchedulingTasks] WHERE deletedAt IS NULL ORDER BY startDate");
        /// <summary>
        /// A task matches when the date lies between startDate and endDate, both ends included.
        /// </summary>
        public DataTable GetAllSchedulingTasksByDate(DateTime date) =>
            Query("SELECT * FROM [SchedulingTasks] WHERE startDate <= @date AND endDate >= @date AND deletedAt IS NULL ORDER BY startDate", new { date });

        /// <summary>
        /// School schedules are listed by name.
        /// </summary>
        public DataTable GetAllSchoolSchedules() => AllByName("SchoolSchedules");
        public DataTable GetSchoolSchedulesById(string idSchoolSchedules) => SelectActive("SchoolSchedules", "idSchoolSchedules", idSchoolSchedules);

        /// <summary>
        /// All scales that are not deleted, sorted by start date.
        /// </summary>
        public DataTable GetAllSchoolSchedulesScales() => Query("SELECT * FROM [SchoolSchedulesScales] WHERE deletedAt IS NULL ORDER BY startDate");
        /// <summary>
        /// Both ends of the scale's period are inclusive.
        /// </summary>
        public DataTable GetSchoolSchedulesScalesByEmployeeAndDate(string idEmployees, DateTime date) =>
            Query("SELECT * FROM [SchoolSchedulesScales] WHERE idEmployees = @idEmployees AND startDate <= @date AND endDate >= @date AND deletedAt IS NULL ORDER BY startDate", new { idEmployees, date });
        /// <summary>
        /// This is an overlap test: a scale from day 1 to 10 matches a period from day 5 to 20,
        /// because 1 &lt;= 20 and 10 &gt;= 5.
        /// </summary>
        public DataTable GetSchoolSchedulesScalesByListEmployeeAndPeriod(string listIdEmployees, DateTime startDate, DateTime endDate) =>
            Query("SELECT * FROM [SchoolSchedulesScales] WHERE idEmployees IN @ids AND startDate <= @endDate AND endDate >= @startDate AND deletedAt IS NULL ORDER BY startDate",
                new { startDate, endDate, ids = Ids(listIdEmployees) });

        #endregion

        #region Canteen

        // First meal day that can still be booked or cancelled at now: the meal of a day closes at startTime, minDays before it;
        // inWeekBefore allows only the weeks after this one, until dayOfWeekUntil (1 Monday .. 7 Sunday) of this week.
        static DateTime FirstOpenDay(DateTime now, bool inWeekBefore, int dayOfWeekUntil, int minDays, DateTime startTime)
        {
            // Once startTime has passed today, today is closed and counting starts tomorrow. At
            // Wednesday 10:00, with startTime 09:00 and minDays 2, first is Thursday + 2 =
            // Saturday.
            DateTime first = (now.TimeOfDay > startTime.TimeOfDay ? now.Date.AddDays(1) : now.Date).AddDays(minDays);
            // DayOfWeek runs from Sunday 0 to Saturday 6; this maps it to Monday 1 … Sunday 7, so
            // Sunday gives (0+6)%7+1 = 7.
            int day = ((int)now.DayOfWeek + 6) % 7 + 1;
            // 8 - day is the number of days to next Monday: Wednesday (3) adds 5. Past
            // dayOfWeekUntil a further week is added; on Wednesday with until 2 it adds 12.
            DateTime nextWeek = now.Date.AddDays(8 - day + (day > dayOfWeekUntil ? 7 : 0));
            // With the week rule on, the later of that Monday and first applies; otherwise first
            // applies alone.
            return inWeekBefore && nextWeek > first ? nextWeek : first;
        }

        /// <summary>
        /// The text ends with AND, so each caller appends its own condition.
        /// </summary>
        const string MenuPlates = "SELECT mp.*, p.idCanteenPlatesType, p.[name] FROM [CanteenMenuPlates] mp INNER JOIN [CanteenPlates] p ON p.id = mp.idCanteenPlates WHERE mp.deletedAt IS NULL AND ";

        // Books the plate (the whole submenu of its day unless plates can be picked one by one); -1 when booking is closed.
        public int MakeCanteenMenuReservations(string idEmployees, string idCanteenMenuPlates, DateTime dateReservation, bool onlyOnePlateType, bool allowSelectIndividualPlates,
            bool reservationsNeedToBeInWeekBefore, int dayOfWeekUntilAllowReservation, int minNumberDaysToMakeReservation, DateTime startTime)
        {
            // The chosen menu plate is loaded with its plate type, which later drives the
            // one-per-type cancelling.
            DataTable plates = Query(MenuPlates + "mp.id = @idCanteenMenuPlates", new { idCanteenMenuPlates });
            // dateReservation serves as "now". If the plate is missing, or its meal day (date part
            // only) is before the first open day, nothing is booked.
            if (plates.Rows.Count == 0 || Convert.ToDateTime(plates.Rows[0]["date"]).Date
                < FirstOpenDay(dateReservation, reservationsNeedToBeInWeekBefore, dayOfWeekUntilAllowReservation, minNumberDaysToMakeReservation, startTime))
                return -1;
            // The query again selects every plate on the same menu, date and submenuNumber as the
            // chosen one, the chosen plate included; a submenu of soup, main and dessert gives
            // three bookings.
            if (!allowSelectIndividualPlates)
                plates = Query(MenuPlates + @"EXISTS (SELECT 1 FROM [CanteenMenuPlates] x WHERE x.id = @idCanteenMenuPlates AND x.idCanteenMenu = mp.idCanteenMenu
                    AND x.[date] = mp.[date] AND x.submenuNumber = mp.submenuNumber)", new { idCanteenMenuPlates });
            int count = 0;
            // For each plate, cancelling comes before inserting, so the booking made in this pass
            // is never cancelled by its own type check.
            foreach (DataRow p in plates.Rows)
            {
                // Only one plate of a type a day: the employee's other booking of that type is cancelled.
                if (onlyOnePlateType)
                    Execute(@"UPDATE [CanteenMenuReservations] SET canceled = @yes, dateCancel = @dateReservation WHERE idEmployees = @idEmployees AND canceled = @no AND deletedAt IS NULL
                        AND idCanteenMenuPlates IN (SELECT mp.id FROM [CanteenMenuPlates] mp INNER JOIN [CanteenPlates] c ON c.id = mp.idCanteenPlates
                        INNER JOIN [CanteenMenuPlates] x ON x.idCanteenMenu = mp.idCanteenMenu AND x.[date] = mp.[date] WHERE x.id = @idPlate AND c.idCanteenPlatesType = @idCanteenPlatesType)",
                        new { yes = true, no = false, dateReservation, idEmployees, idPlate = p["id"], idCanteenPlatesType = p["idCanteenPlatesType"] });
                // A new booking starts not cancelled, not checked in and with sendPhc false.
                count += Insert("CanteenMenuReservations", new { id = Guid.NewGuid(), idCanteenMenuPlates = p["id"], idEmployees, dateReservation, canceled = false, checkIn = false, sendPhc = false });
            }
            // The result is the sum of Insert results, one for each plate booked.
            return count;
        }

        // Cancels the bookings whose meal day is still open for cancelling at dateReservation.
        public int DeleteCanteenMenuReservations(string listIds, DateTime dateReservation, bool reservationsNeedToBeInWeekBefore, int dayOfWeekUntilAllowReservation,
            int minNumberOfDaysToCancel, DateTime startTime) =>
            Execute(@"UPDATE [CanteenMenuReservations] SET canceled = @yes, dateCancel = @dateReservation WHERE id IN @ids AND canceled = @no AND deletedAt IS NULL
                AND idCanteenMenuPlates IN (SELECT id FROM [CanteenMenuPlates] WHERE [date] >= @first)",
                new { yes = true, no = false, dateReservation, ids = Ids(listIds), first = FirstOpenDay(dateReservation, reservationsNeedToBeInWeekBefore, dayOfWeekUntilAllowReservation, minNumberOfDaysToCancel, startTime) });

        // Marks the bookings as served.
        public int ConfirmCanteenMenuReservations(string listIds) =>
            Execute("UPDATE [CanteenMenuReservations] SET checkIn = @yes, dateCheckIn = @now WHERE id IN @ids AND deletedAt IS NULL", new { yes = true, now = DateTime.Now, ids = Ids(listIds) });

        // option 1: served bookings only, 2: not served only, other: all (cancelled ones never).
        static string CheckInFilter(int option) => option == 1 ? " AND r.checkIn = @yes" : option == 2 ? " AND r.checkIn = @no" : "";

        /// <summary>
        /// Cancelled bookings are always left out. Both yes and no are bound even when
        /// CheckInFilter adds no condition, and the date bounds are inclusive.
        /// </summary>
        public DataTable GetListCanteenMenuReservations(string idCanteenMenu, DateTime startDate, DateTime endDate, int option) => Query(@"SELECT r.*, mp.[date], mp.submenuNumber,
            p.[name] AS plateName, e.number, e.[name] AS employeeName FROM [CanteenMenuReservations] r INNER JOIN [CanteenMenuPlates] mp ON mp.id = r.idCanteenMenuPlates
            INNER JOIN [CanteenPlates] p ON p.id = mp.idCanteenPlates INNER JOIN [Employees] e ON e.idEmployees = r.idEmployees
            WHERE mp.idCanteenMenu = @idCanteenMenu AND mp.[date] >= @startDate AND mp.[date] <= @endDate AND r.canceled = @no AND r.deletedAt IS NULL" + CheckInFilter(option)
            + " ORDER BY mp.[date], e.number", new { idCanteenMenu, startDate, endDate, yes = true, no = false });

        // Bookings per plate of the menu in the period.
        public DataTable GetCanteenMenuReservationsPlates(string idCanteenMenu, DateTime startDate, DateTime endDate, int option) => Query(@"SELECT mp.id, mp.[date], mp.submenuNumber,
            p.[name], COUNT(r.id) AS total FROM [CanteenMenuPlates] mp INNER JOIN [CanteenPlates] p ON p.id = mp.idCanteenPlates
            LEFT JOIN [CanteenMenuReservations] r ON r.idCanteenMenuPlates = mp.id AND r.canceled = @no AND r.deletedAt IS NULL" + CheckInFilter(option) + @"
            WHERE mp.idCanteenMenu = @idCanteenMenu AND mp.[date] >= @startDate AND mp.[date] <= @endDate AND mp.deletedAt IS NULL
            GROUP BY mp.id, mp.[date], mp.submenuNumber, p.[name] ORDER BY mp.[date], mp.submenuNumber, p.[name]", new { idCanteenMenu, startDate, endDate, yes = true, no = false });

        // Bookings not yet sent to PHC.
        public DataTable GetCanteenMenuReservationsToPhc(string listIdEmployees, DateTime startDate, DateTime endDate) => Query(@"SELECT r.*, mp.[date], mp.submenuNumber,
            p.[name] AS plateName, e.number FROM [CanteenMenuReservations] r INNER JOIN [CanteenMenuPlates] mp ON mp.id = r.idCanteenMenuPlates
            INNER JOIN [CanteenPlates] p ON p.id = mp.idCanteenPlates INNER JOIN [Employees] e ON e.idEmployees = r.idEmployees
            WHERE r.idEmployees IN @ids AND mp.[date] >= @startDate AND mp.[date] <= @endDate AND r.canceled = @no AND r.sendPhc = @no AND r.deletedAt IS NULL
            ORDER BY mp.[date], e.number", new { startDate, endDate, no = false, ids = Ids(listIdEmployees) });

        /// <summary>
        /// Only the sendPhc flag of the one booking is set.
        /// </summary>
        public int UpdateCanteenMenuReservationsSendToPhc(string id) => UpdateWhere("CanteenMenuReservations", "id", new { id, sendPhc = true });
        /// <summary>
        /// Canteen menus are looked up by name.
        /// </summary>
        public DataTable GetCanteenMenuByName(string name) => SelectActive("CanteenMenu", "name", name);
        public DataTable GetCanteenPlatesByName(string name) => SelectActive("CanteenPlates", "name", name);

        #endregion

        #region Access zones, statistics, audit, e-mails

        /// <summary>
        /// Access zones are listed by name.
        /// </summary>
        public DataTable GetAllAcessZones() => AllByName("AccessZones");
        /// <summary>
        /// Devices are kept only when both the zone link and the device are not deleted.
        /// </summary>
        public DataTable GetAllAccessZonesDevices(string idAccessZones) => Query(@"SELECT zd.*, d.[name] FROM [AccessZonesDevices] zd INNER JOIN [Devices] d ON d.idDevices = zd.idDevices
            WHERE zd.idAccessZones = @idAccessZones AND zd.deletedAt IS NULL AND d.deletedAt IS NULL ORDER BY d.[name]", new { idAccessZones });

        // Employees with movements on the devices of each zone in the period.
        public DataTable GetTotalDistinctEntriesByZones(DateTime startDate, DateTime endDate) => Query(@"SELECT z.idAccessZones, z.[name], COUNT(DISTINCT m.idEmployee) AS total
            FROM [AccessZones] z INNER JOIN [AccessZonesDevices] zd ON zd.idAccessZones = z.idAccessZones AND zd.deletedAt IS NULL
            INNER JOIN [Moviments] m ON m.device = zd.idDevices AND m.deletedAt IS NULL AND m.[date] >= @startDate AND m.[date] <= @endDate
            WHERE z.deletedAt IS NULL GROUP BY z.idAccessZones, z.[name] ORDER BY z.[name]", new { startDate, endDate });

        // The latest count each device sent.
        public DataTable GetLastCountPeopleRegisterByDevices(string listIdDevices) => Query(@"SELECT c.* FROM [CountPeopleRegister] c WHERE c.idDevices IN @ids
            AND c.[date] = (SELECT MAX(l.[date]) FROM [CountPeopleRegister] l WHERE l.idDevices = c.idDevices)", new { ids = Ids(listIdDevices) });

        /// <summary>
        /// This is a half-open whole day, from midnight up to but not including the next midnight,
        /// so the time part of date is ignored.
        /// </summary>
        public DataSet GetStatisticsFromDate(DateTime date) =>
            QuerySet("SELECT * FROM [Statistics] WHERE [date] >= @start AND [date] < @end AND deletedAt IS NULL", new { start = date.Date, end = date.Date.AddDays(1) });

        // The newest numberOfRegisters entries (all when 0 or less) of the users of the listed employees ("" for everyone).
        public DataTable GetSystemAuditByDate(DateTime startDate, DateTime endDate, string listEmployees, int numberOfRegisters)
        {
            // Rows come newest first. The LEFT JOIN keeps entries without a user only when no
            // employee list is given, because the IN filter needs u.idEmployees.
            DataTable table = Query(@"SELECT a.*, u.[name] AS userName FROM [SystemAudit] a LEFT JOIN [Users] u ON u.idUsers = a.idUsers
                WHERE a.[date] >= @startDate AND a.[date] <= @endDate" + (string.IsNullOrEmpty(listEmployees) ? "" : " AND u.idEmployees IN @ids")
                + " ORDER BY a.[date] DESC", new { startDate, endDate, ids = Ids(listEmployees) });
            // Every row in the range is fetched, then rows are dropped from the end until the
            // limit is met; 500 rows with a limit of 100 lose the 400 oldest.
            while (numberOfRegisters > 0 && table.Rows.Count > numberOfRegisters)
                table.Rows.RemoveAt(table.Rows.Count - 1);
            // With a limit of 0 or less the table comes back untrimmed.
            return table;
        }

        /// <summary>
        /// Alert e-mails are matched through the employee's alert link, with both createdAt bounds
        /// inclusive, oldest first.
        /// </summary>
        public DataTable GetEmailsSentByEmployeesAndDate(string listIdEmployees, DateTime startDate, DateTime endDate) => Query(@"SELECT ae.*, ea.idEmployees
            FROM [AlertsEmail] ae INNER JOIN [EmployeesAlerts] ea ON ea.idEmployeesAlerts = ae.idEmployeesAlerts
            WHERE ea.idEmployees IN @ids AND ae.createdAt >= @startDate AND ae.createdAt <= @endDate AND ae.deletedAt IS NULL
            ORDER BY ae.createdAt", new { startDate, endDate, ids = Ids(listIdEmployees) });

        #endregion
    }
}
