/*
 * Classifies punch movements into task and exterior-work records, reading settings from
 * _logic.Parameters and all data through _logic.DbMethods. CheckIfTaskAsEmployee links a task code
 * to a nearby employee movement and replays that movement through NewMoviment.
 * ProcessTimeMovementsClassifiedWithWorkCode and ProcessTaskMovement each choose a fixed
 * movement-type id, then call UpdateMovement or AddMovement depending on the update flag.
 * IgnoreMinInterval and IsDuplicatedMoviment return true when a nearby or matching movement
 * already exists. AddLogInformation and most log lines put the client id in front of the message
 * when one is set.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// When a task is classified, WorkCode is the number(on task) of the employee, 
        /// then convert the seconds from this movement and save on that movement(with the number of the employee that has performed the task)
        /// </summary>
        private bool CheckIfTaskAsEmployee(string enrollNumber, DateTime movementDate)
        {
            //---------------------------------------------------------------------------------
            //Get the total seconds of a task
            //Check if the tasks are exported has employees 
            if (_logic.Parameters.ParametersDto.TasksAreExportedAsEmployees)
            {
                //---------------------------------------------------------------------------------
                //Check the task code
                DataTable tasks = _logic.DbMethods.getTaskManagementByCode(enrollNumber);
                // A null table or zero rows means the enroll number matched no task code, so
                // control falls through to the warning below.
                if (tasks != null && tasks.Rows.Count > 0)
                {
                    //---------------------------------------------------------------------------------
                    //Get the interval: GetLastMovimentsExclusiveOfTaskdevices:contains the seconds an employee pass in a task
                    DataTable employeeMov = _logic.DbMethods.GetLastMovimentsExclusiveOfTaskdevices(1, movementDate.AddSeconds(-_logic.Parameters.ParametersDto.ToleranceForAssigningTasksToEmployees), movementDate);

                    // The lookup window ends at movementDate and starts
                    // ToleranceForAssigningTasksToEmployees seconds earlier. With a tolerance of
                    // 30 and a movement at 10:00:00, only rows from 09:59:30 to 10:00:00 qualify,
                    // and only the first returned row is used.
                    if (employeeMov != null && employeeMov.Rows.Count > 0)
                        if (_logic.DbMethods.updateMovimentWorkCode(employeeMov.Rows[0]["idMoviments"].ToString(), enrollNumber) >= 0)
                        {
                            // Once the row's work code is set to the task code (any result of zero
                            // or more counts as success), that employee movement is passed back
                            // through NewMoviment. It keeps its own device, date, number, id and
                            // name, and takes the task code as its work code.
                            NewMoviment(employeeMov.Rows[0]["device"].ToString(), 0, Convert.ToDateTime(employeeMov.Rows[0]["date"]), Convert.ToInt32(employeeMov.Rows[0]["number"]), 0, false, enrollNumber, true, -1, employeeMov.Rows[0]["idEmployees"].ToString(), employeeMov.Rows[0]["name"].ToString(), null, null);
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Moviment from employee " + employeeMov.Rows[0]["number"].ToString() + " updated to WorkCode " + enrollNumber + " on date " + employeeMov.Rows[0]["date"].ToString());
                            return true;
                        }

                }

            }


            // This warning is reached when the parameter is off, the task code is unknown, no
            // movement falls in the window, or the work-code update returns a negative value.
            AddLogInformation("Error selecting employee id from database in enrollNumber: " + enrollNumber.ToString(), 1);
            return false;
        }

        /// <summary>
        /// Updates an event or adds a new one if a match is not found
        /// </summary>
        /// <param name="workCode">work code to use on the TA_Efetivo_Acessos field</param>
        /// <param name="update">whether to update or add a new event</param>
        public bool ProcessTimeMovementsClassifiedWithWorkCode(string enrollNumber, string workCode, bool update, DateTime movementDate, string idEmployees, string nameEmployee, ScheduleDto schedule, string idDevice, int tnaEvent)
        {
            Log.Debug("Movement (entry/exit) classified with work code " + enrollNumber);

            string movResult;

            // Only the exact strings "1", "3", "5", "7" and "9" take this branch; "11", "0", an
            // empty string or any other value takes the second branch.
            if (workCode == "1" || workCode == "3" || workCode == "5" || workCode == "7" || workCode == "9")
            {
                if (update)
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "classified with task scheduleIN");
                    // UpdateMovement takes the whole schedule, while AddMovement needs IdSchedules
                    // as text plus the device, a description, the work code and the event.
                    movResult = UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule);
                }
                else
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "classified with task scheduleIN");

                    movResult = AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " task classified: " + movementDate.ToString(), workCode, tnaEvent);
                }
              
            }
            else
            {
                if (update)
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "classified with task scheduleOUT");
                    // This branch has the same shape as the first but uses the second fixed
                    // movement-type id, which the log labels scheduleOUT.
                    movResult = UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule);
                }
                else
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "classified with task scheduleOUT");
                    movResult = AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " task classified: " + movementDate.ToString(), workCode, tnaEvent);
                }
            }
            // Both helpers return an id as a string, and "-1", "" and "0" are treated as failure.
            // Only a usable id is marked as manually classified and yields true.
            if (movResult != "-1" && movResult != "" && movResult != "0")
            {
                _logic.DbMethods.updateManualyClassified(movResult);
                return true;
            }
            return false;

        }

        /// <summary>
        /// With no open exterior-work row, this method opens an entry. Otherwise the previous row's
        /// work code and type decide between toggling the same task and closing the old task before
        /// opening the new one.
        /// </summary>
        public bool ProcessTaskMovement(string idEmployees, string workCode, DateTime movementDate, string idDevice, string nameEmployee, ScheduleDto schedule, int tnaEvent, bool update)
        {

            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "workCode: " + workCode);
            //exterior work 
            DataTable workExteriorLastMov = _logic.DbMethods.GetLastMovimentFromDateTimeExteriorWork(1, idEmployees, movementDate);
            // The latest exterior-work row is discarded in one case: it lies outside
            // StartOfDay..EndOfDay and the new movement is after StartOfDay. The switch then
            // handles it as case 0. For example, a row from the previous night followed by a 09:00
            // movement inside today's day starts a fresh entry.
            if (workExteriorLastMov.Rows.Count > 0)
            {
                DateTime ts = Convert.ToDateTime(workExteriorLastMov.Rows[0]["date"]);
                if (ts < schedule.StartOfDay || ts > schedule.EndOfDay)
                {
                    if (movementDate > schedule.StartOfDay)
                    {
                        workExteriorLastMov.Rows.Clear();
                    }
                }
            }
            // The results of UpdateMovement and AddMovement are not checked here, and every path
            // through this switch returns true.
            switch (workExteriorLastMov.Rows.Count)
            {
                //exterior work
                case 0:
                    if (update)
                    {
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "updateMove(schedule.IdSchedules.ToString(), date, idEmployee, logic.Oids.oidMovimentsTypeTaskStart);");
                        UpdateMovement(movementDate, idEmployees, "84d060d0-e5a8-45f9-b867-5f3553d9418c", schedule);
                    }
                    else
                    {
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "workExteriorIN");
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "84d060d0-e5a8-45f9-b867-5f3553d9418c", idDevice, string.Empty, "Employee -" + nameEmployee + " Work exterior IN on date: " + movementDate.ToString(), workCode, tnaEvent);
                    }
                    return true;

                //is the same workCode
                default:
                    // Everything from here on is driven by the previous row's type and work code.
                    string eventLast = workExteriorLastMov.Rows[0]["movimentType"].ToString();
                    string wcode = workExteriorLastMov.Rows[0]["workCode"].ToString();
                    bool wfr = wcode == workCode;
                    // isStop is true when the previous row's type is the id this method writes for
                    // an entry, or one other fixed id.
                    bool isStop = eventLast == "9143b070-d77b-4109-9998-0f3fa0d3e3f6" || eventLast == "84d060d0-e5a8-45f9-b867-5f3553d9418c";
                    // When the work code matches the open row, the record toggles: it gets the
                    // third fixed id if isStop holds and the entry id otherwise.
                    if (wfr)
                    {
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + (isStop ? "task stop" : "task start"));
                        if (update)
                        {
                            UpdateMovement(movementDate, idEmployees, isStop ? "414bd01e-d4f4-4873-a2f2-30b748b36440" : "84d060d0-e5a8-45f9-b867-5f3553d9418c", schedule);
                        }
                        else
                        {
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), isStop ? "414bd01e-d4f4-4873-a2f2-30b748b36440" : "84d060d0-e5a8-45f9-b867-5f3553d9418c", idDevice, string.Empty, string.Format("Employee - {0} Work exterior {1} on date: {2}", nameEmployee, isStop ? "OUT" : "IN", movementDate), workCode, tnaEvent);
                        }

                        //Ignore the last movements
                        if (_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
                        {
                            // The window ends at movementDate and starts TimeIgnoreTaskMovs
                            // minutes earlier, so a value of 5 with a movement at 10:00 covers
                            // 09:55 to 10:00. When two or more rows fall inside it, each one is
                            // flagged ignored; a single row is left untouched.
                            DataTable result = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, movementDate.AddMinutes(-_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs), movementDate);
                            if (result.Rows.Count > 1)
                            {
                                foreach (DataRow r in result.Rows)
                                {
                                    _logic.DbMethods.setMovimentIgnored(r["idMoviments"].ToString(), true);
                                }
                            }
                        }


                        return true;
                    }

                    /* EXTERIOR WORK STOP*/
                    if (isStop)
                    {
                        //subtract 1 second from the date (bypass registration of movement duplicated) 
                        DateTime stopTask = movementDate.AddSeconds(-1);
                        // A different work code arriving after an open entry closes the old task
                        // with its own code wcode, unless simultaneous tasks are allowed. The
                        // closing row is dated one second before the new movement so the two rows
                        // do not share a timestamp.
                        if (!_logic.Parameters.ParametersDto.AllowMultipleTasksSimultaneously)
                        {
                            AddMovement(stopTask, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "414bd01e-d4f4-4873-a2f2-30b748b36440", idDevice, string.Empty, string.Format("Employee - {0} Work exterior OUT on date: {1}", nameEmployee, movementDate), wcode, tnaEvent);
                        }
                        //Ignore the last movements
                        if (_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
                        {
                            // This is the same ignore pass as above, but the window ends at
                            // stopTask, one second earlier.
                            DataTable result = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, stopTask.AddMinutes(-_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs), stopTask);
                            if (result.Rows.Count > 1)
                            {
                                foreach (DataRow r in result.Rows)
                                {
                                    _logic.DbMethods.setMovimentIgnored(r["idMoviments"].ToString(), true);
                                }
                            }
                        }

                    }
                    /* EXTERIOR WORK START */
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Task Start");
                    // Every different work code ends here by opening an entry for the new
                    // workCode, whether or not a closing row was written above.
                    if (update)
                    {
                        UpdateMovement(movementDate, idEmployees, "84d060d0-e5a8-45f9-b867-5f3553d9418c", schedule);
                    }
                    else
                    {
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "84d060d0-e5a8-45f9-b867-5f3553d9418c", idDevice, string.Empty, string.Format("Employee - {0} Work exterior IN on date: {1}", nameEmployee, movementDate), workCode, tnaEvent);
                    }

                    return true;
            }

        }

        /// <summary>
        /// Type 0 goes to Debug, 1 to Warn, 2 to Fatal and any other value to Info. The client id
        /// and a space are prepended only when ClientId is non-empty.
        /// </summary>
        public void AddLogInformation(String text, int type)
        {
            switch (type)
            {
                case 0://debug
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + text);
                    break;
                case 1://warning
                    Log.Warn((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + text);
                    break;
                case 2://fatalerror
                    Log.Fatal((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + text);
                    break;
                default://information
                    Log.Info((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + text);
                    break;
            }
        }

        /// <summary>
        /// Returns true when date falls within TimeBetweenMovs minutes of the previous movement
        /// (first row of lastMov) or of the employee's next movement after date.
        /// </summary>
        public bool IgnoreMinInterval(string idEmployee, DateTime date, DataTable lastMov)
        {
            // The next movement is queried before the null check, so the database is hit even when
            // lastMov is null. If either table is null, no interval check runs and false is
            // returned.
            DataTable nextMov = _logic.DbMethods.GetNextMovimentFromDateTime(1, idEmployee, date);
            if (lastMov != null && nextMov != null)
            {
                if (lastMov.Rows.Count != 0)
                {
                    DateTime lastMovDate = System.Convert.ToDateTime(lastMov.Rows[0]["date"]);
                    // For example, with TimeBetweenMovs = 2 and the last movement at 08:00, any
                    // date up to and including 08:02 is rejected.
                    DateTime lastMovMin = lastMovDate.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenMovs);
                    if (date <= lastMovMin)
                    {
                        Log.Debug("ApplicationCore (NewMoviment) - Ignored Moviment - time bettween movs(" + _logic.Parameters.ParametersDto.TimeBetweenMovs.ToString() + ") DateMOV ->" + date.ToString() + " || lastMovDate ->" + lastMovDate.ToString());
                        return true;
                    }
                }
                if (nextMov.Rows.Count != 0)
                {
                    DateTime nextMovDate = System.Convert.ToDateTime(nextMov.Rows[0]["date"]);
                    // This mirrors the check against the following movement: with the next one at
                    // 08:10, a date at or after 08:08 is rejected. Either side alone is enough to
                    // return true.
                    DateTime nextMovMin = nextMovDate.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenMovs);
                    if (date >= nextMovMin)
                    {
                        Log.Debug("ApplicationCore (NewMoviment) - Ignored Moviment Next - time bettween movs(" + _logic.Parameters.ParametersDto.TimeBetweenMovs.ToString() + ") DateMOV ->" + date.ToString() + " || nextMovDate ->" + nextMovDate.ToString());
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as the chosen lookup finds at least one row for this employee and
        /// date.
        /// </summary>
        public bool IsDuplicatedMoviment(DateTime date, string idEmployee, bool checkAll = false)
        {


            // An employee id of "0" is never reported as a duplicate, so no lookup is made for it.
            if (idEmployee == "0")//if is pc movement is OK to get duplicated
            {
                return false;
            }
            DataTable lastMov;
            // checkAll chooses GetMovimentInDB instead of GetMoviment; both receive the same id
            // and date.
            if (checkAll)
            {
                lastMov = _logic.DbMethods.GetMovimentInDB(idEmployee, date);

            }
            else
            {
                lastMov = _logic.DbMethods.GetMoviment(idEmployee, date);
            }


            // A null table and an empty table both count as no duplicate.
            if (lastMov != null && lastMov.Rows.Count > 0)
            {
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "IsDuplicatedMoviment has return true");
                return true;
            }
            else
            {
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "IsDuplicatedMoviment has return false");
                return false;
            }

        }


    }

}
