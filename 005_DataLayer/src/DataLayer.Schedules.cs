/*
 * Exposes employee absence, vacation, biometric and card operations, plus schedule, break,
 * schedule-change, scale-service and work-resume operations, as methods on the partial DataLayer
 * class. Each method forwards to one of three data objects: dbEmployees, dbSchedules or
 * dbScalesServices. Most make a single call and return its result unchanged; where that object
 * yields a DataSet, the method hands back its first table through ?.Tables[0]. A few chain calls
 * on the same object: they create a record, take the id string it returns, and pass that id to a
 * second call that links the record to an employee or schedule, so the create step must run first.
 * The paired deletes remove the link before the record and add the two results.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region Employees
        /// <summary>
        /// Absence lookup for one employee over startDate to endDate, with a separate reference
        /// date and an integer option; dbEmployees decides what the option values select.
        /// </summary>
        public DataTable GetEmployeeAbsencesFromDateWithOptions(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento, int option)
        {
            // With ?., a null DataSet from dbEmployees becomes a null return here. A DataSet with
            // no tables is not caught and makes the Tables[0] indexer throw.
            return this.dbEmployees.GetEmployeeAbsencesFromDateWithOptions(idEmployee, startDate, endDate, date, option)?.Tables[0];
        }

        /// <summary>
        /// Year and month go through as plain ints with no range check here, so a month of 0 or 13
        /// reaches dbEmployees unchanged.
        /// </summary>
        public DataTable GetEmployeeAbsencesDiscountVacations(string idEmployee, int year, int month)
        {
            return this.dbEmployees.GetEmployeeAbsencesDiscountVacations(idEmployee, year, month)?.Tables[0];
        }

        /// <summary>
        /// Same employee, year and month key as the discount query above. This one asks dbEmployees
        /// for the absences flagged to show in vacations.
        /// </summary>
        public DataTable GetEmployeeAbsencesShowInVacations(string idEmployee, int year, int month)
        {
            return this.dbEmployees.GetEmployeeAbsencesShowInVacations(idEmployee, year, month)?.Tables[0];
        }

        /// <summary>
        /// Variant of the discount query that dbEmployees resolves against the following year,
        /// keyed by the same year and month arguments.
        /// </summary>
        public DataTable GetEmployeeAbsencesDiscountVacationsNextYear(string idEmployee, int year, int month)
        {
            return this.dbEmployees.GetEmployeeAbsencesDiscountVacationsNextYear(idEmployee, year, month)?.Tables[0];
        }

        /// <summary>
        /// The all parameter defaults to false, so a call with only an id forwards false; pass true
        /// to request the wider set from dbEmployees.
        /// </summary>
        public DataTable getEmployeeVacations(string idEmployee, bool all = false)
        {
            return this.dbEmployees.GetEmployeeVacations(idEmployee, all)?.Tables[0];
        }

        public DataTable getEmployeeVacationsByPeriodAndListEmployees(string listEmployees, DateTime start, DateTime stop)
        {
            // listEmployees is one string, not a collection. dbEmployees already returns a
            // DataTable, so there is no first-table unwrapping and a null return passes straight
            // through.
            return this.dbEmployees.getEmployeeVacationsByPeriodAndListEmployees(listEmployees, start, stop);
        }

        public DataTable getEmployeeVacationsByPeriod(string idEmployee, DateTime start, DateTime stop)
        {
            // Holding the null in a List<string> local gives the fourth argument a concrete type
            // at the call site, so no list filter is applied from this entry point.
            List<string> noFilter = null;
            return this.dbEmployees.getEmployeeVacationsByPeriod(idEmployee, start, stop, noFilter)?.Tables[0];
        }

        public DataTable getEmployeeVacationsByPeriodToApprove(string idEmployee, DateTime start, DateTime stop)
        {
            // Same employee and period key as getEmployeeVacationsByPeriod, routed to the
            // dbEmployees query for vacations still awaiting approval.
            return this.dbEmployees.getEmployeeVacationsByPeriodToApprove(idEmployee, start, stop)?.Tables[0];
        }

        public DataTable getEmployeeVacationsByPeriodToPrimavera(string idEmployee, DateTime start, DateTime stop)
        {
            // Another period variant with the same three arguments; its selection rules live in
            // dbEmployees.
            return this.dbEmployees.getEmployeeVacationsByPeriodToPrimavera(idEmployee, start, stop)?.Tables[0];
        }

        public DataTable GetEmployeeMonthVacations(string idEmployee, int year, int month)
        {
            // Month view without an approval switch. Compare GetEmployeeAllMonthVacations, which
            // adds onlyApproved.
            return this.dbEmployees.GetEmployeeMonthVacations(idEmployee, year, month)?.Tables[0];
        }

        /// <summary>
        /// Creates a vacation record and then ties it to the employee. The new record's id reaches
        /// the caller only through idVacations.
        /// </summary>
        public int addEmployeeVacations(string idEmployees, DateTime start, DateTime end, double numbDays, string comm, bool approved, string vacationsType, out string idVacations, bool approvedBySuperior)
        {
            // AddVacation must run first because its returned id is the key AddEmployeeVacations
            // needs. idVacations is assigned before the link call, so the caller holds the id even
            // when the link step reports a failure through its return code.
            idVacations = this.dbEmployees.AddVacation(start, end, numbDays, comm, approved, vacationsType, approvedBySuperior, idEmployees);
            // The method's return value is the link call's result, not the vacation insert's.
            return this.dbEmployees.AddEmployeeVacations(idEmployees, idVacations);
        }

        public int updateVacations(string idVacations, DateTime start, DateTime end, double numbDays, string comm, bool approved, string idTypeVac)
        {
            // The update takes neither an employee id nor an approvedBySuperior value, so the
            // employee link and that flag are not among what this call sends.
            return this.dbEmployees.UpdateVacations(idVacations, start, end, numbDays, comm, approved, idTypeVac);
        }

        public int updateVacationsApproved(string idVacations, string observations, bool approved)
        {
            // Narrower update that sends only approval state and observations for an existing
            // vacation id, leaving dates and type out of the call.
            return this.dbEmployees.UpdateVacationsApproved(idVacations, observations, approved);
        }

        /// <summary>
        /// Two-step delete: the employee link goes first, then the vacation row it points at.
        /// </summary>
        public int delEmployeeVacations(string idEmployee, string idVacations)
        {
            int ret = this.dbEmployees.DelEmployeeVacations(idEmployee, idVacations);
            // Runs after the link removal whatever DelEmployeeVacations returned; its result is
            // not checked before this call.
            int ret1 = this.dbEmployees.DelVacations(idVacations);
            // Combined result of both steps. If each call reports 1, the method returns 2, and the
            // caller cannot tell from the sum which step produced which part.
            return ret + ret1;
        }

        /// <summary>
        /// Same two-step order as delEmployeeVacations, but the second step records a justification
        /// text along with the vacation deletion.
        /// </summary>
        public int deleteEmployeeVacationsWithJustification(string idEmployee, string idVacations, string justification)
        {
            int ret = this.dbEmployees.DelEmployeeVacations(idEmployee, idVacations);
            int ret1 = this.dbEmployees.DeleteVacationsWithJustification(idVacations, justification);
            // Summed the same way as delEmployeeVacations, so 1 from each step gives 2.
            return ret + ret1;
        }

        public DataTable GetEmployeesOnVacationsFromDate(DateTime date, string idUser)
        {
            // idUser is forwarded with the date; dbEmployees decides how it narrows the list of
            // employees on vacation that day.
            return this.dbEmployees.GetEmployeesOnVacationsFromDate(date, idUser)?.Tables[0];
        }

        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime date)
        {
            // This single-date overload returns dbEmployees' DataTable directly. The range
            // overload below unwraps a DataSet instead, so the two can differ on null handling.
            return this.dbEmployees.GetEmployeeVacationFromDate(idEmployee, date);
        }

        public DataTable GetEmployeeVacationFromDateWithNotApproved(string idEmployee, DateTime date)
        {
            // Single-date lookup that, going by the dbEmployees method it calls, also takes in
            // vacations not yet approved.
            return this.dbEmployees.GetEmployeeVacationFromDateWithNotApproved(idEmployee, date)?.Tables[0];
        }

        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Range overload of GetEmployeeVacationFromDate; returns null when dbEmployees gives
            // no DataSet.
            return this.dbEmployees.GetEmployeeVacationFromDate(idEmployee, startDate, endDate)?.Tables[0];
        }

        public DataTable GetEmployeeDatePeriodVacations(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Period query with the same three arguments as the range overload above, sent to a
            // separate dbEmployees method.
            return this.dbEmployees.GetEmployeeDatePeriodVacations(idEmployee, startDate, endDate)?.Tables[0];
        }

        public DataTable GetVacationsApproved(string idVacations)
        {
            // Keyed by a vacation id rather than an employee id.
            return this.dbEmployees.GetVacationsApproved(idVacations)?.Tables[0];
        }

        public DataTable GetEmployeeAllMonthVacations(string idEmployee, int year, int month, bool onlyApproved)
        {
            // onlyApproved is passed through to limit the month's vacations to approved ones when
            // true.
            return this.dbEmployees.GetEmployeeAllMonthVacations(idEmployee, year, month, onlyApproved)?.Tables[0];
        }

        public DataTable GetEmployeeAllVacationsResume(string idEmployee)
        {
            // Whole-history resume for one employee; the per-year form follows.
            return this.dbEmployees.GetEmployeeAllVacationsResume(idEmployee)?.Tables[0];
        }

        public DataTable GetEmployeeYearVacationsResume(string idEmployee, int year)
        {
            // Year-scoped resume; the year goes through as a plain int.
            return this.dbEmployees.GetEmployeeYearVacationsResume(idEmployee, year)?.Tables[0];
        }

        public DataTable GetEmployeeYearVacationsResumeSAP(string idEmployee, int year)
        {
            // Same employee and year arguments as GetEmployeeYearVacationsResume, sent to the
            // dbEmployees query with the SAP suffix.
            return this.dbEmployees.GetEmployeeYearVacationsResumeSAP(idEmployee, year)?.Tables[0];
        }

        public string AddVacationsResume(string idEmployee, int year, double total, double used, double older, string code, string notes, bool olderApproved)
        {
            // Returns dbEmployees' string result unchanged. olderApproved is accepted here but is
            // not a parameter of UpdateVacationsResume.
            return this.dbEmployees.AddVacationsResume(idEmployee, year, total, used, older, code, notes, olderApproved);
        }

        public int UpdateVacationsResume(string idVacationsResume, string idEmployee, int year, double total, double used, double older, string code, string notes)
        {
            // Rewrites total, used, older, code and notes for an existing resume id; the employee
            // id and year are sent again as well.
            return this.dbEmployees.UpdateVacationsResume(idVacationsResume, idEmployee, year, total, used, older, code, notes);
        }
        /// <summary>
        /// Separate update that touches only the manual-classification flag, so it can be set
        /// without resending the totals.
        /// </summary>
        public int UpdateVacationsResumeManualyClassified(string idVacationsResume, bool manualyClassified)
        {
            return this.dbEmployees.UpdateVacationsResumeManualyClassified(idVacationsResume, manualyClassified);
        }

        public int deleteVacationsResume(string idVacationsResume)
        {
            // Deletes a resume row by its id alone.
            return this.dbEmployees.deleteVacationsResume(idVacationsResume);
        }

        public DataTable GetEmployeeFaces(string idEmployee)
        {
            // Face records linked to the employee; the fingerprint equivalents follow.
            return this.dbEmployees.GetEmployeeFaces(idEmployee)?.Tables[0];
        }
        public DataTable GetEmployeeFingerPrint(string idEmployee)
        {
            return this.dbEmployees.GetEmployeeFingerPrint(idEmployee)?.Tables[0];
        }

        public DataTable getFingerPrint(string idFingerPrint)
        {
            // Looks up one fingerprint by its own id, not by employee.
            return this.dbEmployees.GetFingerPrint(idFingerPrint)?.Tables[0];
        }

        public DataTable GetRelationShipEmployeesFingerprints(string idEmployee)
        {
            // Reads the employee-to-fingerprint link records rather than the templates themselves.
            return this.dbEmployees.GetRelationShipEmployeesFingerprints(idEmployee)?.Tables[0];
        }

        public DataTable GetRelationShipEmployeesFaces(string idEmployee)
        {
            // Face counterpart of the fingerprint link lookup above.
            return this.dbEmployees.GetRelationShipEmployeesFaces(idEmployee)?.Tables[0];
        }

        /// <summary>
        /// Creates a fingerprint record, then links it to idEmployee. The caller gets the link
        /// result, not the new fingerprint id.
        /// </summary>
        public int addFingerPrint(string idEmployee, int index, string template, bool active, int password, string idFingerPrintType, byte[] templateBytes)
        {
            // The template is passed both as a string and as templateBytes, and both reach
            // AddFingerPrint unchanged.
            string idFingerPrint = this.dbEmployees.AddFingerPrint(index, template, active, password, idFingerPrintType, templateBytes);
            // Needs idFingerPrint from the line above, so the two calls cannot be reordered.
            return this.dbEmployees.AddEmployeeFingerPrint(idEmployee, idFingerPrint);
        }

        public int addFace(string idEmployee, int index, string template, bool active, byte[] templateBytes,int numOfTemplate, int flag, int imageLen, byte[] imageData)
        {
            // imageLen is passed as supplied alongside imageData; it is not taken from
            // imageData.Length here.
            string idFace = this.dbEmployees.AddFace(index, template, active, templateBytes, numOfTemplate, flag,imageLen,imageData);
            // Links the new face to the employee, with the same create-then-link order as
            // fingerprints.
            return this.dbEmployees.AddEmployeeFace(idEmployee, idFace);
        }

        public int DelFingerPrint(string idFingerPrint)
        {
            // Removes the fingerprint record by its id only. The employee link is removed by
            // DelEmployeeFingerPrint, a separate call.
            return this.dbEmployees.DelFingerPrint(idFingerPrint);
        }

        public int DelFace(string idFace)
        {
            // Removes the face record by id; DelEmployeeFace handles the link.
            return this.dbEmployees.DelFace(idFace);
        }

        public int UpdateFingerPrint(string idFingerPrint, int index, string template,bool active, int password, byte[] templateBytes)
        {
            // Takes no fingerprint type, so the type given at creation is not among the fields
            // sent here.
            return this.dbEmployees.UpdateFingerPrint(idFingerPrint, index, template, active, password, templateBytes);
        }

        public int UpdateFace(string idFace, int index, string template, bool active, byte[] templateBytes)
        {
            // Sends fewer fields than addFace: numOfTemplate, flag and the image data are not part
            // of this update.
            return this.dbEmployees.UpdateFace(idFace, index, template, active, templateBytes);
        }

        public int DelEmployeeFingerPrint(string idEmployee, string idFingerPrint)
        {
            // Unlinks one fingerprint from one employee.
            return this.dbEmployees.DelEmployeeFingerPrint(idEmployee, idFingerPrint);
        }

        public int DeleteEmployeeFingerPrintAll(string idEmployee)
        {
            // Unlinks every fingerprint link dbEmployees finds for the employee in one call.
            return this.dbEmployees.DeleteEmployeeFingerPrintAll(idEmployee);
        }

        public int DelEmployeeFace(string idEmployee, string idFace)
        {
            // Unlinks one face from one employee.
            return this.dbEmployees.DelEmployeeFace(idEmployee, idFace);
        }

        public int DeleteEmployeeFaceAll(string idEmployee)
        {
            // Face counterpart of DeleteEmployeeFingerPrintAll.
            return this.dbEmployees.DeleteEmployeeFaceAll(idEmployee);
        }

        public DataTable getRfidCard(string idRfidCard)
        {
            // Single card by card id.
            return this.dbEmployees.GetRfidCard(idRfidCard)?.Tables[0];
        }

        /// <summary>
        /// Same create-then-link pattern: AddRfidCard returns the id that AddEmployeeRfidCards
        /// needs, and only the link result comes back.
        /// </summary>
        public int addRfidCards(string idEmployee, string number, bool active, string customID)
        {
            string idRfidCard = this.dbEmployees.AddRfidCard(number,active,customID);
            return this.dbEmployees.AddEmployeeRfidCards(idEmployee, idRfidCard);
        }

        public DataTable GetEmployeeRfidCards(string idEmployee, bool onlyActive)
        {
            // onlyActive is passed through to drop inactive cards when true.
            return this.dbEmployees.GetEmployeeRfidCards(idEmployee, onlyActive)?.Tables[0];
        }

        public int UpdateRfidCard(string idRfidCard, string number, bool active, string customID)
        {
            // Updates the number, active flag and customID of an existing card; its employee link
            // is not among the arguments.
            return this.dbEmployees.UpdateRfidCard(idRfidCard, number, active, customID);
        }

        public string getEmployeeCardNumber(string idEmployee)
        {
            // Returns one card number as a string; GetAllEmployeeCardNumber below returns a table.
            return this.dbEmployees.getEmployeeCardNumberString(idEmployee);
        }
        
        public DataTable GetAllEmployeeCardNumber(string idEmployee)
        {
            // Table form returned directly from dbEmployees, with no DataSet unwrapping.
            return this.dbEmployees.GetAllEmployeeCardNumber(idEmployee);
        }
     
        #endregion

        #region Schedules

        public int DelBreak(string idBreak)
        {
            // Deletes a break by id. Schedule links are handled by DelSchedulesBreaks.
            return this.dbSchedules.DelBreak(idBreak);
        }

        public int UpdateBreaks(string idBreak, string breakType, DateTime duration, DateTime startHour, DateTime stopHour, DateTime startExitHour, DateTime stopExitHour, DateTime startEntryHour, DateTime stopEntryHour, bool countToRemoveLunchHour, bool proccessTimeAndMovs)
        {
            // Break fields follow the same order as addSchedulesBreaks, keyed here by idBreak
            // instead of a schedule id.
            return this.dbSchedules.UpdateBreaks(idBreak, breakType, duration, startHour, stopHour, startExitHour, stopExitHour, startEntryHour, stopEntryHour, countToRemoveLunchHour, proccessTimeAndMovs);
        }

        /// <summary>
        /// Takes one string per day position, day1 through day31, and returns the string that
        /// dbSchedules produces.
        /// </summary>
        public string addMonthSchedules(string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            // Arguments keep their positions, so dayN here is dayN in dbSchedules; the strings are
            // not checked here.
            return this.dbSchedules.addMonthSchedules(day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31);
        }

        public int updateMonthSchedules(string idMonthSchedules, string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            // Same 31-position layout as addMonthSchedules, keyed by idMonthSchedules.
            return this.dbSchedules.updateMonthSchedules(idMonthSchedules, day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31);
        }

        /// <summary>
        /// Removes the month schedule a profile uses on the given date, through a lookup, then an
        /// unlink, then a delete.
        /// </summary>
        public int DelWorkPlane(string idProfile, DateTime date)
        {
            // A result of "-1" is the not-found value this method checks for.
            string idMonthSchedule = this.dbSchedules.GetIdMonthSchedule(idProfile, date);
            // Nothing is deleted when no month schedule is found for the profile and date.
            if (idMonthSchedule!="-1")
            {   
                var ret = this.dbSchedules.DelProfileMonthSchedule(idProfile, idMonthSchedule);
                // The month schedule row is deleted only when the unlink returns exactly 0; any
                // other value skips that delete.
                if(ret == 0)
                {
                    // On this path the method returns DelMonthSchedule's result.
                    return this.dbSchedules.DelMonthSchedule(idMonthSchedule);
                }
            }

            // Reached both when no id was found and when the unlink returned nonzero, so -1 does
            // not tell these two cases apart.
            return -1;
        }

        public DataTable getAllMonthSchedules()
        {
            return this.dbSchedules.GetAllMonthSchedules()?.Tables[0];
        }

        /// <summary>
        /// Adiciona um profile a month schedule no mes a Y
        /// </summary>
        public int addProfileMonthSchedule(int year, int month, string idProfile, string idMonthSchedule)
        {
            // The wrapper name is singular while the dbSchedules method is plural; the arguments
            // keep their order.
            return this.dbSchedules.addProfileMonthSchedules(year, month, idProfile, idMonthSchedule);
        }

        public int addEmployeeProfile(string idEmployee, string idProfile , DateTime startDate, DateTime endDate)
        {
            // Assigns a profile to an employee for the startDate to endDate range.
            return this.dbSchedules.addEmployeeProfile(idEmployee, idProfile, startDate, endDate);
        }

        public int updateEmployeeProfile(string idEmployeeProfile, string idProfile, DateTime startDate, DateTime endDate)
        {
            // Changes an existing assignment by its own id; the employee id is not resent.
            return this.dbSchedules.updateEmployeeProfile(idEmployeeProfile, idProfile, startDate, endDate);
        }

        public int deleteEmployeeProfile(string idEmployeeProfile)
        {
            // Deletes the assignment row by id.
            return this.dbSchedules.deleteEmployeeProfile(idEmployeeProfile);
        }

        public DataTable getAllProfileMonthSchedules(string idProfile)
        {
            // Every month-schedule row dbSchedules holds for the profile, with no year filter; the
            // year form is below.
            return this.dbSchedules.GetAllProfileMonthSchedules(idProfile)?.Tables[0];
        }

        public DataTable getProfileMonthSchedulesID(string idMonthSchedules)
        {
            // Keyed by a month-schedule id rather than a profile.
            return this.dbSchedules.GetProfileMonthSchedulesID(idMonthSchedules)?.Tables[0];
        }


        public int deleteProfileMonthScheduleID(string idMonthSchedules)
        {
            // Deletes by month-schedule id, with no profile argument.
            return this.dbSchedules.DeleteProfileMonthScheduleID(idMonthSchedules);
        }


        public DataTable GetAllProfileYearMonthSchedules(string idProfile, int year)
        {
            // Year-filtered form of getAllProfileMonthSchedules.
            return this.dbSchedules.GetAllProfileYearMonthSchedules(idProfile, year)?.Tables[0];
        }

        public DataTable getProfileMonthSchedules(string idProfile, int month, int year)
        {
            // Takes month before year, the reverse of addProfileMonthSchedule; both are ints, so a
            // swap still compiles.
            return this.dbSchedules.GetProfileMonthSchedules(idProfile, month, year);
        }

     
        public DataTable GetProfilesByDate(DateTime day)
        {
            // Profiles in effect on the given day, returned directly as a DataTable.
            return this.dbSchedules.GetProfilesByDate(day);
        }


        public DataTable getEmployeeProfileByDate(string idEmployee, DateTime day)
        {
            // The employee's profile on the given day, returned directly.
            return this.dbSchedules.GetEmployeeProfileByDate(idEmployee, day);
        }

        public DataTable GetTodayIdMonthSchedules(DateTime date)
        {
            // Month-schedule ids that apply to the given date.
            return this.dbSchedules.GetTodayIdMonthSchedules(date)?.Tables[0];
        }

        /// <summary>
        /// Creates a schedule from many fields, several of which are adjacent DateTime or bool
        /// values.
        /// </summary>
        public string addSchedules(
            string name, 
            DateTime minWorkHours, 
            DateTime entryHour, 
            DateTime exitHour, 
            DateTime startEntryHour, 
            DateTime stopEntryHour, 
            DateTime startExitHour, 
            DateTime stopExitHour, 
            bool isento, 
            string colorHtml, 
            int minEmpQuant, 
            int maxEmpQuant, 
            string abbrev, 
            string textColor, 
            bool ignoreBreakHours, 
            bool weekIsento,
            DateTime minWeekWorkHours,
            DateTime hourToChangeDay,
            bool startPreviousDay,
            string code,
            DateTime isentoBreakTime,
            bool fixed1,
            DateTime fixedStart1,
            DateTime fixedStop1, 
            bool fixed2, 
            DateTime fixedStart2,
            DateTime fixedStop2,
            DateTime notDiscountBreakIfWorkLessThan,
            bool availableToAllDepartments,
            bool enabled,
            bool weeklyComplementaryBreak,
            bool weeklyRequiredBreak,
            DateTime toleranceWeekIsento,
            bool monthIsento,
            DateTime minMonthWorkHours,
            DateTime toleranceMonthIsento,
            bool countAsNightHours)
        {
            // Arguments follow the parameter order one for one. A misplaced DateTime or bool would
            // still compile, so any new field must be added at the same position in both lists.
            return this.dbSchedules.addSchedules(
                name, 
                minWorkHours,
                entryHour, 
                exitHour, 
                startEntryHour, 
                stopEntryHour, 
                startExitHour, 
                stopExitHour, 
                isento, 
                colorHtml, 
                minEmpQuant, 
                maxEmpQuant, 
                abbrev, 
                textColor, 
                ignoreBreakHours, 
                weekIsento,
                minWeekWorkHours,
                hourToChangeDay,
                startPreviousDay,
                code,
                isentoBreakTime,
                fixed1,
                fixedStart1,
                fixedStop1,
                fixed2,
                fixedStart2,
                fixedStop2,
                notDiscountBreakIfWorkLessThan,
                availableToAllDepartments,
                enabled,
                weeklyComplementaryBreak,
                weeklyRequiredBreak,
                toleranceWeekIsento,
                monthIsento,
                minMonthWorkHours,
                toleranceMonthIsento,
                countAsNightHours);
        }



        public int DelSchedule(string idSchedule)
        {
            // Deletes a schedule by id; its break links are removed separately through
            // DelSchedulesBreaks.
            return this.dbSchedules.DelSchedule(idSchedule);
        }

        /// <summary>
        /// Same field list as addSchedules, preceded by idSchedules.
        /// </summary>
        public int UpdateSchedules(
            string idSchedules,
            string name, 
            DateTime minWorkHours, 
            DateTime entryHour, 
            DateTime exitHour, 
            DateTime startEntryHour, 
            DateTime stopEntryHour, 
            DateTime startExitHour, 
            DateTime stopExitHour, 
            bool isento, 
            string colorHtml, 
            int minEmpQuant, 
            int maxEmpQuant, 
            string abbrev, 
            string textColor, 
            bool ignoreBreakHours, 
            bool weekIsento,
            DateTime minWeekWorkHours,
            DateTime hourToChangeDay,
            bool startPreviousDay,
            string code,
            DateTime isentoBreakTime,
            bool fixed1,
            DateTime fixedStart1,
            DateTime fixedStop1, 
            bool fixed2, 
            DateTime fixedStart2,
            DateTime fixedStop2,
            DateTime notDiscountBreakIfWorkLessThan,
            bool availableToAllDepartments,
            bool enabled,
            bool weeklyComplementaryBreak,
            bool weeklyRequiredBreak,
            DateTime toleranceWeekIsento,
            bool monthIsento,
            DateTime minMonthWorkHours,
            DateTime toleranceMonthIsento,
            bool countAsNightHours)
        {
            // The same order rule as addSchedules applies here, with idSchedules first.
            return this.dbSchedules.UpdateSchedules(
                idSchedules, 
                name, 
                minWorkHours,
                entryHour, 
                exitHour, 
                startEntryHour, 
                stopEntryHour, 
                startExitHour, 
                stopExitHour,
                isento, 
                colorHtml, 
                minEmpQuant, 
                maxEmpQuant, 
                abbrev, 
                textColor, 
                ignoreBreakHours, 
                weekIsento,
                minWeekWorkHours,
                hourToChangeDay,
                startPreviousDay,
                code,
                isentoBreakTime,
                fixed1,
                fixedStart1,
                fixedStop1,
                fixed2,
                fixedStart2,
                fixedStop2,
                notDiscountBreakIfWorkLessThan,
                availableToAllDepartments,
                enabled,
                weeklyComplementaryBreak,
                weeklyRequiredBreak,
                toleranceWeekIsento,
                monthIsento,
                minMonthWorkHours,
                toleranceMonthIsento,
                countAsNightHours);
        }

        public DataTable getAllSchedules(string filter, bool onlyEnable)
        {
            // The filter string and onlyEnable are passed through as given; dbSchedules applies
            // them.
            return this.dbSchedules.GetAllSchedules(filter, onlyEnable);
        }

        #endregion

        #region ScalesServices

        public DataTable GetAllscalesServices()
        {
            // Every scale service record as a table, with no filter.
            return this.dbScalesServices.GetAllscalesServices();
        }

        public DataTable GetEmployeeScales(string idScalesService, DateTime startDate, DateTime endDate)
        {
            // Employee scales for one service over a date range.
            return this.dbScalesServices.GetEmployeeScales(idScalesService, startDate, endDate);
        }

        public DataTable GetScalesServicesSchedules(string idScalesServices)
        {
            // Schedules attached to one scale service.
            return this.dbScalesServices.GetScalesServicesSchedules(idScalesServices);
        }

        public DataTable GetScalesServicesSchedulesInfo(string idScalesServices)
        {
            // Companion of GetScalesServicesSchedules with the same id argument, sent to the info
            // query.
            return this.dbScalesServices.GetScalesServicesSchedulesInfo(idScalesServices);
        }

        public DataTable GetScalesServices(string idScalesServices)
        {
            // One scale service by id.
            return this.dbScalesServices.GetScalesServices(idScalesServices);
        }

        public int DelScalesServices(string id_ScalesServices)
        {
            // Deletes a scale service by id.
            return this.dbScalesServices.DelScalesServices(id_ScalesServices);
        }

        /// <summary>
        /// Creates a scale service, with id_Father as its first argument and the string result of
        /// dbScalesServices returned.
        /// </summary>
        public string AddScalesServices(string id_Father,string name, int unitary, string description,
            int minEmp, int maxEmp, int switchTimeLim, int prefTimeLim, string code, string abbre, string xmlRules,
            string idDep,string otherText,DateTime init, DateTime end,
            string clientName,string clientPhone, string clientMail, int servicePeriod,string servType,
            string financeData,string contactPerson, string inspPeriod,string serviceLocal,
            string serviceResp, string characterizationPhysicalSpace,string deliverReport, string reportFrequency, int numberOfHoursPerWorkingDay)
        {
            // Fields keep the declared order; many neighbouring string and int parameters mean a
            // swap would compile unnoticed.
            return this.dbScalesServices.AddScalesServices(id_Father, name, unitary, description,
                minEmp, maxEmp, switchTimeLim, prefTimeLim, code, abbre, xmlRules,
                idDep,otherText, init, end,
                clientName, clientPhone, clientMail, servicePeriod, servType,
                financeData,contactPerson,inspPeriod,serviceLocal,
                serviceResp,characterizationPhysicalSpace,deliverReport, reportFrequency, numberOfHoursPerWorkingDay);
        }

        public int UpdateScalesServices(string id_ScalesServices,string id_Father, string name, int unitary, string description,
            int minEmp, int maxEmp, int switchTimeLim, int prefTimeLim, string code, string abbre, string xmlRules,
            string idDep, string otherText, DateTime init, DateTime end,
            string clientName, string clientPhone, string clientMail, int servicePeriod, string servType,
            string financeData, string contactPerson, string inspPeriod, string serviceLocal,
            string serviceResp, string characterizationPhysicalSpace, string deliverReport,string reportFrequency, int numberOfHoursPerWorkingDay)
        {
            // Same order as AddScalesServices, with id_ScalesServices added in front.
            return this.dbScalesServices.UpdateScalesServices(id_ScalesServices,id_Father,name,unitary,
                description,minEmp,maxEmp,switchTimeLim,prefTimeLim,code,abbre,
                xmlRules,idDep,otherText,init,end,clientName,clientPhone,
                clientMail,servicePeriod,servType,financeData, contactPerson, inspPeriod,serviceLocal,
                serviceResp,characterizationPhysicalSpace,deliverReport,reportFrequency, numberOfHoursPerWorkingDay);
        }

        public int delEmployeeScalesServices(string ScalesServices)
        {
            // The parameter named ScalesServices is forwarded as the key for this delete.
            return this.dbScalesServices.delEmployeeScalesServices(ScalesServices);
        }

        public DataTable GetScalesServicesEmployee(string idScalesServices)
        {
            // Employees attached to the given scale service.
            return this.dbScalesServices.GetScalesServicesEmployee(idScalesServices);
        }

        /// <summary>
        /// The ids arrive in an untyped ArrayList, so the compiler accepts elements of any type.
        /// </summary>
        public int SetEmployeeScalesServices(string idEmployee, ArrayList scalesServicesIds)
        {
            return this.dbScalesServices.SetEmployeeScalesServices(idEmployee, scalesServicesIds);
        }

        public DataTable GetScalesServicesOfEmployee(string idEmployee)
        {
            // Scale services attached to the given employee.
            return this.dbScalesServices.GetScalesServicesOfEmployee(idEmployee);
        }

        #endregion

        #region Schedules



        public DataTable GetScheduleFromEnrollNumberAndDate(int enrollNumber, string idDevice, int year, int  month, int day)
        {
            // The date arrives as separate year, month and day ints rather than a DateTime.
            return this.dbSchedules.GetScheduleFromEnrollNumberAndDate(enrollNumber, idDevice, year, month, day);
        }

        
        /// <summary>
        /// Retorna a lista de dias + turnos + ScaleService de um empregado
        /// </summary>
        public DataTable GetScalesFromEmployeeBetweenDate(string idEmp, DateTime init, DateTime end)
        {
            // Returns the employee's rows between init and end.
            return this.dbSchedules.GetScalesFromEmployeeBetweenDate(idEmp, init, end);
        }

        /// <summary>
        /// Define um turno + scaleService para um empregado num dia
        /// </summary>
        public int SetScaleFromEmployeeDate(string idEmp, string idShift, string idScalesServices, DateTime day)
        {
            // Sets one shift and scale service for one employee on one day.
            return this.dbSchedules.SetScaleFromEmployeeDate(idEmp, idShift, idScalesServices, day);
        }

        /// <summary>
        /// Apaga tudo (turno , scalesServices) de um empregado a 1 data
        /// </summary>
        public int DelAllScalesFromEmployeeDate(string idEmp, DateTime day)
        {
            // Clears the employee's scale entries for that day.
            return this.dbSchedules.DelAllScalesFromEmployeeDate(idEmp, day);
        }


        public DataTable GetSchedule(string idSchedule)
        {
            // Lookup by schedule id; the lookups by name, code and abbreviation follow.
            return this.dbSchedules.GetSchedule(idSchedule);
        }

        public DataTable GetScheduleByName(string name)
        {
            // Exact-name lookup as far as this wrapper goes; matching rules belong to dbSchedules.
            return this.dbSchedules.GetScheduleByName(name);
        }

        public DataTable GetScheduleByCode(string code)
        {
            // Lookup by schedule code.
            return this.dbSchedules.GetScheduleByCode(code);
        }

        public DataTable GetScheduleByAbbreviation(string abbreviation)
        {
            // Lookup by schedule abbreviation.
            return this.dbSchedules.GetScheduleByAbbreviation(abbreviation);
        }

        /// <summary>
        /// profile here is an int, unlike the string profile ids elsewhere, and month again comes
        /// before year.
        /// </summary>
        public DataTable getAllSchedulesProfileMonth(int profile, int month, int year)
        {
            return this.dbSchedules.GetAllSchedulesOfOneMonthAndProfile(profile, month, year);
        }

        /// <summary>
        /// Reads one day's schedule id from a month schedule; day is an int position, matching day1
        /// to day31 in addMonthSchedules.
        /// </summary>
        public string GetTodayIdSchedule(string idMonthSchedules, int day)
        {
            return this.dbSchedules.GetTodayIdSchedule(idMonthSchedules, day);
        }

        public DataTable GetDateIdSchedules(DateTime date)
        {
            // Schedule ids that apply on the given date.
            return this.dbSchedules.GetDateIdSchedules(date);
        }

        public DataTable GetEmployeeScheduleFromDate(string idEmployee, DateTime date)
        {
            // Employee's schedule on the date.
            return this.dbSchedules.GetEmployeeScheduleFromDate(idEmployee, date);
        }
        public DataTable GetEmployeeShiftScheduleFromDate(string idEmployee, DateTime date)
        {
            // Shift variant of the employee schedule lookup.
            return this.dbSchedules.GetEmployeeShiftScheduleFromDate(idEmployee, date);
        }
        #endregion
        #region SchedulesBreaks
        /// <summary>
        /// Creates a break, then links it to idSchedules, and returns the link result string rather
        /// than the break id.
        /// </summary>
        public string addSchedulesBreaks(string idSchedules, string breakType, DateTime duration, DateTime startHour, DateTime stopHour, DateTime startExitHour, DateTime stopExitHour, DateTime startEntryHour, DateTime stopEntryHour, bool countToRemoveLunchHour, bool proccessTimeAndMovs)
        {
            // Must run first because addSchedulesBreaks needs the idBreaks it returns.
            string idBreaks = this.dbSchedules.addBreaks(breakType, duration, startHour, stopHour, startExitHour, stopExitHour, startEntryHour, stopEntryHour, countToRemoveLunchHour, proccessTimeAndMovs);
            return this.dbSchedules.addSchedulesBreaks(idSchedules, idBreaks);
        }

        public int DelSchedulesBreaks(string idSchedule)
        {
            // One-argument overload that removes the break links for a whole schedule.
            return this.dbSchedules.DelSchedulesBreaks(idSchedule);
        }

        public int DelSchedulesBreaks(string idSchedule,string idBreak)
        {
            // Two-argument overload that removes a single schedule-to-break link.
            return this.dbSchedules.DelSchedulesBreaks(idSchedule, idBreak);
        }

        public DataTable getAllSchedulesBreaks()
        {
            // Every schedule-break row, with no filter.
            return this.dbSchedules.GetAllSchedulesBreaks();
        }

        public DataTable getSchedulesBreaks(string idSchedules)
        {
            // Breaks linked to one schedule.
            return this.dbSchedules.GetSchedulesBreaks(idSchedules);
        }


        #endregion

        #region SchedulesChanges

        public string addSchedulesChanges(DateTime date, string idEmployee, string idScheduleAfer,string idSchedueBefore, string comments, int status)
        {
            // Parameter names keep their own spelling; the after id precedes the before id both
            // here and in the call.
            return this.dbSchedules.addSchedulesChanges(date, idEmployee, idScheduleAfer, idSchedueBefore, comments, status);
        }
        public int UpdateSchedulesChanges(string idSchedulesChanges, DateTime date, string idEmployee, string idScheduleAfter, string idSchedueBefore, string comments, int status)
        {
            // Same field order as addSchedulesChanges, keyed by idSchedulesChanges.
            return this.dbSchedules.UpdateSchedulesChanges(idSchedulesChanges, date, idEmployee, idScheduleAfter, idSchedueBefore, comments, status);
        }

        public int UpdateSchedulesChangesStatus(string idSchedulesChanges, int status)
        {
            // Updates only the integer status of a change.
            return this.dbSchedules.UpdateSchedulesChangesStatus(idSchedulesChanges, status);
        }

        public int DelSchedulesChanges(string idSchedulesChanges)
        {
            // Deletes a change by its id.
            return this.dbSchedules.DelSchedulesChanges(idSchedulesChanges);
        }

        public DataTable GetEmployeeScheduleChangeFromDate(string idEmployee, DateTime date)
        {
            // Employee's schedule change on the date.
            return this.dbSchedules.GetEmployeeScheduleChangeFromDate(idEmployee, date);
        }

        public DataTable GetEmployeeScheduleChangeFromDateSAP(string idEmployee, DateTime date)
        {
            // Variant with the same arguments, sent to the dbSchedules query with the SAP suffix.
            return this.dbSchedules.GetEmployeeScheduleChangeFromDateSAP(idEmployee, date);
        }
        #endregion

        #region Resume
        /// <summary>
        /// Stores one day's work summary for an employee, with the fields passed positionally.
        /// </summary>
        public string addWorkResume(
            string idEmployee, 
            DateTime date, 
            string idSchedule, 
            bool onAbsences, 
            bool onVacancies, 
            bool changedSchedule, 
            bool isento, 
            DateTime expectedWorkHours, 
            DateTime efectiveWorkHours, 
            DateTime extraHours, 
            string comments, 
            string resumeInfo, 
            bool late,
            bool fault,
            DateTime lateTime,
            bool existExceptions, 
            DateTime expectedBreakHours, 
            DateTime breakHours,
            int hours, 
            int minutes, 
            bool removeBreakHour, 
            bool extraHoursAproved, 
            string compensation, 
            string fundament,
            DateTime fullEfectiveWorkHours, 
            DateTime hoursPackage, 
            DateTime m1, 
            DateTime m2, 
            DateTime m3, 
            DateTime m4, 
            DateTime m5, 
            DateTime m6, 
            DateTime m7, 
            DateTime m8, 
            DateTime m9,
            DateTime m10,
            DateTime extraDiurnal, 
            DateTime extraStart, 
            DateTime extraEnd, 
            DateTime extraNight, 
            DateTime extraNightStart, 
            DateTime extraNightEnd, 
            DateTime weeklyComplementaryBreakUntil8h, 
            DateTime weeklyComplementaryBreakAfter8h, 
            DateTime holidayUntil8h, 
            DateTime holidayAfter8h, 
            DateTime compensatoryBreak, 
            DateTime weeklyRequiredBreakUntil8h,
            DateTime weeklyRequiredBreakAfter8h, 
            int meal, 
            int compensatoryBreakSeconds, 
            bool isPackageHoursDay, 
            bool hasExceptions,
            string extraHoursToDisplay,
            string textColor,
            string backColor,
            string absenceDescription,
            string absenceDescriptionDetails,
            string absenceDescriptionCode,
            string absenceDescriptionOnlyName,
            DateTime startOfDay,
            DateTime endOfDay,
            DateTime nightWork,
            bool extraHoursManual,
            DateTime extraHoursManualValue,
            bool hasMovementsToApprove,
            bool hasAbsencesToApprove,
            bool hasVacationsToApprove,
            bool hasHoursPackageToApprove,
            bool isHoliday)
        {
            // Arguments match the parameter list one for one. Long runs of DateTime and bool
            // values, such as m1 to m10, mean any reordering compiles, so both lists must change
            // together.
            return this.dbSchedules.addWorkResume(
                idEmployee,
                date,
                idSchedule,
                onAbsences,
                onVacancies,
                changedSchedule,
                isento,
                expectedWorkHours,
                efectiveWorkHours,
                extraHours,
                comments,
                resumeInfo,
                late,
                fault,
                lateTime,
                existExceptions,
                expectedBreakHours,
                breakHours,
                hours,
                minutes,
                removeBreakHour,
                extraHoursAproved,
                compensation,
                fundament,
                fullEfectiveWorkHours,
                hoursPackage,
                m1,
                m2,
                m3,
                m4,
                m5,
                m6,
                m7,
                m8,
                m9,
                m10,
                extraDiurnal,
                extraStart,
                extraEnd,
                extraNight,
                extraNightStart,
                extraNightEnd,
                weeklyComplementaryBreakUntil8h,
                weeklyComplementaryBreakAfter8h,
                holidayUntil8h,
                holidayAfter8h,
                compensatoryBreak,
                weeklyRequiredBreakUntil8h,
                weeklyRequiredBreakAfter8h,
                meal,
                compensatoryBreakSeconds,
                isPackageHoursDay,
                hasExceptions,
                extraHoursToDisplay,
                textColor,
                backColor,
                absenceDescription,
                absenceDescriptionDetails,
                absenceDescriptionCode,
                absenceDescriptionOnlyName,
                startOfDay,
                endOfDay,
                nightWork,
                extraHoursManual,
                extraHoursManualValue,
                hasMovementsToApprove,
                hasAbsencesToApprove,
                hasVacationsToApprove,
                hasHoursPackageToApprove,
                isHoliday);
        }

        #endregion
    }
}
