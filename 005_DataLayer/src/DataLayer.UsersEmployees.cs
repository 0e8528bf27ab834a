/*
 * Acts as a pass-through front over the dbAuxTables, dbEmployees and dbConstructions fields for
 * users, roles, reasons, statistics, employees, constructions and absences. Most methods make one
 * call and return its result; those ending in ?.Tables[0] unwrap a DataSet into its first table.
 * The picture methods read and write image files under the picturesLocation folder, and every file
 * name they use passes through GetPicturePath first. Profile pictures are also saved to and read
 * from the database through dbEmployees. Absence methods run in a fixed order: create the absence,
 * attach justification files with its id, then link it to the employee; deletion removes the
 * employee link before the absence itself.
 */
using System;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region AuxTable - DataTables Change Functions

        /// <summary>
        /// Sends every reason setting to dbAuxTables.changeReasons in exactly this order and
        /// returns its integer result unchanged. Nearly all of the parameters are bool, so the
        /// compiler cannot catch two flags swapped at the call site or in the forwarded call. A new
        /// setting has to be inserted at the same position in this signature, in the forwarded call
        /// and in the callee's signature.
        /// </summary>
        public int changeReasons(string idReasons, string name, string description, string code, string backColor,
            string textColor, int minDuration, int maxDuration, bool workDays, bool calendarDays, bool needContingent,
            bool countAbsenteeism, bool discountFromExpectedHours, bool adjustFixedPeriod, bool separateFixedPeriod,
            bool discountFromPackageHours, bool addToEffectiveHours, bool discountFromVacations, bool countAsPresence,
            bool countToMealAllowance, bool discountFromSalary, bool justifiedAbsences, bool discountMealAllowance,
            bool countBalanceReport, bool discountBalanceReport, bool countToEffectiveHours,
            bool discountFromCompensatoryBreak, bool isExported, bool discountFromVacationsNextYear, 
            bool showInVacations, bool backColorYellowExportGerhup, bool differentColorsWhenMovements, 
            string backColorWhenMovements, string textColorWhenMovements, bool alertsWhenMovements, bool allowEditHours, 
            bool standardReason, int numberOfApprovalsRequired, bool allSuperiorLevels, 
            string customApprovalLevels, int minDurationMinutes, int maxDurationMinutes, bool groupOnExport, 
            bool exportedInDays, string abbreviation, bool deleteVacationDay, bool mandatoryAddJustificationDocument,
            bool absenceTimeIsAddedToTheEffectiveHoursColumn, bool addAbsencesOnHolidaysIfHaveSchedule, 
            bool countAsDayOff)
        {
            return dbAuxTables.changeReasons(idReasons, name, description, code, backColor, textColor, minDuration,
                maxDuration, workDays, calendarDays, needContingent,
                countAbsenteeism, discountFromExpectedHours, adjustFixedPeriod,
                separateFixedPeriod, discountFromPackageHours, addToEffectiveHours,
                discountFromVacations, countAsPresence, countToMealAllowance, discountFromSalary,
                justifiedAbsences, discountMealAllowance, countBalanceReport, discountBalanceReport,
                countToEffectiveHours, discountFromCompensatoryBreak, isExported, discountFromVacationsNextYear, showInVacations,
                backColorYellowExportGerhup, differentColorsWhenMovements, backColorWhenMovements, 
                textColorWhenMovements, alertsWhenMovements, allowEditHours, standardReason,
                numberOfApprovalsRequired, allSuperiorLevels, customApprovalLevels, minDurationMinutes, 
                maxDurationMinutes, groupOnExport, exportedInDays, abbreviation, deleteVacationDay, 
                mandatoryAddJustificationDocument,absenceTimeIsAddedToTheEffectiveHoursColumn,
                addAbsencesOnHolidaysIfHaveSchedule,countAsDayOff);
        }

        /// <summary>
        /// Narrower update that sends only the id, name and code, so callers changing just those
        /// values need not rebuild the full argument list that changeReasons requires.
        /// </summary>
        public int ChangeReasonNameCode(string idReasons, string name, string code)
        {
            return dbAuxTables.ChangeReasonNameCode(idReasons, name, code);
        }

        /// <summary>
        /// The integer from dbAuxTables.DeleteReason comes back untouched, and nothing is checked
        /// here before the delete runs.
        /// </summary>
        public int DeleteReason(string idReasons)
        {
            return dbAuxTables.DeleteReason(idReasons);
        }

        /// <summary>
        /// Returns the DataTable built by dbAuxTables as is; unlike the methods that end in
        /// ?.Tables[0], there is no DataSet to unwrap.
        /// </summary>
        public DataTable getAllRoles()
        {
            return dbAuxTables.GetAllRoles();
        }

        public DataTable getRolesByName(string name)
        {
            return dbAuxTables.GetRolesByName(name);
        }

        /// <summary>
        /// Returns a string from dbAuxTables.addRoles, while changeRoles and delRoles return ints;
        /// callers must handle the two result types differently.
        /// </summary>
        public string addRoles(string name, string description, bool timeRole, bool accessRole, bool onlyIsData)
        {
            return dbAuxTables.addRoles(name, description, timeRole, accessRole, onlyIsData);
        }

        /// <summary>
        /// Takes the same three flags as addRoles in the same order, with idRoles added in front.
        /// </summary>
        public int changeRoles(string idRoles, string name, string description, bool timeRole, bool accessRole, bool onlyIsData)
        {
            return dbAuxTables.changeRoles(idRoles, name, description, timeRole, accessRole, onlyIsData);
        }

        public int delRoles(string idRoles)
        {
            return dbAuxTables.delRoles(idRoles);
        }

        /// <summary>
        /// dbAuxTables returns a DataSet here. The null-conditional operator makes this method
        /// return null when no DataSet comes back, and the first table otherwise. Every other
        /// method below that ends in ?.Tables[0] follows the same rule.
        /// </summary>
        public DataTable GetStatisticsFromDate(DateTime date)
        {
            return dbAuxTables.GetStatisticsFromDate(date)?.Tables[0];
        }

        /// <summary>
        /// Every count is passed as a string and forwarded by position. Because all ten values
        /// share one type, reordering these parameters would still compile but would send each
        /// value to a different slot.
        /// </summary>
        public int addStatistic(
            DateTime date, string employeesIn, string employeesLate, string employeesLateOut, string employeesOnBreak,
            string employeesFault, string employeesVacation, string employeesAbsences, string employeesExtraHours,
            string connectedDevices, string employeesOthers)
        {
            return dbAuxTables.addStatistic(date, employeesIn, employeesLate, employeesLateOut, employeesOnBreak,
                employeesFault, employeesVacation, employeesAbsences, employeesExtraHours, connectedDevices,
                employeesOthers);
        }

        /// <summary>
        /// Uses the same value list and order as addStatistic, with idStatistics placed in front.
        /// </summary>
        public int changeStatistics(string idStatistics, DateTime date, string employeesIn, string employeesLate, string employeesLateOut,
            string employeesOnBreak, string employeesFault, string employeesVacation, string employeesAbsences,
            string employeesExtraHours, string connectedDevices, string employeesOthers)
        {
            return dbAuxTables.changeStatistics(idStatistics, date, employeesIn, employeesLate, employeesLateOut, employeesOnBreak,
                employeesFault, employeesVacation, employeesAbsences, employeesExtraHours, connectedDevices,
                employeesOthers);
        }

        public DataTable GetAllTypeExtraHours()
        {
            return dbAuxTables.GetAllTypeExtraHours();
        }

        /// <summary>
        /// factor travels as a string and numberHours as an int; both are forwarded without
        /// conversion.
        /// </summary>
        public int ChangeTypeExtraHours(string idTypeExtraHours, string code, string factor, int numberHours)
        {
            return dbAuxTables.ChangeTypeExtraHours(idTypeExtraHours, code, factor, numberHours);
        }

        /// <summary>
        /// The idUser argument is passed to GetAllUsers and the returned table is handed back
        /// unchanged.
        /// </summary>
        public DataTable getAllUsers(string idUser)
        {
            return dbAuxTables.GetAllUsers(idUser);
        }
        
        public DataTable getUsersAdminApprovalInvalid()
        {
            return dbAuxTables.getUsersAdminApprovalInvalid();
        }

        /// <summary>
        /// Calls GetUserData with two fixed string arguments after idUser, so callers of this
        /// wrapper cannot choose those two values.
        /// </summary>
        public DataTable GetUserData(string idUser)
        {
            return dbAuxTables.GetUserData(idUser, "", "");
        }

        /// <summary>
        /// Returns a string from dbAuxTables.addUsers. Only creation takes a password; changeUsers
        /// has none, so later password changes go through changeUsersPass.
        /// </summary>
        public string addUsers(string name, string email, string login, string password, bool active, string phone,
            string idEmployee, string usernameAD, bool automaticApproval, bool changePasswordNextLogin, bool adminApproval,
            bool need2FA, bool allReasonsAvailable, bool allSectorsAvailable, bool allowCloseTasks, bool allScalesAvailable,
            bool showAllTasks, bool showAllSectorOnSectorsAddMovements, bool notAppearOnSectorsAddMovements)
        {
            return dbAuxTables.addUsers(name, email, login, password, active, phone, idEmployee, usernameAD, automaticApproval, 
                changePasswordNextLogin, adminApproval, need2FA, allReasonsAvailable, allSectorsAvailable, allowCloseTasks, allScalesAvailable,
                showAllTasks, showAllSectorOnSectorsAddMovements, notAppearOnSectorsAddMovements);
        }

        /// <summary>
        /// idUser sits in seventh place, after idEmployee, not first. With eleven adjacent bool
        /// flags, a misplaced argument compiles silently, so keep this order aligned with
        /// dbAuxTables.changeUsers.
        /// </summary>
        public int changeUsers(string name, string email, string login, bool active, string phone, string idEmployee,
            string idUser, string usernameAD, bool automaticApproval, bool changePasswordNextLogin, bool adminApproval,
            bool need2FA, bool allReasonsAvailable, bool allSectorsAvailable, bool allowCloseTasks, 
            bool allScalesAvailable, bool showAllTasks, bool showAllSectorOnSectorsAddMovements,
            bool notAppearOnSectorsAddMovements)
        {
            return dbAuxTables.changeUsers(name, email, login, active, phone, idEmployee, idUser, usernameAD,
                automaticApproval, changePasswordNextLogin, adminApproval, need2FA, allReasonsAvailable, allSectorsAvailable, 
                allowCloseTasks, allScalesAvailable, showAllTasks, showAllSectorOnSectorsAddMovements,
                notAppearOnSectorsAddMovements);
        }
        
        /// <summary>
        /// adminApproval is an int here, while addUsers and changeUsers take it as a bool; the
        /// value is forwarded as given.
        /// </summary>
        public int changeUserAdminApproval(string idUsers, int adminApproval)
        {
            return dbAuxTables.changeUserAdminApproval(idUsers, adminApproval);
        }

        public int changeUsersPass(string idUsers, string password)
        {
            return dbAuxTables.changeUsersPass(idUsers, password);
        }

        public int delUsers(string idUsers)
        {
            return dbAuxTables.delUsers(idUsers);
        }

        /// <summary>
        /// Calls the three-argument GetUsers with false as the last argument.
        /// </summary>
        public DataTable getUsers(string login, string password)
        {
            return dbAuxTables.GetUsers(login, password, false);
        }

        /// <summary>
        /// Calls the one-argument GetUsers overload with the login alone, so no password reaches
        /// this lookup.
        /// </summary>
        public DataTable getUsersAD(string login)
        {
            return dbAuxTables.GetUsers(login);
        }

        /// <summary>
        /// Unwraps the first table from getIdUser and returns null when no DataSet comes back.
        /// </summary>
        public DataTable getUserId(string username)
        {
            return dbAuxTables.getIdUser(username)?.Tables[0];
        }

        public string getIdEmployee(string idUsers)
        {
            return dbAuxTables.getIdEmployee(idUsers);
        }

        public string getIdEmployeeByNumber(int number)
        {
            return dbAuxTables.getIdEmployeeByNumber(number);
        }

        /// <summary>
        /// Links a user to a department. The matching delete below takes the id of the link, not
        /// the user or department id.
        /// </summary>
        public int addUsersDepartment(string idUser, string idDepartment)
        {
            return dbAuxTables.addUsersDepartment(idUser, idDepartment);
        }

        /// <summary>
        /// idUsersDepartment identifies one link row, so this removes a single user-department
        /// pairing.
        /// </summary>
        public int delUsersDepartment(string idUsersDepartment)
        {
            return dbAuxTables.delUsersDepartment(idUsersDepartment);
        }

        /// <summary>
        /// Returns the first table of the DataSet from getUserDepartments, or null when there is
        /// none.
        /// </summary>
        public DataTable getUserDepartments(string idUsers)
        {
            return dbAuxTables.getUserDepartments(idUsers)?.Tables[0];
        }

        /// <summary>
        /// Adds one user-to-cost-center link; the delete below takes only the user id.
        /// </summary>
        public int addUsersCostCenter(string idUser, string idCostCenter)
        {
            return dbAuxTables.addUsersCostCenter(idUser, idCostCenter);
        }

        /// <summary>
        /// Takes the user id, not a link id, which differs from delUsersDepartment's argument.
        /// </summary>
        public int deleteUsersCostCenter(string idUsers)
        {
            return dbAuxTables.deleteUsersCostCenter(idUsers);
        }

        public DataTable getUsersCostCenter(string idUsers)
        {
            return dbAuxTables.getUsersCostCenter(idUsers)?.Tables[0];
        }

        /// <summary>
        /// Adds one user-to-device link; as with cost centers, the matching delete is keyed by user
        /// id.
        /// </summary>
        public int addUsersDevices(string idUser, string idDevices)
        {
            return dbAuxTables.addUsersDevices(idUser, idDevices);
        }

        /// <summary>
        /// Takes the user id, so its scope differs from delUsersDepartment, which is keyed by a
        /// link id.
        /// </summary>
        public int deleteUsersDevices(string idUsers)
        {
            return dbAuxTables.deleteUsersDevices(idUsers);
        }

        public DataTable getUsersDevices(string idUsers)
        {
            return dbAuxTables.getUsersDevices(idUsers)?.Tables[0];
        }

        /// <summary>
        /// GetUserFunctions yields a DataSet that is unwrapped here, while GetUserRoles below
        /// already returns a DataTable.
        /// </summary>
        public DataTable GetUserFunctions(string idUser)
        {
            return dbAuxTables.GetUserFunctions(idUser)?.Tables[0];
        }

        public DataTable GetUserRoles(string idUser)
        {
            return dbAuxTables.GetUserRoles(idUser);
        }

        public int addUserRoles(string idUser, string idRole)
        {
            return dbAuxTables.addUserRoles(idUser, idRole);
        }

        public int AddUserFunctions(string idUser, string idFunctions)
        {
            return dbAuxTables.AddUserFunctions(idUser, idFunctions);
        }

        /// <summary>
        /// delUserRoles takes the id of a single user-role link, DelAllUserRoles takes the user id,
        /// and DelUserFunctions is also keyed by the user id.
        /// </summary>
        public int delUserRoles(string idUserRoles)
        {
            return dbAuxTables.delUserRoles(idUserRoles);
        }

        public int DelAllUserRoles(string idUser)
        {
            return dbAuxTables.DelAllUserRoles(idUser);
        }

        public int DelUserFunctions(string idUser)
        {
            return dbAuxTables.DelUserFunctions(idUser);
        }

        /// <summary>
        /// Returns a string from dbAuxTables.hasEmployees rather than a bool; callers must
        /// interpret that string themselves.
        /// </summary>
        public string hasEmployees(string idDepart)
        {
            return dbAuxTables.hasEmployees(idDepart);
        }

        /// <summary>
        /// Forwards to the differently named dbAuxTables.unboundUsersDepart with the same single
        /// id.
        /// </summary>
        public int unboundUserDepart(string id)
        {
            return dbAuxTables.unboundUsersDepart(id);
        }

        #endregion

        #region Employee Methods

        /// <summary>
        /// Looks up the enroll number by activeDirName and returns the int from dbEmployees
        /// unchanged.
        /// </summary>
        public int GetEnrollNumber(string activeDirName)
        {
            return dbEmployees.GetEnrollNumber(activeDirName);
        }

        /// <summary>
        /// Forwards every employee field by position to dbEmployees.NewOrUpdateEmployee and returns
        /// its string result. The last four parameters are optional: needConfirmData,
        /// allowAllDocumentsType and fixedCostCenter default to true and syncDatabase to an empty
        /// string, so callers that omit them get those values. Many neighbouring parameters are
        /// strings or DateTimes, so a swapped pair still compiles; keep this list and the forwarded
        /// call in the same order.
        /// </summary>
        public string AddOrUpdateEmployee(int number, string name, int gender, int deficiency, DateTime dateBirth,
            string idDepartment, string fiscalNumber, string identityTicket, DateTime identityTicketDate,
            string identityTicketCity, string passportNumber, string passportCountry, DateTime joinDate,
            string nationality, string address, string postalCode, string companyMobilePhone, string city,
            string country, string personalHousePhone, string personalMobilePhone, string personalEmail,
            string companyPhone, string companyEmail, string password, string photo, string emergencyName1,
            string emergencyPhone1, string emergencyName2, string emergencyPhone2, string bloodType, bool enable, 
            string notes, string idEmployee, bool insert, string idProfile, string socialSecurity, string idAcademicDegree,
            string workType, string deviceName, int devicePrivilege, string minWeekHours,
            string PrimaveraCode, string activeDirName, int hoursPackage, int maritalStat, 
            string vigNumber, string nib, int typeID1, int typeID2, int dependenceNumber,
            string iniciais, int removeLunchHour, string price, int removeLunchHourWithoutMoviments, string nib2,
            string nib3, string nib4, string workCity, bool ignoreHolidays, DateTime publicFunctionJoinDate,
            string professionalSituation, string numberProfessionalSituation, bool ignoreExtraHours,
            bool taskManagementDifferentValue, int taskManagementIndexType, int taskManagementIndexValue,
            int typeOfApproval, bool differentPackageHoursConfigurations, bool differentParameters, string deviceNumber,
            bool allowAllZones, bool allowAllTasks, string companyNumber, string idCostCenter, 
            string pharmaceuticalAssociationRegistrationNumber, string pharmaceuticalAssociationProfessionalCard,
            string insuranceType, string insuranceCompany, string insurancePolicy, DateTime insuranceStartDate, 
            DateTime insuranceEndDate, DateTime exitDate, DateTime a1, bool differentTypeExtraHours,
            bool dislocated, string measure, string measureDescription, string humanResourcesArea,
            string humanResourcesAreaDescription, string humanResourcesSubarea, string humanResourcesSubareaDescription,
            string employeeGroup, string employeeGroupDescription, string employeeSubgroup, string employeeSubgroupDescription,
            string processingArea, string processingAreaDescription, string position, string positionDescription,
            string profession, string professionDescription, bool isPensioner, bool isDeceased,
            bool needConfirmData = true, string syncDatabase = "", bool allowAllDocumentsType = true, bool fixedCostCenter = true)
        {
            
            // The argument order here mirrors the parameter order above one for one; the four
            // optional values are passed through last.
            return dbEmployees.NewOrUpdateEmployee(number, name, gender, deficiency, dateBirth, idDepartment, fiscalNumber,
                identityTicket, identityTicketDate, identityTicketCity, passportNumber, passportCountry, joinDate,
                nationality, address, postalCode, companyMobilePhone, city, country, personalHousePhone,
                personalMobilePhone, personalEmail, companyPhone, companyEmail, password, photo, emergencyName1,
                emergencyPhone1, emergencyName2, emergencyPhone2, bloodType, enable, notes, idEmployee, insert,
                idProfile, socialSecurity, idAcademicDegree, workType, deviceName, devicePrivilege, minWeekHours,
                PrimaveraCode, activeDirName, hoursPackage, maritalStat, vigNumber, nib, typeID1, typeID2,
                dependenceNumber, iniciais, removeLunchHour, price, removeLunchHourWithoutMoviments, nib2, nib3, 
                nib4, workCity, ignoreHolidays, publicFunctionJoinDate, professionalSituation,
                numberProfessionalSituation, ignoreExtraHours, taskManagementDifferentValue, taskManagementIndexType,
                taskManagementIndexValue, typeOfApproval, differentPackageHoursConfigurations, differentParameters,
                deviceNumber, allowAllZones, allowAllTasks, companyNumber, idCostCenter, 
                pharmaceuticalAssociationRegistrationNumber, pharmaceuticalAssociationProfessionalCard, insuranceType,
                insuranceCompany, insurancePolicy, insuranceStartDate, insuranceEndDate, exitDate, a1, 
                differentTypeExtraHours, dislocated, measure, measureDescription, humanResourcesArea, 
                humanResourcesAreaDescription, humanResourcesSubarea, humanResourcesSubareaDescription,
                employeeGroup, employeeGroupDescription, employeeSubgroup, employeeSubgroupDescription,
                processingArea, processingAreaDescription, position, positionDescription, profession, 
                professionDescription, isPensioner, isDeceased, needConfirmData, syncDatabase, allowAllDocumentsType, fixedCostCenter);
        }
        
        /// <summary>
        /// The UpdateEmployee overloads are chosen at compile time by their argument lists. Each
        /// one forwards to the dbEmployees overload with the identical list.
        /// </summary>
        public int UpdateEmployee(int number, string name, DateTime joinDate, string minWeekHours, string idEmployee)
        {
            return dbEmployees.UpdateEmployee(number, name, joinDate, minWeekHours, idEmployee);
        }
        
        /// <summary>
        /// This overload carries contact fields and the enable flag. A call with (string, int,
        /// string, bool) binds to the shorter overload below instead.
        /// </summary>
        public int UpdateEmployee(string idEmployees, int number, string name, string address, string postalCode,
            string city, string phone, string cellphone, string email, bool enable)
        {
            return dbEmployees.UpdateEmployee(idEmployees, number, name, address, postalCode, city, phone, cellphone,
                email, enable);
        }
        
        public int UpdateEmployee(string idEmployees, int number, string name, bool enable)
        {
            return dbEmployees.UpdateEmployee(idEmployees, number, name, enable);
        }
        
        /// <summary>
        /// rhEmployeeNumber is a string here, while number is an int; both are passed in the order
        /// shown.
        /// </summary>
        public int UpdateEmployee(string idEmployees, int number, string name, int gender, int maritalStatus,
            DateTime dateBirth, bool isPensioner, bool isDeceased, string photo, string rhEmployeeNumber, string idDepartment)
        {
            return dbEmployees.UpdateEmployee(idEmployees, number, name, gender, maritalStatus, 
                dateBirth, isPensioner, isDeceased, photo, rhEmployeeNumber, idDepartment);
        }

        /// <summary>
        /// The only overload that takes both joinDate and exitDate; it has no number argument.
        /// </summary>
        public int UpdateEmployee(string idEmployees, string name, string idDepartment, DateTime joinDate, DateTime exitDate)
        {
            return dbEmployees.UpdateEmployee(idEmployees, name, idDepartment, joinDate, exitDate);
        }

        /// <summary>
        /// All four arguments are strings. Passing position and employeeGroupDescription in swapped
        /// order would compile, so keep the order shown.
        /// </summary>
        public int UpdateEmployee(string idEmployees, string employeeGroup, string employeeGroupDescription, string position)
        {
            return dbEmployees.UpdateEmployee(idEmployees, employeeGroup, employeeGroupDescription, position);
        }

        /// <summary>
        /// Sends the number, name, joinDate, birth date and idEmployee in that order to the method
        /// of the same name on dbEmployees.
        /// </summary>
        public int UpdateEmployeeRensanex(int number, string name, DateTime joinDate, DateTime birhtDate, string idEmployee)
        {
            return dbEmployees.UpdateEmployeeRensanex(number, name, joinDate, birhtDate, idEmployee);
        }

        /// <summary>
        /// The delete flag is passed through unchanged; its effect is decided by
        /// dbEmployees.delEmployee.
        /// </summary>
        public int delEmployee(string idEmp, bool delete)
        {
            return dbEmployees.delEmployee(idEmp, delete);
        }

        public int getEmployeesCount()
        {
            return dbEmployees.getEmployeesCount();
        }

        /// <summary>
        /// Returns the first table of the fingerprint DataSet, or null when none comes back.
        /// </summary>
        public DataTable GetAllFingerPrints()
        {
            return dbEmployees.GetAllFingerPrints()?.Tables[0];
        }

        /// <summary>
        /// disable and decrypt both default to false here, while getEmployee and
        /// GetEmployeesCustomExport default decrypt to true. Callers that omit decrypt therefore
        /// get different defaults from these methods.
        /// </summary>
        public DataTable getAllEmployeesDetails(string idUser, bool disable = false, bool decrypt = false)
        {
            return dbEmployees.getAllEmployeesDetails(idUser, disable, decrypt);
        }
        
        /// <summary>
        /// Passes the date straight through; the table from dbEmployees is returned unwrapped.
        /// </summary>
        public DataTable getAllEmployeesDetailsByCreateUpdateDate(DateTime date)
        {
            return dbEmployees.getAllEmployeesDetailsByCreateUpdateDate(date);
        }

        public DataTable getEmployee(string idEmployee, bool decrypt = true)
        {
            return dbEmployees.getEmployee(idEmployee, decrypt);
        }
        
        /// <summary>
        /// Takes all employee ids as one string, listIdEmployees, rather than a collection.
        /// </summary>
        public DataTable GetEmployeesCustomExport(string listIdEmployees, bool decrypt = true)
        {
            return dbEmployees.GetEmployeesCustomExport(listIdEmployees, decrypt);
        }

        /// <summary>
        /// Visitor lookups are served by dbEmployees, and both visitor methods unwrap the first
        /// table.
        /// </summary>
        public DataTable getVisitor(string idVisitors)
        {
            return dbEmployees.getVisitor(idVisitors)?.Tables[0];
        }

        public DataTable getVisitorMoviments(string idVisitors, DateTime startDate, DateTime stopDate)
        {
            return dbEmployees.getVisitorMoviments(idVisitors, startDate, stopDate)?.Tables[0];
        }

        /// <summary>
        /// The one-argument overload searches by password only.
        /// </summary>
        public DataTable getEmployeeByPassword(string password)
        {
            return dbEmployees.getEmployeeByPassword(password)?.Tables[0];
        }

        /// <summary>
        /// The two-argument overload routes to getEmployeeByNumberAndPassword, with number passed
        /// as a string.
        /// </summary>
        public DataTable getEmployeeByPassword(string number, string password)
        {
            return dbEmployees.getEmployeeByNumberAndPassword(number, password)?.Tables[0];
        }

        /// <summary>
        /// decrypt and all default to false; GetEmployeeFromDeviceNumber and
        /// GetEmployeeFromRHNumber each take one of these flags with the same default.
        /// </summary>
        public DataTable GetEmployeeFromNumber(int number, bool decrypt = false, bool all = false)
        {
            return dbEmployees.GetEmployeeFromNumber(number, decrypt, all);
        }
        
        public DataTable GetEmployeeFromDeviceNumber(int number, bool decrypt = false)
        {
            return dbEmployees.GetEmployeeFromDeviceNumber(number, decrypt);
        }
        
        public DataTable GetEmployeeFromRHNumber(string number, bool all = false)
        {
            return dbEmployees.GetEmployeeFromRHNumber(number, all);
        }
        
        public DataTable GetEmployeeFromNotes(string notes)
        {
            return dbEmployees.GetEmployeeFromNotes(notes);
        }

        public int ChangeEmployeeProfile(string idEmployee, string idProfile)
        {
            return dbEmployees.ChangeEmployeeProfile(idEmployee, idProfile);
        }

        public int ChangeEmployeeDepartment(string idEmployee, string idDepartment)
        {
            return dbEmployees.ChangeEmployeeDepartment(idEmployee, idDepartment);
        }

        /// <summary>
        /// Sends the password together with the device name and privilege in a single call.
        /// </summary>
        public int ChangeEmployeeDeviceParam(string idEmployee, string password, string deviceName, int devicePrivilege)
        {
            return dbEmployees.ChangeEmployeeDeviceParam(idEmployee, password, deviceName, devicePrivilege);
        }

        /// <summary>
        /// Forwards to the differently named GetLastEmployeeNumber.
        /// </summary>
        public int getEmployeeLastNumber()
        {
            return dbEmployees.GetLastEmployeeNumber();
        }

        /// <summary>
        /// Returns the profile as a string, looked up for the given employee and date.
        /// </summary>
        public string GetEmployeeProfile(string idEmployee, DateTime data)
        {
            return dbEmployees.GetEmployeeProfile(idEmployee, data);
        }

        public DataTable GetEmployeeAllProfiles(string idEmployee)
        {
            return dbEmployees.GetEmployeeAllProfiles(idEmployee);
        }

        /// <summary>
        /// Both the employee and profile filters are lists packed into single strings, combined
        /// with the date range.
        /// </summary>
        public DataTable GetEmployeesProfilesByDate(string listIdEmployees, string listIdProfiles, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeesProfilesByDate(listIdEmployees, listIdProfiles, startDate, endDate);
        }

        public DataTable GetEmployeeAllProfilesSAP(string idEmployee)
        {
            return dbEmployees.GetEmployeeAllProfilesSAP(idEmployee);
        }

        /// <summary>
        /// Unwraps the first table and returns null when there is no DataSet.
        /// </summary>
        public DataTable GetAllProfileEmployees(string idProfile, string idUser, DateTime data)
        {
            return dbEmployees.GetAllProfileEmployees(idProfile, idUser, data)?.Tables[0];
        }

        #endregion

        #region Pictures

        /// <summary>
        /// Writes the image bytes to a file under picturesLocation and returns 0 on success. Any
        /// exception, including the one GetPicturePath throws for a name outside the folder, is
        /// logged and turned into -1. The folder is created first when it is missing, so the first
        /// save on a new setup succeeds.
        /// </summary>
        public int saveEmployeePicture(byte[] picture, string strFileName)
        {
            try
            {
                // if the directory for employee pictures is not found on the ServicePicturesLocations, then  create it 
                if (!System.IO.Directory.Exists(picturesLocation))
                    System.IO.Directory.CreateDirectory(picturesLocation);

                // build the new picture path
                string picturePath = GetPicturePath(strFileName);
                // The bytes are decoded into an Image by Bytes2Bitmap and saved to the checked
                // path. The using block disposes the Image even when Save throws.
                using (System.Drawing.Image image = Bytes2Bitmap(picture))
                {
                    // save the picture
                    image.Save(picturePath);
                }

                return 0;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("saveEmployeePicture from!", ex);
                return -1;
            }
        }
        
        /// <summary>
        /// Does the same disk save as saveEmployeePicture, then stores the original bytes and file
        /// name against idEmployee in the database. Both steps share one try block, so a failure in
        /// either one returns -1.
        /// </summary>
        public int saveEmployeeProfilePicture(byte[] picture, string strFileName, string idEmployee)
        {
            try
            {

                // if the directory for employee pictures is not found on the ServicePicturesLocations, then  create it 
                if (!System.IO.Directory.Exists(picturesLocation))
                    System.IO.Directory.CreateDirectory(picturesLocation);

                // build the new picture path
                string picturePath = GetPicturePath(strFileName);
                using (System.Drawing.Image image = Bytes2Bitmap(picture))
                {
                    // save the picture
                    image.Save(picturePath);
                }

                // Runs only after the file write has succeeded. If this database call throws, the
                // file already written stays on disk while the method returns -1.
                dbEmployees.savePictureToDatabase(strFileName, picture, idEmployee);

                return 0;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("saveEmployeePicture from!", ex);
                return -1;
            }
        }

        /// <summary>
        /// Has no try block, so an exception from dbEmployees reaches the caller. Otherwise the
        /// method returns 0 whatever the database call did.
        /// </summary>
        public int deleteEmployeePictureFromDatabase(string idEmployee)
        {
            dbEmployees.deleteEmployeePictureFromDatabase(idEmployee);
            return 0;
        }

        /// <summary>
        /// Reads a picture file from picturesLocation and returns its bytes. It returns null when
        /// the file is missing, when the decoded image is not a Bitmap, or when any exception is
        /// logged.
        /// </summary>
        public byte[] getEmployeePicture(string strFileName)
        {
            try
            {                
                string picturePath = GetPicturePath(strFileName);
                bool exists = System.IO.File.Exists(picturePath);
                if (exists)
                {
                    // Image.FromFile keeps the file open until the Image is disposed, so the bytes
                    // are produced inside the using block, before disposal.
                    using (System.Drawing.Image fileImage = System.Drawing.Image.FromFile(picturePath))
                    {
                        // A file that decodes to a non-Bitmap image, such as a Metafile, falls
                        // through to the null return.
                        if (fileImage is System.Drawing.Bitmap image)
                        {
                            return Bitmap2Bytes(image);
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("getEmployeePicture from!", ex);
                return null;
            }
        }

        /// <summary>
        /// Prefers the database copy of a profile picture and falls back to a default image file.
        /// For example, "p1.jpg" with a stored row returns the row's imageBytes. Without a row the
        /// name becomes "defaultMen.gif", and when sendNull is false that file is read from disk. A
        /// null strFileName makes Equals throw, which is logged and returns null.
        /// </summary>
        public byte[] getEmployeeProfilePicture(string strFileName, string idEmployee, bool sendNull)
        {
            try
            {                
                // The two default image names skip the database lookup and go straight to the file
                // path.
                if (!strFileName.Equals("defaultMen.gif") && !strFileName.Equals("defaultWomen.gif"))
                {
                    DataTable dtPicture = dbEmployees.getPictureFromDatabase(strFileName, idEmployee);
                    if (dtPicture != null && dtPicture.Rows.Count > 0)
                    {
                        DataRow dr = dtPicture.Rows[0];
                        // Only the first row is used, and its imageBytes value is cast to byte[]
                        // directly.
                        return (byte[]) dr["imageBytes"];
                    }

                    // With no stored picture, the fallback is always the male default, whatever
                    // name was requested.
                    strFileName = "defaultMen.gif";                    
                }

                // sendNull stops before any file read. It applies both to a requested default name
                // and to the fallback after a failed database lookup.
                if (sendNull)
                {
                    return null;
                }

                // A missing default file makes Image.FromFile throw, which ends in the logged null
                // return.
                string picturePath = GetPicturePath(strFileName);
                
                using (System.Drawing.Image fileImage = System.Drawing.Image.FromFile(picturePath))
                {
                    if (fileImage is System.Drawing.Bitmap image)
                    {
                        return Bitmap2Bytes(image);
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("getEmployeePicture from!", ex);
                return null;
            }
        }

        /// <summary>
        /// Joins the folder and the file name with a backslash and throws
        /// UnauthorizedAccessException when the result leaves picturesLocation. Every picture read
        /// and write calls this before touching the disk.
        /// </summary>
        private string GetPicturePath(string strFileName)
        {
            string picturePath = picturesLocation + "\\" + strFileName;
            // The trailing backslash matters. With a folder named pics, a name like
            // "..\\pics2\\a.jpg" resolves to a sibling folder pics2; without the separator, its
            // full path would still start with the folder path and pass.
            string baseFullPath = System.IO.Path.GetFullPath(picturesLocation + "\\");
            string fullPath = System.IO.Path.GetFullPath(picturePath);
            // Both paths are normalized with GetFullPath first, so ".." segments are resolved
            // before the comparison. For example, "a.jpg" stays inside the folder, while
            // "..\\b.jpg" resolves to the parent folder and throws. The comparison ignores case.
            if (!fullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Picture file name resolves outside the pictures folder.");
            // Returns the joined path as built, not the normalized fullPath, once the check has
            // passed.
            return picturePath;
        }

        #endregion

        #region Construction Functions

        /// <summary>
        /// The insert flag is forwarded along with the other values, and the string result of
        /// NewOrUpdateConstruction is returned unchanged.
        /// </summary>
        public string AddOrUpdateConstruction(bool insert, int number, string name, string place, DateTime beginDate,
            DateTime endDate, bool active, string idCostCenter, string idDepartment)
        {
            return dbConstructions.NewOrUpdateConstruction(insert, number, name, place, beginDate, endDate, active,
                idCostCenter, idDepartment);
        }

        #endregion

        #region EmployeeAbsences Methods

        /// <summary>
        /// Every absence query in this region unwraps the first table and returns null when no
        /// DataSet comes back, except GetEmployeeAbsencesToRemove at the end.
        /// </summary>
        public DataTable getEmployeeAbsences(string idEmployee)
        {
            return dbEmployees.GetEmployeeAbsences(idEmployee)?.Tables[0];
        }

        public DataTable getEmployeeAbsencesToApprove(string idEmployee)
        {
            return dbEmployees.GetEmployeeAbsencesToApprove(idEmployee)?.Tables[0];
        }
        
        public DataTable getEmployeeAbsencesApproved(string idEmployee)
        {
            return dbEmployees.GetEmployeeAbsencesApproved(idEmployee)?.Tables[0];
        }
        
        /// <summary>
        /// idEmployees is a list of employees packed into one string, unlike the single idEmployee
        /// of its neighbours.
        /// </summary>
        public DataTable getEmployeeAbsencesApprovedByListEmployees(string idEmployees)
        {
            return dbEmployees.getEmployeeAbsencesApprovedByListEmployees(idEmployees)?.Tables[0];
        }
        
        public DataTable GetEmployeeAbsencesApprovedByDate(string idEmployee, DateTime start, DateTime stop)
        {
            return dbEmployees.GetEmployeeAbsencesApprovedByDate(idEmployee, start, stop)?.Tables[0];
        }
        
        /// <summary>
        /// Creates the absence, attaches each justification file, then links the absence to the
        /// employee. The new id is returned through idAbsence even when a later step fails. The
        /// result is -1 when creation fails; otherwise it is whatever AddEmployeeAbsences returns.
        /// </summary>
        public int addEmployeeAbsences(string idEmployees, DateTime start, DateTime end, int numbDays, string reason,
            string comm, bool approved, int hours, int minutes, string absenceJustificationPath, out string idAbsence, bool approvedBySuperior)
        {
            // AddAbsence returns the new absence id as a string, with "-1" used as the failure
            // value that the checks below test.
            idAbsence = dbEmployees.AddAbsence(start, end, numbDays, reason, comm, approved, hours, minutes, idEmployees, approvedBySuperior);

            // Files are saved only after creation succeeds, because each saved justification needs
            // the new idAbsence.
            if (idAbsence != "-1" && absenceJustificationPath != "")
            {
                try
                {
                    // The path list is separated by ';'. For example, "a.pdf;b.pdf" yields two
                    // entries, and any entry that is not an existing file is skipped.
                    string[] filesToSave = absenceJustificationPath.Split(';');
                    foreach (string filePath in filesToSave)
                    {
                        if (System.IO.File.Exists(filePath))
                        {
                            // FileShare.ReadWrite lets the file be read while another process has
                            // it open for writing. The whole file is then read into one array
                            // sized from its length.
                            System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open,
                                System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                            byte[] bytes = new byte[fs.Length];
                            fs.Read(bytes, 0, (int) fs.Length);
                            fs.Close();

                            // Only the file name part of the path is stored with the bytes,
                            // alongside the employee and absence ids.
                            dbEmployees.saveJustificationToDatabase(System.IO.Path.GetFileName(filePath), bytes,
                                idEmployees, idAbsence);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error while reading or saving a file is logged and ends the attachment
                    // loop. The absence is still linked to the employee below.
                    time.track.utils.Shared.Log.Error("", ex);
                }
            }
            
            if (idAbsence == "-1")
                return -1;

            // Linking the absence to the employee is the last step, and its result becomes the
            // method's return value.
            return dbEmployees.AddEmployeeAbsences(idEmployees, idAbsence);
        }
        
        /// <summary>
        /// Links an existing absence to an employee without creating a new one or attaching files.
        /// </summary>
        public int AddEmployeesAbsences(string idEmployees, string idAbsence)
        {
            return dbEmployees.AddEmployeeAbsences(idEmployees, idAbsence);
        }

        /// <summary>
        /// Updates the absence and then attaches any listed files. The result of the update is
        /// returned, whatever happens to the files.
        /// </summary>
        public int updateAbsences(string idAbsence, DateTime start, DateTime end, int numbDays, string reason,
            string comm, bool approved, int hours, int minutes, string idEmployee, string absenceJustificationPath, 
            bool approvedBySuperior)
        {
            // The update result is not checked before attaching files, so attachments are still
            // saved when ret reports a failure.
            int ret = dbEmployees.UpdateAbsences(idAbsence, start, end, numbDays, reason, comm, approved, hours, 
                minutes, approvedBySuperior);

            // Any exception here is discarded without logging. That includes a null path list,
            // where Split throws, and a file that cannot be opened.
            try
            {
                string[] filesToSave = absenceJustificationPath.Split(';');
                foreach (string filePath in filesToSave)
                {
                    if (System.IO.File.Exists(filePath))
                    {
                        // This FileStream uses FileMode.Open alone, which asks for read-write
                        // access and allows others only to read. A file that is read-only or open
                        // elsewhere for writing therefore throws, and the catch below drops it
                        // silently.
                        System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
                        byte[] bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, (int) fs.Length);
                        fs.Close();

                        dbEmployees.saveJustificationToDatabase(System.IO.Path.GetFileName(filePath), bytes,
                            idEmployee, idAbsence);
                    }
                }
            }
            catch
            {
                //ignored
            }

            // Returns the update result from UpdateAbsences, whatever happened to the files.
            return ret;
        }

        /// <summary>
        /// The approved flag, observations and idReasons are forwarded together; the admin variant
        /// below takes approvedBySuperior instead.
        /// </summary>
        public int updateAbsencesApproved(string idAbsence, bool approved, string observations, string idReasons)
        {
            return dbEmployees.UpdateAbsencesApproved(idAbsence, approved, observations, idReasons);
        }
        
        public int updateAbsencesApprovedAdmin(string idAbsences, bool approvedBySuperior, string observations, string idReasons)
        {
            return dbEmployees.updateAbsencesApprovedAdmin(idAbsences, approvedBySuperior, observations, idReasons);
        }

        /// <summary>
        /// Removes the employee link before the absence itself and returns the sum of the two
        /// results; for example, 1 and 1 give 2. The second delete runs even when the first fails.
        /// </summary>
        public int delEmployeeAbsences(string idEmployee, string idAbsences)
        {
            int ret = dbEmployees.DelEmployeeAbsences(idEmployee, idAbsences);
            int ret2 = dbEmployees.DelAbsences(idAbsences);
            return ret + ret2;
        }

        /// <summary>
        /// Same two-step order as delEmployeeAbsences, but the absence record is deleted together
        /// with the justification text.
        /// </summary>
        public int deleteEmployeeAbsencesWithJustification(string idEmployee, string idAbsences, string justification)
        {
            int ret = dbEmployees.DelEmployeeAbsences(idEmployee, idAbsences);
            int ret2 = dbEmployees.DeleteAbsencesWithJustification(idAbsences, justification);
            return ret + ret2;
        }

        public DataTable GetEmployeesOnAbsencesFromDate(DateTime date, string idUser)
        {
            return dbEmployees.GetEmployeesOnAbsencesFromDate(date, idUser)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodAbsencesToApprove(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesToApprove(idEmployee, startDate, endDate)?.Tables[0];
        }
        
        public DataTable GetEmployeeDatePeriodAbsences(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsences(idEmployee, startDate, endDate)?.Tables[0];
        }
        
        public DataTable GetEmployeeDatePeriodAbsencesAbsenteeism(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesAbsenteeism(idEmployee, startDate, endDate)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodAbsencesWithInclude(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDate, endDate)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(string idEmployee, DateTime startDate,
            DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDate, endDate)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodAbsencesAll(string idEmployee, DateTime startDate, DateTime endDate, bool onlyToExport)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesAll(idEmployee, startDate, endDate, onlyToExport)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodAbsencesByReason(string idEmployee, DateTime startDate, DateTime endDate,
            string idReason)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesByReason(idEmployee, startDate, endDate, idReason)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodAbsencesUnjustified(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbEmployees.GetEmployeeDatePeriodAbsencesUnjustified(idEmployee, startDate, endDate)?.Tables[0];
        }

        /// <summary>
        /// year and month select the period, and opeartion is forwarded unchanged under its given
        /// spelling.
        /// </summary>
        public DataTable GetEmployeeMonthAbsences(string idEmployee, int year, int month, string opeartion)
        {
            return dbEmployees.GetEmployeeMonthAbsences(idEmployee, year, month, opeartion)?.Tables[0];
        }

        public DataTable GetEmployeeAbsencesFromDate(string idEmployee, DateTime date)
        {
            return dbEmployees.GetEmployeeAbsencesFromDate(idEmployee, date)?.Tables[0];
        }
        
        /// <summary>
        /// The flags isento, all and approved are forwarded as given along with both the date range
        /// and the single date.
        /// </summary>
        public DataTable GetEmployeeAbsencesFromDate(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento, bool all, bool approved)
        {
            return dbEmployees.GetEmployeeAbsencesFromDate(idEmployee, startDate, endDate, date, isento, all, approved)?.Tables[0];
        }

        /// <summary>
        /// Returns the DataTable from dbEmployees directly, with no DataSet to unwrap, unlike the
        /// other absence queries.
        /// </summary>
        public DataTable GetEmployeeAbsencesToRemove(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento)
        {
            return dbEmployees.GetEmployeeAbsencesToRemove(idEmployee, startDate, endDate, date, isento);
        }

        #endregion
    }
}
