/*
 * Exposes one flat set of data-access methods covering daily work summaries, hour balances, extra
 * hours, schedule sequences, PC movement logs, devices, exceptions, absences, clock movements,
 * constructions, scale services and contracts. Nearly every method hands its arguments, in the
 * same order, to one of several data objects (dbSchedules, dbHoursPackage, dbDevices, dbMoviments,
 * dbConstructions, dbEmployees, dbAuxTables) and returns that call's result untouched. The few
 * that add anything unwrap the first table of a returned DataSet, fill trailing arguments with
 * fixed values, or chain two deletes. No state is kept between calls, so the methods can be called
 * in any order.
 */
using Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// Writes a full work summary for one employee and day through dbSchedules in a single
        /// call. Every argument is passed on positionally, and long runs of them share a type (many
        /// consecutive DateTime and bool values). If the two parameter lists drift out of step, a
        /// swapped pair still compiles and silently lands in the wrong column. Add or reorder
        /// parameters here and in the callee together.
        /// </summary>
        public int changeWorkResume(string idWorkResume, string idEmployee, DateTime date, string idSchedule, bool onAbsences, bool onVacancies, bool changedSchedule, bool isento, 
            DateTime expectedWorkHours, DateTime efectiveWorkHours, DateTime extraHours, string comments, 
            string resumeInfo, bool late, bool fault, DateTime lateTime, bool existExceptions, DateTime expectedBreakHours, DateTime breakHours, 
            int absenceHours, int absenceMinutes, bool removeBreakHour, DateTime fullEfectiveWorkHours, DateTime hoursPackage, DateTime m1, 
            DateTime m2, DateTime m3, DateTime m4, DateTime m5, DateTime m6, DateTime m7, DateTime m8, DateTime m9,
            DateTime m10, DateTime extraDiurnal, DateTime extraStart, DateTime extraEnd, DateTime extraNight, DateTime extraNightStart,
            DateTime extraNightEnd, DateTime weeklyComplementaryBreakUntil8h, DateTime weeklyComplementaryBreakAfter8h, 
            DateTime holidayUntil8h, DateTime holidayAfter8h, DateTime compensatoryBreak, DateTime weeklyRequiredBreakUntil8h, 
            DateTime weeklyRequiredBreakAfter8h, int meal, int compensatoryBreakSeconds,
            bool isPackageHoursDay, bool hasExceptions, string extraHoursToDisplay, string textColor, string backColor,
            string absenceDescription, string absenceDescriptionDetails, string absenceDescriptionCode,
            string absenceDescriptionOnlyName, DateTime startOfDay, DateTime endOfDay, DateTime nightWork,
            bool extraHoursManual, DateTime extraHoursManualValue,  bool hasMovementsToApprove, bool hasAbsencesToApprove,
            bool hasVacationsToApprove, bool hasHoursPackageToApprove, bool isHoliday)
        {
            // Argument order must match the dbSchedules signature exactly; nothing is renamed,
            // converted or defaulted on the way through.
            return dbSchedules.changeWorkResume(idWorkResume, idEmployee, date, idSchedule, onAbsences, onVacancies,
               changedSchedule, isento, expectedWorkHours, efectiveWorkHours, extraHours, comments, resumeInfo, late,
               fault, lateTime, existExceptions, expectedBreakHours, breakHours, absenceHours, absenceMinutes, 
               removeBreakHour, fullEfectiveWorkHours, hoursPackage, m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, extraDiurnal,
               extraStart, extraEnd, extraNight, extraNightStart, extraNightEnd, weeklyComplementaryBreakUntil8h,
               weeklyComplementaryBreakAfter8h, holidayUntil8h, holidayAfter8h, compensatoryBreak, weeklyRequiredBreakUntil8h,
               weeklyRequiredBreakAfter8h, meal, compensatoryBreakSeconds,
               isPackageHoursDay, hasExceptions, extraHoursToDisplay, textColor, backColor,
               absenceDescription, absenceDescriptionDetails, absenceDescriptionCode, 
               absenceDescriptionOnlyName, startOfDay, endOfDay, nightWork, extraHoursManual, extraHoursManualValue,
                hasMovementsToApprove, hasAbsencesToApprove, hasVacationsToApprove, hasHoursPackageToApprove, isHoliday);
        }

        /// <summary>
        /// Narrow update that sends only the work summary id and the package-hours flag. Use it
        /// when that one value changes instead of resending every field through changeWorkResume.
        /// </summary>
        public int changeWorkResumeIsPackageHoursDay(string idWorkResume, bool isPackageHoursDay)
        {
            return dbSchedules.changeWorkResumeIsPackageHoursDay(idWorkResume, isPackageHoursDay);
        }

        /// <summary>
        /// Sends only the id and the closed flag, so the rest of the stored summary is not part of
        /// this call.
        /// </summary>
        public int changeWorkResumeClosedState(string idWorkResume, bool closedState)
        {
            return dbSchedules.changeWorkResumeClosedState(idWorkResume, closedState);
        }

        /// <summary>
        /// The manual flag and its time value travel together in one call. This layer does not
        /// check that the value is meaningful when the flag is false.
        /// </summary>
        public int changeWorkResumeExtraHoursManual(string idWorkResume, bool extraHoursManual, DateTime extraHoursManualValue)
        {
            return dbSchedules.changeWorkResumeExtraHoursManual(idWorkResume, extraHoursManual, extraHoursManualValue);
        }

        /// <summary>
        /// Takes both the extra-hours time and its display string. Nothing here derives one from
        /// the other, so the caller must supply values that agree.
        /// </summary>
        public int changeWorkResumeExtraHoursToDisplay(string idWorkResume, DateTime extraHours, string extraHoursToDisplay)
        {
            return dbSchedules.changeWorkResumeExtraHoursToDisplay(idWorkResume, extraHours, extraHoursToDisplay);
        }

        /// <summary>
        /// Removes a work summary by id alone; no related hour-balance or extra-hours rows are
        /// touched by this method.
        /// </summary>
        public int delWorkResume(string idWorkResume)
        {
            return dbSchedules.delWorkResume(idWorkResume);
        }

        /// <summary>
        /// Returns an int, while the similar insert at InsertHourPackageRealTimeDB returns a
        /// string. Callers must not treat the two results as interchangeable.
        /// </summary>
        public int InsertHourBalanceDate(string idEmployee, string idType, DateTime date, int nMinutes)
        {
            return dbHoursPackage.InsertHourBalanceDate(idEmployee, idType, date, nMinutes);
        }
        /// <summary>
        /// Both interval ends are forwarded as given. This layer does not check that startDate
        /// comes before endDate.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeBetweenDate(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbHoursPackage.GetRealHourBalanceByEmployeeBetweenDate(idEmployee, startDate, endDate);
        }

        public DataTable GetRealHourBalanceByEmployeeDate(string idEmployee, DateTime date)
        {
            return dbHoursPackage.GetRealHourBalanceByEmployeeDate(idEmployee, date);
        }

        /// <summary>
        /// Same lookup as GetRealHourBalanceByEmployeeDate, narrowed by the type id passed as a
        /// string.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeDateType(string idEmployee, DateTime date, string idType)
        {
            return dbHoursPackage.GetRealHourBalanceByEmployeeDateType(idEmployee, date, idType);
        }

        /// <summary>
        /// Argument order is employee, type, date, minutes. The resume variant further down puts
        /// the minutes before the date.
        /// </summary>
        public string InsertHourPackageRealTimeDB(string idEmployee, string idType, DateTime date, int nMinutes)
        {
            return dbHoursPackage.InsertHourPackageRealTimeDB(idEmployee, idType, date, nMinutes);
        }


        /// <summary>
        /// Identifies the row by id and resends every other field, so all of them must be supplied,
        /// not only the changed ones.
        /// </summary>
        public int UpdateHourPackageRealDB(string id, string idEmployee, string idType, DateTime date, int nMinutes)
        {
            return dbHoursPackage.UpdateHourPackageRealDB(id, idEmployee, idType, date, nMinutes);
        }

        public int DeleteHourPackageRealDB(string id)
        {
            return dbHoursPackage.DeleteHourPackageRealDB(id);
        }

        /// <summary>
        /// Takes the type as a string plus a date and returns a table. Its sibling below takes an
        /// int type, has no date, and returns a single int.
        /// </summary>
        public DataTable GetRealHourBalanceByEmployeeTotalByTypeDT(string idEmployee, string type, DateTime date)
        {
            return dbHoursPackage.GetRealHourBalanceByEmployeeTotalByTypeDT(idEmployee, type, date);

        }
        /// <summary>
        /// The type is an int here, unlike the string type ids used by the other hour-balance
        /// methods.
        /// </summary>
        public int GetRealHourBalanceByEmployeeTotalByType(string idEmployee, int type)
        {
            return dbHoursPackage.GetRealHourBalanceByEmployeeTotalByType(idEmployee, type);
        }

        public DataTable GetRealHourBalanceByEmployeeTotal(string idEmployee)
        {
            return dbHoursPackage.GetRealHourBalanceByEmployeeTotal(idEmployee);
        }

        /// <summary>
        /// The minutes come before the date in this signature. The int and DateTime types differ,
        /// so a swap will not compile.
        /// </summary>
        public string InsertHourPackageRealTimeResumeDB(string idEmployee, string idType, int nMinutes, DateTime date)
        {
            return dbHoursPackage.InsertHourPackageRealTimeResumeDB(idEmployee, idType, nMinutes, date);
        }

        /// <summary>
        /// Updates a resume row by id with no date parameter, unlike the non-resume
        /// UpdateHourPackageRealDB, which also takes a date.
        /// </summary>
        public string UpdateHourPackageRealResumeDB(string id, string idEmployee, string idType, int nMinutes)
        {
            return dbHoursPackage.UpdateHourPackageRealResumeDB(id, idEmployee, idType, nMinutes);
        }

        /// <summary>
        /// Locates the resume row by employee, type and date instead of by id; the new minute count
        /// is the nMinutes passed in.
        /// </summary>
        public string UpdateHourPackageRealResumeOfEmpAndTypeDB(string idEmployee, string idType, int nMinutes, DateTime date)
        {
            return dbHoursPackage.UpdateHourPackageRealResumeOfEmpAndTypeDB(idEmployee, idType, nMinutes, date);
        }

        /// <summary>
        /// Deletes a resume row by id only.
        /// </summary>
        public int DeleteHourPackageRealResumeDB(string id)
        {
            return dbHoursPackage.DeleteHourPackageRealResumeDB(id);
        }

        //extraHours
        public int AddExtraHours(DateTime date, string quantity, string idTypeExtrahours, string idEmployees, string idTypeExtraHoursByCountry, DateTime dateOfProccess)
        {
            // The quantity arrives as a string and is not parsed here. The date and dateOfProccess
            // are two separate values, both forwarded unchanged.
            return dbSchedules.AddExtraHours(date, quantity, idTypeExtrahours, idEmployees, idTypeExtraHoursByCountry, dateOfProccess);
        }

        public int DelExtraHours(string idExtraHours)
        {
            // Removes one extra-hours entry by its own id.
            return dbSchedules.DelExtraHours(idExtraHours);
        }

        public int DelExtraHoursFromEmployeeOnDate(string idEmployees, DateTime date)
        {
            // Removes the extra hours for one employee on a single date. Use the period variant
            // below to clear a range in one call.
            return dbSchedules.DelExtraHoursFromEmployeeOnDate(idEmployees, date);
        }

        public int DeleteExtraHoursFromEmployeeOnPeriod(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Both period bounds are forwarded unchecked, with no swap if they come in reversed
            // order.
            return dbSchedules.DeleteExtraHoursFromEmployeeOnPeriod(idEmployees, startDate, endDate);
        }

        public DataSet GetEmployeeExtraHours(string idEmployees, DateTime date)
        {
            // Returns the whole DataSet, unlike most readers here, which hand back only the first
            // table.
            return dbSchedules.GetEmployeeExtraHours(idEmployees, date);
        }

        public DataTable GetEmployeeDatePeriodExtraHours(string idEmployees, DateTime startDate, DateTime endDate, string idTypeExtraHours = "")
        {
            // Inserts a fixed null as the fourth argument, which callers of this method cannot
            // set. When idTypeExtraHours is omitted, it is passed on as an empty string.
            return dbSchedules.GetEmployeeDatePeriodExtraHours(idEmployees, startDate, endDate, null, idTypeExtraHours);
        }

        public string AddScheduleSequence(string code, string name, int numberDays, bool enable)
        {
            // Returns a string from the add, while the update and delete return ints.
            return dbSchedules.AddScheduleSequence(code, name, numberDays, enable);
        }

        public int UpdateScheduleSequence(string idScheduleSequence, string code, string name, int numberDays, bool enable)
        {
            // Resends code, name, day count and enable flag together, so all must be supplied on
            // every update.
            return dbSchedules.UpdateScheduleSequence(idScheduleSequence, code, name, numberDays, enable);
        }

        /// <summary>
        /// Clears the sequence's elements before removing the sequence itself, so no element rows
        /// are left pointing at a sequence id that no longer exists. The result is the sum of both
        /// integer results: for example 3 from the element delete and 1 from the sequence delete
        /// gives 4. Callers cannot tell the two parts apart from that sum.
        /// </summary>
        public int DelScheduleSequence(string idScheduleSequence)
        {
            // Must run first: AddSSElement stores elements under this sequence id.
            int r = dbSchedules.DelAllSSElementFromScheduleSequence(idScheduleSequence);
            // Added onto r rather than replacing it, so the returned value covers both deletes.
            r += dbSchedules.DelScheduleSequence(idScheduleSequence);
            return r;
        }

        public DataTable GetAllScheduleSequence()
        {
            // Returns only the first table of the DataSet. If the data call returns null, the
            // null-conditional yields null here instead of throwing, so callers must handle a null
            // table.
            return dbSchedules.GetAllScheduleSequence()?.Tables[0];
        }

        public DataTable GetScheduleSequence(string idScheduleSequence)
        {
            // Same first-table unwrapping and null pass-through as GetAllScheduleSequence.
            return dbSchedules.GetScheduleSequence(idScheduleSequence)?.Tables[0];
        }

        public string AddSSElement(string idScheduleSequence, int number, string idSchedule)
        {
            // Adds an element under a sequence with its position number and schedule id. The
            // number is not checked against the sequence's numberDays here.
            return dbSchedules.AddSSElement(idScheduleSequence, number, idSchedule);
        }

        public int UpdateSSElement(string idSSElement, string idScheduleSequence, int number, string idSchedule)
        {
            // Can move an element to another sequence, since the sequence id is resent along with
            // the number and schedule.
            return dbSchedules.UpdateSSElement(idSSElement, idScheduleSequence, number, idSchedule);
        }

        public int DelSSElement(string idSSElement)
        {
            // Deletes a single element. To clear a whole sequence, DelScheduleSequence removes all
            // its elements first.
            return dbSchedules.DelSSElement(idSSElement);
        }

        public DataTable GetAllSSElementFromScheduleSequence(string idScheduleSequence)
        {
            // Returns the first table of the DataSet, or null when the data call returns null.
            return dbSchedules.GetAllSSElementFromScheduleSequence(idScheduleSequence)?.Tables[0];
        }

        public int SetMonthScheduleIdScheduleInDay(string idMonthSchedule, int day, string idSchedule)
        {
            // The day index is forwarded with no range check in this layer.
            return dbSchedules.SetMonthScheduleIdScheduleInDay(idMonthSchedule, day, idSchedule);
        }

        public DataTable GetProfileIdScheduleAndIdMonthScheduleFromDate(string idProfile, DateTime date)
        {
            // First-table unwrapping with null pass-through, as in the other DataSet readers.
            return dbSchedules.GetProfileIdScheduleAndIdMonthScheduleFromDate(idProfile, date)?.Tables[0];
        }

        //pcMovements

        public DataTable GetPcMovementsLogs(string idDevice)
        {
            // Unwraps the first table of the device's PC movement logs, or returns null when no
            // DataSet comes back.
            return dbDevices.GetPcMovementsLogs(idDevice)?.Tables[0];
        }

        public int AddPcMovimentLog(DateTime hora, int movementType, string idDevice, int enrollNumber, string obs, string activeDirName)
        {
            // Forwards the time, movement type, device, enroll number, observation and directory
            // name in order. No value is validated here.
            return dbDevices.AddPcMovimentLog(hora, movementType, idDevice, enrollNumber, obs, activeDirName);
        }

        public int SetImportedPcMov(string idPcMovementsTemp)
        {
            // Takes the id of a temporary PC movement row and passes it straight through.
            return dbDevices.SetImportedPcMov(idPcMovementsTemp);
        }

        // devices

        public string GetIdDeviceByCode(string pcId)
        {
            // The PC id is looked up as the device's code; the method returns that device's id as
            // a string.
            return dbDevices.GetIdDeviceByCode(pcId);
        }
        public DataTable getAllDevices()
        {
            // Lower-cased method name, but a plain pass-through to GetAllDevices.
            return dbDevices.GetAllDevices();
        }

        public DataTable getDevicesByUser(string idUser)
        {
            // Passes the user id through to the per-user device query.
            return dbDevices.GetDevicesByUser(idUser);
        }

        /// <summary>
        /// Creates a device from a long positional list that includes network settings,
        /// communication credentials and per-feature flags. It returns a string, while
        /// changeDevices returns an int. Both lists must stay in the same order as their dbDevices
        /// counterparts, or same-typed values will land in the wrong fields without a compile
        /// error.
        /// </summary>
        public string addDevices(string name, string location, bool ethernet, int password, string ipAddress, int port, int portNumber,
           int baundRate, string type, bool enable, int number, bool isGPRS, int gprsPort, bool importFingerPrints, int timerInterval, 
           string serialNumber, string code, int enrollNumber, int versionFingerPrint, int deviceTimeZone, string communicationLogin,
           string communicationPassword, bool importFaces, int anvizMode, int supremaMode, bool isTimeDevice, bool isAccessDevice, 
           bool isAdms, bool importPalm, bool deleteMovimentsAfterImport, string idCostCenter, string idDevicesTypeBrand, 
           string idDevicesTypeModel, bool allMovsTimeAndAccess, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice,
           bool exclusiveTaskDevice, int timezonePushDevices, bool fleetActive, string fleetURL, string fleetUsername, 
           string fleetPassword, string fleetImei, int supremaTimezone, bool supremaSyncTime, string idCostCenterAffectation)
        {
            // Credentials and the fleet password are passed through exactly as received.
            return dbDevices.addDevices(name, location, ethernet, password, ipAddress, port, portNumber, baundRate, type, enable, number,
                isGPRS, gprsPort, importFingerPrints, timerInterval, serialNumber, code, enrollNumber, versionFingerPrint, deviceTimeZone,
                communicationLogin, communicationPassword, importFaces, anvizMode, supremaMode, isTimeDevice, isAccessDevice, isAdms, importPalm, 
                deleteMovimentsAfterImport, idCostCenter, idDevicesTypeBrand, idDevicesTypeModel, allMovsTimeAndAccess, 
                valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, timezonePushDevices, 
                fleetActive, fleetURL, fleetUsername, fleetPassword, fleetImei, supremaTimezone, supremaSyncTime, idCostCenterAffectation);
        }

        /// <summary>
        /// Same parameter list as addDevices, with idDevice in front. Any field added to one must
        /// be added to the other and to both dbDevices calls.
        /// </summary>
        public int changeDevices(string idDevice, string name, string location, bool ethernet, int password, string ipAddress, int port, int portNumber, int baundRate, 
            string type, bool enable, int number, bool isGPRS, int gprsPort, bool importFingerPrints, int timerInterval, string serialNumber, string code, 
            int enrollNumber, int versionFingerPrint, int deviceTimeZone, string communicationLogin, string communicationPassword, bool importFaces, int anvizMode, 
            int supremaMode, bool isTimeDevice, bool isAccessDevice, bool isAdms, bool importPalm, bool deleteMovimentsAfterImport, string idCostCenter, 
            string idDevicesTypeBrand, string idDevicesTypeModel, bool allMovsTimeAndAccess, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice,
            bool exclusiveTaskDevice, int timezonePushDevices, bool fleetActive, string fleetURL, string fleetUsername, 
            string fleetPassword, string fleetImei, int supremaTimezone, bool supremaSyncTime, string idCostCenterAffectation)
        {
            return dbDevices.changeDevices(idDevice, name, location, ethernet, password, ipAddress, port, portNumber, baundRate, type, enable, number, 
                isGPRS, gprsPort, importFingerPrints, timerInterval, serialNumber, code, enrollNumber, versionFingerPrint, deviceTimeZone, communicationLogin, 
                communicationPassword, importFaces, anvizMode, supremaMode, isTimeDevice, isAccessDevice, isAdms, importPalm, deleteMovimentsAfterImport, 
                idCostCenter, idDevicesTypeBrand, idDevicesTypeModel, allMovsTimeAndAccess, valueAddInSummerTime, timeAndAccessMovementDefinedInDevice,
                exclusiveTaskDevice, timezonePushDevices, fleetActive, fleetURL, fleetUsername, 
                fleetPassword, fleetImei, supremaTimezone, supremaSyncTime, idCostCenterAffectation);
        }

        public string getIdDeviceFromMachineNumber(int machineNumber)
        {
            // Maps a numeric machine number to a device id string.
            return dbDevices.getIdDeviceFromMachineNumber(machineNumber);
        }

        public string GetIpDeviceFromIdDevice(string idDevice)
        {
            // Returns the stored address of a device by its id.
            return dbDevices.GetIpDeviceFromIdDevice(idDevice);
        }

        public int delDevice(string idDevice)
        {
            // The method name is singular, but it calls dbDevices.delDevices.
            return dbDevices.delDevices(idDevice);
        }

        //Exceptions

        public DataTable GetEmployeeExceptionFromDate(string idEmployee, DateTime date)
        {
            // Returns the first table of the employee's exceptions for that date, or null.
            return dbMoviments.GetEmployeeExceptionFromDate(idEmployee, date)?.Tables[0];
        }
        public DataTable GetEmployeeExceptionFromDateInterval(string idEmployee, DateTime start, DateTime stop)
        {
            // Both interval ends are forwarded as given; the result is unwrapped to its first
            // table, or null.
            return dbMoviments.GetEmployeeExceptionFromDateInterval(idEmployee, start, stop)?.Tables[0];
        }

        public DataTable GetNotTratedExceptions(string idUser)
        {
            // Filters only by user id and returns the first table, or null.
            return dbMoviments.GetNotTratedExceptions(idUser)?.Tables[0];
        }

        public DataTable GetNotTratedShowExceptions(string idUser, string emplName, string department, DateTime start, DateTime stop)
        {
            // Adds employee name, department and a date range to the user filter. Empty filter
            // strings are forwarded unchanged.
            return dbMoviments.GetNotTratedShowExceptions(idUser, emplName, department, start, stop)?.Tables[0];
        }

        public string addException(DateTime date, string idEmployee, string idMoviment, string exceptionType, int priority, string description)
        {
            // The exception type is a string here, whereas changeException takes it as an int.
            // Callers must convert between the two when editing.
            return dbMoviments.addException(date, idEmployee, idMoviment, exceptionType, priority,
                description);
        }

        public int changeException(string idException, DateTime date, string idEmployee, string idMoviment, int exceptionType, int priority, string description, bool trated,
            bool ignored)
        {
            // Rewrites every field, including both the treated and ignored flags, in one call.
            return dbMoviments.changeException(idException, date, idEmployee, idMoviment,
                exceptionType, priority, description, trated, ignored);
        }

        public int setExceptionTrated(string idException, bool trated)
        {
            // Sets only the treated flag, leaving the ignored flag to setExceptionIgnored.
            return dbMoviments.setExceptionTrated(idException, trated);
        }

        public int setExceptionIgnored(string idException, bool ignored)
        {
            // Sets only the ignored flag; each flag has its own update method.
            return dbMoviments.setExceptionIgnored(idException, ignored);
        }

        public int delEmployeeAbsencesFromDate(string idEmployee, DateTime date)
        {
            // Forwards to DelAbsencesFromDate. The matching relation rows are removed by the
            // separate method below and are not cleared here.
            return dbEmployees.DelAbsencesFromDate(idEmployee, date);
        }

        public int DelEmployeeAbsencesRelationFromDate(string idEmployee, DateTime date)
        {
            // Separate from delEmployeeAbsencesFromDate; this class never calls the two together.
            return dbEmployees.DelEmployeeAbsencesRelationFromDate(idEmployee, date);
        }

        public DataTable GetNextMovimentFromDateTime(int numbMovs, string idEmployee, DateTime date)
        {
            // numbMovs caps how many later movements are requested; it is forwarded unchanged.
            return dbMoviments.GetNextMovimentFromDateTime(numbMovs, idEmployee, date);
        }

        /// <summary>
        /// Overload without coordinates. It appends a fixed empty string and false as the last two
        /// arguments of the data call.
        /// </summary>
        public string addMoviment(DateTime date, string idEmp, string movType, string device, string photo, string idUser,
            string just, string workCode, bool approved, bool isTimeMoviment, bool isAccessMoviment, bool approvedBySuperior, int insertType)
        {
            // The two trailing constants are not caller-controlled through this overload.
            return dbMoviments.addMoviment(date, idEmp, movType, device, photo, idUser, just, workCode, approved,
                isTimeMoviment, isAccessMoviment, approvedBySuperior, insertType, "", false);
        }

        /// <summary>
        /// Overload with latitude and longitude. Resolution against the first overload depends on
        /// position nine: string latitude here, bool approved there. Defaults make access false,
        /// superior approval true, insert type 0, manual classification true and zones empty. A
        /// fixed false is appended as the final argument.
        /// </summary>
        public string addMoviment(DateTime date, string idEmp, string movimentType, string device, string photo, string idUser,
          string just, string workCode, string latitude, string longitude, bool approved, bool isTimeMoviment, bool isAccessMoviment = false, bool approvedBySuperior = true, 
          int insertType = 0, bool manualyClassified = true, string idZones = "")
        {
            return dbMoviments.addMoviment(date, idEmp, movimentType, device, photo, idUser, just, workCode, latitude,
                longitude, approved, isTimeMoviment, isAccessMoviment, approvedBySuperior, insertType, manualyClassified, idZones, false);
        }

        public int getMovimentsCount()
        {
            return dbMoviments.getMovimentsCount();
        }

        public string addMovimentFromTimeTrackMobile(DateTime date, string idEmp, string movimentType, string device,
           string photo, string idUser, string just, string workCode, string latitude, string longitude, bool approved, bool approvedBySuperior)
        {
            // Hard-codes true and false after approved, ahead of approvedBySuperior, then six
            // empty strings and false. Mobile callers cannot set any of these.
            return dbMoviments.addMovimentFromTimeTrackMobile(date, idEmp, movimentType, device, photo, idUser, just,
                workCode, latitude, longitude, approved, true, false, approvedBySuperior, "", "", "", "", "", "", false);
        }
        public int setMovimentIgnored(string idMoviment, bool ignored)
        {
            // Sets only the ignored flag of one movement.
            return dbMoviments.setMovimentIgnored(idMoviment, ignored);
        }


        public int updateMovimentType(string idMoviment, string idMovimentType)
        {
            // Shortest of the updateMovimentType overloads; changes only the type id.
            return dbMoviments.updateMovimentType(idMoviment, idMovimentType);
        }

        public int updateMovimentTypeAndManualyClassified(string idMoviment, string idMovimentType, bool manualyClassified)
        {
            // Changes the type and the manual-classification flag together.
            return dbMoviments.updateMovimentTypeAndManualyClassified(idMoviment, idMovimentType, manualyClassified);
        }

        public int updateMovimentTypeAndWorkCode(string idMoviment, string idMovimentType, string workCode)
        {
            // Changes the type and the work code together.
            return dbMoviments.updateMovimentTypeAndWorkCode(idMoviment, idMovimentType, workCode);
        }
        public int updateMovimentType(string idMoviment, string idMovimentType, bool isTimeMoviment, bool isAccessMoviment, bool ignoreToBreakTime, string idZones)
        {
            // Overload that also rewrites the time and access flags, the break-time flag and the
            // zones for the movement.
            return dbMoviments.updateMovimentType(idMoviment, idMovimentType, isTimeMoviment, isAccessMoviment, ignoreToBreakTime, idZones);
        }

       
        public int updateTimeAccessMoviment(string idMoviment, bool isTimeMoviment, bool isAccessMoviment, bool ignoreToBreakTime, string idZones)
        {
            // Same flags as the overload above, but leaves the movement type as it is.
            return dbMoviments.updateTimeAccessMoviment(idMoviment, isTimeMoviment, isAccessMoviment, ignoreToBreakTime, idZones);
        }

        public int updateMovimentApproved(string idMoviment, bool approved)
        {
            // Changes only the approval flag.
            return dbMoviments.updateMovimentApproved(idMoviment, approved);
        }

        public int updateMovimentTypeAndDate(string idMoviment, string idMovimentType, DateTime date)
        {
            // Rewrites both the type and the timestamp.
            return dbMoviments.updateMovimentTypeAndDate(idMoviment, idMovimentType, date);
        }

        public int updateManualyClassified(string idMoviment)
        {
            // Takes no value, unlike updateManualyClassifiedValue below. What it stores is decided
            // in dbMoviments.
            return dbMoviments.updateManualyClassified(idMoviment);
        }

        public int updateMovimentInsertType(string idMoviment, int insertType, bool isTimeMoviment, bool isAccessMoviment, string movimentType)
        {
            // The movement type here is a string id, sent alongside the insert type and the two
            // kind flags.
            return dbMoviments.updateMovimentInsertType(idMoviment, insertType, isTimeMoviment, isAccessMoviment, movimentType);
        }

        public int updateManualyClassifiedValue(string idMoviment, bool value)
        {
            // Sets the manual-classification flag to the explicit value given.
            return dbMoviments.updateManualyClassifiedValue(idMoviment, value);
        }

        public int updateMovimentWorkCode(string idMoviment, string workCode)
        {
            // Changes only the work code.
            return dbMoviments.updateMovimentWorkCode(idMoviment, workCode);
        }

        public DataTable GetMovimentFromDevice(string idEmployee, DateTime date, string device)
        {
            // Narrows the per-date lookup to one device.
            return dbMoviments.GetMovimentFromDevice(idEmployee, date, device);
        }

        public DataTable GetMoviment(string idEmployee, DateTime date)
        {
            // GetMoviment and GetMovimentInDB take identical arguments but call different
            // dbMoviments methods; choose by callee, not by signature.
            return dbMoviments.GetMoviment(idEmployee, date);
        }

        public DataTable GetMovimentInDB(string idEmployee, DateTime date)
        {
            return dbMoviments.GetMovimentInDB(idEmployee, date);
        }

        public DataTable GetLastEmployeeMovimentsLogsFrominterval(string idEmployee, DateTime start, DateTime end)
        {
            // Reads movement logs rather than movements for the interval.
            return dbMoviments.GetLastEmployeeMovimentsLogsFrominterval(idEmployee, start, end);
        }

        public DataTable GetLastMovimentFromDate(string idEmployee, DateTime date)
        {
            return dbMoviments.GetLastMovimentFromDate(idEmployee, date);
        }

        public DataTable GetLastMovimentFromDateFiltredByMovimentType(string idEmployee, DateTime date, string idMovimentType)
        {
            // Same as GetLastMovimentFromDate, filtered by one movement type id.
            return dbMoviments.GetLastMovimentFromDateFiltredByMovimentType(idEmployee, date, idMovimentType);
        }

        public DataTable GetLastTimeMovimentFromDateTime(int numbMovs, string idEmployee, DateTime date)
        {
            // Time-movement variant of GetLastMovimentFromDateTime below; numbMovs limits the
            // count in both.
            return dbMoviments.GetLastTimeMovimentFromDateTime(numbMovs, idEmployee, date);
        }

        public DataTable GetLastMovimentFromDateTime(int numbMovs, string idEmployee, DateTime date)
        {
            return dbMoviments.GetLastMovimentFromDateTime(numbMovs, idEmployee, date);
        }

        public DataTable GetLastTimeMovementFromInterval(int numbMovs, string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Bounded by both a start and an end date rather than a single reference time.
            return dbMoviments.GetLastTimeMovementFromInterval(numbMovs, idEmployee, startDate, endDate);
        }

        public DataTable GetLastMovimentFromDateTimeExteriorWork(int numbMovs, string idEmployee, DateTime date)
        {
            // Exterior-work variant with the same count, employee and time arguments.
            return dbMoviments.GetLastMovimentFromDateTimeExteriorWork(numbMovs, idEmployee, date);
        }

        public DataTable GetLastMovimentLogFromDateTime(int numbMovs, string idEmployee, DateTime date)
        {
            // Reads from movement logs instead of movements.
            return dbMoviments.GetLastMovimentLogFromDateTime(numbMovs, idEmployee, date);
        }

        public DataTable GetLastEmployeeMoviments(string idEmployee, int numberOfMovs)
        {
            // Count comes after the employee id here, the reverse of the numbMovs-first methods
            // above.
            return dbMoviments.GetLastEmployeeMoviments(idEmployee, numberOfMovs);
        }

        public DataTable GetLastMovimentFromEachEmployee(DateTime date)
        {
            // Takes only a date, with no employee filter.
            return dbMoviments.GetLastMovimentFromEachEmployee(date);
        }

        public DataTable GetLastMoviments(int numberOfMovs, string idUser, DateTime startDate, DateTime endDate, string idDevices = "")
        {
            // Inserts false and 0 before idDevices and a fixed empty string after it. An omitted
            // idDevices is forwarded as an empty string.
            return dbMoviments.GetLastMoviments(numberOfMovs, idUser, startDate, endDate, false, 0, idDevices, "");
        }

        public DataTable GetLastMovimentsTasks(int numberOfMovs, string idUser)
        {
            // Task movements for a user, limited by the count.
            return dbMoviments.GetLastMovimentsTasks(numberOfMovs, idUser);
        }

        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployee, DateTime start, DateTime end, bool onlyApproved = true)
        {

            // onlyApproved defaults to true, so callers must pass false explicitly to include
            // unapproved movements.
            return dbMoviments.GetLastEmployeeMovimentsFrominterval(idEmployee, start, end, onlyApproved);
        }

        public DataTable GetLastEmployeeMovimentsFromCreatedAt(string idEmployee, DateTime date)
        {
            // Filters by creation time rather than by movement date.
            return dbMoviments.GetLastEmployeeMovimentsFromCreatedAt(idEmployee, date);
        }

        public DataTable GetAllLastEmployeeMovimentsFrominterval(string idEmployee, DateTime start, DateTime end)
        {
            return dbMoviments.GetAllLastEmployeeMovimentsFrominterval(idEmployee, start, end);
        }

        public DataTable GetLastEmployeeMovimentsFromintervalToApprove(string idEmployee, DateTime start, DateTime end, string listIdEmployees = "")
        {
            // listIdEmployees defaults to an empty string and is forwarded as is.
            return dbMoviments.GetLastEmployeeMovimentsFromintervalToApprove(idEmployee, start, end, listIdEmployees);
        }

        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployee, DateTime start, DateTime end, bool accessMoviments = false)
        {
            // accessMoviments defaults to false and is passed through.
            return dbMoviments.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, start, end, accessMoviments);
        }

        public DataTable GetLastEmployeeMovimentsWorkCodeFrominterval(string idEmployee, DateTime start, DateTime end)
        {
            return dbMoviments.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployee, start, end);
        }

        public DataTable GetLastEmployeeMovimentsFromintervalWithWorkCode(string idEmployee, DateTime start, DateTime end, string code)
        {
            // Restricts the interval to one work code.
            return dbMoviments.GetLastEmployeeMovimentsFromintervalWithWorkCode(idEmployee, start, end, code);
        }

        public DataTable GetEmployeeWithWorkCode(string code, DateTime start, DateTime end)
        {
            // Searches across employees by work code instead of by employee id.
            return dbMoviments.GetEmployeeWithWorkCode(code, start, end);
        }

        public DataTable GetEmployeeAllMovimentsFrominterval(string idEmployee, DateTime start, DateTime end)
        {
            return dbMoviments.GetEmployeeAllMovimentsFrominterval(idEmployee, start, end);
        }

        public DataTable GetAccessMovimentsFrominterval(string listIdEmployees, DateTime start, DateTime end)
        {
            // Takes the employee ids as a single string, unlike the List-based methods below.
            return dbMoviments.GetAccessMovimentsFrominterval(listIdEmployees, start, end);
        }

        public DataTable GetEmployeeAllMovimentsByListIdEmployeesAndInterval(string listIdEmployees, DateTime start, DateTime end)
        {
            return dbMoviments.GetEmployeeAllMovimentsByListIdEmployeesAndInterval(listIdEmployees, start, end);
        }

        public DataTable GetMovimentsByIdDeviceAndDate(string idDevice, DateTime start, DateTime end)
        {
            // Filters by device rather than by employee.
            return dbMoviments.GetMovimentsByIdDeviceAndDate(idDevice, start, end);
        }

        public DataTable GetMovimentsFromIntervalByDep(string idDep, DateTime start, DateTime end)
        {
            return dbMoviments.GetMovimentsFromIntervalByDep(idDep, start, end);
        }

        public DataTable GetMovimentsFromIntervalByDepList(List<string> idDep, DateTime start, DateTime end)
        {
            // Department ids come as a List here; the method above takes a single id.
            return dbMoviments.GetMovimentsFromIntervalByDepList(idDep, start, end);
        }

        public DataTable GetMovimentsFromIntervalByEmp(List<string> idEmpl, DateTime start, DateTime end)
        {
            // Forwards to GetMovimentsFromIntervalByEmpl, whose name differs by its ending.
            return dbMoviments.GetMovimentsFromIntervalByEmpl(idEmpl, start, end);
        }


        // Constructions

        public DataTable getAllConstructions(bool active)
        {
            // The active flag is forwarded as the only filter.
            return dbConstructions.GetAllConstructions(active);
        }

        public DataTable getConstructionsName(string name, bool active)
        {
            // Name and active flag are both forwarded as filters.
            return dbConstructions.GetConstructionsName(name, active);
        }

        public DataTable getConstructionsByID(string id)
        {
            return dbConstructions.GetConstructionsByID(id);
        }


        public int closeConstruction(string idConstruction)
        {
            // Closes a construction by id.
            return dbConstructions.closeConstruction(idConstruction);
        }

        public int AddMovimentsLogs(string idEmployee, DateTime date, int day, int month, int year, int accessMethod, string idDevice)
        {
            // Takes the full date and also day, month and year separately. Nothing here checks
            // that they agree.
            return dbMoviments.AddMovimentsLogs(idEmployee, date, day, month, year, accessMethod, idDevice);
        }

        public DataTable GetMovimentLog(string idEmployee, DateTime date)
        {
            return dbMoviments.GetMovimentLog(idEmployee, date);
        }

        public DataTable GetMovimentsType()
        {
            // Public name is GetMovimentsType, but it reads the mobile variant
            // GetMovimentsTypeToMobile.
            return dbMoviments.GetMovimentsTypeToMobile();
        }

        public DataTable GetDeviceLastMovimentLog(string idDevice)
        {
            // Latest log entry for a device; GetDeviceLastMoviment below reads movements instead.
            return dbMoviments.GetDeviceLastMovimentLog(idDevice);
        }

        public DataTable GetDeviceLastMoviment(string idDevice)
        {
            return dbMoviments.GetDeviceLastMoviment(idDevice);
        }

        public DataTable GetEmployeeAllMovimentsLogsFrominterval(string idEmployee, DateTime start, DateTime end)
        {
            // Callee name uses ALL in capitals; arguments pass through unchanged.
            return dbMoviments.GetEmployeeALLMovimentsLogsFrominterval(idEmployee, start, end);
        }

        //ScaleServices

        public DataTable GetScaleServiceSkills(string idScaleServices)
        {
            // Reads the skills linked to one scale service.
            return dbEmployees.GetScaleServiceSkills(idScaleServices);
        }

        public int DelAllScaleServiceSkills(string idScaleServices)
        {
            // Removes every skill of the scale service. There is no replace method here, so
            // removing and re-adding are separate calls.
            return dbEmployees.DelAllScaleServiceSkills(idScaleServices);
        }

        public int AddScaleServiceSkills(string idScaleServices, string skill)
        {
            // Adds one skill per call.
            return dbEmployees.AddScaleServiceSkills(idScaleServices, skill);
        }

        public int DelAllScaleServiceSchedules(string idScaleServices)
        {
            // Removes every schedule of the scale service, mirroring DelAllScaleServiceSkills.
            return dbEmployees.DelAllScaleServiceSchedules(idScaleServices);
        }

        public int AddScaleServiceSchedules(string idScaleServices, string idSchedules, bool seg, bool ter, bool qua, bool qui, bool sex, 
            bool sab, bool dom, bool vFer, bool fer, bool aFer, int numberOfEmpl, int numberOfHoursCompensation)
        {
            // Forwards the ten boolean flags in declaration order, then the employee count and the
            // compensation hours. Same-typed neighbours can be swapped without a compile error.
            return dbEmployees.AddScaleServiceSchedules(idScaleServices, idSchedules, seg, ter, qua, qui, sex, sab, dom, vFer, fer, aFer, numberOfEmpl, numberOfHoursCompensation);
        }

        //Contracts

        public DataTable getAllContracts()
        {
            // Contract reads go through dbEmployees, while the writes below go through
            // dbAuxTables.
            return dbEmployees.getAllContracts();
        }

        public DataTable getContractById(string idContract)
        {
            return dbEmployees.getContractById(idContract);
        }

        public int addContracts(string name)
        {
            // Adds a contract with only a name.
            return dbAuxTables.addContracts(name);
        }

        public int changeContracts(string idContract, string name)
        {
            // Renames an existing contract by id.
            return dbAuxTables.changeContracts(idContract, name);
        }
    }
}
