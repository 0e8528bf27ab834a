/*
 * Turns a requested absence period into absence records for one employee, written through the data
 * layer along with audit entries, approval records and recalculations. ProcessAbsencesToDB reads
 * the reason's rules and rejects periods outside its duration limits with negative codes. It then
 * loads the work resume around the period and walks it one day at a time, fitting each day to the
 * employee's schedule and fixed periods before CalculateAbsenceTime sizes it and
 * addEmployeeAbsences or updateAbsences stores it. GetTotalBreaksTimeOnAbsence measures how much
 * of a list of breaks falls inside a time-of-day window. CheckAddMovementAutomaticInsOuts inserts
 * an automatic movement only when no movement exists near the given instant.
 */
using DataLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Sums how much break time lies inside the absence window, compared by time of day only.
        /// Breaks whose interval is longer than their duration can sit anywhere in their window, so
        /// only TsDuration is counted. Other breaks are counted by how far their EntryHour–ExitHour
        /// span overlaps the window.
        /// </summary>
        private TimeSpan GetTotalBreaksTimeOnAbsence(DateTime absenceStart, DateTime absenceStop, List<BreakDto> breaksList, TimeSpan durationOfBreak)
        {
            // Both ends are moved onto the base date with seconds dropped, so they compare against
            // EntryHour and ExitHour by clock time. For example, 09:30:45 on any day becomes 09:30
            // on day 1 of year 1, which assumes the break hours sit on that same base date.
            DateTime startTime = new DateTime(1, 1, 1, absenceStart.Hour, absenceStart.Minute, 0);
            DateTime stopTime = new DateTime(1, 1, 1, absenceStop.Hour, absenceStop.Minute, 0);
            TimeSpan totalBreaksTime = new TimeSpan();

            foreach (var breakDto in breaksList)
            {
                // Breaks with this flag set add nothing to the total.
                if (!breakDto.ProccessTimeAndMovs)
                {
                    // A window wider than the duration marks a break that can be taken anywhere
                    // inside that window.
                    if (breakDto.TsInterval > breakDto.TsDuration)
                    {
                        // A movable break counts only when the durationOfBreak passed in is
                        // shorter than the break's own duration; otherwise it adds zero.
                        if (durationOfBreak < breakDto.TsDuration)
                        {
                            // If the whole break window lies inside the absence, the full duration
                            // counts. With an absence of 08:00–17:00 and a 60-minute break allowed
                            // in 12:00–14:00, 60 minutes are added.
                            if (startTime <= breakDto.EntryHour && stopTime >= breakDto.ExitHour)
                            {
                                totalBreaksTime = totalBreaksTime.Add(breakDto.TsDuration);
                            }
                            else
                            {
                                // If the window opens before the absence, the break is assumed to
                                // start at EntryHour, and only the part after startTime counts.
                                // With a window from 07:30, a 60-minute duration and a start of
                                // 08:00, 08:30 − 08:00 = 30 minutes are added, and continue skips
                                // the end-side check.
                                if (breakDto.EntryHour < startTime)
                                {
                                    var d = breakDto.EntryHour;
                                    if (d.AddMinutes(breakDto.TsDuration.TotalMinutes) > startTime)
                                    {
                                        d = breakDto.EntryHour;

                                        d = d.AddMinutes(breakDto.TsDuration.TotalMinutes);

                                        var totalTimeBreakInAbsence = d.Subtract(startTime);
                                        totalBreaksTime = totalBreaksTime.Add(totalTimeBreakInAbsence);
                                        continue;
                                    }
                                }

                                // If the window closes after the absence, the break is assumed to
                                // end at ExitHour, and only the part before stopTime counts. With
                                // a window to 18:00, a 60-minute duration and a stop of 17:30, the
                                // break runs 17:00–18:00 and 17:30 − 17:00 = 30 minutes are added.
                                if (breakDto.ExitHour > stopTime)
                                {
                                    var d = breakDto.ExitHour;
                                    if (d.AddMinutes(-breakDto.TsDuration.TotalMinutes) < stopTime)
                                    {
                                        d = breakDto.ExitHour;

                                        var totalTimeBreakInAbsence = stopTime.Subtract(d.AddMinutes(-breakDto.TsDuration.TotalMinutes));
                                        totalBreaksTime = totalBreaksTime.Add(totalTimeBreakInAbsence);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A fixed break that lies fully inside the absence counts its span, capped
                        // at TsDuration.
                        if (startTime <= breakDto.EntryHour && stopTime >= breakDto.ExitHour)
                        {
                            var d = breakDto.ExitHour;
                            var exitB = d.Subtract(breakDto.EntryHour);
                            if( exitB > breakDto.TsDuration )
                            {
                                exitB = breakDto.TsDuration;
                            }
                            totalBreaksTime = totalBreaksTime.Add(exitB);
                        }
                        else if (breakDto.EntryHour < startTime && breakDto.ExitHour > startTime)
                        {
                            var d = breakDto.ExitHour > stopTime ? stopTime : breakDto.ExitHour;
                            var totalTimeBreakInAbsence = d.Subtract(startTime);
                            totalBreaksTime = totalBreaksTime.Add(totalTimeBreakInAbsence);
                        }
                        else if (breakDto.ExitHour > stopTime && breakDto.EntryHour < stopTime)
                        {
                            var totalTimeBreakInAbsence = stopTime.Subtract(breakDto.EntryHour);
                            totalBreaksTime = totalBreaksTime.Add(totalTimeBreakInAbsence);
                        }
                    }
                }
            }

            // Returns zero when the list is empty or no break overlaps the window.
            return totalBreaksTime;
        }

        /// <summary>
        /// Returns an ArrayList built as follows. Failed reason limits return at once with one
        /// code: -2 or -3 for too few or too many days, -4 or -5 for too few or too many minutes.
        /// Otherwise the list gets -6 for each locked day, 99 for each day refused for lack of
        /// vacation balance, and the return value of each addEmployeeAbsences or updateAbsences
        /// call. insert chooses between creating records and editing idAbsence. diasSeguidos keeps
        /// days that have no schedule.
        /// </summary>
        public ArrayList ProcessAbsencesToDB(string idEmployee, DateTime startDate, DateTime endDate, string reason, string justification, bool approved, bool insert,
            string idAbsence, bool diasSeguidos, string absenceJustificationPath, bool approvedBySuperior, bool isToApprove, out string idAbsencesList, string idEmployeeToDoTheAction = "", string app = ""
            )
        {
            // The out value is set before any early return, and each new absence id is appended to
            // it followed by a semicolon.
            idAbsencesList = "";
            // An empty actor defaults to the logged-in employee. The actor decides whether the
            // employee-level day lock applies, and it is passed to the approval and tracking
            // calls.
            if (idEmployeeToDoTheAction == "")
            {
                idEmployeeToDoTheAction = _logic.EmployeeDetails.Employee.IdEmployees.ToString();
            }

            // A null, empty or single-space justification is replaced by a timestamp text, with
            // one prefix for inserts and another for edits.
            if (string.IsNullOrEmpty(justification) || justification == " ")
            {
                if (insert)
                {
                    justification = "Criada em " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    justification = "Editada em " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }

            // The loop cursor keeps startDate's time of day. Each step adds one day, and the loop
            // stops once the cursor passes endDate.
            DateTime dtAux = startDate;
            ArrayList absencesList = new ArrayList();
            bool possibleFoundedHolidayInResume = false;

            // This is set when the period covers different dates and lasts more than 24 hours. For
            // example, 08:00 on one day to 17:00 the next is 33 hours, so it is true, while 23:00
            // to 22:00 the next day is 23 hours, so it is false. When true, the per-day resume
            // lookup is skipped and every day uses the schedule's full entry and exit hours.
            if ((startDate.Date < endDate.Date) && endDate.Subtract(startDate).TotalHours > 24)
            {
                possibleFoundedHolidayInResume = true;
            }

            //Get Reason Properties
            DataTable dtReason = _logic.DbMethods.getReasonsById(reason);
            // These defaults stay in place when the reason is not found, so no limit is enforced
            // and no reason-specific behavior applies.
            bool adjustFixedPeriod = false;//"true|false";
            bool separateFixedPeriod = false;//"true|false";
            bool discountFromVacations = false; //"true|false";
            int minDuration = 0;// "int";
            int maxDuration = 0;// "int";
            int minDurationInMinutes = 0; //"int";
            int maxDurationInMinutes = 0; //"int";
            bool deleteVacationDay = false; //"true|false";
            bool addAbsencesOnHolidaysIfHaveSchedule = false; //"true|false";
            string reasonCode = "";

            if (dtReason != null && dtReason.Rows.Count > 0)
            {
                // All columns share one try block. If a conversion fails, the values read before
                // it are kept and the rest keep their defaults.
                try
                {
                    adjustFixedPeriod = Convert.ToBoolean(dtReason.Rows[0]["adjustFixedPeriod"]);
                    separateFixedPeriod = Convert.ToBoolean(dtReason.Rows[0]["separateFixedPeriod"]);
                    discountFromVacations = Convert.ToBoolean(dtReason.Rows[0]["discountFromVacations"]);
                    minDuration = Convert.ToInt32(dtReason.Rows[0]["minDuration"]);
                    maxDuration = Convert.ToInt32(dtReason.Rows[0]["maxDuration"]);
                    minDurationInMinutes = Convert.ToInt32(dtReason.Rows[0]["minDurationMinutes"]);
                    maxDurationInMinutes = Convert.ToInt32(dtReason.Rows[0]["maxDurationMinutes"]);
                    deleteVacationDay = Convert.ToBoolean(dtReason.Rows[0]["deleteVacationDay"]);
                    addAbsencesOnHolidaysIfHaveSchedule = Convert.ToBoolean(dtReason.Rows[0]["addAbsencesOnHolidaysIfHaveSchedule"]);
                    reasonCode = dtReason.Rows[0]["code"].ToString();
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error obtain reasons properties, use false.", ex);
                }
            }

            // The limit checks measure the whole span endDate − startDate, and a value of zero
            // disables a check. With minDuration 2, the span 08:00 on one day to 17:00 the next is
            // 1.375 days, so -2 is returned and nothing is written.
            if (minDuration > 0)
            {
                if ((endDate - startDate).TotalDays < minDuration)
                {
                    absencesList.Add(-2);
                    return absencesList;
                }
            }

            if (maxDuration > 0)
            {
                if ((endDate - startDate).TotalDays > maxDuration)
                {
                    absencesList.Add(-3);
                    return absencesList;
                }
            }

            // The minute limits work the same way. With minDurationInMinutes 60, a 30-minute
            // request returns -4.
            if (minDurationInMinutes > 0)
            {
                if ((endDate - startDate).TotalMinutes < minDurationInMinutes)
                {
                    absencesList.Add(-4);
                    return absencesList;
                }
            }

            if (maxDurationInMinutes > 0)
            {
                if ((endDate - startDate).TotalMinutes > maxDurationInMinutes)
                {
                    absencesList.Add(-5);
                    return absencesList;
                }
            }

            //Get clockings records in the period
            DataTable dtClockingsDays = _logic.DbMethods.GetWorkResume(startDate.Date.AddDays(-1), endDate.Date.AddDays(2).AddSeconds(-1), idEmployee, "", false, false, false, false, false, false);

            // The resume covers the day before startDate through the last second of the day after
            // endDate. The name comes from its first row, falls back to the employee table, and is
            // used only in the audit texts.
            string employeeName = dtClockingsDays != null && dtClockingsDays.Rows.Count > 0 ? dtClockingsDays.Rows[0]["emplName"].ToString() : "";
            if (string.IsNullOrEmpty(employeeName))
            {
                DataTable emplTemp = _logic.DbMethods.getEmployee(idEmployee, false);

                if (emplTemp != null && emplTemp.Rows.Count > 0)
                {
                    employeeName = emplTemp.Rows[0]["name"].ToString();
                }
            }

            // Each pass handles one calendar day and either writes an absence, records a status
            // code, or skips the day.
            while (dtAux <= endDate)
            {
                // This is the day's effective date. It starts as the cursor and is replaced below
                // by the resume row's date when a row matches.
                DateTime dtHolidayAux = dtAux;

                DataRow[] rsAuxClk = null;
                // No row is looked up when the resume is empty, when the period spans more than 24
                // hours, or when the request is a single day from hour 0 to hour 23.
                if (dtClockingsDays != null && dtClockingsDays.Rows.Count > 0 && !possibleFoundedHolidayInResume)
                {
                    //See records per date
                    if (!(startDate.Date == endDate.Date && startDate.Hour == 0 && endDate.Hour == 23))
                    {
                        // The cursor is formatted into a string literal, so only resume rows whose
                        // startOfDay–endOfDay window contains that instant are selected.
                        rsAuxClk = dtClockingsDays.Select($"'{dtAux}' >= startOfDay AND '{dtAux}' <= endOfDay ");
                    }
                }

                // This step runs before the schedule and lock checks, so it applies on every day
                // the loop visits. It deletes only the first vacation record found on the day.
                if (deleteVacationDay)
                {
                    DateTime startOfDayVacation = new DateTime(dtAux.Year, dtAux.Month, dtAux.Day, 0, 0, 0);
                    DateTime endOfDayVacation = new DateTime(dtAux.Year, dtAux.Month, dtAux.Day, 23, 59, 59);
                    DataTable dtVacationToDel = _logic.DbMethods.getEmployeeVacationsByPeriod(idEmployee, startOfDayVacation, endOfDayVacation);
                    if (dtVacationToDel != null && dtVacationToDel.Rows.Count > 0)
                    {
                        var idVacationToDel = dtVacationToDel.Rows[0]["idVacations"].ToString();
                        var numberDays = SharedUtils.GetDouble(dtVacationToDel.Rows[0]["numberDays"], 0);

                        // Vacation records of less than one day are left in place.
                        if (numberDays >= 1)
                        {
                            _logic.DbMethods.delEmployeeVacations(idEmployee, idVacationToDel);

                            //update the resume with -1 day more
                            DataTable dtResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, dtAux.Year);
                            // Rewrites the year's vacation resume with used reduced by the deleted
                            // days and every other field passed back as read. For example, used 10
                            // with numberDays 1 becomes 9.
                            if (dtResume != null && dtResume.Rows.Count > 0)
                            {
                                _logic.DbMethods.UpdateVacationsResume(dtResume.Rows[0]["idVacationsResume"].ToString(), idEmployee, dtAux.Year,
                                    SharedUtils.GetDouble(dtResume.Rows[0]["total"], 0), SharedUtils.GetDouble(dtResume.Rows[0]["used"], 0) - numberDays, SharedUtils.GetDouble(dtResume.Rows[0]["older"], 0), dtResume.Rows[0]["code"].ToString(),             //total; used; older
                                    dtResume.Rows[0]["notes"].ToString());                //code; notes
                            }
                        }
                    }
                }

                if (rsAuxClk != null && rsAuxClk.Length > 0)
                {
                    // The resume row's own date takes the place of the cursor's date.
                    dtHolidayAux = Convert.ToDateTime(rsAuxClk[0]["date"].ToString());
                }

                // Holiday status comes from the matched resume row when there is one, otherwise
                // from the date.
                bool isHoliday = GetHolidayFromWorkResume(rsAuxClk != null && rsAuxClk.Length > 0 ? rsAuxClk[0] : null, dtHolidayAux.Date, idEmployee);

                Schedules schedules = new Schedules(_logic, idEmployee, dtHolidayAux, true, true, false, false);

                // Without diasSeguidos, unscheduled days are skipped, and scheduled holidays are
                // skipped unless the reason allows absences on them. With diasSeguidos, every day
                // continues.
                if (!diasSeguidos)
                {
                    if (schedules.SchedulesDto.EmployeeHasSchedule && isHoliday)
                    {
                        //Add absences only if not have holiday in the day or have holiday selected to have absences
                        if (!addAbsencesOnHolidaysIfHaveSchedule)
                        {
                            dtAux = dtAux.AddDays(1);
                            continue;
                        }
                    }
                    else if (!schedules.SchedulesDto.EmployeeHasSchedule)
                    {
                        dtAux = dtAux.AddDays(1);
                        continue;
                    }
                }

                //check if day is locked
                if (_logic.DbMethods.CheckIfDayIsLocked(idEmployee, dtHolidayAux) || (idEmployee == idEmployeeToDoTheAction && _logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, dtHolidayAux)))
                {
                    // A locked day records -6 and is skipped, so the list can mix -6 entries with
                    // stored results. The employee-level lock is checked only when employees act
                    // on their own absences.
                    absencesList.Add(-6);
                    dtAux = dtAux.AddDays(1);
                    continue;
                }

                // Scheduled days get an absence fitted to the schedule hours.
                if (schedules.SchedulesDto.EmployeeHasSchedule)
                {

                    //If is in a weekSchedule and the schedule does not have any period of time defined
                    //Set the min time as average  (minTimeToWork/5days)
                    DateTime minWorkHours = schedules.SchedulesDto.MinWorkHours;
                    // For week schedules whose daily minimum is zero, a weekday that is not a
                    // holiday gets one fifth of the weekly minimum's time of day. For example,
                    // 20:00 gives 4 hours. Weekends and holidays keep zero.
                    if (schedules.SchedulesDto.WeekSchedule && minWorkHours.Hour == 0 && minWorkHours.Minute == 0 && minWorkHours.Second == 0)
                    {
                        if (dtHolidayAux.DayOfWeek != DayOfWeek.Saturday && dtHolidayAux.DayOfWeek != DayOfWeek.Sunday)
                        {
                            if (!isHoliday)
                            {
                                var avgTimeInWeek = schedules.SchedulesDto.MinWeekWorkHours.TimeOfDay.TotalHours / 5;
                                minWorkHours = minWorkHours.AddHours(avgTimeInWeek);
                            }
                        }
                    }

                    TimeSpan breakHours = new TimeSpan(0, 0, 0, 0);
                    // Break hours come from the resume row's breakHours time of day, and stay zero
                    // when no row matched.
                    if (rsAuxClk != null && rsAuxClk.Length > 0)
                    {
                        var breakDate = Convert.ToDateTime(rsAuxClk[0]["breakHours"]);
                        breakHours = new TimeSpan(breakDate.Hour, breakDate.Minute, breakDate.Second);
                    }

                    DateTime startAux, stopAux;
                    // Long spans take the schedule's full entry and exit hours. Otherwise both
                    // requested ends are clamped into the schedule window. A request of
                    // 07:00–18:00 against 09:00–17:00 becomes 09:00–17:00, and 18:00–19:00
                    // collapses to 17:00–17:00.
                    if (possibleFoundedHolidayInResume)
                    {
                        startAux = schedules.SchedulesDto.EntryHourDate;
                        stopAux = schedules.SchedulesDto.ExitHourDate;
                    }
                    else
                    {
                        startAux = startDate;
                        stopAux = endDate;
                        if (startAux < schedules.SchedulesDto.EntryHourDate)
                        {
                            startAux = schedules.SchedulesDto.EntryHourDate;
                        }

                        if (startAux > schedules.SchedulesDto.ExitHourDate)
                        {
                            startAux = schedules.SchedulesDto.ExitHourDate;
                        }

                        if (stopAux < schedules.SchedulesDto.EntryHourDate)
                        {
                            stopAux = schedules.SchedulesDto.EntryHourDate;
                        }

                        if (stopAux > schedules.SchedulesDto.ExitHourDate)
                        {
                            stopAux = schedules.SchedulesDto.ExitHourDate;
                        }
                    }

                    //FIXED HOUR PERIOD - adjust hours acording to fixed period
                    if (adjustFixedPeriod)
                    {
                        // This applies when the reason is adjusted to fixed periods and the
                        // schedule defines both of them.
                        if (schedules.SchedulesDto.Fixed1 && schedules.SchedulesDto.Fixed2)
                        {
                            // Each fixed period is intersected with the clamped range and stored
                            // as a separate absence, and a period is skipped if the intersection
                            // is empty. With periods 09:00–13:00 and 14:00–18:00 and a range of
                            // 10:00–16:00, the records are 10:00–13:00 and 14:00–16:00.
                            if (separateFixedPeriod)
                            {
                                //PERIOD 1
                                DateTime startAuxLocal = schedules.SchedulesDto.FixedStart1Date;
                                DateTime stopAuxLocal = schedules.SchedulesDto.FixedStop1Date;

                                if (startAuxLocal < startAux)
                                {
                                    startAuxLocal = startAux;
                                }

                                if (stopAuxLocal > stopAux)
                                {
                                    stopAuxLocal = stopAux;
                                }
                                if (startAuxLocal < stopAuxLocal)
                                {
                                    // The computed span is stored split into days, hours and
                                    // minutes, so seconds are not stored.
                                    TimeSpan totalHoras = CalculateAbsenceTime(schedules.SchedulesDto, dtHolidayAux, startAuxLocal, stopAuxLocal, breakHours);

                                    //Into historic
                                    var audit_PT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);
                                    var audit_EN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);
                                    var audit_FR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);
                                    var audit_ES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);

                                    // Writes one audit entry with texts in four languages, the
                                    // logged-in user's id, and "APP" when no app name is given.
                                    addSystemAudit(
                                        "4a6e396f-1d89-4f5d-b315-097aa408b855",
                                        audit_PT,
                                        audit_EN,
                                        audit_FR,
                                        audit_ES,
                                        _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                                    string tabAbsencesTemp3;
                                    absencesList.Add(_logic.DbMethods.addEmployeeAbsences(idEmployee, startAuxLocal, stopAuxLocal, totalHoras.Days, reason, justification,
                                                             approved, totalHoras.Hours, totalHoras.Minutes, absenceJustificationPath, out tabAbsencesTemp3, approvedBySuperior));

                                    // The new id is appended to the semicolon-separated out value.
                                    idAbsencesList += tabAbsencesTemp3 + ";";

                                    // Contingent values are recalculated from the start of this
                                    // period.
                                    RecalcEmployeeContingentValues(idEmployee, startAuxLocal, reason);
                                }

                                //PERIOD 2
                                startAuxLocal = schedules.SchedulesDto.FixedStart2Date;
                                stopAuxLocal = schedules.SchedulesDto.FixedStop2Date;

                                if (startAuxLocal < startAux)
                                {
                                    startAuxLocal = startAux;
                                }

                                if (stopAuxLocal > stopAux)
                                {
                                    stopAuxLocal = stopAux;
                                }

                                // Period 2 is handled the same way as period 1, each against the
                                // same clamped range.
                                if (startAuxLocal < stopAuxLocal)
                                {
                                    //Into historic
                                    var audit_PT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);
                                    var audit_EN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);
                                    var audit_FR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);
                                    var audit_ES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAuxLocal), Utils.DateTimeToString(stopAuxLocal), employeeName);

                                    TimeSpan totalHoras = CalculateAbsenceTime(schedules.SchedulesDto, dtHolidayAux, startAuxLocal, stopAuxLocal, breakHours);

                                    addSystemAudit(
                                        "4a6e396f-1d89-4f5d-b315-097aa408b855",
                                        audit_PT,
                                        audit_EN,
                                        audit_FR,
                                        audit_ES,
                                        _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                                    string tabAbsencesTemp3;
                                    absencesList.Add(_logic.DbMethods.addEmployeeAbsences(idEmployee, startAuxLocal, stopAuxLocal, totalHoras.Days, reason, justification,
                                                        approved, totalHoras.Hours, totalHoras.Minutes, absenceJustificationPath, out tabAbsencesTemp3, approvedBySuperior));

                                    idAbsencesList += tabAbsencesTemp3 + ";";

                                    RecalcEmployeeContingentValues(idEmployee, startAuxLocal, reason);
                                }

                                // The day's data is recalculated once, after both periods, when
                                // automatic recalculation is enabled.
                                if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                                {
                                    RecalcData(null, idEmployee, dtHolidayAux, dtHolidayAux, false, false, null);
                                }
                                // The continue skips all of the day's processing below, including
                                // the cap, the vacation check and the approval calls.
                                dtAux = dtAux.AddDays(1);
                                continue;
                            }
                            else
                            {
                                // Without separation, the range is limited to run from FixedStart1
                                // to FixedStop2, and ends that fall in the gap snap to its edges.
                                // With periods 09:00–13:00 and 14:00–18:00, a start of 13:30
                                // becomes 14:00 and a stop of 13:30 becomes 13:00.
                                if (startAux < schedules.SchedulesDto.FixedStart1Date)
                                {
                                    startAux = schedules.SchedulesDto.FixedStart1Date;
                                }
                                if (stopAux > schedules.SchedulesDto.FixedStop2Date)
                                {
                                    stopAux = schedules.SchedulesDto.FixedStop2Date;
                                }

                                if (startAux > schedules.SchedulesDto.FixedStop1Date && startAux < schedules.SchedulesDto.FixedStart2Date)
                                {
                                    startAux = schedules.SchedulesDto.FixedStart2Date;
                                }
                                if (stopAux < schedules.SchedulesDto.FixedStart2Date && stopAux > schedules.SchedulesDto.FixedStop1Date)
                                {
                                    stopAux = schedules.SchedulesDto.FixedStop1Date;
                                }
                            }
                        }
                        else if (schedules.SchedulesDto.Fixed1)
                        {
                            // With only period 1 defined, the range is clamped into it.
                            if (startAux < schedules.SchedulesDto.FixedStart1Date)
                            {
                                startAux = schedules.SchedulesDto.FixedStart1Date;
                            }

                            if (stopAux > schedules.SchedulesDto.FixedStop1Date)
                            {
                                stopAux = schedules.SchedulesDto.FixedStop1Date;
                            }
                        }
                        else if (schedules.SchedulesDto.Fixed2)
                        {
                            // With only period 2 defined, the range is clamped into it.
                            if (startAux < schedules.SchedulesDto.FixedStart2Date)
                            {
                                startAux = schedules.SchedulesDto.FixedStart2Date;
                            }

                            if (stopAux > schedules.SchedulesDto.FixedStop2Date)
                            {
                                stopAux = schedules.SchedulesDto.FixedStop2Date;
                            }
                        }
                    }

                    // The absence length for the fitted range, with the day's break hours passed
                    // in.
                    TimeSpan totalTime = CalculateAbsenceTime(schedules.SchedulesDto, dtHolidayAux, startAux, stopAux, breakHours);

                    // The cap is the daily minimum plus the whole days in totalTime, so multi-day
                    // spans are not cut to one day. With a minimum of 8h, 9h becomes 8h, while 1
                    // day 3h is capped at 1 day 8h and is unchanged.
                    TimeSpan minTimeToWork = new TimeSpan(minWorkHours.Hour, minWorkHours.Minute, minWorkHours.Second);

                    //Adicionar dias no calculo das ausencias
                    minTimeToWork = minTimeToWork.Add(TimeSpan.FromDays(totalTime.Days));

                    //limit to the expected worked hours
                    if (totalTime > minTimeToWork)
                    {
                        totalTime = minTimeToWork;
                    }

                    //If in a period of vacations - discount this ausence from the period if is to discount in the vacations
                    if (discountFromVacations)
                    {
                        //Check if exists vacations
                        DataTable dtVacResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);

                        // If no resume exists for startDate's year, it is computed and read again.
                        // That year is used on every day of the loop.
                        if (dtVacResume.Rows.Count < 1)
                        {
                            //Chamar CalcCalcVacationsResume
                            _logic.Core.CalcVacationsResume(idEmployee, startDate.Year);

                            dtVacResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);
                        }

                        // Available balance is total + older − used, where older counts only if
                        // olderApproved. For example, total 22, unapproved older 3 and used 20
                        // gives 2.
                        double vacTotal = SharedUtils.GetDouble(dtVacResume.Rows[0]["total"], 0);
                        double vacOlder = SharedUtils.GetDouble(dtVacResume.Rows[0]["older"], 0);
                        if (!Convert.ToBoolean(dtVacResume.Rows[0]["olderApproved"]))
                        {
                            vacOlder = 0;
                        }
                        double vacUsed = SharedUtils.GetDouble(dtVacResume.Rows[0]["used"], 0);
                        double vacAvail = vacTotal + vacOlder - vacUsed;

                        //check if resume have available days...if not - dont assign and dont finish the absence

                        if (totalTime.Days > 0 || totalTime.TotalHours > (minTimeToWork.TotalHours / 2))
                        {
                            // An absence with whole days, or longer than half the cap, needs at
                            // least one available day. For example, with a cap of 8h, 5h and a
                            // balance of 0.5 records 99 and the day is skipped without writing.
                            if (vacAvail < 1)
                            {
                                absencesList.Add(99);
                                dtAux = dtAux.AddDays(1);
                                continue;
                            }
                        }
                        else
                        {
                            // Shorter absences need only a positive balance, so 3h against a
                            // balance of 0.5 goes ahead.
                            if (vacAvail <= 0)
                            {
                                absencesList.Add(99);
                                dtAux = dtAux.AddDays(1);
                                continue;
                            }
                        }
                    }

                    //Ajustar inicio ou fim da ausencia (only for isento or weekSchedule)
                    if (schedules.SchedulesDto.Isento || schedules.SchedulesDto.WeekSchedule)
                    {
                        // For exempt or week schedules, the range is rebuilt from the capped
                        // length, anchored at the stop when StartPreviousDay is set and at the
                        // start otherwise. Only the hours, minutes and seconds are used, so a
                        // start of 09:00 with 4h30 gives a stop of 13:30.
                        if (schedules.SchedulesDto.StartPreviousDay)
                        {
                            startAux = stopAux.AddHours(-totalTime.Hours).AddMinutes(-totalTime.Minutes).AddSeconds(-totalTime.Seconds);
                        }
                        else
                        {
                            stopAux = startAux.AddHours(totalTime.Hours).AddMinutes(totalTime.Minutes).AddSeconds(totalTime.Seconds);
                        }
                    }

                    //Inserir ausencia
                    string tabAbsencesTemp;

                    // Insert path: a new record is created and its id is appended to the out
                    // value.
                    if (insert)
                    {
                        //Into historic
                        var audit_PT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);
                        var audit_EN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);
                        var audit_FR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);
                        var audit_ES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);

                        addSystemAudit(
                            "4a6e396f-1d89-4f5d-b315-097aa408b855",
                            audit_PT,
                            audit_EN,
                            audit_FR,
                            audit_ES,
                            _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                        // The list receives whatever addEmployeeAbsences returns for this day.
                        absencesList.Add(_logic.DbMethods.addEmployeeAbsences(idEmployee, startAux, stopAux, totalTime.Days, reason, justification,
                                                                approved, totalTime.Hours, totalTime.Minutes, absenceJustificationPath, out tabAbsencesTemp, approvedBySuperior));
                        idAbsencesList += tabAbsencesTemp + ";";

                        // Contingent values and, when enabled, the day's data are recalculated for
                        // the effective date.
                        RecalcEmployeeContingentValues(idEmployee, dtHolidayAux, reason);

                        if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                        {
                            RecalcData(null, idEmployee, dtHolidayAux, dtHolidayAux, false, false, null);
                        }
                    }
                    else
                    {
                        // Edit path: the existing idAbsence is rewritten with this day's range,
                        // and its id is not appended to the out value.
                        tabAbsencesTemp = idAbsence;

                        //Into historic
                        var audit_PT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);
                        var audit_EN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);
                        var audit_FR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);
                        var audit_ES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), "(" + reasonCode + ") " + Utils.DateTimeToString(startAux), Utils.DateTimeToString(stopAux), employeeName);

                        // The edit audit uses a different audit identifier from the insert path.
                        addSystemAudit(
                            "4a6e396f-1d89-4f5d-b315-097aa408b857",
                            audit_PT,
                            audit_EN,
                            audit_FR,
                            audit_ES,
                            _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                        // The list receives whatever updateAbsences returns for this day.
                        absencesList.Add(_logic.DbMethods.updateAbsences(idAbsence, startAux, stopAux, totalTime.Days, reason, justification,
                                                        approved, totalTime.Hours, totalTime.Minutes, idEmployee, absenceJustificationPath, approvedBySuperior));

                        RecalcEmployeeContingentValues(idEmployee, dtHolidayAux, reason);

                        if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                        {
                            RecalcData(null, idEmployee, dtHolidayAux, dtHolidayAux, false, false, null);
                        }
                    }

                    // Approval and tracking records are keyed by the day's record id, which is
                    // either the new id or idAbsence.
                    AddOrUpdateApprovals("absences", tabAbsencesTemp,
                            idEmployeeToDoTheAction, idEmployee, approved, isToApprove);
                    CheckTrackingRequests(tabAbsencesTemp, "absences", idEmployee, approved, false, idEmployeeToDoTheAction);
                }
                else
                {
                    // With diasSeguidos, an unscheduled day gets a whole-day record placed at a
                    // single instant.
                    if (diasSeguidos)
                    {
                        // The record defaults to noon of the effective date.
                        DateTime tempDtAux = new DateTime(dtHolidayAux.Year, dtHolidayAux.Month, dtHolidayAux.Day, 12, 0, 0);

                        DateTime startOfActiveDay = new DateTime(dtHolidayAux.Year, dtHolidayAux.Month, dtHolidayAux.Day, 00, 0, 0);

                        //Check hour to change day
                        DataTable dtSchedulesTemp;
                        bool hasReduced, switchDays;
                        // The previous day's schedule can move the start of the active day. With
                        // hourToChangeDay at 06:00, the limit is the day before 06:00, plus one
                        // day, minus one second, which is 05:59:59, so the active day starts at
                        // 06:00. With startPreviousDay set, the limit falls a day earlier and
                        // midnight stays the start.
                        if (HasEmployeeSchedule(idEmployee, dtHolidayAux.AddDays(-1), out dtSchedulesTemp, out hasReduced, out switchDays))
                        {
                            DateTime hourToChangeDay = Convert.ToDateTime(dtSchedulesTemp.Rows[0]["hourToChangeDay"]);
                            bool startPreviousDay = Convert.ToBoolean(dtSchedulesTemp.Rows[0]["startPreviousDay"]);

                            DateTime startOfPreviousDay = new DateTime(tempDtAux.AddDays(-1).Year, tempDtAux.AddDays(-1).Month, tempDtAux.AddDays(-1).Day, 00, 0, 0);
                            DateTime dtAux2 = startOfPreviousDay.AddHours(hourToChangeDay.Hour).AddMinutes(hourToChangeDay.Minute);

                            if (startPreviousDay)
                            {
                                dtAux2 = dtAux2.AddDays(-1);
                            }

                            dtAux2 = dtAux2.AddDays(1).AddSeconds(-1);

                            if (startOfActiveDay < dtAux2)
                            {
                                startOfActiveDay = dtAux2.AddSeconds(1);
                            }
                        }
                        else
                        {
                            //Check for the previous day (cause if in array is blank, was checked after and used the first date not starting from startOfDay
                            if (HasEmployeeSchedule(idEmployee, dtHolidayAux.AddDays(-2), out dtSchedulesTemp, out switchDays, out hasReduced))
                            {
                                DateTime hourToChangeDay = Convert.ToDateTime(dtSchedulesTemp.Rows[0]["hourToChangeDay"]);
                                bool startPreviousDay = Convert.ToBoolean(dtSchedulesTemp.Rows[0]["startPreviousDay"]);

                                DateTime startOfPreviousDay = new DateTime(tempDtAux.AddDays(-1).Year, tempDtAux.AddDays(-1).Month, tempDtAux.AddDays(-1).Day, 00, 0, 0);
                                DateTime dtAux2 = startOfPreviousDay.AddHours(hourToChangeDay.Hour).AddMinutes(hourToChangeDay.Minute);

                                if (startPreviousDay)
                                {
                                    dtAux2 = dtAux2.AddDays(-1);
                                }

                                dtAux2 = dtAux2.AddDays(1).AddSeconds(-1);

                                if (startOfActiveDay < dtAux2)
                                {
                                    startOfActiveDay = dtAux2.AddSeconds(1);
                                }
                            }
                        }

                        // Noon before the active day's start moves to that start. For example,
                        // with an active day starting at 14:00, the record goes at 14:00. A time
                        // more than a day past the start resets to it.
                        if (tempDtAux < startOfActiveDay)
                        {
                            tempDtAux = startOfActiveDay;
                        }
                        else if (tempDtAux > startOfActiveDay.AddDays(1))
                        {
                            tempDtAux = startOfActiveDay;
                        }

                        string tabAbsencesTemp2;

                        // Insert path: the record has equal start and stop, one day, and zero
                        // hours and minutes, and its id is appended to the out value.
                        if (insert)
                        {
                            //Into historic
                            var audit_PT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);
                            var audit_EN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);
                            var audit_FR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);
                            var audit_ES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);

                            addSystemAudit(
                                "4a6e396f-1d89-4f5d-b315-097aa408b855",
                                audit_PT,
                                audit_EN,
                                audit_FR,
                                audit_ES,
                                _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                            //For 1 day
                            absencesList.Add(_logic.DbMethods.addEmployeeAbsences(idEmployee, tempDtAux, tempDtAux, 1, reason, justification,
                                                                                        approved, 0, 0, absenceJustificationPath, out tabAbsencesTemp2, approvedBySuperior));

                            idAbsencesList += tabAbsencesTemp2 + ";";

                            RecalcEmployeeContingentValues(idEmployee, dtHolidayAux, reason);

                            if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                            {
                                RecalcData(null, idEmployee, dtHolidayAux, dtHolidayAux, false, false, null);
                            }
                        }
                        else
                        {
                            // Edit path: idAbsence is rewritten as a one-day record at the chosen
                            // instant.
                            tabAbsencesTemp2 = idAbsence;

                            //Into historic
                            var audit_PT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);
                            var audit_EN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);
                            var audit_FR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);
                            var audit_ES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), "(" + reasonCode + ") " + Utils.DateTimeToString(tempDtAux), Utils.DateTimeToString(tempDtAux), employeeName);

                            addSystemAudit(
                                "4a6e396f-1d89-4f5d-b315-097aa408b857",
                                audit_PT,
                                audit_EN,
                                audit_FR,
                                audit_ES,
                                _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                            //For 1 day
                            absencesList.Add(_logic.DbMethods.updateAbsences(idAbsence, tempDtAux, tempDtAux, 1, reason, justification,
                                                                    approved, 0, 0, idEmployee, absenceJustificationPath, approvedBySuperior));

                            RecalcEmployeeContingentValues(idEmployee, dtHolidayAux, reason);

                            if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                            {
                                RecalcData(null, idEmployee, dtHolidayAux, dtHolidayAux, false, false, null);
                            }
                        }

                        // Approval and tracking records are keyed by the id used for this day.
                        AddOrUpdateApprovals("absences", tabAbsencesTemp2,
                            idEmployeeToDoTheAction, idEmployee, approved, isToApprove);
                        CheckTrackingRequests(tabAbsencesTemp2, "absences", idEmployee, approved, false, idEmployeeToDoTheAction);
                    }
                    else
                    {
                        // This only logs, and no status code is added for the day.
                        time.track.utils.Shared.Log.Debug("Does not have schedule and not diasSeguidos");
                    }
                }

                // The day is done, so the cursor moves to the same time on the next day.
                dtAux = dtAux.AddDays(1);
            }

            //Refresh vacations resume
            RefreshVacationsResume(idEmployee, startDate.Year, "-1");
            // The vacation resume is refreshed for startDate's year before the list is returned.
            // The early returns above skip this refresh.
            return absencesList;
        }


        /// <summary>
        /// Inserts an automatic movement of the given type at dateMove, randomly shifted. Nothing
        /// is inserted when a movement already exists within TimeBetweenMovs minutes, or, when
        /// checkType is set, when a movement of that type is found.
        /// </summary>
        public void CheckAddMovementAutomaticInsOuts(string idEmployee, DateTime dateMove, DateTime randomTime, string movementType, bool negative, bool checkType = false)
        {
            if (checkType)
            {
                // Any row returned ends the call without inserting anything.
                DataTable dtMove2 = _logic.DbMethods.GetLastMovimentFromDateFiltredByMovimentType(idEmployee, dateMove, movementType);
                if (dtMove2 != null && dtMove2.Rows.Count > 0)
                {
                    return;
                }
            }

            // The search window spans TimeBetweenMovs minutes either side of the instant. For
            // example, with 5 minutes and 09:00, it runs from 08:55 to 09:05.
            var dtMove = _logic.DbMethods.GetLastEmployeeMovimentsFrominterval(idEmployee, dateMove.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenMovs), dateMove.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenMovs), true);//Gets last employee movement
            // Insertion needs a non-null, empty result, so a null table also inserts nothing.
            if (dtMove != null && dtMove.Rows.Count == 0)
            {
                // Any non-zero randomTime adds a random offset of up to its time-of-day seconds,
                // subtracted when negative is set. For example, 00:10 allows up to 600 seconds
                // earlier or later.
                if (randomTime.TimeOfDay.TotalMinutes > 0)
                {
                    dateMove = dateMove.AddSeconds(negative ? -Utils.RandomInt(0, (int)randomTime.TimeOfDay.TotalSeconds) : Utils.RandomInt(0, (int)randomTime.TimeOfDay.TotalSeconds));
                }

                // The movement is stored at the shifted time and attributed to the logged-in user.
                _logic.DbMethods.addMoviment(dateMove, idEmployee, movementType, "1b427d1e-48e0-43b4-b960-30020af78eaa", string.Empty, _logic.EmployeeDetails.User.IdUsers.ToString(), "Marcação Automática", "0", "", "", true, true, false, true, 0, true, "");

                // When enabled, data is recalculated for the moved instant.
                if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                {
                    RecalcData(null, idEmployee, dateMove, dateMove, true, true, null);
                }
            }
        }
    }
}
