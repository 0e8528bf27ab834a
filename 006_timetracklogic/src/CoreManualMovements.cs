/*
 * Picks a movement type for one employee punch and records it. The code compares types as strings;
 * its own comments call 47dbbf47 schedule IN, 15fdeb65 exit, e1129b5a break IN, 0570cc01 break
 * OUT, efbee471 extra hours IN and 537680e4 extra hours OUT. The choice rests on three things:
 * whether the day is scheduled, the type and date of the previous movement, and which schedule
 * window the punch falls in. Two parameters can change the chosen type or the stored time. The
 * result goes to UpdateMovement or AddMovement, and the return value says whether anything was
 * recorded.
 */
using System;
using System.Data;
using static time.track.utils.Shared;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        
        /// <summary>
        /// Returns true once a movement type has been picked and passed on, and false when the
        /// punch is ignored or the previous type is not recognised; false paths store nothing. Both
        /// schedule and lastMovement must be non-null, because their members are read before any
        /// check. With update set, the chosen type goes to UpdateMovement with only the date,
        /// employee id, schedule and dtReason. Without it, AddMovement gets the full context: name,
        /// schedule id, device, a text description, workCode and tnaEvent. So the name, device and
        /// event arguments matter only when adding.
        /// </summary>
        private bool ProccessAutomaticAnalyseMovements(ScheduleDto schedule, bool isEmployeeOnVacations, bool isHoliday, string idEmployees, DateTime movementDate, DataTable lastMovement, bool update, string nameEmployee, string idDevice, string workCode, int tnaEvent, int enrollNumber, DataTable dtReason)
        {
            // Only a scheduled day that is neither a vacation nor a holiday enters the window
            // logic below. Vacations, holidays and days without a schedule skip it and go to the
            // simpler alternating logic at the end of the method. The tests use == true and ==
            // false on plain bools, so they behave like the bare conditions.
            if (schedule.EmployeeHasSchedule == true && !isEmployeeOnVacations && isHoliday == false)
            {
                // Every debug line here starts with the same prefix: the client id plus a space
                // when DbMethods.ClientId is non-empty, otherwise nothing. For client "C1" this
                // line logs "C1  Employee has Schedule", with two spaces because the literal also
                // starts with one.
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + " Employee has Schedule");
                // An empty table means no previous movement was found. The punch is then taken as
                // the day's first entry whatever its time, and the window tests are skipped. The
                // else branch below reads Rows[0], so this check must come first.
                if (lastMovement.Rows.Count == 0)
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "if (lastMov.Rows.Count == 0)");
                    //There is no movement, therefore the employee is entering in the schedule
                    if (update)
                    {
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                        // On the update path the existing record is retyped as schedule IN
                        // (47dbbf47) at movementDate. The schedule object is passed whole, not
                        // just its id.
                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                    }
                    else
                    {
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                        // The description is built with DateTime.ToString(), so its date format
                        // follows the current culture. The empty string is passed in the same
                        // argument slot on every AddMovement call in this method.
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                    }

                    // Returns true right after the call. The method does not look at any outcome
                    // from AddMovement or UpdateMovement.
                    return true;
                }
                else
                {
                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "employee has moviments");
                    //There is movements to employee
                    var movementType = lastMovement.Rows[0]["movimentType"].ToString(); //movement type 
                    // The previous movement's time is only used to check whether it falls in the
                    // current schedule's entry window. Convert.ToDateTime needs the column to hold
                    // a value it can convert; a DBNull here throws.
                    var movementTypeDate = Convert.ToDateTime(lastMovement.Rows[0]["date"]); //movement type datetime
                    // True when the query for later movements returns an empty table. The query
                    // runs from one second after this punch to schedule.EndOfDay, so the punch's
                    // own second is left out. Example: a punch at 12:30:00 queries 12:30:01 up to
                    // EndOfDay; with nothing there the flag is true. If the query returns null,
                    // the ?. gives null, which is not equal to 0, so the flag is false.
                    var haveMovementsAfterTheEntramovement = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, movementDate.AddSeconds(1), schedule.EndOfDay, false)?.Rows.Count == 0;



                    // When schedule.Isento is set, the time windows are ignored and the type just
                    // alternates. Any IN-family previous movement produces an exit, and any
                    // OUT-family one produces a schedule IN. For example, break IN then a punch
                    // gives exit (15fdeb65), and a break OUT then a punch gives schedule IN.
                    if (schedule.Isento)
                    {
                        if (movementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||
                            movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || //Break IN
                            movementType == "efbee471-0088-4938-b963-2d3ef7b63a55") //Extra Hours IN
                        {
                            // Previous movement is schedule IN, break IN or extra hours IN, so
                            // this punch closes the open period as a plain exit (15fdeb65). Even
                            // an open extra-hours period is closed as a plain exit, not as extra
                            // hours OUT.
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");

                            //Punch out

                            if (update)
                            {
                                UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                            }
                            else
                            {
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                            }

                            return true;
                        }
                        else if (movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a" ||
                             movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276" || // break OUT 
                             movementType == "537680e4-965b-4464-a75d-9571fca36bb5") //extra hours Out
                        {
                            // Previous movement is an exit, break OUT or extra hours OUT, so this
                            // punch opens a new period as schedule IN. Break OUT is not answered
                            // with break IN on this path.
                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");

                            //PUNCH IN

                            if (update)
                            {
                                UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                            }
                            else
                            {
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                            }

                            return true;
                        }
                        else
                        {
                            // Types outside the six handled here are logged with the employee id
                            // and rejected. Nothing is stored, and the caller sees false.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + movementType + ") line 1773 . " + idEmployees, 1);
                            return false;
                        }
                    }
                    else
                    {
                        // The windows are tested in this order: before StartEntryHourDate, the
                        // entry window inclusive at both ends, the gap strictly between StopEntry
                        // and StartExit, the exit window inclusive, then after StopExitHourDate.
                        // Example: with entry window 07:30–08:30 and exit window 16:45–17:30, a
                        // 08:30 punch counts as entry window, 12:00 as gap, and 17:31 as after
                        // exit.
                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "have schedule");

                        //Tentativa de entrada ou saída antes da hora de entrada do horário e fora do período de entrada
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            // Punch comes before the entry window while a schedule IN or break IN
                            // is open, so it is recorded as an exit (15fdeb65). Example: last
                            // movement schedule IN at 22:00, new punch at 06:40 with StartEntry
                            // 07:30, so this is an exit. The AddMovement description still says
                            // "work IN".
                            if (movementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||
                                movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53") //Entrada no horário || Entrada em pausa 
                            {
                                if (update)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " work IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                }

                                return true;
                            }
                            else if (SharedUtils.IsExitMovement(movementType,false))
                            {
                                // The two IN types were caught above, so this branch covers
                                // whatever SharedUtils.IsExitMovement accepts with its second
                                // argument false, and that may include other types. Swapping these
                                // tests would change which branch an IN type reaches. An early
                                // punch after an exit opens extra hours.
                                if (update)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    // With TypologyExtraHoursOnlyOnDaysWithoutSchedule set, the
                                    // early extra hours are stored as an ordinary schedule IN
                                    // (47dbbf47). Otherwise they are stored as extra hours IN
                                    // (efbee471). The add path below uses the same choice.
                                    UpdateMovement(movementDate, idEmployees, _logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule ? "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" : "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, dtReason);
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), _logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule ? "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" : "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, $"Employee -{nameEmployee} ExtraHours IN on date: {movementDate}", workCode, tnaEvent, dtReason);
                                }

                                return true;
                            }
                            else if (movementType == "efbee471-0088-4938-b963-2d3ef7b63a55") //Extra Hours IN
                            {
                                // An open extra-hours period before the entry window is closed.
                                // The closing type follows the same parameter: exit (15fdeb65)
                                // when TypologyExtraHoursOnlyOnDaysWithoutSchedule is set, extra
                                // hours OUT (537680e4) otherwise. This keeps the IN and OUT pair
                                // consistent with how the IN was chosen.
                                if (update)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }

                                return true;
                            }
                            else
                            {
                                // Reached for break OUT or extra hours OUT before the entry
                                // window, unless IsExitMovement accepted them above, and for any
                                // type not recognised. The punch is logged and rejected.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + movementType + ") line 1802 . " + idEmployees, 1);
                                return false;
                            }


                        }
                        //tentativa de entrada ou saída no período de entrada
                        else if (schedule.StartEntryHourDate <= movementDate && movementDate <= schedule.StopEntryHourDate)
                        {
                            // Inside the entry window with an open schedule IN or break IN, the
                            // answer depends on whether that open movement is itself inside this
                            // same entry window.
                            if (movementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||
                                movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53") //Entrada no horário || Entrada em pausa 
                            {
                                // The open IN is inside the same entry window, so the employee
                                // already entered for this schedule. Example: window 07:30–08:30,
                                // last schedule IN at 07:50, new punch at 08:10. The new punch is
                                // an early leave or a break start, not a second entry.
                                if (schedule.StartEntryHourDate <= movementTypeDate && movementTypeDate <= schedule.StopEntryHourDate) //if the lastmovement datetime is between the start entry hour date and the stop entry hour date
                                {
                                    //punch Break OUT
                                    //Break : if the fixed is false, so the employees can entry on the schedule first hour of entry and exit from break anytime
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed == false)
                                    {
                                        // Only reached when ScheduleEntryAndExitHourFixed is
                                        // false. The add and update paths make the same type
                                        // choice; only the add path also writes an information
                                        // log.
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            // No later movement up to EndOfDay means this punch is
                                            // taken as the day's exit (15fdeb65). If a later
                                            // movement exists, the punch becomes break OUT
                                            // (0570cc01), so the later punch can close the break.
                                            if (haveMovementsAfterTheEntramovement)
                                            {
                                                UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                            }
                                            else
                                            {
                                                UpdateMovement(movementDate, idEmployees, "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, dtReason);
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            if (haveMovementsAfterTheEntramovement)
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                            }
                                            else
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                            }
                                            // Logged only on the add path, after the movement is
                                            // stored, with level argument 1 and the employee id
                                            // appended directly to the text.
                                            AddLogInformation("Break, out of break time." + idEmployees, 1);
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        // With fixed entry and exit hours, a second punch inside
                                        // the same entry window is rejected. False is returned and
                                        // nothing is stored, so the earlier entry stays the only
                                        // movement in that window.
                                        AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else //if the lastmovement datetime is NOT between the start entry hour date and the stop entry hour date
                                {
                                    // The open IN comes from outside this entry window, for
                                    // example a schedule IN from a previous day that was never
                                    // closed. The new punch is recorded as a fresh schedule IN,
                                    // and the old IN is left open.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            // With fixed hours, the add path stores the schedule's
                                            // EntryHourDate instead of the punch time. Example:
                                            // entry hour 08:00, punch at 08:12, stored at 08:00.
                                            // The update path above still passes movementDate.
                                            AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    else
                                    {

                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }

                                    return true;
                                }
                            }
                            else if (movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a" ||
                                movementType == "537680e4-965b-4464-a75d-9571fca36bb5") //saída ou saída de horas extra
                            {
                                // After an exit or an extra hours OUT, a punch in the entry window
                                // starts the scheduled day with schedule IN. It does this whenever
                                // the earlier exit happened. With fixed hours, the add path stores
                                // EntryHourDate.
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }
                                else
                                {

                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }
                                return true;
                            }
                            else if (movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276") //Saída de Break
                            {
                                // A break OUT that happened inside this same entry window is
                                // followed by break IN (e1129b5a) when hours are not fixed. When
                                // hours are fixed, the punch is rejected. The add description
                                // still reads "Schedule IN".
                                if (schedule.StartEntryHourDate <= movementTypeDate && movementTypeDate <= schedule.StopEntryHourDate) //if the lastmovement datetime is between the start entry hour date and the stop entry hour date
                                {
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed == false)
                                    {
                                        //punch break IN
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakIN");
                                            UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakIN");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        // Same rejection as for a repeated entry: with fixed hours
                                        // no break can be closed inside the entry window, and
                                        // false is returned with nothing stored.
                                        AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    // A break OUT from outside this entry window, such as one left
                                    // open earlier, is not closed with break IN. The punch starts
                                    // the schedule with schedule IN, stored at EntryHourDate on
                                    // the add path when hours are fixed.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    return true;

                                }
                            }
                            else if (movementType == "efbee471-0088-4938-b963-2d3ef7b63a55") //Extra Hours
                            {
                                // An extra-hours period still open at the entry window is closed
                                // with a plain exit (15fdeb65), not extra hours OUT, in both the
                                // fixed and non-fixed cases. With fixed hours, the add path stores
                                // EntryHourDate as the time.
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }
                                return true;
                            }

                            // Reached only when the previous type matched none of the five tests
                            // above. That includes 537680e4 only if it failed the exit test, which
                            // it cannot, so in practice this means unknown types.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + movementType + ") line 1871 . " + idEmployees, 1);
                            return false;

                        }
                        else if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate) //between the stop entry hour date and the start exit hour date
                        {
                            // In the gap between the entry and exit windows, an open IN of any
                            // kind is treated as a mid-day departure. Example: window ends 08:30,
                            // exit window starts 16:45, last schedule IN at 08:05, punch at 12:30.
                            // Whether the departure counts as an exit or a break OUT depends on
                            // whether later movements exist.
                            if (movementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||
                                movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" ||
                                movementType == "efbee471-0088-4938-b963-2d3ef7b63a55") //schedule IN, break IN or extra hours IN
                            {
                                /*
                         * Exemplos
47DBBF47-5A16-4C7B-85EB-F85F88E83CCE - ponta de entrada -> 0570CC01-35B1-4060-A64B-DC047FCB5276 - ponta de break
E1129B5A-E175-4E50-8A4C-01A4F89D5A53 - Entrada em pausa -> 0570CC01-35B1-4060-A64B-DC047FCB5276 - ponta de break
EFBEE471-0088-4938-B963-2D3EF7B63A55 - Ponta de extra hours -> 0570CC01-35B1-4060-A64B-DC047FCB5276 - ponta de break
                         * 
                         */

                                //BreakOUT
                                if (update)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                    // Update path: if no later movement exists up to EndOfDay, the
                                    // rewritten punch becomes an exit; otherwise it becomes break
                                    // OUT (0570cc01) so the next movement can close the break.
                                    if (haveMovementsAfterTheEntramovement)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                    // Add path, same rule. A fresh punch normally has nothing
                                    // after it, so the flag is usually true and the punch is
                                    // stored as an exit (15fdeb65). A later punch would then find
                                    // that exit and, in this gap, open a new schedule IN.
                                    if (haveMovementsAfterTheEntramovement)
                                    {
                                        //Break OUT movements are created to indicate to the app the lunch time that the employee had.In this situation is punched o exit movement so that
                                        //we indicate the system what movements should be taken into account for calculations, because it wasnt a break movement
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }

                                return true;
                            }
                            else if (movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a" ||
                                movementType == "537680e4-965b-4464-a75d-9571fca36bb5") //Exit or extra hours OUT
                            {
                                //PUNCH IN
                                if (update)
                                {
                                    // Previous movement closed a period (an exit or extra hours
                                    // OUT), so a punch in the gap reopens work with schedule IN at
                                    // the real punch time. No fixed-hours adjustment applies in
                                    // this window.
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                }
                                return true;
                            }
                            else if (movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276") // Saida de break OUT
                            {
                                // A break OUT is closed with break IN only if it started at or
                                // after StartEntryHourDate, meaning during this schedule. Example:
                                // break OUT at 12:30, entry window opened at 07:30, punch at 13:15
                                // gives break IN. A break OUT from before the entry window is
                                // treated as finished.
                                if (schedule.StartEntryHourDate <= movementTypeDate)
                                {
                                    //punch break IN
                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakIN");
                                        UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, dtReason);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "breakIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Break IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                    return true;
                                }
                                else
                                {
                                    // The break OUT is older than this schedule's entry window, so
                                    // the gap punch starts work afresh with schedule IN instead of
                                    // break IN.
                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                    return true;
                                }
                            }
                            else
                            {
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + movementType + ") line 1925 . " + idEmployees, 1);
                                return false;
                            }




                        }
                        // tentativa de entrada ou saída no período de saída
                        else if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // Inside the exit window, an open schedule IN or break IN always ends
                            // as exit (15fdeb65), whichever side of StartEntryHourDate it falls
                            // on. The branches below differ only in which time the add path
                            // stores.
                            if (movementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||
                                movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53") //entrada de horário ou entrada em pausa
                            {
                                // With fixed hours, the add path stores the schedule's
                                // ExitHourDate. Example: exit hour 17:00, window 16:45–17:30,
                                // punch at 17:20, exit stored at 17:00. Without fixed hours the
                                // punch time is kept. The update path always uses movementDate.
                                if (schedule.StartEntryHourDate <= movementTypeDate)
                                {
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    else
                                    {

                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276") //case break
                            {
                                //The break IN movement needs to be punched now
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    // An open break OUT reaching the exit window is closed with
                                    // break IN (e1129b5a), not with an exit. With fixed hours, the
                                    // add path stores ExitHourDate. The description text reads
                                    // "Schedule OUT" even though the type is break IN.
                                    if (update)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, dtReason);
                                    }
                                    else
                                    {
                                        AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, dtReason);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }

                                return true;
                            }
                            else if (movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a" ||
                                movementType == "537680e4-965b-4464-a75d-9571fca36bb5") //saída ou saída em horas extra
                            {
                                // The previous exit happened during this schedule, at or after
                                // StartEntryHourDate. So a new punch in the exit window means more
                                // work after leaving. What happens next depends on whether that
                                // exit was a plain exit or an extra hours OUT.
                                if (movementTypeDate >= schedule.StartEntryHourDate) //if the last move is greater than start enter hour date works as a normal movement
                                {
                                    if (movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a") //workOUT
                                    {
                                        // After a plain exit (15fdeb65), a further punch in the
                                        // exit window opens extra hours, but only when hours are
                                        // not fixed. The stored type again follows
                                        // TypologyExtraHoursOnlyOnDaysWithoutSchedule: 47dbbf47
                                        // when it is set, efbee471 otherwise.
                                        if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed == false)
                                        {
                                            //Extra Hours Movements: because the ScheduleEntryAndExitHourFixed is false, so the employees can extra hours IN on the schedule first hour of entry and exit from extra hours anytime
                                            if (update)
                                            {
                                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                                {
                                                    UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                                }
                                                else
                                                {
                                                    UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, dtReason);
                                                }
                                            }
                                            else
                                            {
                                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                                {
                                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                                }
                                                else
                                                {
                                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                                }

                                            }


                                            return true;
                                        }

                                        else
                                        {
                                            // With fixed hours, someone who has already exited
                                            // cannot re-enter inside the exit window. The punch is
                                            // logged at level -1, nothing is stored, and false is
                                            // returned.
                                            AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already exit and can entry on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        //Extra hours OUT followed by a new punch: extra hours IN
                                        if (update)
                                        {
                                            // After an extra hours OUT (537680e4), a new punch
                                            // opens extra hours again. This happens with or
                                            // without fixed hours, so the fixed-hours rejection
                                            // above applies only to a plain exit.
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                            if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                            }
                                            else
                                            {
                                                UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, dtReason);
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                            if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                            }
                                            else
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                            }
                                        }
                                        return true;
                                    }
                                }
                                else //if the last move is less than start enter hour date
                                {
                                    // The previous exit comes from before this schedule's entry
                                    // window, for example one from a previous day. The punch in
                                    // the exit window is recorded as an exit (15fdeb65) with no
                                    // matching IN for this schedule. With fixed hours, the add
                                    // path uses ExitHourDate.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (movementType == "efbee471-0088-4938-b963-2d3ef7b63a55") //Extra Hours
                            {

                                // An extra-hours IN that began at or after StartEntryHourDate is
                                // closed in the exit window with the parameter-dependent OUT type.
                                // Example: extra IN at 14:00, punch at 17:10 gives 537680e4, or
                                // 15fdeb65 when TypologyExtraHoursOnlyOnDaysWithoutSchedule is
                                // set.
                                if (schedule.StartEntryHourDate <= movementTypeDate)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " extra hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " extra hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }

                                    return true;
                                }
                                else
                                {
                                    // The extra-hours IN is older than this schedule's entry
                                    // window, so it is closed as a plain exit (15fdeb65). Both
                                    // sides of the fixed-hours test choose the same type; fixed
                                    // hours only change the stored add time to ExitHourDate.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed == false)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason);
                                        }
                                    }
                                    return true;
                                }


                            }
                            else
                            {
                                // Unknown previous types in the exit window are logged with the
                                // employee id and rejected with false.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + movementType + ") line 2215 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (movementDate > schedule.StopExitHourDate)
                        {


                            // After the exit window, the punch time is always kept; no fixed-hours
                            // adjustment applies here. An open schedule IN or break IN is closed
                            // with an exit. Example: exit window ends 17:30, last schedule IN at
                            // 08:00, punch at 19:00 gives an exit at 19:00.
                            if (movementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" ||
                                 movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53") // schedule IN || break IN -> Saída do horario
                            {
                                if (update)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                }
                                return true;

                            }
                            else if (movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276" ||  // Saida de break
                                movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a" || //saída do horário
                                movementType == "537680e4-965b-4464-a75d-9571fca36bb5" //saída de horas extra
                                )
                            {
                                //extra hours IN
                                if (update)
                                {
                                    // After the exit window, any closed state (break OUT, exit or
                                    // extra hours OUT) is followed by extra hours IN. The type is
                                    // 47dbbf47 when TypologyExtraHoursOnlyOnDaysWithoutSchedule is
                                    // set, otherwise efbee471. An open break OUT is therefore not
                                    // closed with break IN here.
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, dtReason);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }


                                }
                                return true;
                            }
                            else if (movementType == "efbee471-0088-4938-b963-2d3ef7b63a55") // Extra Hours
                            {
                                // An open extra-hours period after the exit window is closed with
                                // the matching OUT type. That is 15fdeb65 when
                                // TypologyExtraHoursOnlyOnDaysWithoutSchedule is set and 537680e4
                                // otherwise, so each pair uses the same typology choice.
                                if (update)
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                // Unrecognised previous type after the exit window: logged and
                                // rejected with false.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + movementType + ") line 2047 . " + idEmployees, 1);
                                return false;
                            }
                        }


                    }
                }
            }


            // Reached when the day has no schedule, is a vacation or is a holiday. It is also
            // reached on a scheduled day if no window branch above returned. From here the type
            // alternates between closed and open states without looking at time windows or either
            // parameter.
            if (lastMovement.Rows.Count == 0)
            {
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                //sem horário e sem movimentos
                if (update)
                {
                    // With no previous movement on a non-scheduled day, the first punch is always
                    // extra hours IN (efbee471). TypologyExtraHoursOnlyOnDaysWithoutSchedule is
                    // not consulted in this section, and schedule.IdSchedules is still read, so
                    // schedule must not be null.
                    UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, dtReason);
                }
                else
                {
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                }
                return true;
            }


            // The previous type is read again here because the earlier variable only exists inside
            // the scheduled branch. The same first-row rule applies.
            var mov = lastMovement.Rows[0]["movimentType"].ToString();

            // An open schedule IN or break IN left from before is closed with an exit (15fdeb65).
            // A non-scheduled punch can therefore end a period opened under a schedule.
            if (mov == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || mov == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53") //entrada de horário ou entrada em pausa
            {

                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                //sem horário, com movimento de entrada
                if (update)
                {
                    UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, dtReason);
                }
                else
                {
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                }
                return true;
            }
            else if (mov == "efbee471-0088-4938-b963-2d3ef7b63a55")
            {
                // An open extra-hours IN on a non-scheduled day is closed with extra hours OUT
                // (537680e4), so extra-hours periods stay paired with each other.
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                //sem horário, com movimento de Extra hours IN
                if (update)
                {
                    UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, dtReason);
                }
                else
                {
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                }
                return true;
            }
            else if (mov == "15fdeb65-f005-4af2-bce3-b65007b2044a" ||
                mov == "0570cc01-35b1-4060-a64b-dc047fcb5276" ||
                mov == "537680e4-965b-4464-a75d-9571fca36bb5") //saída, break out  ou saída de extra hours
            {
                // After any closing movement (exit, break OUT or extra hours OUT), a non-scheduled
                // punch opens extra hours IN. For example, a break OUT followed by a holiday punch
                // gives efbee471, not break IN.
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                //sem horário, com movimento de saída
                if (update)
                {
                    UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, dtReason);
                }
                else
                {
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason);
                }
                return true;
            }
            else
            {
                // Any other previous type is logged with the employee id and the method returns
                // false without storing the punch.
                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + mov + ") line 2779 . " + idEmployees, 1);
                return false;
            }



        }
    }
}
