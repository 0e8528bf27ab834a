/*
 * Records and reclassifies single movements. AddMovement inserts a new movement unless one already
 * exists at the same date. Before inserting, it may record an absence for a late entry or early
 * exit that carries a reason code. It derives the time and access flags from the device type and
 * the global parameters, and sets the approval level for movements outside the schedule.
 * UpdateMovement changes the type of an existing movement and then redoes approval, absence
 * creation and time/access classification for it. Both methods may also demote a neighbouring
 * movement's time flag, so that only the outermost movements of a day stay as time movements.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using time.track.logic;
using static time.track.utils.Shared;
using time.track.logic.Dtos;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;
using time.track.utils;
using System.Data.Common;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Returns the new movement id, or "-1" when a duplicate exists at the same date or an
        /// exception occurs. Steps run in order: absence creation, time/access classification,
        /// approval level, then the insert.
        /// </summary>
        public string AddMovement(DateTime date, string idEmployee, string employeeName, string idSchedule, string moveType, string idDevice, string photo, string infoString, string workCode, int tnaEvent, DataTable dtReason = null, string justification = "")
        {
            try
            {
                Log.Debug(string.Format("addMove, date: {0}, idEmployee: {1}, employeeName: {2}, idSchedule: {3}, moveType: {4}, idDevice: {5}, photo: {6}, infoString: {7}, workCode: {8}, tnaEvent: {9}, justification: {10}", date, idEmployee, employeeName, idSchedule, moveType, idDevice, photo, infoString, workCode, tnaEvent, justification));

                // A duplicate at the same date skips every step below, so nothing is written and
                // "-1" is returned.
                bool duplicatedMoviment = IsDuplicatedMoviment(date, idEmployee, true);

                string newIdMoviment = "-1";

                if (!duplicatedMoviment)
                {

                    // Absences are created only for work-code movements that have a reason row and
                    // a schedule id other than the two excluded values.
                    if (SharedUtils.IsWorkCodeMovement(workCode) && idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af" && idSchedule != "-1" && dtReason != null && dtReason.Rows.Count > 0)
                    {
                        Schedules schedule = new Schedules(_logic, idSchedule);
                        DateTime startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                        // The day window starts at the date's midnight plus HourToChangeDay, and
                        // one day earlier when StartPreviousDay is set. Example: change hour 06:00
                        // gives a window from 06:00 to 05:59:59 the next day.
                        startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0).AddHours(schedule.SchedulesDto.HourToChangeDay.Hour).AddMinutes(schedule.SchedulesDto.HourToChangeDay.Minute);
                        if (schedule.SchedulesDto.StartPreviousDay)
                        {
                            startOfDay = startOfDay.AddDays(-1);
                        }
                        DateTime endOfDay = startOfDay.AddDays(1).AddSeconds(-1);

                        // The schedule's clock times are placed on the movement's calendar date
                        // with no shift into the day window.
                        DateTime entryHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.EntryHour.Hour, schedule.SchedulesDto.EntryHour.Minute, schedule.SchedulesDto.EntryHour.Second);
                        DateTime startEntryHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.StartEntryHour.Hour, schedule.SchedulesDto.StartEntryHour.Minute, schedule.SchedulesDto.StartEntryHour.Second);
                        DateTime stopEntryHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.StopEntryHour.Hour, schedule.SchedulesDto.StopEntryHour.Minute, schedule.SchedulesDto.StopEntryHour.Second);

                        DateTime exitHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.ExitHour.Hour, schedule.SchedulesDto.ExitHour.Minute, schedule.SchedulesDto.ExitHour.Second);
                        DateTime startExitHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.StartExitHour.Hour, schedule.SchedulesDto.StartExitHour.Minute, schedule.SchedulesDto.StartExitHour.Second);
                        DateTime stopExitHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.StopExitHour.Hour, schedule.SchedulesDto.StopExitHour.Minute, schedule.SchedulesDto.StopExitHour.Second);



                        if (SharedUtils.IsEntryMovement(moveType))
                        {
                            //If there are no moviments with work code in interval since startOfDay
                            DataTable dtWorkCodeMovimnets = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, startOfDay, date.AddSeconds(-1), false);
                            // An absence is considered only when the query for earlier movements
                            // since the start of the day returns an empty table. A null result
                            // skips absence creation.
                            if (dtWorkCodeMovimnets != null && dtWorkCodeMovimnets.Rows.Count == 0)
                            {
                                // Late entry: the absence runs from the scheduled entry hour to
                                // the movement. Example: entry 09:00 and movement 09:40 give an
                                // absence from 09:00 to 09:40, after checking that no absence
                                // exists between 08:50 and 09:50.
                                if (date > entryHour)
                                {
                                    DateTime vWStartDate = entryHour.AddMinutes(-10);
                                    DateTime vWStopDate = date.AddMinutes(10);
                                    DataTable dtAbsences = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, vWStartDate, vWStopDate);
                                    if (dtAbsences == null || dtAbsences.Rows.Count == 0)
                                    {
                                        // An empty result from the contingent check lets the
                                        // absence be recorded; any other text skips it.
                                        string contigentsReturn = CheckReasonsContingent(idEmployee, "", dtReason.Rows[0]["idReasons"].ToString(), entryHour, date, false, true, false);
                                        if(contigentsReturn == "")
                                        {
                                            ProcessAbsencesToDB(idEmployee, entryHour, date, dtReason.Rows[0]["idReasons"].ToString(), "", true, true, "-1", false, "", true, true, out string vNewIdAbsences, "", "");
                                        }
                                    }
                                }
                            }

                        }
                        else if (SharedUtils.IsExitMovement(moveType))
                        {
                            //If there are no moviments with work code in interval since endOfDay
                            DataTable dtWorkCodeMovimnets = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, date.AddSeconds(1), endOfDay, false);
                            // For an exit, the query looks for later movements from one second
                            // after the movement to the end of the day window.
                            if (dtWorkCodeMovimnets != null && dtWorkCodeMovimnets.Rows.Count == 0)
                            {
                                // Early exit: the absence runs from the movement to the scheduled
                                // exit. Example: exit 18:00 and movement 17:15 give an absence
                                // from 17:15 to 18:00, after checking that no absence exists
                                // between 17:05 and 18:10.
                                if (date < exitHour)
                                {
                                    DateTime vWStartDate = date.AddMinutes(-10);
                                    DateTime vWStopDate = exitHour.AddMinutes(10);
                                    DataTable dtAbsences = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, vWStartDate, vWStopDate);
                                    if (dtAbsences == null || dtAbsences.Rows.Count == 0)
                                    {
                                        string contigentsReturn = CheckReasonsContingent(idEmployee, "", dtReason.Rows[0]["idReasons"].ToString(), date, exitHour, false, true, false);
                                        if(contigentsReturn == "")
                                        {
                                            ProcessAbsencesToDB(idEmployee, date, exitHour, dtReason.Rows[0]["idReasons"].ToString(), "", true, true, "-1", false, "", true, true, out string vNewIdAbsences, "", "");
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // When the device row is missing, both device flags stay true and the default
                    // type below falls into the else branch.
                    bool isAccessMov = true;
                    bool isTimeMov = true;
                    bool allMovTimeAndAccess = false;
                    bool isAccessMovDevice = true;
                    bool isTimeMovDevice = true;
                    DataTable dtDevices = _logic.DbMethods.getDevicesById(idDevice);
                    string vDeviceType = "ef7d0dac-8a14-409a-9ea6-55cbafc80aa2";
                    if (dtDevices != null && dtDevices.Rows.Count > 0)
                    {
                        vDeviceType = dtDevices.Rows[0]["type"].ToString();

                        // A missing or unconvertible access or time flag keeps its default of
                        // true. allMovsTimeAndAccess has no such guard, so a bad value there
                        // reaches the outer catch and returns "-1".
                        try
                        {
                            isAccessMovDevice = Convert.ToBoolean(dtDevices.Rows[0]["isAccessDevice"]);
                        }
                        catch { };
                        try
                        {
                            isTimeMovDevice = Convert.ToBoolean(dtDevices.Rows[0]["isTimeDevice"]);
                        }
                        catch { };
                        allMovTimeAndAccess = Convert.ToBoolean(dtDevices.Rows[0]["allMovsTimeAndAccess"]);
                    }
                    int tempInsertType = 0;

                    if (vDeviceType == "784a4bb1-4c4b-43e6-8207-e575c8643e46" || //S1.WEB
                        vDeviceType == "f34daccb-5441-495d-a9e5-67ad7234d0d5" || //VERIFACE
                        vDeviceType == "c0598826-2bcd-49a3-84e3-e143a55d1c3b" || //EMO 11
                        vDeviceType == "4691422f-76b5-423b-a221-bfbc28aa8830" || //OFFICE
                        vDeviceType == "0e0d5693-15e4-41fe-8d58-5fce70077ef5" || //FINGERPRINT
                        vDeviceType == "8ee29a9c-3c15-434b-a35b-41405b338530" || //KMEDICS
                        vDeviceType == "fd056a54-eed3-4ea0-97b9-da7e9734b6c9" || //S1.CORE.API
                        vDeviceType == "8413ca58-45f0-411b-b85b-19c57ab09faf" || //REAL TIME
                        vDeviceType == "ea4d23bd-b9a6-46c1-ad5e-083a0860bb6a" || //RTBR
                        vDeviceType == "4ce6cb71-bf6e-4301-b08b-95d424592084" || //TNA
                        vDeviceType == "6e18502a-e9b0-4f3d-b271-7c69b9cac668")  //SOFTPIXEL
                    {
                        // For the listed device types, tnaEvent decides. A negative event gives
                        // both flags. Event 0 or 1, or a device flagged as time-only, gives time
                        // only. Any other event gives access only. Example: event 4 on a time-only
                        // device gives time; on a device with both flags it gives access.
                        if (tnaEvent < 0)
                        {
                            isTimeMov = true;
                            isAccessMov = true;
                        }
                        else if (tnaEvent == 0 || tnaEvent == 1 || isTimeMovDevice && !isAccessMovDevice)
                        {
                            isTimeMov = true;
                            isAccessMov = false;
                        }
                        else
                        {
                            isTimeMov = false;
                            isAccessMov = true;
                        }
                    }
                    else
                    {
                        // Other devices take their flags straight from the device row. The
                        // reclassification below runs only when both flags are true.
                        isTimeMov = isTimeMovDevice;
                        isAccessMov = isAccessMovDevice;
                        try
                        {
                            if (isTimeMov && isAccessMov)
                            {
                                if (_logic.Parameters.ParametersDto.AccessTimeMovimentWithWorkCode)
                                {
                                    // A real work code, meaning anything other than "0", "1", ""
                                    // or "-1", makes the movement access-only and gives it the
                                    // fixed access type.
                                    if (workCode != "0" && workCode != "1" && workCode != "" && workCode != "-1")
                                    {
                                        isTimeMov = false;
                                        moveType = "36fed3ea-aede-4fa4-b826-b2e647d372b4";
                                    }
                                    else
                                    {
                                        isTimeMov = true;
                                    }

                                }
                                else if (!allMovTimeAndAccess)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "moviment classified with time and access");
                                    isTimeMov = false;

                                    // Falls back to calendar midnight when the schedule id is one
                                    // of the excluded values. The window always ends one second
                                    // before the next day's start.
                                    DateTime vStartOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);

                                    if (idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af" && idSchedule != "-1")
                                    {
                                        Schedules vSchedule = new Schedules(_logic, idSchedule);
                                        vStartOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0).AddHours(vSchedule.SchedulesDto.HourToChangeDay.Hour).AddMinutes(vSchedule.SchedulesDto.HourToChangeDay.Minute);
                                        if (vSchedule.SchedulesDto.StartPreviousDay)
                                        {
                                            vStartOfDay = vStartOfDay.AddDays(-1);
                                        }
                                    }

                                    var vEndOfDay = vStartOfDay.AddDays(1).AddSeconds(-1);

                                    // TimeBetweenAccessMovs is a window in minutes. Any movement
                                    // within plus or minus N minutes is turned access-only, and
                                    // this one stays access-only. Example: with N=5, a movement at
                                    // 10:00 and another at 10:03 both end up as access. With no
                                    // neighbours, the new movement becomes time.
                                    if (_logic.Parameters.ParametersDto.TimeBetweenAccessMovs > 0)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "TimeBetweenAccessMovs has value:" + _logic.Parameters.ParametersDto.TimeBetweenAccessMovs.ToString());

                                        DataTable dtWithoutWorkCodeMoviments = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalAll(idEmployee, date.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenAccessMovs), date.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenAccessMovs), true, date);

                                        if (dtWithoutWorkCodeMoviments != null && dtWithoutWorkCodeMoviments.Rows.Count > 0)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Employee has moviments in period of time access. Update moviments to access only");
                                            foreach (DataRow rMov in dtWithoutWorkCodeMoviments.Rows)
                                            {
                                                // The arguments are the insert type, the time flag,
                                                // the access flag and the movement type; the same
                                                // order is used in UpdateMovement.
                                                _logic.DbMethods.updateMovimentInsertType(rMov["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Employee does not have moviments in the selected time, moviment will be time moviment");
                                            isTimeMov = true;
                                        }

                                    }
                                    else
                                    {
                                        DataTable dtWithoutWorkCodeMoviments = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, vStartOfDay, vEndOfDay, false);

                                        if (dtWithoutWorkCodeMoviments.Rows.Count > 0)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Employee has moviments in the schedule");

                                            // Row 0 and the last row are taken as the day's
                                            // earliest and latest movements.
                                            var dateFirstMoviment = Convert.ToDateTime(dtWithoutWorkCodeMoviments.Rows[0]["date"]);
                                            var dateLastMoviment = Convert.ToDateTime(dtWithoutWorkCodeMoviments.Rows[dtWithoutWorkCodeMoviments.Rows.Count - 1]["date"]);

                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "dateFirstMoviment:" + dateFirstMoviment.ToString("yyyy-MM-dd HH:mm:ss"));
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "dateLastMoviment:" + dateLastMoviment.ToString("yyyy-MM-dd HH:mm:ss"));
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "date:" + date.ToString("yyyy-MM-dd HH:mm:ss"));


                                            // A movement before every other one becomes time with
                                            // insertType 1. Example: existing movements at 08:00
                                            // (insertType 1), 12:00 and 17:00, and a new one at
                                            // 07:55. The new one becomes time and 08:00 is set to
                                            // access.
                                            if (date < dateFirstMoviment)
                                            {
                                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Moviment before first moviment, this will be time moviment");

                                                isTimeMov = true;
                                                tempInsertType = 1;

                                                // The dateFirstMoviment != dateLastMoviment test
                                                // keeps a lone movement as time, because it is still
                                                // the day's last movement.
                                                if (dtWithoutWorkCodeMoviments.Rows[0]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment) //WASNT TIME MOVE
                                                {
                                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Update first moviment, remove time moviment");

                                                    _logic.DbMethods.updateMovimentInsertType(dtWithoutWorkCodeMoviments.Rows[0]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                                }
                                            }
                                            else if (date > dateLastMoviment)
                                            {
                                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Moviment after last moviment, this will be time moviment");

                                                isTimeMov = true;
                                                tempInsertType = 1;

                                                if (dtWithoutWorkCodeMoviments.Rows[dtWithoutWorkCodeMoviments.Rows.Count - 1]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment) //WASNT TIME MOVE
                                                {
                                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Update last moviment, remove time moviment");
                                                    _logic.DbMethods.updateMovimentInsertType(dtWithoutWorkCodeMoviments.Rows[dtWithoutWorkCodeMoviments.Rows.Count - 1]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Does not exist moviments, this will be time moviment");
                                            // The day's first movement becomes time.
                                            isTimeMov = true;
                                            tempInsertType = 1;
                                        }

                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here is logged, and the insert still proceeds with the
                            // flags computed so far.
                            Log.Error(ex.Message ?? "", ex);
                        }
                    }

                    // Starts as approved; only the outside-schedule checks below can clear it.
                    bool approvmentLevel = true;

                    if (idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                    {
                        // The global parameter is overridden by the employee's own value when the
                        // employee has differentParameters set.
                        bool approvPendingTimeMoviment = _logic.Parameters.ParametersDto.RequiredApprovalMovementsOutsideSchedule;
                        DataTable employeeDetails = _logic.DbMethods.getEmployee(idEmployee, false);
                        if (employeeDetails != null && employeeDetails.Rows.Count > 0 && Convert.ToBoolean(employeeDetails.Rows[0]["differentParameters"]))
                        {
                            DataTable employeesParameters = _logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (employeesParameters != null && employeesParameters.Rows.Count > 0)
                            {
                                for (int i = 0; i < employeesParameters.Rows.Count; i++)
                                {
                                    switch (employeesParameters.Rows[i]["name"].ToString())
                                    {
                                        case "requiredApprovalMovementsOutsideSchedule":
                                            // A null or unreadable per-employee value counts as
                                            // true here.
                                            approvPendingTimeMoviment = SharedUtils.GetBool(employeesParameters.Rows[i]["value"], true);
                                            break;
                                    }
                                }
                            }
                        }
                        if (approvPendingTimeMoviment)
                        {
                            Schedules schedule = new Schedules(_logic, idSchedule);
                            // Exempt schedules skip the approval check, so their movements stay
                            // approved.
                            if (!schedule.SchedulesDto.Isento)
                            {
                                DateTime startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);

                                startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0).AddHours(schedule.SchedulesDto.HourToChangeDay.Hour).AddMinutes(schedule.SchedulesDto.HourToChangeDay.Minute);
                                if (schedule.SchedulesDto.StartPreviousDay)
                                {
                                    startOfDay = startOfDay.AddDays(-1);
                                }

                                DateTime endOfDay = startOfDay.AddDays(1).AddSeconds(-1);

                                DateTime entryHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.EntryHour.Hour, schedule.SchedulesDto.EntryHour.Minute, schedule.SchedulesDto.EntryHour.Second);
                                // Shifts the entry hour by a day so it falls inside the day
                                // window. Example: with a window from 06:00 to 05:59:59 the next
                                // day, an entry hour of 02:00 moves to the next day.
                                if (entryHour < startOfDay)
                                {
                                    entryHour = entryHour.AddDays(1);
                                }
                                if (entryHour > endOfDay)
                                {
                                    entryHour = entryHour.AddDays(-1);
                                }
                                // StartEntryHour is used as an offset subtracted from the entry
                                // hour, and StopExitHour as an offset added to the exit hour.
                                // Example: entry 09:00 minus 01:30 gives 07:30; exit 18:00 plus
                                // 02:00 gives 20:00.
                                DateTime startEntryHour = entryHour.AddHours(-schedule.SchedulesDto.StartEntryHour.Hour).AddMinutes(-schedule.SchedulesDto.StartEntryHour.Minute).AddSeconds(-schedule.SchedulesDto.StartEntryHour.Second);
                                DateTime exitHour = new DateTime(date.Year, date.Month, date.Day, schedule.SchedulesDto.ExitHour.Hour, schedule.SchedulesDto.ExitHour.Minute, schedule.SchedulesDto.ExitHour.Second);
                                if (exitHour < startOfDay)
                                {
                                    exitHour = exitHour.AddDays(1);
                                }
                                if (exitHour > endOfDay)
                                {
                                    exitHour = exitHour.AddDays(-1);
                                }
                                DateTime stopExitHour = exitHour.AddHours(schedule.SchedulesDto.StopExitHour.Hour).AddMinutes(schedule.SchedulesDto.StopExitHour.Minute).AddSeconds(schedule.SchedulesDto.StopExitHour.Second);

                                // A movement outside the tolerance span is stored as not approved.
                                if (date < startEntryHour || date > stopExitHour)
                                {
                                    approvmentLevel = false;
                                }
                                else if (moveType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || moveType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                {
                                    //Zona Ponto

                                    bool breakFound = false;
                                    schedule.LoadScheduleBreaks(startOfDay, endOfDay);

                                    foreach (BreakDto item in schedule.SchedulesDto.BreaksList)
                                    {
                                        if (date < item.StartEntryHourDate || date > item.StopExitHourDate)
                                        {
                                            approvmentLevel = false;
                                        }
                                        else
                                        {
                                            breakFound = true;
                                        }
                                    }

                                    // The loop clears approval for every break that does not
                                    // contain the date. One containing break is enough to restore
                                    // approval.
                                    if (breakFound && !approvmentLevel)
                                    {
                                        approvmentLevel = true;
                                    }
                                }
                            }
                        }
                    }

                    // Inserts the movement with the computed flags, approval and insert type,
                    // recorded under the current user's id, and returns the new id.
                    newIdMoviment = _logic.DbMethods.addMoviment(date, idEmployee, moveType, idDevice, photo, _logic.EmployeeDetails.User.IdUsers.ToString(), "", workCode, "", "", approvmentLevel, isTimeMov, isAccessMov, true, tempInsertType, false, "");

                    
                }
                return newIdMoviment;
            }
            catch (Exception ex)
            {
                Log.Error("Error add moviment: " + ex.Message, ex);
            }
            // An exception returns the same "-1" as a duplicate, so callers cannot tell the two
            // apart.
            return "-1";
        }

        /// <summary>
        /// Finds the movement at the exact date and returns "-1" when there is none. It writes the
        /// new type first, then re-evaluates a pending approval, possible absence creation and
        /// time/access classification. It returns the movement id.
        /// </summary>
        public string UpdateMovement(DateTime movementDate, string idEmployees, string movementType, ScheduleDto schedule, DataTable dtReason = null)
        {
            var dt = _logic.DbMethods.GetMoviment(idEmployees, movementDate);

            if (dt == null || dt.Rows.Count == 0)
            {
                return "-1";
            }

            DataRow row = dt.Rows[0];

            string idMov = row["idMoviments"].ToString();
            string approv = row["aprovmentLevel"].ToString();
            string workCode = row["workCode"].ToString();
            // The defaults apply to null values: manual classification and the time flag count as
            // true, access and differentParameters as false.
            bool clasif = SharedUtils.GetBool(row["manualyClassified"], true);
            bool timeMov = SharedUtils.GetBool(row["isTimeMoviment"], true);
            bool accessMov = SharedUtils.GetBool(row["isAccessMoviment"], false);
            string insertType = row["insertType"].ToString();
            bool differentParameters = SharedUtils.GetBool(row["differentParameters"], false);

            // The type is saved before the later steps, so it persists even if one of them fails.
            _logic.DbMethods.updateMovimentType(idMov, movementType);

            // Only a movement that is still pending (approval "0"), for an employee with a
            // schedule, is re-evaluated.
            if (approv == "0" && schedule.EmployeeHasSchedule)
            {
                bool approval = true;
                bool approvalMovimentsOutsideSchedule = _logic.Parameters.ParametersDto.RequiredApprovalMovementsOutsideSchedule;
                if (differentParameters)
                {
                    DataTable employeesParameters = _logic.DbMethods.GetEmployeesParameters(idEmployees);
                    if (employeesParameters != null)
                    {
                        // Takes the first parameter row named
                        // requiredApprovalMovementsOutsideSchedule. A null value there counts as
                        // false.
                        DataRow requiredApproval = employeesParameters.AsEnumerable().FirstOrDefault(r => r.Field<string>("name") == "requiredApprovalMovementsOutsideSchedule");
                        if (requiredApproval != null)
                        {
                            approvalMovimentsOutsideSchedule = SharedUtils.GetBool(requiredApproval["value"], false);
                        }
                    }
                }
                if (approvalMovimentsOutsideSchedule && !schedule.Isento)
                {
                    if (movementDate < schedule.StartEntryHourDate || movementDate > schedule.StopExitHourDate)
                    {
                        approval = false;
                    }
                    else if (movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                    {
                        //Zona Ponto

                        bool breakFound = false;

                        // Breaks are loaded into the caller's schedule object only when it has
                        // none, so the object keeps them after this call.
                        if (schedule.BreaksList.Count == 0)
                        {
                            schedule.BreaksList = GetScheduleBreaks(schedule);
                        }

                        foreach (BreakDto item in schedule.BreaksList)
                        {
                            // Compares against each break's StartEntryHour and StopExitHour. Any
                            // break containing the date restores approval below.
                            if (movementDate < item.StartEntryHour || movementDate > item.StopExitHour)
                            {
                                approval = false;
                            }
                            else
                            {
                                breakFound = true;
                            }
                        }

                        if (breakFound && !approval)
                        {
                            approval = true;
                        }
                    }


                    // The approval is written only when the parameter applies and the schedule is
                    // not exempt. Otherwise the movement stays pending.
                    _logic.DbMethods.updateMovimentApproved(idMov, approval);
                }
            }

            // Uses the same late-entry and early-exit absence rules as AddMovement, but with the
            // schedule's precomputed entry and exit dates and no ten-minute margins on the absence
            // search.
            if (SharedUtils.IsWorkCodeMovement(workCode) && dtReason != null && dtReason.Rows.Count > 0 && schedule.EmployeeHasSchedule)
            {
                string idReason = dtReason.Rows[0]["idReasons"].ToString();

                if (SharedUtils.IsEntryMovement(movementType))
                {
                    //If there are no moviments with work code in interval since startOfDay
                    DataTable dtWorkCodeMovimnets = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, schedule.StartOfDay, movementDate.AddSeconds(-1), false);
                    if (dtWorkCodeMovimnets != null && dtWorkCodeMovimnets.Rows.Count == 0)
                    {
                        if (movementDate > schedule.EntryHourDate)
                        {
                            DataTable dtAbsences = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployees, schedule.EntryHourDate, movementDate);
                            if (dtAbsences == null || dtAbsences.Rows.Count == 0)
                            {
                                if (CheckReasonsContingent(idEmployees, "", dtReason.Rows[0]["idReasons"].ToString(), schedule.EntryHourDate, movementDate, false, true, false) == "")
                                {
                                    ProcessAbsencesToDB(idEmployees, schedule.EntryHourDate, movementDate, dtReason.Rows[0]["idReasons"].ToString(), "", true, true, "-1", false, "", true, true, out string vNewIdAbsences, "", "");
                                }
                            }
                        }
                    }
                }
                else if (SharedUtils.IsExitMovement(movementType))
                {
                    //If there are no moviments with work code in interval since endOfDay
                    DataTable dtWorkCodeMovimnets = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, movementDate.AddSeconds(1), schedule.EndOfDay, false);
                    if (dtWorkCodeMovimnets != null && dtWorkCodeMovimnets.Rows.Count == 0)
                    {
                        if (movementDate < schedule.ExitHourDate)
                        {
                            DataTable dtAbsences = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployees, movementDate, schedule.ExitHourDate);
                            if (dtAbsences == null || dtAbsences.Rows.Count == 0)
                            {
                                if (CheckReasonsContingent(idEmployees, "", dtReason.Rows[0]["idReasons"].ToString(), movementDate, schedule.ExitHourDate, false, true, false) == "")
                                {
                                    ProcessAbsencesToDB(idEmployees, movementDate, schedule.ExitHourDate, dtReason.Rows[0]["idReasons"].ToString(), "", true, true, "-1", false, "", true, true, out string vNewIdAbsences, "", "");
                                }
                            }
                        }

                    }
                }

            }

            try
            {
                int tempInsertType = 0;

                // These branches apply only to movements that are not manually classified and are
                // currently both time and access. The work-code rule is tried first, then the
                // access window, then the first/last-of-day rule.
                if (!clasif && timeMov && accessMov && _logic.Parameters.ParametersDto.AccessTimeMovimentWithWorkCode)
                {
                    if (workCode != "0" && workCode != "1" && workCode != "" && workCode != "-1")
                    {
                        _logic.DbMethods.updateMovimentInsertType(idMov, 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                    }
                }
                else if (!clasif && timeMov && accessMov && _logic.Parameters.ParametersDto.TimeBetweenAccessMovs > 0)
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "TimeBetweenAccessMovs has value:" + _logic.Parameters.ParametersDto.TimeBetweenAccessMovs.ToString());
                    if (SharedUtils.IsExitMovement(movementType))
                    {
                        // Only exit movements look ahead, from one second after the movement to N
                        // minutes later. The first later movement that is not manually classified
                        // becomes access, and then this movement does too. Example: with N=10, an
                        // exit at 12:00 and an automatic movement at 12:06 both end up as access.
                        DataTable dtAccessMovs = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalAll(idEmployees, movementDate.AddSeconds(1), movementDate.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenAccessMovs), true, movementDate);

                        if (dtAccessMovs != null && dtAccessMovs.Rows.Count > 0)
                        {
                            bool vMovsUpdated = false;
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Employee has moviments in period of time access. Update moviments to access only");
                            foreach (DataRow rMov in dtAccessMovs.Rows)
                            {
                                if (!Convert.ToBoolean(rMov["manualyClassified"]))
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Movs are not manualyClassified");
                                    vMovsUpdated = true;
                                    _logic.DbMethods.updateMovimentInsertType(rMov["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                    break;
                                }
                            }
                            if (vMovsUpdated)
                            {
                                _logic.DbMethods.updateMovimentInsertType(idMov, 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                            }
                            else
                            {
                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "There are no movs not manualy classified in DataTable interval");
                            }
                        }
                        else
                        {
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Employee does not have moviments in the selected time, moviment will be time moviment");
                        }

                    }
                    else
                    {
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Moviment is entry, don't check if is access mov");
                    }

                }
                else if ((insertType == "1" || approv == "0") && !clasif && timeMov && accessMov)
                {
                    try
                    {
                        if (timeMov && accessMov)
                        {
                            // The movement starts as access and regains time status only if it is
                            // at or beyond either end of the day.
                            timeMov = false;
                            //If there are no moviments with work code in interval since startOfDay
                            DataTable dtWithoutWorkCodeMoviments = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, schedule.StartOfDay, schedule.EndOfDay, false);
                            if (dtWithoutWorkCodeMoviments.Rows.Count > 0)
                            {

                                DateTime dateFirstMoviment = Convert.ToDateTime(dtWithoutWorkCodeMoviments.Rows[0]["date"]);
                                DateTime dateLastMoviment = Convert.ToDateTime(dtWithoutWorkCodeMoviments.Rows[dtWithoutWorkCodeMoviments.Rows.Count - 1]["date"]);

                                // The inclusive comparisons let the movement being updated keep
                                // time status when it is itself the day's first or last.
                                if (movementDate <= dateFirstMoviment)
                                {
                                    timeMov = true;
                                    tempInsertType = 1;

                                    // The movementDate != dateFirstMoviment guard stops the
                                    // movement from demoting itself when it is the stored first
                                    // row.
                                    if (dtWithoutWorkCodeMoviments.Rows[0]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment && movementDate != dateFirstMoviment) //WASNT TIME MOVE
                                    {
                                        _logic.DbMethods.updateMovimentInsertType(dtWithoutWorkCodeMoviments.Rows[0]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                    }
                                }
                                else if (movementDate >= dateLastMoviment)
                                {
                                    timeMov = true;
                                    tempInsertType = 1;

                                    if (dtWithoutWorkCodeMoviments.Rows[dtWithoutWorkCodeMoviments.Rows.Count - 1]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment && movementDate != dateLastMoviment) //WASNT TIME MOVE
                                    {
                                        _logic.DbMethods.updateMovimentInsertType(dtWithoutWorkCodeMoviments.Rows[dtWithoutWorkCodeMoviments.Rows.Count - 1]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                    }
                                }
                            }
                            else
                            {
                                timeMov = true;
                                tempInsertType = 1;
                            }

                            // A movement between the first and last gets the fixed access type.
                            if(!timeMov)
                            {
                                movementType = "36fed3ea-aede-4fa4-b826-b2e647d372b4";
                            }

                            // Writes the final insert type and flags. A middle movement ends with
                            // insertType 0, time false and access true.
                            _logic.DbMethods.updateMovimentInsertType(idMov, tempInsertType, timeMov, accessMov, movementType);      
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("", ex);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }

            // The id is returned even when classification failed, because those errors are only
            // logged.
            return idMov;
        }

    }
}
