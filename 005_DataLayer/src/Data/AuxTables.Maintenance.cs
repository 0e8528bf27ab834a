/*
 * Data access for the lookup and configuration tables: contracts, countries, holidays,
 * contingents, departments, roles, profiles, parameters, reasons, users and their links, news,
 * cloud services, scheduling, school schedules, task production, statistics, audit and device
 * commands. Many statements go through the private helpers, which take a table name, a key column
 * and an anonymous object named after the columns. Adds return either Insert's own result or,
 * through NewId, the new GUID text. Changes and deletes made through the helpers return 0 when a
 * row was affected and -1 otherwise, while raw Execute calls return the row count. Most reads skip
 * rows whose deletedAt is set.
 */
using System;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Data
{
    public partial class AuxTables
    {
        // Changes and deletes answer as their callers test them: 0 done, -1 no such row.
        int UpdateWhere(string table, string key, object row) => Update(table, key, row) > 0 ? 0 : -1;

        /// <summary>
        /// Uses the same 0/-1 mapping as UpdateWhere, but over SoftDelete. The key need not be a
        /// primary key, so one call can mark several rows, and any positive count still gives 0.
        /// </summary>
        int MarkDeleted(string table, string key, string id) => SoftDelete(table, key, id) > 0 ? 0 : -1;

        DataTable SelectActive(string table, string key = null, string id = null) =>
            Query($"SELECT * FROM [{table}] WHERE deletedAt IS NULL{(key == null ? "" : $" AND [{key}] = @id")}", new { id });

        /// <summary>
        /// Creates the GUID first and hands it to the row factory, so the inserted row and the
        /// returned text carry the same id. The id is returned whatever Insert returns.
        /// </summary>
        string NewId(string table, Func<string, object> row)
        {
            string id = Guid.NewGuid().ToString();
            Insert(table, row(id));
            return id;
        }

        #region Simple tables

        /// <summary>
        /// Adds in this region return Insert's own result and pass a Guid value rather than text,
        /// unlike NewId. Changes and deletes return the 0/-1 codes of the helpers.
        /// </summary>
        public int addContracts(string name) => Insert("Contracts", new { idContract = Guid.NewGuid(), name });
        public int changeContracts(string idContract, string name) => UpdateWhere("Contracts", "idContract", new { idContract, name });
        public int delContracts(string idContract) => MarkDeleted("Contracts", "idContract", idContract);

        public int addCountry(string name) => Insert("Country", new { idCountry = Guid.NewGuid(), name });
        public int changeCountry(string idCountry, string name) => UpdateWhere("Country", "idCountry", new { idCountry, name });
        public int delCountry(string idCountry) => MarkDeleted("Country", "idCountry", idCountry);

        public int addNationality(string name) => Insert("Nationality", new { idNationality = Guid.NewGuid(), name });
        public int changeNationality(string idNationality, string name) => UpdateWhere("Nationality", "idNationality", new { idNationality, name });
        public int delNationality(string idNationality) => MarkDeleted("Nationality", "idNationality", idNationality);

        public int addOperationalRequirements(string name) => Insert("OperationalRequirements", new { idOperationalRequirements = Guid.NewGuid(), name });
        public int changeOperationalRequirements(string idOperationalRequirements, string name) => UpdateWhere("OperationalRequirements", "idOperationalRequirements", new { idOperationalRequirements, name });
        public int delOperationalRequirements(string idOperationalRequirements) => MarkDeleted("OperationalRequirements", "idOperationalRequirements", idOperationalRequirements);

        public int addSkills(string name) => Insert("Skills", new { idSkills = Guid.NewGuid(), name });
        public int changeSkills(string idSkills, string name) => UpdateWhere("Skills", "idSkills", new { idSkills, name });
        public int delSkills(string idSkills) => MarkDeleted("Skills", "idSkills", idSkills);

        /// <summary>
        /// Both name and description are rewritten on every change.
        /// </summary>
        public int changeAcademicDegree(string idAcademicDegree, string name, string description) => UpdateWhere("AcademicDegree", "idAcademicDegree", new { idAcademicDegree, name, description });
        public int delAcademicDegree(string idAcademicDegree) => MarkDeleted("AcademicDegree", "idAcademicDegree", idAcademicDegree);

        public int changeAptitudeExams(string idAptitudeExams, string name) => UpdateWhere("AptitudeExams", "idAptitudeExams", new { idAptitudeExams, name });
        public int delAptitudeExams(string idAptitudeExams) => MarkDeleted("AptitudeExams", "idAptitudeExams", idAptitudeExams);

        /// <summary>
        /// defaultDuration is passed as a DateTime, so the duration reaches the column as a
        /// date-time value.
        /// </summary>
        public int changeBreakType(string idBreakType, string name, string description, DateTime defaultDuration) => UpdateWhere("BreakType", "idBreakType", new { idBreakType, name, description, defaultDuration });
        public int delBreakType(string idBreakType) => MarkDeleted("BreakType", "idBreakType", idBreakType);

        public int changeCareerFunctions(string idCareerFunctions, string name) => UpdateWhere("CareerFunctions", "idCareerFunctions", new { idCareerFunctions, name });
        public int delCareerFunctions(string idCareerFunctions) => MarkDeleted("CareerFunctions", "idCareerFunctions", idCareerFunctions);

        public int changeCity(string idCity, string name) => UpdateWhere("City", "idCity", new { idCity, name });
        public int delCity(string idCity) => MarkDeleted("City", "idCity", idCity);

        public string addHolidays(int day, int month, int year, bool fixe, string name, string description, string holidayCity, bool halfDay) =>
            NewId("Holidays", id => new { idHolidays = id, day, month, year, @fixed = fixe, name, description, holidayCity, halfDay });
        /// <summary>
        /// Every column is rewritten, so a caller changing one field still passes the current
        /// values of all the others.
        /// </summary>
        public int changeHolidays(string idHolidays, int day, int month, int year, bool fixe, string name, string description, string holidayCity, bool halfDay) =>
            UpdateWhere("Holidays", "idHolidays", new { idHolidays, day, month, year, @fixed = fixe, name, description, holidayCity, halfDay });
        public int delHolidays(string idHolidays) => MarkDeleted("Holidays", "idHolidays", idHolidays);

        /// <summary>
        /// Returns Insert's result, not the new id, so this call does not tell the caller which id
        /// the row received.
        /// </summary>
        public int addVacationsConfiguration(int firstYear, int lastYear, int numberDaysToAdd, int twoDayForEachMonthOfWork, int oneDayForEachMonthOfWork) =>
            Insert("VacationsConfiguration", new { idVacationsConfiguration = Guid.NewGuid(), firstYear, lastYear, numberDaysToAdd, twoDayForEachMonthOfWork, oneDayForEachMonthOfWork });
        public int changeVacationsConfiguration(string idVacationsConfiguration, int firstYear, int lastYear, int numberDaysToAdd, int twoDayForEachMonthOfWork, int oneDayForEachMonthOfWork) =>
            UpdateWhere("VacationsConfiguration", "idVacationsConfiguration", new { idVacationsConfiguration, firstYear, lastYear, numberDaysToAdd, twoDayForEachMonthOfWork, oneDayForEachMonthOfWork });
        public int deleteVacationsConfiguration(string idVacationsConfiguration) => MarkDeleted("VacationsConfiguration", "idVacationsConfiguration", idVacationsConfiguration);

        #endregion

        #region Contingent

        /// <summary>
        /// Sorted by name, unlike getContingentById, which goes through SelectActive without any
        /// ordering.
        /// </summary>
        public DataTable getAllContingent() => Query("SELECT * FROM [Contingent] WHERE deletedAt IS NULL ORDER BY [name]");
        public DataTable getContingentById(string idContingent) => SelectActive("Contingent", "idContingent", idContingent);
        public int addContingent(string name, string code, string description, int calcValues, double fixedValue, int period, int daysOrHours) =>
            Insert("Contingent", new { idContingent = Guid.NewGuid(), name, code, description, calcValues, fixedValue, period, daysOrHours });
        public int changeContingent(string idContingent, string name, string code, string description, int calcValues, double fixedValue, int period, int daysOrHours) =>
            UpdateWhere("Contingent", "idContingent", new { idContingent, name, code, description, calcValues, fixedValue, period, daysOrHours });
        public int deleteContingent(string idContingent) => MarkDeleted("Contingent", "idContingent", idContingent);

        /// <summary>
        /// Returns all active links from one reason to contingents; the next method gives the same
        /// links seen from the contingent side.
        /// </summary>
        public DataTable getReasonsContingent(string idReasons) => SelectActive("ReasonsContingent", "idReasons", idReasons);
        public DataTable getReasonsContingentByContigent(string idContingent) => SelectActive("ReasonsContingent", "idContingent", idContingent);
        public int addReasonsContingent(string idReasons, string idContingent) => Insert("ReasonsContingent", new { idReasonsContingent = Guid.NewGuid(), idReasons, idContingent });
        /// <summary>
        /// Keyed on idContingent, so every reason link of that contingent is marked deleted at
        /// once, not a single link row.
        /// </summary>
        public int deleteReasonsContingent(string idContingent) => MarkDeleted("ReasonsContingent", "idContingent", idContingent);

        #endregion

        #region Departments

        /// <summary>
        /// Leaves out the root department held in Oids.idDepartment. A user with active
        /// UsersDepartment rows sees only those departments, and a user with none sees them all.
        /// For example, links to A and B give A and B, while no links give every department except
        /// the root.
        /// </summary>
        public DataTable getAllDepartments(string idUsers) => Query(@"SELECT d.* FROM [Department] d WHERE d.deletedAt IS NULL AND d.idDepartment <> @root
            AND (d.idDepartment IN (SELECT ud.idDepartment FROM [UsersDepartment] ud WHERE ud.idUsers = @idUsers AND ud.deletedAt IS NULL)
                OR NOT EXISTS (SELECT 1 FROM [UsersDepartment] ud WHERE ud.idUsers = @idUsers AND ud.deletedAt IS NULL))
            ORDER BY d.name", new { root = Oids.idDepartment, idUsers });
        /// <summary>
        /// Applies no root exclusion and no user filter, and returns the result as a DataSet.
        /// </summary>
        public DataSet getAllDepartmentsToMobile() => QuerySet("SELECT * FROM [Department] WHERE deletedAt IS NULL ORDER BY [name]");
        /// <summary>
        /// If several active departments share a code, all of them come back.
        /// </summary>
        public DataTable getDepartmentByCode(string code) => SelectActive("Department", "code", code);
        /// <summary>
        /// idFather places the new department under its parent. Returns the new id.
        /// </summary>
        public string addDepartment(string idFather, string name, string description, string code, string css) =>
            NewId("Department", id => new { idDepartment = id, idFather, name, description, code, css });
        public int changeDepartment(string idDepartment, string idFather, string name, string description, string code, string css) =>
            UpdateWhere("Department", "idDepartment", new { idDepartment, idFather, name, description, code, css });
        public int delDepartment(string idDepartment) => MarkDeleted("Department", "idDepartment", idDepartment);

        /// <summary>
        /// The count comes back as text, for example "0" when the department has no active
        /// employee.
        /// </summary>
        public string hasEmployees(string idDepart) => Convert.ToString(Scalar("SELECT COUNT(*) FROM [Employees] WHERE idDepartment = @idDepart AND deletedAt IS NULL", new { idDepart }));
        /// <summary>
        /// Works like hasEmployees, but counts the department's active user links.
        /// </summary>
        public string hasuser(string idDepart) => Convert.ToString(Scalar("SELECT COUNT(*) FROM [UsersDepartment] WHERE idDepartment = @idDepart AND deletedAt IS NULL", new { idDepart }));
        // Employees of a removed department go back to the root department.
        public int unboundEmployeesDepart(string id) => Execute("UPDATE [Employees] SET idDepartment = @root WHERE idDepartment = @id", new { root = Oids.idDepartment, id });
        /// <summary>
        /// Marks every user link of the department deleted. Per getAllDepartments, a user left with
        /// no links then sees all departments.
        /// </summary>
        public int unboundUsersDepart(string id) => MarkDeleted("UsersDepartment", "idDepartment", id);

        #endregion

        #region Functions, roles, profiles, parameters

        /// <summary>
        /// idFunctionRole comes first so that a row's link id can be passed to delFunctionsRoles.
        /// Both the link and the function must be active.
        /// </summary>
        public DataTable getRoleFunctions(string idRole) => Query(@"SELECT fr.idFunctionRole, f.* FROM [FunctionsRoles] fr INNER JOIN [Functions] f ON f.idFunctions = fr.idFunctions
            WHERE fr.idRoles = @idRole AND fr.deletedAt IS NULL AND f.deletedAt IS NULL ORDER BY f.name", new { idRole });
        /// <summary>
        /// Keeps only functions whose name begins with APP access, using LIKE with a trailing %.
        /// </summary>
        public DataSet getRoleFunctionsMobile(string idRole) => QuerySet(@"SELECT fr.idFunctionRole, f.* FROM [FunctionsRoles] fr INNER JOIN [Functions] f ON f.idFunctions = fr.idFunctions
            WHERE fr.idRoles = @idRole AND f.name LIKE @app AND fr.deletedAt IS NULL AND f.deletedAt IS NULL ORDER BY f.name", new { idRole, app = "APP access%" });
        /// <summary>
        /// The property names idFunctions and idRoles match the link columns used in the joins
        /// above, not the parameter names.
        /// </summary>
        public int addFunctionsRoles(string idFunction, string idRole) => Insert("FunctionsRoles", new { idFunctionRole = Guid.NewGuid(), idFunctions = idFunction, idRoles = idRole });
        public int delFunctionsRoles(string idFunctionsRoles) => MarkDeleted("FunctionsRoles", "idFunctionRole", idFunctionsRoles);

        /// <summary>
        /// Returns the new role id from NewId.
        /// </summary>
        public string addRoles(string name, string description, bool timeRole, bool accessRole, bool onlyIsData) =>
            NewId("Roles", id => new { idRoles = id, name, description, timeRole, accessRole, onlyIsData });
        public int changeRoles(string idRoles, string name, string description, bool timeRole, bool accessRole, bool onlyIsData) =>
            UpdateWhere("Roles", "idRoles", new { idRoles, name, description, timeRole, accessRole, onlyIsData });
        public int delRoles(string idRoles) => MarkDeleted("Roles", "idRoles", idRoles);

        /// <summary>
        /// The columns idUsers and idRoles take the parameters idUser and idRole.
        /// </summary>
        public int addUserRoles(string idUser, string idRole) => Insert("UsersRoles", new { idUserRole = Guid.NewGuid(), idUsers = idUser, idRoles = idRole });
        public int delUserRoles(string idUserRoles) => MarkDeleted("UsersRoles", "idUserRole", idUserRoles);

        /// <summary>
        /// desc is written to the description column. Returns the new profile id.
        /// </summary>
        public string addProfile(string name, string desc, string workType, string code, bool availableToAllDepartments, bool enabled) =>
            NewId("Profile", id => new { idProfile = id, name, description = desc, workType, code, availableToAllDepartments, enabled });
        public int changeProfile(string idProfile, string name, string description, string workType, string code, bool availableToAllDepartments, bool enabled) =>
            UpdateWhere("Profile", "idProfile", new { idProfile, name, description, workType, code, availableToAllDepartments, enabled });
        public int delProfile(string idProfile) => MarkDeleted("Profile", "idProfile", idProfile);
        /// <summary>
        /// Reads the profile even if it is soft deleted. If Scalar yields null or DBNull,
        /// Convert.ToString turns it into an empty string.
        /// </summary>
        public string getProfileWorktype(string idProfile) => Convert.ToString(Scalar("SELECT workType FROM [Profile] WHERE idProfile = @idProfile", new { idProfile }));

        /// <summary>
        /// idParametro fills the idParameters property that serves as the key.
        /// </summary>
        public int changeParameters(string idParametro, string value) => UpdateWhere("Parameters", "idParameters", new { idParameters = idParametro, value });
        /// <summary>
        /// The key is the name column, so every parameter row with that name gets the new value.
        /// </summary>
        public int changeParametersByName(string name, string value) => UpdateWhere("Parameters", "name", new { name, value });
        /// <summary>
        /// Copies defaultValue into value inside the database and ignores deletedAt. Returns the
        /// raw row count, not the 0/-1 of UpdateWhere.
        /// </summary>
        public int setParametersDefault(string idParametro) => Execute("UPDATE [Parameters] SET [value] = defaultValue WHERE idParameters = @idParametro", new { idParametro });

        #endregion

        #region Reasons

        /// <summary>
        /// Builds the row inline rather than through NewId, with the same effect: the id is made
        /// before the insert and returned whatever Insert reports.
        /// </summary>
        public string addReasons(string name, string description, string code, string backColor, string textColor, int minDuration, int maxDuration, bool workDays, bool calendarDays,
            bool needContingent, bool countAbsenteeism, bool discountFromExpectedHours, bool adjustFixedPeriod, bool separateFixedPeriod, bool discountFromPackageHours, bool addToEffectiveHours,
            bool discountFromVacations, bool countAsPresence, bool countToMealAllowance, bool discountFromSalary, bool justifiedAbsences, bool discountMealAllowance, bool countBalanceReport,
            bool discountBalanceReport, bool countToEffectiveHours, bool discountFromCompensatoryBreak, bool isExported, bool discountFromVacationsNextYear, bool showInVacations,
            bool backColorYellowExportGerhup, bool differentColorsWhenMovements, string backColorWhenMovements, string textColorWhenMovements, bool alertsWhenMovements, bool allowEditHours,
            bool standardReason, int numberOfApprovalsRequired, bool allSuperiorLevels, string customApprovalLevels, int minDurationMinutes, int maxDurationMinutes, bool groupOnExport,
            bool exportedInDays, string abbreviation, bool deleteVacationDay, bool mandatoryAddJustificationDocument, bool absenceTimeIsAddedToTheEffectiveHoursColumn,
            bool addAbsencesOnHolidaysIfHaveSchedule, bool countAsDayOff)
        {
            string id = Guid.NewGuid().ToString();
            Insert("Reasons", new { idReasons = id, name, description, code, backColor, textColor, minDuration, maxDuration, workDays, calendarDays, needContingent, countAbsenteeism,
                discountFromExpectedHours, adjustFixedPeriod, separateFixedPeriod, discountFromPackageHours, addToEffectiveHours, discountFromVacations, countAsPresence, countToMealAllowance,
                discountFromSalary, justifiedAbsences, discountMealAllowance, countBalanceReport, discountBalanceReport, countToEffectiveHours, discountFromCompensatoryBreak, isExported,
                discountFromVacationsNextYear, showInVacations, backColorYellowExportGerhup, differentColorsWhenMovements, backColorWhenMovements, textColorWhenMovements, alertsWhenMovements,
                allowEditHours, standardReason, numberOfApprovalsRequired, allSuperiorLevels, customApprovalLevels, minDurationMinutes, maxDurationMinutes, groupOnExport, exportedInDays,
                abbreviation, deleteVacationDay, mandatoryAddJustificationDocument, absenceTimeIsAddedToTheEffectiveHoursColumn, addAbsencesOnHolidaysIfHaveSchedule, countAsDayOff });
            return id;
        }

        /// <summary>
        /// Rewrites every column of the reason, so callers must pass the current value of each flag
        /// they are not changing. Returns 0 when a row was updated and -1 otherwise.
        /// </summary>
        public int changeReasons(string idReasons, string name, string description, string code, string backColor, string textColor, int minDuration, int maxDuration, bool workDays,
            bool calendarDays, bool needContingent, bool countAbsenteeism, bool discountFromExpectedHours, bool adjustFixedPeriod, bool separateFixedPeriod, bool discountFromPackageHours,
            bool addToEffectiveHours, bool discountFromVacations, bool countAsPresence, bool countToMealAllowance, bool discountFromSalary, bool justifiedAbsences, bool discountMealAllowance,
            bool countBalanceReport, bool discountBalanceReport, bool countToEffectiveHours, bool discountFromCompensatoryBreak, bool isExported, bool discountFromVacationsNextYear,
            bool showInVacations, bool backColorYellowExportGerhup, bool differentColorsWhenMovements, string backColorWhenMovements, string textColorWhenMovements, bool alertsWhenMovements,
            bool allowEditHours, bool standardReason, int numberOfApprovalsRequired, bool allSuperiorLevels, string customApprovalLevels, int minDurationMinutes, int maxDurationMinutes,
            bool groupOnExport, bool exportedInDays, string abbreviation, bool deleteVacationDay, bool mandatoryAddJustificationDocument, bool absenceTimeIsAddedToTheEffectiveHoursColumn,
            bool addAbsencesOnHolidaysIfHaveSchedule, bool countAsDayOff) =>
            UpdateWhere("Reasons", "idReasons", new { idReasons, name, description, code, backColor, textColor, minDuration, maxDuration, workDays, calendarDays, needContingent, countAbsenteeism,
                discountFromExpectedHours, adjustFixedPeriod, separateFixedPeriod, discountFromPackageHours, addToEffectiveHours, discountFromVacations, countAsPresence, countToMealAllowance,
                discountFromSalary, justifiedAbsences, discountMealAllowance, countBalanceReport, discountBalanceReport, countToEffectiveHours, discountFromCompensatoryBreak, isExported,
                discountFromVacationsNextYear, showInVacations, backColorYellowExportGerhup, differentColorsWhenMovements, backColorWhenMovements, textColorWhenMovements, alertsWhenMovements,
                allowEditHours, standardReason, numberOfApprovalsRequired, allSuperiorLevels, customApprovalLevels, minDurationMinutes, maxDurationMinutes, groupOnExport, exportedInDays,
                abbreviation, deleteVacationDay, mandatoryAddJustificationDocument, absenceTimeIsAddedToTheEffectiveHoursColumn, addAbsencesOnHolidaysIfHaveSchedule, countAsDayOff });

        #endregion

        #region Users

        /// <summary>
        /// The password is stored as SharedUtils.GetMd5Hash of the given text, login fills
        /// username, and idEmployee fills idEmployees. Returns the new user id.
        /// </summary>
        public string addUsers(string name, string email, string login, string password, bool active, string phone, string idEmployee, string usernameAD, bool automaticApproval,
            bool changePasswordNextLogin, bool adminApproval, bool need2FA, bool allReasonsAvailable, bool allSectorsAvailable, bool allowCloseTasks, bool allScalesAvailable,
            bool showAllTasks, bool showAllSectorOnSectorsAddMovements, bool notAppearOnSectorsAddMovements) =>
            NewId("Users", id => new { idUsers = id, name, email, username = login, password = SharedUtils.GetMd5Hash(password), active, phone, idEmployees = idEmployee, usernameAD,
                automaticApproval, changePasswordNextLogin, adminApproval, need2FA, allReasonsAvailable, allSectorsAvailable, allowCloseTasks, allScalesAvailable, showAllTasks,
                showAllSectorOnSectorsAddMovements, notAppearOnSectorsAddMovements });

        /// <summary>
        /// idUser comes seventh, after idEmployee, not first; since these are strings, swapped
        /// arguments still compile. The password is not among the columns, so it stays unchanged;
        /// changeUsersPass sets it.
        /// </summary>
        public int changeUsers(string name, string email, string login, bool active, string phone, string idEmployee, string idUser, string usernameAD, bool automaticApproval,
            bool changePasswordNextLogin, bool adminApproval, bool need2FA, bool allReasonsAvailable, bool allSectorsAvailable, bool allowCloseTasks, bool allScalesAvailable,
            bool showAllTasks, bool showAllSectorOnSectorsAddMovements, bool notAppearOnSectorsAddMovements) =>
            UpdateWhere("Users", "idUsers", new { idUsers = idUser, name, email, username = login, active, phone, idEmployees = idEmployee, usernameAD, automaticApproval,
                changePasswordNextLogin, adminApproval, need2FA, allReasonsAvailable, allSectorsAvailable, allowCloseTasks, allScalesAvailable, showAllTasks,
                showAllSectorOnSectorsAddMovements, notAppearOnSectorsAddMovements });

        /// <summary>
        /// adminApproval is an int here so that -1, the not-set value, can be written.
        /// </summary>
        public int changeUserAdminApproval(string idUsers, int adminApproval) => UpdateWhere("Users", "idUsers", new { idUsers, adminApproval });
        /// <summary>
        /// Hashes with SharedUtils.GetMd5Hash just as addUsers does, so both store the password in
        /// the same form.
        /// </summary>
        public int changeUsersPass(string idUsers, string password) => UpdateWhere("Users", "idUsers", new { idUsers, password = SharedUtils.GetMd5Hash(password) });
        public int delUsers(string idUsers) => MarkDeleted("Users", "idUsers", idUsers);
        // adminApproval -1 means not set yet (see Logic.LoadUser).
        public DataTable getUsersAdminApprovalInvalid() => Query("SELECT * FROM [Users] WHERE adminApproval = @invalid AND deletedAt IS NULL", new { invalid = -1 });

        /// <summary>
        /// Covers active users only; an unknown username gives an empty result.
        /// </summary>
        public DataSet getIdUser(string username) => QuerySet("SELECT idUsers FROM [Users] WHERE username = @username AND deletedAt IS NULL", new { username });
        /// <summary>
        /// Has no deletedAt filter. A user without an employee, or one not found, gives an empty
        /// string.
        /// </summary>
        public string getIdEmployee(string idUsers) => Convert.ToString(Scalar("SELECT idEmployees FROM [Users] WHERE idUsers = @idUsers", new { idUsers }));
        /// <summary>
        /// Covers active employees only, matched by their number.
        /// </summary>
        public string getIdEmployeeByNumber(int number) => Convert.ToString(Scalar("SELECT idEmployees FROM [Employees] WHERE number = @number AND deletedAt IS NULL", new { number }));

        /// <summary>
        /// Each link row added here narrows the departments getAllDepartments returns for that
        /// user.
        /// </summary>
        public int addUsersDepartment(string idUser, string idDepartment) => Insert("UsersDepartment", new { idUsersDepartment = Guid.NewGuid(), idUsers = idUser, idDepartment });
        /// <summary>
        /// Removes a single link by its own id, unlike unboundUsersDepart, which removes every link
        /// of a department.
        /// </summary>
        public int delUsersDepartment(string idUsersDepartment) => MarkDeleted("UsersDepartment", "idUsersDepartment", idUsersDepartment);
        /// <summary>
        /// idUsersDepartment comes first so that a row's link id can be passed to
        /// delUsersDepartment.
        /// </summary>
        public DataSet getUserDepartments(string idUsers) => QuerySet(@"SELECT ud.idUsersDepartment, d.* FROM [UsersDepartment] ud INNER JOIN [Department] d ON d.idDepartment = ud.idDepartment
            WHERE ud.idUsers = @idUsers AND ud.deletedAt IS NULL AND d.deletedAt IS NULL ORDER BY d.name", new { idUsers });

        public int addUsersCostCenter(string idUser, string idCostCenter) => Insert("UsersCostCenter", new { idUsersCostCenter = Guid.NewGuid(), idUsers = idUser, idCostCenter });
        /// <summary>
        /// Keyed on idUsers, so all of the user's cost-center links are marked deleted together.
        /// </summary>
        public int deleteUsersCostCenter(string idUsers) => MarkDeleted("UsersCostCenter", "idUsers", idUsers);
        /// <summary>
        /// Returns only rows where both the link and the cost center are active, ordered by
        /// cost-center name.
        /// </summary>
        public DataSet getUsersCostCenter(string idUsers) => QuerySet(@"SELECT uc.idUsersCostCenter, c.* FROM [UsersCostCenter] uc INNER JOIN [CostCenter] c ON c.idCostCenter = uc.idCostCenter
            WHERE uc.idUsers = @idUsers AND uc.deletedAt IS NULL AND c.deletedAt IS NULL ORDER BY c.name", new { idUsers });

        /// <summary>
        /// This table names its columns idUser and idDevice, unlike the idUsers naming of the other
        /// user link tables.
        /// </summary>
        public int addUsersDevices(string idUser, string idDevices) => Insert("UsersDevices", new { idUsersDevice = Guid.NewGuid(), idUser, idDevice = idDevices });
        /// <summary>
        /// Marks every device link of the user deleted at once.
        /// </summary>
        public int deleteUsersDevices(string idUsers) => MarkDeleted("UsersDevices", "idUser", idUsers);
        /// <summary>
        /// Only links and devices that are both active, ordered by device name; idUsersDevice comes
        /// first.
        /// </summary>
        public DataSet getUsersDevices(string idUsers) => QuerySet(@"SELECT ud.idUsersDevice, d.* FROM [UsersDevices] ud INNER JOIN [Devices] d ON d.idDevices = ud.idDevice
            WHERE ud.idUser = @idUsers AND ud.deletedAt IS NULL AND d.deletedAt IS NULL ORDER BY d.name", new { idUsers });

        #endregion

        #region News

        /// <summary>
        /// Newest start first, including news whose stop date has already passed.
        /// </summary>
        public DataTable getAllNews() => Query("SELECT * FROM [News] WHERE deletedAt IS NULL ORDER BY [start] DESC");
        /// <summary>
        /// Both ends are inclusive and compare full date-times. News with stop at the 10th 00:00
        /// shows for a date of the 10th 00:00, but not for the 10th 09:00.
        /// </summary>
        public DataTable getNewsByDate(DateTime date) => Query("SELECT * FROM [News] WHERE [start] <= @date AND [stop] >= @date AND deletedAt IS NULL ORDER BY [start] DESC", new { date });
        public DataTable getNewsDetails(string idNews) => SelectActive("News", "idNews", idNews);
        /// <summary>
        /// Calls SelectActive without a key, so it returns every news type that is not deleted,
        /// unordered.
        /// </summary>
        public DataTable getNewsType() => SelectActive("NewsType");
        /// <summary>
        /// Returns the new news id from NewId.
        /// </summary>
        public string addNews(string name, string description, string idNewsType, DateTime start, DateTime stop) =>
            NewId("News", id => new { idNews = id, name, description, idNewsType, start, stop });
        public int changeNews(string idNews, string name, string description, string idNewsType, DateTime start, DateTime stop) =>
            UpdateWhere("News", "idNews", new { idNews, name, description, idNewsType, start, stop });
        public int deleteNews(string idNews) => MarkDeleted("News", "idNews", idNews);

        #endregion

        #region Cloud services

        public DataTable getAllService() => Query("SELECT * FROM [CloudService] WHERE deletedAt IS NULL ORDER BY [name]");
        /// <summary>
        /// Returns a DataSet, which is empty when the id is unknown or the service is deleted.
        /// </summary>
        public DataSet getServiceByID(string idCloudService) => QuerySet("SELECT * FROM [CloudService] WHERE idCloudService = @idCloudService AND deletedAt IS NULL", new { idCloudService });
        public DataSet getServiceByName(string name) => QuerySet("SELECT * FROM [CloudService] WHERE [name] = @name AND deletedAt IS NULL", new { name });
        public DataTable getServiceType() => SelectActive("CloudServiceType");
        public int deleteService(string idService) => MarkDeleted("CloudService", "idCloudService", idService);
        public DataSet getAllServiceTask() => QuerySet("SELECT * FROM [CloudServiceTask] WHERE deletedAt IS NULL");
        /// <summary>
        /// Soft deletes the task only when its delete column equals the flag passed. With delete
        /// false and a stored delete of 1, nothing changes and 0 is returned.
        /// </summary>
        public int deleteServiceTask(string idCloudServiceTask, bool delete) =>
            Execute("UPDATE [CloudServiceTask] SET deletedAt = @now WHERE idCloudServiceTask = @idCloudServiceTask AND [delete] = @delete", new { now = DateTime.Now, idCloudServiceTask, delete });

        #endregion

        #region Scheduling tasks and school schedules

        /// <summary>
        /// Stores one task-list string per weekday for the device over the date range. Returns
        /// Insert's result, not an id.
        /// </summary>
        public int addSchedulingTasks(string idDevices, DateTime startDate, DateTime endDate, string mondayTasks, string tuesdayTasks, string wednesdayTasks, string thursdayTasks,
            string fridayTasks, string saturdayTasks, string sundayTasks) =>
            Insert("SchedulingTasks", new { idSchedulingTasks = Guid.NewGuid(), idDevices, startDate, endDate, mondayTasks, tuesdayTasks, wednesdayTasks, thursdayTasks, fridayTasks, saturdayTasks, sundayTasks });
        // Marks the scheduling as run now.
        public int changeSchedulingTasks(string idSchedulingTasks) => UpdateWhere("SchedulingTasks", "idSchedulingTasks", new { idSchedulingTasks, lastRun = DateTime.Now });
        public int deleteSchedulingTasks(string idSchedulingTasks) => MarkDeleted("SchedulingTasks", "idSchedulingTasks", idSchedulingTasks);

        /// <summary>
        /// Returns the new school schedule id from NewId.
        /// </summary>
        public string addSchoolSchedules(string idCostCenter, string number, string name, string courseNumber, string academicGroup, string matter, DateTime startTime, DateTime endTime,
            string classSection, string model, string course) =>
            NewId("SchoolSchedules", id => new { idSchoolSchedules = id, idCostCenter, number, name, courseNumber, academicGroup, matter, startTime, endTime, classSection, model, course });
        /// <summary>
        /// Rewrites all columns, idCostCenter included.
        /// </summary>
        public int changeSchoolSchedules(string idSchoolSchedules, string idCostCenter, string number, string name, string courseNumber, string academicGroup, string matter,
            DateTime startTime, DateTime endTime, string classSection, string model, string course) =>
            UpdateWhere("SchoolSchedules", "idSchoolSchedules", new { idSchoolSchedules, idCostCenter, number, name, courseNumber, academicGroup, matter, startTime, endTime, classSection, model, course });
        public int deleteSchoolSchedules(string idSchoolSchedules) => MarkDeleted("SchoolSchedules", "idSchoolSchedules", idSchoolSchedules);

        /// <summary>
        /// Stores one schedule string per weekday for the employee over the date range. Returns the
        /// new id.
        /// </summary>
        public string addSchoolSchedulesScales(string idEmployees, DateTime startDate, DateTime endDate, string mondaySchoolSchedules, string tuesdaySchoolSchedules,
            string wednesdaySchoolSchedules, string thursdaySchoolSchedules, string fridaySchoolSchedules, string saturdaySchoolSchedules, string sundaySchoolSchedules) =>
            NewId("SchoolSchedulesScales", id => new { idSchoolSchedulesScales = id, idEmployees, startDate, endDate, mondaySchoolSchedules, tuesdaySchoolSchedules,
                wednesdaySchoolSchedules, thursdaySchoolSchedules, fridaySchoolSchedules, saturdaySchoolSchedules, sundaySchoolSchedules });

        #endregion

        #region Task management production

        /// <summary>
        /// Returns active rows sorted by name; the units list below works the same way.
        /// </summary>
        public DataTable getAllTaskManagementProfile() => Query("SELECT * FROM [TaskManagementProfile] WHERE deletedAt IS NULL ORDER BY [name]");
        public DataTable getAllTaskManagementUnits() => Query("SELECT * FROM [TaskManagementUnits] WHERE deletedAt IS NULL ORDER BY [name]");

        /// <summary>
        /// Returns every active production row, oldest start first, with no date or employee limit.
        /// </summary>
        public DataSet getAllTaskManagementProduction() => QuerySet("SELECT * FROM [TaskManagementProduction] WHERE deletedAt IS NULL ORDER BY startDate");
        public DataSet getTaskManagementProductionById(string idTaskManagementProduction) =>
            QuerySet("SELECT * FROM [TaskManagementProduction] WHERE idTaskManagementProduction = @idTaskManagementProduction AND deletedAt IS NULL", new { idTaskManagementProduction });
        /// <summary>
        /// Both ends are inclusive on startDate. With endDate at 00:00 on the 31st, work started
        /// later that day is left out.
        /// </summary>
        public DataSet getTaskManagementProductionByDate(DateTime startDate, DateTime endDate) =>
            QuerySet("SELECT * FROM [TaskManagementProduction] WHERE startDate >= @startDate AND startDate <= @endDate AND deletedAt IS NULL ORDER BY startDate", new { startDate, endDate });
        /// <summary>
        /// Applies the same inclusive startDate range, limited to one employee.
        /// </summary>
        public DataSet getTaskManagementProductionByDateAndIdEmployees(DateTime startDate, DateTime endDate, string idEmployees) =>
            QuerySet("SELECT * FROM [TaskManagementProduction] WHERE idEmployees = @idEmployees AND startDate >= @startDate AND startDate <= @endDate AND deletedAt IS NULL ORDER BY startDate",
                new { idEmployees, startDate, endDate });
        // idTaskManagement is a quoted id list built by the program.
        public DataSet getTaskManagementProductionByDateAndTaskManagementList(DateTime startDate, DateTime endDate, string idTaskManagement) =>
            QuerySet("SELECT * FROM [TaskManagementProduction] WHERE idTaskManagement IN @ids AND startDate >= @startDate AND startDate <= @endDate AND deletedAt IS NULL ORDER BY startDate",
                new { startDate, endDate, ids = Ids(idTaskManagement) });
        // Quantity the employee produced on the day of date.
        public double getTaskManagementProductionAccumulatedByDateAndIdEmployees(DateTime date, string idEmployees) =>
            Convert.ToDouble(Scalar("SELECT COALESCE(SUM(quantity), 0) FROM [TaskManagementProduction] WHERE idEmployees = @idEmployees AND startDate >= @start AND startDate < @end AND deletedAt IS NULL",
                new { idEmployees, start = date.Date, end = date.Date.AddDays(1) }));

        /// <summary>
        /// Returns the new production id. Quantity, average, minutes, index, package hours and
        /// waste are stored as given; none is computed here.
        /// </summary>
        public string addTaskManagementProduction(string idTaskManagement, string idTaskManagementUnits, string idEmployees, DateTime startDate, DateTime endDate, double quantity,
            double average, double numberMinutes, double indexProduction, double packageHours, double waste, bool countToPackageHours, string observations) =>
            NewId("TaskManagementProduction", id => new { idTaskManagementProduction = id, idTaskManagement, idTaskManagementUnits, idEmployees, startDate, endDate, quantity, average,
                numberMinutes, indexProduction, packageHours, waste, countToPackageHours, observations });
        /// <summary>
        /// Only indexProduction and packageHours change; the other columns keep their values.
        /// </summary>
        public int changeTaskManagementProduction(string idTaskManagementProduction, double indexProduction, double packageHours) =>
            UpdateWhere("TaskManagementProduction", "idTaskManagementProduction", new { idTaskManagementProduction, indexProduction, packageHours });
        public int deleteTaskManagementProduction(string idTaskManagementProduction) => MarkDeleted("TaskManagementProduction", "idTaskManagementProduction", idTaskManagementProduction);

        /// <summary>
        /// Returns all active unfinished production rows, oldest start first.
        /// </summary>
        public DataSet getAllTaskManagementProductionUnfinished() => QuerySet("SELECT * FROM [TaskManagementProductionUnfinished] WHERE deletedAt IS NULL ORDER BY startDate");
        /// <summary>
        /// Dates arrive as text here, unlike TaskManagementProduction. The row also carries names,
        /// number, parent and units alongside the ids.
        /// </summary>
        public string addTaskManagementProductionUnfinished(string idTaskManagement, string idTaskManagementUnits, string idEmployees, double quantity, string startDate, string endDate,
            string units, string taskManagementName, string name, string number, string parent, int pause, double waste) =>
            NewId("TaskManagementProductionUnfinished", id => new { idTaskManagementProductionUnfinished = id, idTaskManagement, idTaskManagementUnits, idEmployees, quantity, startDate,
                endDate, units, taskManagementName, name, number, parent, pause, waste });
        /// <summary>
        /// Changes the employee, quantity, end, pause and waste; the start date and task stay as
        /// they were.
        /// </summary>
        public int changeTaskManagementProductionUnfinished(string idTaskManagementProductionUnfinished, string idEmployees, double quantity, string endDate, int pause, double waste) =>
            UpdateWhere("TaskManagementProductionUnfinished", "idTaskManagementProductionUnfinished", new { idTaskManagementProductionUnfinished, idEmployees, quantity, endDate, pause, waste });
        public int deleteTaskManagementProductionUnfinished(string idTaskManagementProductionUnfinished) =>
            MarkDeleted("TaskManagementProductionUnfinished", "idTaskManagementProductionUnfinished", idTaskManagementProductionUnfinished);

        /// <summary>
        /// Adds one time period of the unfinished production, under its own new id.
        /// </summary>
        public int addTaskManagementProductionUnfinishedTime(string idTaskManagementProductionUnfinished, string startDate, string endDate, string finished) =>
            Insert("TaskManagementProductionUnfinishedTime", new { idTaskManagementProductionUnfinishedTime = Guid.NewGuid(), idTaskManagementProductionUnfinished, startDate, endDate, finished });
        // Closes the open period (no end yet) of the unfinished production.
        public int updateTaskManagementProductionUnfinishedTime(string idTaskManagementProductionUnfinished, string endDate, string finished) =>
            Execute(@"UPDATE [TaskManagementProductionUnfinishedTime] SET endDate = @endDate, finished = @finished
                WHERE idTaskManagementProductionUnfinished = @idTaskManagementProductionUnfinished AND COALESCE(endDate, @open) = @open",
                new { endDate, finished, idTaskManagementProductionUnfinished, open = string.Empty });
        /// <summary>
        /// Returns all periods of one unfinished production ordered by startDate, without a
        /// deletedAt filter.
        /// </summary>
        public DataSet getTaskManagementProductionUnfinishedTime(string idTaskManagementProductionUnfinished) =>
            QuerySet("SELECT * FROM [TaskManagementProductionUnfinishedTime] WHERE idTaskManagementProductionUnfinished = @idTaskManagementProductionUnfinished ORDER BY startDate",
                new { idTaskManagementProductionUnfinished });

        #endregion

        #region Statistics, audit, devices, encryption

        /// <summary>
        /// The counters arrive as strings and are stored as given. Returns Insert's result.
        /// </summary>
        public int addStatistic(DateTime date, string employeesIn, string employeesLate, string employeesLateOut, string employeesOnBreak, string employeesFault, string employeesVacation,
            string employeesAbsences, string employeesExtraHours, string connectedDevices, string employeesOthers) =>
            Insert("Statistics", new { idStatistics = Guid.NewGuid(), date, employeesIn, employeesLate, employeesLateOut, employeesOnBreak, employeesFault, employeesVacation,
                employeesAbsences, employeesExtraHours, connectedDevices, employeesOthers });
        /// <summary>
        /// Rewrites the date and every counter of the statistic.
        /// </summary>
        public int changeStatistics(string idStatistics, DateTime date, string employeesIn, string employeesLate, string employeesLateOut, string employeesOnBreak, string employeesFault,
            string employeesVacation, string employeesAbsences, string employeesExtraHours, string connectedDevices, string employeesOthers) =>
            UpdateWhere("Statistics", "idStatistics", new { idStatistics, date, employeesIn, employeesLate, employeesLateOut, employeesOnBreak, employeesFault, employeesVacation,
                employeesAbsences, employeesExtraHours, connectedDevices, employeesOthers });

        /// <summary>
        /// Returns all audit types that are not deleted, unordered.
        /// </summary>
        public DataTable getAllSystemAuditType() => SelectActive("SystemAuditType");
        /// <summary>
        /// Stores the same event described in four languages, one column each, along with the app
        /// that raised it.
        /// </summary>
        public int insertSystemAudit(string idUsers, string idSystemAuditType, DateTime date, string descriptionPT, string descriptionEN, string descriptionFR, string descriptionES, string app) =>
            Insert("SystemAudit", new { idSystemAudit = Guid.NewGuid(), idUsers, idSystemAuditType, date, descriptionPT, descriptionEN, descriptionFR, descriptionES, app });

        /// <summary>
        /// Returns every command queued for the terminal's serial number, oldest first, without a
        /// deletedAt filter.
        /// </summary>
        public DataTable getCommandsToGet(string serialNumber) => Query("SELECT * FROM [Commands] WHERE serialNumber = @serialNumber ORDER BY createdAt", new { serialNumber });
        // Queues the push command that makes the terminal upload its users.
        public int getUsers(string serialNumber, string idDevice, string idUser) => AddCommand("DATA QUERY USERINFO", serialNumber, idDevice, idUser);

        /// <summary>
        /// Returns true as soon as the DatabaseEncrypted table holds any row at all; the row
        /// contents are not read.
        /// </summary>
        public bool isDatabaseEncrypted() => Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [DatabaseEncrypted]")) > 0;
        /// <summary>
        /// Adds the marker row that makes isDatabaseEncrypted return true from then on.
        /// </summary>
        public int insertDatabaseEncypted() => Insert("DatabaseEncrypted", new { idDatabaseEncrypted = Guid.NewGuid(), date = DateTime.Now });

        #endregion
    }
}
