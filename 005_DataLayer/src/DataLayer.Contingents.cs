/*
 * Gives callers one place to reach employee, movement, hours-package, schedule, device and
 * auxiliary-table data. Each public method here makes exactly one call to one of six members
 * (dbEmployees, dbMoviments, dbHoursPackage, dbAuxTables, dbSchedules or dbDevices) and returns
 * what that call gives back, with no logic of its own. Some reads return the callee's DataTable as
 * is, while others receive a DataSet and hand back its first table through a null-conditional
 * access. This code only reads those six members and never assigns them, and no method here
 * depends on another having run first.
 */
using System;
using System.Data;
using log4net;
using time.track.utils;

namespace DataLayer
{
    public partial class DataLayer
    {
        // Employees
        public string addUserToDevice(string PIN, string Name, string Pri, string Password, string Card, string Grp, string Tz, string serialNumber, string cardNumber, string idDevice, string idUser)
        {
            // Sends the enrolment data to dbEmployees and returns its string result. C# is
            // case-sensitive, so this is a different method from AddUserToDevice in the Door
            // region, which goes to dbAuxTables, has no cardNumber parameter and returns an int. A
            // caller reaches one or the other only by the exact casing it uses.
            return dbEmployees.addUserToDevice(PIN, Name, Pri, Password, Card, Grp, Tz, serialNumber, cardNumber, idDevice, idUser);
        }

        /// <summary>
        /// Goes to dbEmployees and returns a string. The AddUserFPToDevice spelling further down is
        /// a separate method that calls dbAuxTables and returns an int, so casing alone decides
        /// which store receives the fingerprint data.
        /// </summary>
        public string addUserFPToDevice(string PIN, string FPID, string Valid, string TMP, string serialNumber, string idDevice, string idUser)
        {
            return dbEmployees.addUserFPToDevice(PIN, FPID, Valid, TMP, serialNumber, idDevice, idUser);
        }

        /// <summary>
        /// Reads through dbMoviments, the same member that updateMovimentsNotTrated below writes
        /// through, so the read and the per-row update share one backing object.
        /// </summary>
        public DataTable GetMovimentsNotTrated()
        {
            return dbMoviments.GetMovimentsNotTrated();
        }

        public int updateMovimentsNotTrated(string idMoviment)
        {
            return dbMoviments.updateMovimentsNotTrated(idMoviment);
        }

        /// <summary>
        /// The wrapper name starts in lower case, but the dbEmployees member it calls is
        /// UpdateAbsencesReason. A text search for one spelling will not find the other.
        /// </summary>
        public int updateAbsencesReason(string idAbsence, string idReason)
        {
            return dbEmployees.UpdateAbsencesReason(idAbsence, idReason);
        }

        // Real Time

        public int ClearHoursPackage(string idEmployee)
        {
            // Every hours-package method in this block calls dbHoursPackage. Clearing receives
            // only the employee id as a string, so what gets cleared for that employee is decided
            // entirely by the callee.
            return dbHoursPackage.ClearHoursPackage(idEmployee);
        }

        public DataTable GetHoursPackageResume(string idEmployee)
        {
            return dbHoursPackage.GetHoursPackageResume(idEmployee);
        }

        public int DeleteHoursPackageManualAdjustments(string idHoursPackageManualAdjustments)
        {
            return dbHoursPackage.DeleteHoursPackageManualAdjustments(idHoursPackageManualAdjustments);
        }

        /// <summary>
        /// Month, year and balance are plain ints forwarded with no range check here, so a month of
        /// 0 or 13 reaches the callee exactly as given. The balance is an int, unlike the double
        /// amounts used by the contingent-value methods further down.
        /// </summary>
        public int InsertHoursPackageManualAdjustments(string idEmployees, int month, int year, int balance)
        {
            return dbHoursPackage.InsertHoursPackageManualAdjustments(idEmployees,month, year,balance);
        }

        /// <summary>
        /// Takes the same separate month and year ints as the insert above, so a lookup must repeat
        /// the exact pair that was used when the adjustment was written.
        /// </summary>
        public DataTable GetHoursPackageManualAdjustmentsByDate(string idEmployee,int month,int year)
        {
            return dbHoursPackage.GetHoursPackageManualAdjustmentsByDate(idEmployee, month, year);
        }

        public DataTable GetHoursPackageManualAdjustments(string idEmployee)
        {
            return dbHoursPackage.GetHoursPackageManualAdjustments(idEmployee);
        }

        /// <summary>
        /// Keyed by a resume row id, not an employee id. GetHoursPackageResume is the only method
        /// in this file that reads resume rows, so it is where such an id can be obtained here.
        /// </summary>
        public int UpdateHoursPackageResumeLocked(string idHoursPackageResume,bool locked)
        {
            return dbHoursPackage.UpdateHoursPackageResumeLocked(idHoursPackageResume, locked);
        }

        public DataTable GetEmployeesListOfBirthday(DateTime date)
        {
            return dbEmployees.GetEmployeesListOfBirthday(date);
        }

        public DataTable GetEmployeeDepartment(string idEmployees)
        {
            return dbEmployees.GetEmployeeDepartment(idEmployees);
        }

        public DataTable getAllDepartments()
        {
            // Unlike its neighbours, this calls the ToMobile variant and unwraps a DataSet. If
            // that DataSet is null, the null-conditional makes the result null. If it is non-null
            // but holds no tables, Tables[0] throws instead of returning null.
            return dbAuxTables.getAllDepartmentsToMobile()?.Tables[0];
        }

        // News

        public string addNews(string name, string description, string idNewsType, DateTime start, DateTime stop)
        {
            // Every news method calls dbAuxTables. Creating returns the callee's string, while
            // changing and deleting return ints, so callers handle create and update results
            // differently.
            return dbAuxTables.addNews(name, description, idNewsType, start, stop);
        }

        public int changeNews(string idNews, string name, string description, string idNewsType, DateTime start, DateTime stop)
        {
            // Takes the same fields as addNews with idNews added in front. Argument order is id,
            // name, description, type id, then the start and stop DateTimes.
            return dbAuxTables.changeNews(idNews, name, description, idNewsType, start, stop);
        }

        public DataTable getNewsDetails(string idNews)
        {
            return dbAuxTables.getNewsDetails(idNews);
        }

        public DataTable getAllNews()
        {
            return dbAuxTables.getAllNews();
        }

        public DataTable getNewsByDate(DateTime date)
        {
            return dbAuxTables.getNewsByDate(date);
        }

        public int deleteNews(string idNews)
        {
            return dbAuxTables.deleteNews(idNews);
        }

        public DataTable getNewsType()
        {
            return dbAuxTables.getNewsType();
        }

        //Moviments

        public DataTable GetLastEmployeeMovimentsFromintervalToApproveAdmin(string idEmployee, DateTime start, DateTime end, string listIdEmployees = "")
        {
            // listIdEmployees defaults to an empty string, so a caller that omits it forwards ""
            // rather than null. The list always travels as one string, not as a collection.
            return dbMoviments.GetLastEmployeeMovimentsFromintervalToApproveAdmin(idEmployee, start, end, listIdEmployees);
        }

        public int updateMovimentApprovedAdmin(string idMoviment, bool approvedBySuperior)
        {
            // The bool is forwarded as the new approval flag. updateVacationsApprovedAdmin uses
            // the same parameter name but also carries an observations string.
            return dbMoviments.updateMovimentApprovedAdmin(idMoviment, approvedBySuperior);
        }

        //Absences

        public DataTable GetAbsencesToApproveAdmin(string idEmployees)
        {
            return dbEmployees.GetAbsencesToApproveAdmin(idEmployees);
        }

        /// <summary>
        /// Narrows the absences read by a start and an end DateTime. The plural-named idEmployees
        /// is still a single string argument.
        /// </summary>
        public DataTable GetAbsencesToApproveAdminByDate(string idEmployees, DateTime startTime, DateTime endTime)
        {
            return dbEmployees.GetAbsencesToApproveAdminByDate(idEmployees,startTime,endTime);
        }

        //Vacations

        public DataTable GetVacationsToApproveAdmin(string idEmployees)
        {
            return dbEmployees.GetVacationsToApproveAdmin(idEmployees);
        }

        public DataTable GetVacationsToApproveAdminByDate(string idEmployees, DateTime date)
        {
            // Unlike the absences variant above, which takes a start and an end, this vacations
            // lookup takes a single DateTime.
            return dbEmployees.GetVacationsToApproveAdminByDate(idEmployees, date);
        }

        public int updateVacationsApprovedAdmin(string idVacations, string observations, bool approvedBySuperior)
        {
            // observations sits between two other parameters, so a caller that swaps the id and
            // observations strings still compiles and sends each value to the wrong slot.
            return dbEmployees.updateVacationsApprovedAdmin(idVacations, observations, approvedBySuperior);
        }

        public int updateVacationsUpdatedAt(string idVacations)
        {
            // No time value is passed from here, so whatever moment gets recorded is chosen inside
            // dbEmployees.
            return dbEmployees.updateVacationsUpdatedAt(idVacations);
        }

        // Holidays

        public DataTable GetHolidaysByYear(int year)
        {
            return dbAuxTables.GetHolidaysByYear(year);
        }

        public DataTable GetHolidaysByYearAndWorkCity(int year,string idCity)
        {
            // The year is an int and the city id a string, in that order, matching
            // GetHoursPackage-style separate arguments rather than a DateTime.
            return dbAuxTables.GetHolidaysByYearAndWorkCity(year, idCity);
        }

        //CloudService

        public string AddOrUpdateService(string idCloudService, string idCloudServiceType, string name, string time, DateTime date, bool active, bool repeat,
            string daysToRepeat, int numberDaysBack, bool repeatTime, string timeToRepeat, string repeatDuration, bool allEmployees, string companyCode, bool onlyFromLastExport,
            string fileName, string sqlInstance, string sqlDatabase, string sqlLogin, string sqlPass, string apiUrl, bool oneTimePerMonth, int dayOfMonth)
        {
            // All twenty-three arguments are forwarded by position, in declaration order. Long
            // runs of same-typed parameters, such as the six strings from fileName to apiUrl or
            // the time string next to name, mean a reordering in either signature would compile
            // and silently shift values. Note that time is a string while date is a DateTime.
            return dbAuxTables.AddOrUpdateService(idCloudService, idCloudServiceType, name, time, date, active, repeat,
            daysToRepeat,numberDaysBack,repeatTime,timeToRepeat,repeatDuration, allEmployees, companyCode, onlyFromLastExport,
            fileName, sqlInstance, sqlDatabase, sqlLogin, sqlPass, apiUrl,
            oneTimePerMonth,dayOfMonth);
        }

        public DataTable getAllService()
        {
            return dbAuxTables.getAllService();
        }

        public DataTable GetAllServiceEnabled()
        {
            // Returns the callee's DataTable directly. It does not unwrap a DataSet the way
            // getServiceByID and getServiceByName do, so a null can only come back here if the
            // callee itself returns one.
            return dbAuxTables.GetAllServiceEnabled();
        }

        public DataTable GetServicesToRun()
        {
            return dbAuxTables.GetServicesToRun();
        }

        /// <summary>
        /// Recording the last run and setting the next run are two separate calls with no shared
        /// transaction in this code. A caller updating both stamps issues them one after the other.
        /// </summary>
        public int UpdateServiceLastRun(string idCloudService, DateTime lastRun)
        {
            return dbAuxTables.UpdateServiceLastRun(idCloudService, lastRun);
        }

        public int UpdateServiceNextRun(string idCloudService, DateTime nextRun)
        {
            return dbAuxTables.UpdateServiceNextRun(idCloudService, nextRun);
        }

        public DataTable getServiceType()
        {
            return dbAuxTables.getServiceType();
        }

        public DataTable getServiceByID(string idCloudService)
        {
            // Unwraps the first table of the returned DataSet. A null DataSet yields null, and an
            // empty table collection makes the indexer throw.
            return dbAuxTables.getServiceByID(idCloudService)?.Tables[0];
        }

        public DataTable getServiceByName (string name)
        {
            return dbAuxTables.getServiceByName(name)?.Tables[0];
        }

        public int deleteService(string idService)
        {
            return dbAuxTables.deleteService(idService);
        }

        public DataTable getAllServiceTask()
        {
            return dbAuxTables.getAllServiceTask()?.Tables[0];
        }

        public string AddServiceTask(string idCloudService, bool delete)
        {
            // Add and delete both take a delete flag next to the id. Adding returns the callee's
            // string and deleting returns an int.
            return dbAuxTables.AddServiceTask(idCloudService, delete);
        }

        public int deleteServiceTask(string idCloudServiceTask, bool delete)
        {
            return dbAuxTables.deleteServiceTask(idCloudServiceTask, delete);
        }

        //EmployeesDataChanged

        public DataTable getEmployeesDataChangedByName(string name, string idEmployees)
        {
            // Uses the same DataSet unwrap as the service lookups, so a missing DataSet surfaces
            // as a null table rather than an empty one.
            return dbEmployees.getEmployeesDataChangedByName(name, idEmployees)?.Tables[0];
        }

        public DataTable getEmployeesDataChanged(bool approved, bool deleted, string order)
        {
            // The two flags and the order string are forwarded as given. How order is applied is
            // left to dbEmployees.
            return dbEmployees.getEmployeesDataChanged(approved, deleted, order)?.Tables[0];
        }

        public string addEmployeesDataChanged(string idEmployees, string name, string value, bool approved, string oldValue, string idUsers)
        {
            // oldValue comes after the approved bool rather than next to value, so the new and old
            // value strings are separated by the flag in the argument list.
            return dbEmployees.addEmployeesDataChanged(idEmployees, name, value, approved, oldValue, idUsers);
        }

        public int updateEmployeesDataChanged(string idEmployeesDataChanged, bool approved)
        {
            return dbEmployees.updateEmployeesDataChanged(idEmployeesDataChanged, approved);
        }

        public int deleteEmployeesDataChanged(string idEmployeesDataChanged)
        {
            return dbEmployees.deleteEmployeesDataChanged(idEmployeesDataChanged);
        }

        public int deleteEmployeesDataChangedByName(string name, string idEmployees)
        {
            // Takes the same name and employee-id pair as getEmployeesDataChangedByName, so the
            // two strings used for a lookup can be passed unchanged to this delete.
            return dbEmployees.deleteEmployeesDataChangedByName(name, idEmployees);
        }

        //TaskManagementProduction

        public DataTable getAllTaskManagementProduction()
        {
            // Every read in this task-production group unwraps ?.Tables[0] except the accumulated
            // total below, which returns a double straight from dbAuxTables.
            return dbAuxTables.getAllTaskManagementProduction()?.Tables[0];
        }

        public DataTable getTaskManagementProductionById(string idTaskManagementProduction)
        {
            return dbAuxTables.getTaskManagementProductionById(idTaskManagementProduction)?.Tables[0];
        }

        public DataTable getTaskManagementProductionByDate(DateTime startDate, DateTime endDate)
        {
            return dbAuxTables.getTaskManagementProductionByDate(startDate, endDate)?.Tables[0];
        }

        public DataTable getTaskManagementProductionByDateAndIdEmployees(DateTime startDate, DateTime endDate, string idEmployees)
        {
            return dbAuxTables.getTaskManagementProductionByDateAndIdEmployees(startDate, endDate, idEmployees)?.Tables[0];
        }

        public double getTaskManagementProductionAccumulatedByDateAndIdEmployees(DateTime date, string idEmployees)
        {
            // Returns a double rather than a table, and takes a single date instead of a start and
            // end range like the neighbouring reads.
            return dbAuxTables.getTaskManagementProductionAccumulatedByDateAndIdEmployees(date, idEmployees);
        }

        public DataTable getTaskManagementProductionByDateAndTaskManagementList(DateTime startDate, DateTime endDate, string idTaskManagement)
        {
            return dbAuxTables.getTaskManagementProductionByDateAndTaskManagementList(startDate, endDate, idTaskManagement)?.Tables[0];
        }

        //TaskManagementProductionUnfinished

        public DataTable getAllTaskManagementProductionUnfinished()
        {
            return dbAuxTables.getAllTaskManagementProductionUnfinished()?.Tables[0];
        }

        public string addTaskManagementProduction(string idTaskManagement, string idTaskManagementUnits, string idEmployees,
            DateTime startDate, DateTime endDate, double quantity, double average, double numberMinutes, double indexProduction, double packageHours, double waste,
            bool countToPackageHours, string observations)
        {
            // Thirteen arguments are passed by position. The six consecutive doubles from quantity
            // to waste mean the compiler cannot catch a swapped pair.
            return dbAuxTables.addTaskManagementProduction(idTaskManagement, idTaskManagementUnits, idEmployees, startDate, endDate, quantity,
                average, numberMinutes, indexProduction, packageHours, waste, countToPackageHours, observations);
        }

        public string addTaskManagementProductionUnfinished(string idTaskManagement,
            string idTaskManagementUnits, string idEmployees, double quantity,
            string startDate, string endDate, string units, string taskManagementName,
            string name, string number, string parent, int pause, double waste)
        {
            // Unfinished records take their start and end as strings, not DateTime, and quantity
            // sits between idEmployees and startDate. This is also thirteen positional arguments
            // ending with an int pause and a double waste.
            return dbAuxTables.addTaskManagementProductionUnfinished(idTaskManagement, idTaskManagementUnits, idEmployees,
                quantity, startDate, endDate, units, taskManagementName, name, number, parent, pause, waste);
        }

        public int changeTaskManagementProduction(string idTaskManagementProduction, double indexProduction, double packageHours)
        {
            // Takes only the index and package-hours doubles besides the id. Other production
            // fields cannot be changed through this wrapper.
            return dbAuxTables.changeTaskManagementProduction(idTaskManagementProduction, indexProduction, packageHours);
        }

        public int changeTaskManagementProductionUnfinished(string idTaskManagementProductionUnfinished, string idEmployees,
            double quantity, string endDate, int pause, double waste)
        {
            // endDate is again a string and pause an int. The start date and the task identifiers
            // are not parameters, so they cannot be changed through this call.
            return dbAuxTables.changeTaskManagementProductionUnfinished(idTaskManagementProductionUnfinished, idEmployees, quantity, endDate, pause, waste);
        }

        public int deleteTaskManagementProduction(string idTaskManagementProduction)
        {
            return dbAuxTables.deleteTaskManagementProduction(idTaskManagementProduction);
        }

        public int deleteTaskManagementProductionUnfinished(string idTaskManagementProductionUnfinished)
        {
            return dbAuxTables.deleteTaskManagementProductionUnfinished(idTaskManagementProductionUnfinished);
        }

        public int updateEmployeesField(string idEmployees, string fieldName, string value)
        {
            return dbEmployees.updateEmployeesField(idEmployees, fieldName, value);
        }

        public bool isDatabaseEncrypted()
        {
            // The encryption marker is read here and written by insertDatabaseEncypted, both via
            // dbAuxTables. The employee and visitor rows to process come from dbEmployees, so the
            // check, the reads and the marker write go through two different objects.
            return dbAuxTables.isDatabaseEncrypted();
        }

        public DataTable GetEmployeesToEncrypt()
        {
            return dbEmployees.GetEmployeesToEncrypt();
        }

        public DataTable GetVisitorsToEncrypt()
        {
            return dbEmployees.GetVisitorsToEncrypt();
        }

        public DataTable GetVisitorsByCreatedAt(DateTime date)
        {
            return dbEmployees.GetVisitorsByCreatedAt(date);
        }

        public int insertDatabaseEncypted()
        {
            return dbAuxTables.insertDatabaseEncypted();
        }

        public string UpdateVisitor(int number, string name, string company, string observations, string idDocuments, string docNumber,
            string password, string template, bool allowAcess, bool insert, string idUsers, bool active, int gender, string idVisitors, string idCardProfile,
            int master, DateTime dateBirth, string profession, string address, string fiscalNumber, string maritalStatus, string phone, string cellphone, string email,
            string protocol, string package, string family, DateTime dateRegistration, string healthObservations, string emergencyName, string emergencyPhone,
            string weight, string goals, string preferences, string personalTrainerName, string personalTrainerSchedule, DateTime lastPayment, DateTime annuity, DateTime monthlyPayment, bool allowNegativeBalance)
        {
            // Forty arguments go through by position. The insert bool is just one of them, and
            // what it switches is decided by dbEmployees. Runs of same-typed parameters, such as
            // the three DateTimes lastPayment, annuity and monthlyPayment or the strings phone,
            // cellphone and email, would accept a swapped order without any compile error.
            return dbEmployees.UpdateVisitor(number, name, company, observations, idDocuments, docNumber,
            password, template, allowAcess, insert, idUsers, active, 
            gender, idVisitors, idCardProfile, master, dateBirth, profession, address, fiscalNumber, maritalStatus, phone, cellphone, email, protocol, package, family,
            dateRegistration, healthObservations, emergencyName, emergencyPhone, weight, goals, preferences, personalTrainerName, personalTrainerSchedule, lastPayment, annuity, monthlyPayment, allowNegativeBalance);
        }

        public int insertSystemAudit(string idUsers, string idSystemAuditType, DateTime date, string descriptionPT, string descriptionEN, string descriptionFR, string descriptionES, string app)
        {
            // The four description strings keep the fixed order of their parameter names, followed
            // by app. A caller that swaps two languages still compiles.
            return dbAuxTables.insertSystemAudit(idUsers, idSystemAuditType, date, descriptionPT, descriptionEN, descriptionFR, descriptionES, app);
        }

        //GetMovimentDetailsByID

        public DataTable GetMovimentDetailsByID(string idMoviment)
        {
            return dbMoviments.GetMovimentDetailsByID(idMoviment);
        }

        public DataTable getAllSystemAuditType()
        {
            return dbAuxTables.getAllSystemAuditType();
        }

        public DataTable GetSystemAuditByDate(DateTime startDate, DateTime endDate, string listEmployees,int numberOfRegisters)
        {
            // listEmployees is one string and numberOfRegisters an int, forwarded unchanged. Any
            // limit on the number of rows is applied by the callee.
            return dbAuxTables.GetSystemAuditByDate(startDate, endDate, listEmployees, numberOfRegisters);
        }

        public int inactiveEmployee(string idEmployees)
        {
            // Inactivating and deleting are separate dbEmployees calls that both take only the id.
            // Nothing in this file chains one to the other.
            return dbEmployees.inactiveEmployee(idEmployees);
        }

        public int deleteEmployee(string idEmployees)
        {
            return dbEmployees.deleteEmployee(idEmployees);
        }

        //Contingent

        public DataTable getAllContingent()
        {
            // Contingent definitions and their links to reasons go through dbAuxTables, while
            // per-employee assignments and value rows further down go through dbEmployees.
            return dbAuxTables.getAllContingent();
        }

        public DataTable getContingentById(string idContingent)
        {
            return dbAuxTables.getContingentById(idContingent);
        }

        public int addContingent(string name, string code, string description, int calcValues, double fixedValue, int period, int daysOrHours)
        {
            // Returns an int, whereas addEmployeeContingent returns a string. calcValues, period
            // and daysOrHours are ints passed without range checks here.
            return dbAuxTables.addContingent(name, code, description, calcValues,fixedValue,period,daysOrHours);
        }

        public int changeContingent(string idContingent, string name, string code, string description, int calcValues,double fixedValue, int period, int daysOrHours)
        {
            // Takes the id first, then the same seven fields in the same order as addContingent.
            return dbAuxTables.changeContingent(idContingent, name, code, description, calcValues, fixedValue, period, daysOrHours);
        }

        public int deleteContingent(string idContingent)
        {
            return dbAuxTables.deleteContingent(idContingent);
        }

        public DataTable getReasonsContingent(string idReasons)
        {
            return dbAuxTables.getReasonsContingent(idReasons);
        }

        public DataTable getReasonsContingentByContigent(string idContingent)
        {
            return dbAuxTables.getReasonsContingentByContigent(idContingent);
        }

        public int addReasonsContingent(string idReasons, string idContingent)
        {
            return dbAuxTables.addReasonsContingent(idReasons, idContingent);
        }

        public int deleteReasonsContingent(string idContingent)
        {
            // The parameter is named for the contingent id, not a reason id, unlike
            // getReasonsContingent, which takes idReasons.
            return dbAuxTables.deleteReasonsContingent(idContingent);
        }

        //EmployeesContingent

        public DataTable getEmployeeContingent(string idEmployee)
        {
            return dbEmployees.getEmployeeContingent(idEmployee);
        }

        public string addEmployeeContingent(string idEmployees, string idContingent,DateTime startDate, DateTime endDate, int calcValues, double fixedValue, int period, int daysOrHours)
        {
            // The calcValues, fixedValue, period and daysOrHours settings are supplied by the
            // caller along with the date range. They are not copied from the contingent definition
            // here.
            return dbEmployees.addEmployeeContingent(idEmployees, idContingent,startDate, endDate, calcValues, fixedValue, period, daysOrHours);
        }

        public int updateEmployeeContingent(string idEmployeesContingent,string idEmployees, string idContingent,DateTime startDate, DateTime endDate, int calcValues, double fixedValue, int period, int daysOrHours)
        {
            // Takes the assignment id first, then the same fields in the same order as the add.
            return dbEmployees.updateEmployeeContingent(idEmployeesContingent,idEmployees, idContingent, startDate, endDate, calcValues, fixedValue, period, daysOrHours);
        }

        public int deleteEmployeeContingent(string idEmployeesContingent)
        {
            return dbEmployees.deleteEmployeeContingent(idEmployeesContingent);
        }

        //EmployeesContingentValues

        public string addEmployeeContingentValues(string idEmployeesContingent, string idEmployees, string idContingent, DateTime startDate, DateTime endDate, int balanceDays, double balanceHours, int usedDays, double usedHours, int manual)
        {
            // Day counts are ints and hour amounts are doubles, alternating through the list.
            // manual is an int, not a bool.
            return dbEmployees.addEmployeeContingentValues(idEmployeesContingent,idEmployees, idContingent, startDate, endDate, balanceDays, balanceHours, usedDays, usedHours, manual);
        }

        public int updateEmployeeContingentValues(string idEmployeesContingentValues,double value)
        {
            // Takes one double and passes it on unchanged. No arithmetic on balances or used
            // amounts happens here; the Balance variant below works the same way for its own
            // column.
            return dbEmployees.updateEmployeeContingentValues(idEmployeesContingentValues,value);
        }

        public int updateEmployeeContingentValuesBalance(string idEmployeesContingentValues, double balance)
        {
            return dbEmployees.updateEmployeeContingentValuesBalance(idEmployeesContingentValues, balance);
        }

        public int deleteEmployeeContingentValues(string idEmployeesContingentValues)
        {
            // The wrapper name uses Employee, but the callee is deleteEmployeesContingentValues on
            // dbEmployees, so the two spellings differ.
            return dbEmployees.deleteEmployeesContingentValues(idEmployeesContingentValues);
        }

        public int deleteEmployeesContingentValuesByIdEmployeesContingent(string idEmployeesContingent,string idEmployees)
        {
            // Removes value rows by assignment id together with an employee id, both passed as
            // strings.
            return dbEmployees.deleteEmployeesContingentValuesByIdEmployeesContingent(idEmployeesContingent,idEmployees);
        }

        public DataTable getEmployeeContingentValues(string idEmployee)
        {
            return dbEmployees.getEmployeeContingentValues(idEmployee);
        }

        public DataTable getEmployeeContingentByDate(string idEmployee, DateTime date)
        {
            // The assignment read and the values read below each take a single DateTime, not a
            // range.
            return dbEmployees.getEmployeeContingentByDate(idEmployee, date);
        }

        public DataTable getEmployeeContingentValuesByDate(string idEmployee, DateTime date)
        {
            return dbEmployees.getEmployeeContingentValuesByDate(idEmployee, date);
        }

        public DataTable GetAllVacationsConfiguration()
        {
            return dbAuxTables.GetAllVacationsConfiguration();
        }

        public int addVacationsConfiguration(int firstYear, int lastYear, int numberDaysToAdd, int twoDayForEachMonthOfWork, int oneDayForEachMonthOfWork)
        {
            // The first-year and last-year bounds and the three day settings are ints forwarded
            // without checks here, including any ordering between firstYear and lastYear.
            return dbAuxTables.addVacationsConfiguration(firstYear, lastYear, numberDaysToAdd, twoDayForEachMonthOfWork, oneDayForEachMonthOfWork);
        }

        public int changeVacationsConfiguration(string idVacationsConfiguration, int firstYear, int lastYear, int numberDaysToAdd, int twoDayForEachMonthOfWork, int oneDayForEachMonthOfWork)
        {
            return dbAuxTables.changeVacationsConfiguration(idVacationsConfiguration, firstYear, lastYear, numberDaysToAdd, twoDayForEachMonthOfWork, oneDayForEachMonthOfWork);
        }

        public int deleteVacationsConfiguration(string idVacationsConfiguration)
        {
            return dbAuxTables.deleteVacationsConfiguration(idVacationsConfiguration);
        }

        public DataTable getEmployeeContingentValuesByIdEmployeesContingent(string idEmployeesContingent)
        {
            return dbEmployees.getEmployeeContingentValuesByIdEmployeesContingent(idEmployeesContingent);
        }

        public int addTaskManagementProductionUnfinishedTime(string idTaskManagementProductionUnfinished, string startDate, string endDate, string finished)
        {
            // The start date, end date and finished values are all strings. The update below takes
            // only endDate and finished, so the start date cannot be changed through it.
            return dbAuxTables.addTaskManagementProductionUnfinishedTime(idTaskManagementProductionUnfinished, startDate, endDate, finished);
        }

        public int updateTaskManagementProductionUnfinishedTime(string idTaskManagementProductionUnfinished, string endDate, string finished)
        {
            return dbAuxTables.updateTaskManagementProductionUnfinishedTime(idTaskManagementProductionUnfinished, endDate, finished);
        }

        public DataTable getTaskManagementProductionUnfinishedTime(string idTaskManagementProductionUnfinished)
        {
            // Uses the same first-table unwrap as the other task-production reads.
            return dbAuxTables.getTaskManagementProductionUnfinishedTime(idTaskManagementProductionUnfinished)?.Tables[0];
        }

        public DataTable getEmployeesTaskManagementIndex(string idEmployee)
        {
            return dbEmployees.getEmployeesTaskManagementIndex(idEmployee);
        }

        public DataTable getEmployeesTaskManagementIndexByTaskManagement(string idEmployee,string idTaskManagement)
        {
            return dbEmployees.getEmployeesTaskManagementIndexByTaskManagement(idEmployee, idTaskManagement);
        }

        public string addEmployeesTaskManagementIndex(string idEmployees,string idTaskManagement, int taskManagementIndexType,double taskManagementIndexValue)
        {
            // The index type is an int and the value a double. The update below repeats both after
            // the row id and the two other ids.
            return dbEmployees.addEmployeesTaskManagementIndex(idEmployees,idTaskManagement, taskManagementIndexType, taskManagementIndexValue);
        }

        public int updateEmployeesTaskManagementIndex(string idEmployeesTaskManagementIndex, string idEmployees,string idTaskManagement, int taskManagementIndexType, double taskManagementIndexValue)
        {
            return dbEmployees.updateEmployeesTaskManagementIndex(idEmployeesTaskManagementIndex,idEmployees, idTaskManagement,taskManagementIndexType , taskManagementIndexValue);
        }

        public int deleteEmployeesTaskManagementIndex(string idEmployeesTaskManagementIndex)
        {
            return dbEmployees.deleteEmployeesTaskManagementIndex(idEmployeesTaskManagementIndex);
        }

        //interface
        public DataTable GetAllChanges(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            // The employee list is one string, forwarded with the date range unchanged.
            return dbEmployees.GetAllChanges(listIdEmployees, startDate, endDate);
        }

        //approvals

        public DataTable GetApprovalsById(string idGeneral)
        {
            return dbEmployees.GetApprovalsById(idGeneral);
        }

        public string AddApprovals(string typeOfApproval, string idGeneral, string idEmployeesWhoApproved, int numberOfApprovals, int levelOfApproval, bool approved)
        {
            // typeOfApproval is a string here but an int in UpdateEmployeeTypeOfApproval.
            // UpdateApprovals omits both the type and idGeneral, so those values cannot be changed
            // through it.
            return dbEmployees.AddApprovals(typeOfApproval, idGeneral, idEmployeesWhoApproved, numberOfApprovals, levelOfApproval, approved);
        }

        public int UpdateApprovals(string idApprovals, string idEmployeesWhoApproved, int numberOfApprovals, int levelOfApproval, bool approved)
        {
            return dbEmployees.UpdateApprovals(idApprovals, idEmployeesWhoApproved, numberOfApprovals, levelOfApproval, approved);
        }
        
        public int DeleteApprovals(string idApprovals)
        {
            return dbEmployees.DeleteApprovals(idApprovals);
        }

        public DataTable getEmployeesToApprove()
        {
            // Unwraps the first table of the DataSet. A null DataSet yields null.
            return dbEmployees.getEmployeesToApprove()?.Tables[0];
        }

        public int UpdateEmployeeTypeOfApproval(string idEmployees, int typeOfApproval,bool enable)
        {
            return dbEmployees.UpdateEmployeeTypeOfApproval(idEmployees, typeOfApproval,enable);
        }

        #region Door
        public DataTable getCommandsToGet(string serialNumber)
        {
            // Device commands are looked up only by serial number, through dbAuxTables like the
            // rest of this region.
            return dbAuxTables.getCommandsToGet(serialNumber);
        }

        //Users

        public int AddUserToDevice(string PIN, string Name, string Pri, string Password, string Card, string Grp, string Tz, string serialNumber, string idDevice, string idUser)
        {
            // Returns an int from dbAuxTables. Compare addUserToDevice at the top, which takes an
            // extra cardNumber and returns a string from dbEmployees.
            return dbAuxTables.AddUserToDevice(PIN, Name, Pri, Password, Card, Grp, Tz, serialNumber, idDevice, idUser);
        }

        public int DelUserFromDevice(string PIN, string serialNumber, string idDevice, string idUser)
        {
            return dbAuxTables.DelUserFromDevice(PIN, serialNumber, idDevice, idUser);
        }

        public int DelUserFPFromDevice(string PIN, string FPID, string serialNumber, string idDevice, string idUser)
        {
            return dbAuxTables.DelUserFPFromDevice(PIN, FPID,serialNumber);
        }

        public int AddUserFPToDevice(string PIN, string FPID, string Valid, string TMP, string serialNumber, string idDevice, string idUser)
        {
            return dbAuxTables.AddUserFPToDevice(PIN, FPID, Valid, TMP, serialNumber);
        }

        public int AddUserFaceToDevice(string PIN, string FID, string Valid, string TMP, string serialNumber, string idDevice, string idUser)
        {
            return dbAuxTables.AddUserFaceToDevice(PIN, FID, Valid, TMP, serialNumber,idDevice,idUser);
        }

        public int AddCommand(string command, string serialNumber, string idDevice, string idUser)
        {
            // The command is forwarded as one opaque string together with the device and user ids.
            return dbAuxTables.AddCommand(command, serialNumber, idDevice, idUser);
        }

        public int getUsers(string serialNumber, string idDevice, string idUser)
        {
            // Returns an int, not a table, despite the get prefix.
            return dbAuxTables.getUsers(serialNumber, idDevice, idUser);
        }

        #endregion

        #region Schedules
        public int GetTotalWorkResumeExtraHours(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            // Returns the callee's int total for the listed employees over the range. Its unit is
            // decided by dbSchedules.
            return dbSchedules.GetTotalWorkResumeExtraHours(listIdEmployees,startDate,endDate);
        }

        public int changeWorkResumeExtraHoursApprovedAndComents(string idWorkResume, bool extraHoursAproved, string validationObs, string compensation, string fundament)
        {
            // After the approval flag come three strings in a row (observations, compensation,
            // fundament), so their order must match the callee's exactly.
            return dbSchedules.changeWorkResumeExtraHoursApprovedAndComents(idWorkResume, extraHoursAproved, validationObs, compensation, fundament); 
        }

        #endregion

        #region API_Alert

        public DataTable GetEmployeesAbsencesByList(string listEmployees, DateTime startDate, DateTime endDate, bool onlyToExport)
        {
            // onlyToExport is forwarded as given, and its filtering effect is applied in
            // dbEmployees.
            return dbEmployees.GetEmployeesAbsencesByList(listEmployees,startDate,endDate,onlyToExport);
        }

        #endregion
        #region API_Emergency

        public DataTable GetEmployeesContactsByDepartmentsList(string listDepartments)
        {
            return dbEmployees.GetEmployeesContactsByDepartmentsList(listDepartments);
        }

        #endregion

        #region Moviments

        public DataTable GetLastEmployeeMovimentsFromintervalAll(string idEmployee, DateTime start, DateTime end, bool excludeOwnDate, DateTime date)
        {
            // Unwraps the first table of the DataSet. excludeOwnDate and date are passed alongside
            // the range, and this code does not check that date falls inside start and end.
            return dbMoviments.GetLastEmployeeMovimentsFromintervalAll(idEmployee, start, end, excludeOwnDate, date)?.Tables[0];
        }



        #endregion

        #region Devices

        public DataTable GetDevicesInbioConfigurations(string idDevices)
        {
            // The only wrapper in this file that uses dbDevices.
            return dbDevices.GetDevicesInbioConfigurations(idDevices);
        }

        #endregion

        #region EmployeesComplaints

        public string addEmployeesComplaints(string idEmployees, DateTime date, double value)
        {
            // A single date and a double value per record. Reading back goes through
            // getEmployeesComplaints by employee id.
            return dbEmployees.addEmployeesComplaints(idEmployees, date, value);
        }

        public DataTable getEmployeesComplaints(string idEmployee)
        {
            return dbEmployees.getEmployeesComplaints(idEmployee);
        }

        public int deleteEmployeesComplaints(string idEmployeesComplaints)
        {
            return dbEmployees.deleteEmployeesComplaints(idEmployeesComplaints);
        }

        #endregion

        #region GetAllEmployeesDoingTaskManagements
        //Busca funcionarios para uma TarefaDeGestão especifica numa data especifica
        public DataTable getEmployeesDoingTaskManagementsInDate(string code,DateTime date)
        {
            return dbEmployees.getEmployeesDoingTaskManagementsInDate(code, date);
        }
        #endregion
        #region SchedulingTasks

        public DataTable GetAllSchedulingTasks()
        {
            // Scheduling tasks go through dbAuxTables. The by-date variant below takes one
            // DateTime.
            return dbAuxTables.GetAllSchedulingTasks();
        }
        public DataTable GetAllSchedulingTasksByDate(DateTime date)
        {
            return dbAuxTables.GetAllSchedulingTasksByDate(date);
        }

        public int addSchedulingTasks(string idDevices, DateTime startDate, DateTime endDate,
            string mondayTasks, string tuesdayTasks, string wednesdayTasks, string thursdayTasks, string fridayTasks, string saturdayTasks, string sundayTasks)
        {
            // Ten arguments: the device id, a date range, then seven per-day strings in order from
            // Monday to Sunday. Returns an int, while addSchoolSchedulesScales returns a string.
            return dbAuxTables.addSchedulingTasks(idDevices, startDate, endDate,
                mondayTasks, tuesdayTasks, wednesdayTasks, thursdayTasks, fridayTasks, saturdayTasks, sundayTasks);
        }

        public int changeSchedulingTasks(string idSchedulingTasks)
        {
            // Takes only the row id. None of the fields that the add accepts can be supplied
            // through this change call.
            return dbAuxTables.changeSchedulingTasks(idSchedulingTasks);
        }

        public int deleteSchedulingTasks(string idSchedulingTasks)
        {
            return dbAuxTables.deleteSchedulingTasks(idSchedulingTasks);
        }

        #endregion

        #region SchoolSchedules

        public DataTable GetAllSchoolSchedules()
        {
            return dbAuxTables.GetAllSchoolSchedules();
        }

        public DataTable GetSchoolSchedulesById(string idSchoolSchedules)
        {
            return dbAuxTables.GetSchoolSchedulesById(idSchoolSchedules);
        }

        public string addSchoolSchedules(string idCostCenter, string number, string name, string courseNumber, string academicGroup, string matter,
            DateTime startTime, DateTime endTime, string classSection, string model, string course)
        {
            // Eleven positional arguments, with several consecutive strings between idCostCenter
            // and matter. Returns a string, while the change below returns an int.
            return dbAuxTables.addSchoolSchedules(idCostCenter, number, name, courseNumber,
                academicGroup, matter, startTime, endTime, classSection, model, course);
        }

        public int changeSchoolSchedules(string idSchoolSchedules, string idCostCenter, string number, string name, string courseNumber, string academicGroup, string matter,
            DateTime startTime, DateTime endTime, string classSection, string model, string course)
        {
            // Takes the schedule id first, then the same eleven fields in the same order as the
            // add.
            return dbAuxTables.changeSchoolSchedules(idSchoolSchedules, idCostCenter, number, name, courseNumber,
                academicGroup, matter, startTime, endTime, classSection, model, course);
        }

        public int deleteSchoolSchedules(string idSchoolSchedules)
        {
            return dbAuxTables.deleteSchoolSchedules(idSchoolSchedules);
        }

        public DataTable GetAllSchoolSchedulesScales()
        {
            return dbAuxTables.GetAllSchoolSchedulesScales();
        }

        public DataTable GetSchoolSchedulesScalesByEmployeeAndDate(string idEmployees,DateTime date)
        {
            // One employee and one date here, versus a list string and a start and end range in
            // the method below.
            return dbAuxTables.GetSchoolSchedulesScalesByEmployeeAndDate(idEmployees,date);
        }

        public DataTable GetSchoolSchedulesScalesByListEmployeeAndPeriod(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            return dbAuxTables.GetSchoolSchedulesScalesByListEmployeeAndPeriod(listIdEmployees, startDate, endDate);
        }

        public string addSchoolSchedulesScales(string idEmployees, DateTime startDate, DateTime endDate,
            string mondaySchoolSchedules, string tuesdaySchoolSchedules, string wednesdaySchoolSchedules, string thursdaySchoolSchedules, string fridaySchoolSchedules, string saturdaySchoolSchedules, string sundaySchoolSchedules)
        {
            // Seven per-day strings from Monday to Sunday follow the employee id and the date
            // range. Their order must match the callee, because the compiler cannot tell any two
            // of them apart.
            return dbAuxTables.addSchoolSchedulesScales(idEmployees,startDate, endDate,
                mondaySchoolSchedules, tuesdaySchoolSchedules, wednesdaySchoolSchedules, thursdaySchoolSchedules, fridaySchoolSchedules, saturdaySchoolSchedules, sundaySchoolSchedules);
        }
        #endregion SchoolSchedules




    }
}
