/*
 * Classifies one attendance punch into a movement type and writes it, inserting through
 * AddMovement or, when update is set, rewriting through UpdateMovement. It returns true once a
 * type has been handed to one of those calls, and false when the punch is refused or its previous
 * type is not recognised. attState gives the direction: 0 and 2 go with inward types, 1 and 3 with
 * outward types. On a scheduled working day the type depends on three things: where movementDate
 * falls against the entry and exit windows, the previous record's type and date, and two
 * parameters. Other days drop to a simpler block that looks only at the previous type. An attState
 * outside 0 to 3 returns false on every path.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO.Ports;
using System.Data.SqlClient;

using Newtonsoft.Json;

using time.track.utils;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Enums;

using log4net;
using log4net.Config;
using log4net.Appender;
using time.track.utils.Enums;
using time.track.logic.Properties;
using System.Net.Mail;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// lastMovement is used in two ways. Its row count chooses between the first-record
        /// branches and the follow-up branches, and only row 0 is read, through the movimentType
        /// and date columns. From schedule the code uses six times. StartEntryHourDate to
        /// StopEntryHourDate bounds the entry window and StartExitHourDate to StopExitHourDate
        /// bounds the exit window, both inclusive. EntryHourDate and ExitHourDate are the stamps an
        /// insert gets when ScheduleEntryAndExitHourFixed pins it. schedule is dereferenced on
        /// every path, so it must not be null, even on a day without a schedule.
        /// </summary>
        private bool ProccessManualMovements(ScheduleDto schedule, bool isEmployeeOnVacations, bool isHoliday, string idEmployees, DateTime movementDate, DataTable lastMovement, bool update, string nameEmployee, string idDevice, string workCode, int tnaEvent, int attState, int enrollNumber, DataTable dtReason)
        {
            // A vacation or a holiday sends even a scheduled employee past the window logic, to
            // the block further down. There no window is checked. For example, an arrival at 09:00
            // on a holiday is written as ExtraHoursIn, provided the previous type is recognised.
            if (schedule.EmployeeHasSchedule && !isEmployeeOnVacations && !isHoliday)
            {
                // Every trace line builds the same prefix: ClientId followed by a space when
                // ClientId is not equal to the empty string, otherwise nothing. The trace text
                // names the branch taken. It is not always the type that is finally written,
                // because parameters can change the type after the trace.
                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + " Employee has Schedule");
                // Looks ahead for records of the same employee, from movementDate plus one second
                // up to schedule.EndOfDay, passing false as the last argument. The query runs for
                // every scheduled-day punch. Its result only matters to an outward punch that has
                // no previous record and falls between the two windows.
                DataTable dt2 = this._logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, movementDate.AddSeconds(1), schedule.EndOfDay, false);
                // This is true only when the query returned a table with zero rows. If the table
                // is null, dt2?.Rows.Count yields null, and null == 0 is false. employeeClockOut
                // is then false and that branch writes BreakOut.
                bool employeeClockOut = dt2?.Rows.Count == 0;
                // No previous record. In each direction the five window tests cover every instant:
                // before the entry window, inside it, between the windows, inside the exit window,
                // and after it. So every inward or outward punch returns within this block. Only
                // an attState outside 0 to 3 leaves it, and is then refused further down.
                if (lastMovement.Rows.Count == 0)
                {
                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "if (lastMov.Rows.Count == 0)");
                    // attState 0 and 2 are paired with inward types (ScheduleEntry, BreakIn,
                    // ExtraHoursIn) and 1 and 3 with outward types (ScheduleExit, BreakOut,
                    // ExtraHoursOut). The same pairing is used in every block of the method.
                    if (attState == 0 || attState == 2)
                    {
                        // When schedule.Isento is true, no window is consulted and neither
                        // parameter is read. The inward punch becomes ScheduleEntry at
                        // movementDate, so an arrival at 06:00 and one at 21:00 are recorded in
                        // the same way.
                        if (schedule.Isento)
                        {
                            // update chooses UpdateMovement over AddMovement. UpdateMovement
                            // receives only the date, employee id, type, schedule and dtReason.
                            // AddMovement also receives the name, the schedule id as text, the
                            // device, workCode, tnaEvent and a description. The same split, with
                            // the same arguments, repeats in every branch below.
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                // The description embeds nameEmployee and movementDate.ToString(),
                                // which is formatted with the current culture. It is passed to
                                // AddMovement together with the record fields.
                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                            }
                            // true is returned straight after the write call, without looking at
                            // any result from it. An exception thrown by AddMovement or
                            // UpdateMovement is not caught anywhere in this method and reaches the
                            // caller.
                            return true;
                        }
                        // Example used from here on: entry window 08:45 to 09:15, exit window
                        // 17:45 to 18:15. An inward punch at 07:30 with no earlier record is
                        // before 08:45, so it lands here and starts extra hours.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                // When TypologyExtraHoursOnlyOnDaysWithoutSchedule is true, every
                                // extra-hours type in the scheduled block is replaced by the
                                // matching schedule type: ExtraHoursIn becomes ScheduleEntry and
                                // ExtraHoursOut becomes ScheduleExit. The no-schedule block
                                // further down never reads this parameter. Its extra-hours types
                                // are always written as they are.
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    // With the typology parameter on, the 07:30 punch of the
                                    // example is rewritten with the ScheduleEntry type, still at
                                    // 07:30.
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    // The description keeps the ExtraHours IN wording even when
                                    // the type passed is ScheduleEntry. Under the typology
                                    // parameter, the text and the stored type can therefore name
                                    // different things.
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (schedule.StartEntryHourDate <= movementDate && movementDate <= schedule.StopEntryHourDate)
                        {
                            // Entry window, for example a punch at 08:52 inside 08:45 to 09:15.
                            // With ScheduleEntryAndExitHourFixed on, an insert is stamped at
                            // schedule.EntryHourDate instead of 08:52, so every arrival inside the
                            // window records the same hour.
                            if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    // The update path is never pinned. UpdateMovement always
                                    // receives movementDate, whatever the fixed-hour parameter
                                    // says, so updated and inserted records can differ in time for
                                    // the same punch.
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    // With EntryHourDate at 09:00 and a punch at 08:52, both the
                                    // record date and its description carry 09:00. The value 08:52
                                    // is not passed to AddMovement at all.
                                    this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            else
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    // With fixed hours off, the 08:52 punch is stored at 08:52.
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            // An arrival after the entry window closes but before the exit window
                            // opens, for example 10:30, is still written as ScheduleEntry at its
                            // real time. No separate late type is chosen here, and the fixed-hour
                            // parameter is not read in this branch.
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                            }
                            return true;
                        }
                        else if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // An inward punch inside the exit window, for example 17:55, with no
                            // earlier record is counted as the start of extra hours, not as a
                            // schedule entry.
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (movementDate > schedule.StopExitHourDate)
                        {
                            // After the exit window closes, for example at 19:00, an inward punch
                            // with no history also starts extra hours, under the same typology
                            // rule.
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                    }
                    else if (attState == 1 || attState == 3)
                    {
                        // An outward punch with no previous record and schedule.Isento true always
                        // becomes ScheduleExit at movementDate, whatever the hour.
                        if (schedule.Isento)
                        {
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                            }
                            return true;
                        }
                        // Leaving before the entry window opens, for example at 07:00, with
                        // nothing recorded earlier, is counted as the end of extra hours.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (schedule.StartEntryHourDate <= movementDate && movementDate <= schedule.StopEntryHourDate)
                        {
                            // An outward punch inside the entry window, for example 09:05, with no
                            // prior record is written as extra hours out. The description text for
                            // both possible types reads Schedule OUT.
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            // Between the windows, for example at 12:30, employeeClockOut decides
                            // the type. If the look-ahead found no later records up to EndOfDay,
                            // the punch is taken as the day's exit and written as ScheduleExit. If
                            // later records exist, or the query returned null, it is a BreakOut.
                            if (update)
                            {
                                // The trace text is the same on both paths. The written type comes
                                // only from employeeClockOut.
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                if (employeeClockOut)
                                {
                                    // ScheduleExit is chosen when nothing was found after the
                                    // punch. For example, a 12:30 punch with no record after it up
                                    // to EndOfDay.
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    // A later record exists, for example at 13:30, so the 12:30
                                    // punch is written as BreakOut.
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                if (employeeClockOut)
                                {
                                    // The description says Break OUT on both paths, including this
                                    // one, where the stored type is ScheduleExit.
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // Exit window, for example a punch at 18:03 inside 17:45 to 18:15.
                            // With the fixed-hour parameter on, an insert is stamped at
                            // schedule.ExitHourDate instead of 18:03. An update still passes
                            // movementDate.
                            if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    // Both the insert and its description use ExitHourDate, for
                                    // example 18:00 for a punch at 18:03. The real punch time is
                                    // not passed to this call.
                                    this.AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            else
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    // With fixed hours off, the exit keeps its real time, 18:03 in
                                    // the example.
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                        else if (movementDate > schedule.StopExitHourDate)
                        {
                            // After 18:15 in the example, an outward punch with no earlier record
                            // ends extra hours, under the same typology rule as the other
                            // extra-hours branches.
                            if (update)
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                else
                                {
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                            }
                            return true;
                        }
                    }
                }
                else
                {
                    // From here on, the previous record steers the choice. Only row 0 of
                    // lastMovement is read; any further rows take no part.
                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "employee has moviments");
                    // Matching is by string equality against the MovimentTypesDto constants. A
                    // value that equals none of the groups tested ends in a logged false, with
                    // nothing written.
                    string lastMovType = lastMovement.Rows[0]["movimentType"].ToString();
                    // lastMovDate is converted from the date column. It is used only to test
                    // whether the previous record fell inside the entry or exit window, or on or
                    // after StartEntryHourDate, and in one schedule.Isento branch to compare
                    // calendar days.
                    DateTime lastMovDate = Convert.ToDateTime(lastMovement.Rows[0]["date"]);
                    // Inward punch that follows an earlier record.
                    if (attState == 0 || attState == 2)
                    {
                        // When schedule.Isento is true, the window tests are skipped and every
                        // recognised previous type, inward or outward, gives ScheduleEntry at
                        // movementDate. The four branches below differ only in which previous
                        // types they accept. An unrecognised type is logged and refused.
                        if (schedule.Isento)
                        {
                            if (lastMovType == MovimentTypesDto.ScheduleEntry)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else
                            {
                                // The message carries the unrecognised type text and the employee
                                // id. false tells the caller that nothing was written for this
                                // punch.
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2109 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (movementDate < schedule.StartEntryHourDate)
                        {
                            // Arrival before the entry window, for example 07:30. All three groups
                            // of previous types below write the same extra-hours-in record: entry
                            // or break-in, extra-hours-in, and the outward types. Only the type
                            // check matters here; lastMovDate is not read.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // A previous ExtraHoursIn followed by another inward punch before
                                // the window also writes extra hours in. No outward record is
                                // inserted between the two.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // A previous outward record, for example ExtraHoursOut at 06:00,
                                // followed by an inward punch at 07:00 starts a new extra-hours
                                // run.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2379 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (schedule.StartEntryHourDate <= movementDate && movementDate <= schedule.StopEntryHourDate)
                        {
                            // Entry window with a previous ScheduleEntry or BreakIn. The outcome
                            // depends on whether that previous record also fell inside the entry
                            // window.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                // Example: a record at 08:50 and then an inward punch at 09:05,
                                // both inside 08:45 to 09:15. With fixed hours off, the second
                                // punch is written as BreakIn. With fixed hours on, it is refused.
                                if (schedule.StartEntryHourDate <= lastMovDate && lastMovDate <= schedule.StopEntryHourDate)
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakIn, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakIn, idDevice, String.Empty, "Employee -" + nameEmployee + " Break IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        // With fixed hours on, the second inward punch in the
                                        // window is only logged, with -1 as the second argument,
                                        // and false is returned. No record is written for it.
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    // The previous inward record lies outside the entry window,
                                    // for example at 07:30. This punch is then written as a new
                                    // ScheduleEntry, pinned to EntryHourDate on insert when fixed
                                    // hours are on.
                                    if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // Extra hours begun before the window, for example ExtraHoursIn at
                                // 07:00, followed by an inward punch at 08:55, give ScheduleEntry.
                                // No ExtraHoursOut is written for the earlier run.
                                if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, "", "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // After a ScheduleExit or an ExtraHoursOut, an inward punch inside
                                // the window is written as ScheduleEntry. BreakOut is handled
                                // separately below because that branch also checks lastMovDate.
                                if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.BreakOut)
                            {
                                // A BreakOut inside the entry window, followed by a new inward
                                // punch in the same window, becomes BreakIn when fixed hours are
                                // off and is refused when they are on. A BreakOut from outside the
                                // window leads to ScheduleEntry instead.
                                if (schedule.StartEntryHourDate <= lastMovDate && lastMovDate <= schedule.StopEntryHourDate)
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakIn, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                            // The description reads Schedule IN, although the type
                                            // passed is BreakIn.
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakIn, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    // A BreakOut from outside the entry window, for example at
                                    // 07:40, is followed by a ScheduleEntry. On insert it is
                                    // pinned to EntryHourDate when fixed hours are on.
                                    if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2247 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                // Between the windows, for example at 12:45 after an entry at
                                // 08:50, the previous record is on or after StartEntryHourDate, so
                                // this punch is a BreakIn. A previous inward record dated before
                                // StartEntryHourDate, such as 07:30, makes this punch a
                                // ScheduleEntry instead.
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakIn, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakIn, idDevice, String.Empty, "Employee -" + nameEmployee + " Break IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    // In this fallback, the fixed-hour parameter pins an insert to
                                    // EntryHourDate even though the punch lies after the entry
                                    // window. For example, a 10:30 punch is stored at 09:00.
                                    if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // A previous ExtraHoursIn followed by an inward punch at 10:30
                                // gives ScheduleEntry. With fixed hours on, an insert is pinned to
                                // EntryHourDate even though 10:30 is past the entry window.
                                if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // After a ScheduleExit or an ExtraHoursOut, an inward punch
                                // between the windows is written as ScheduleEntry at its real
                                // time. The fixed-hour parameter is not read in this branch.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.BreakOut)
                            {
                                // A BreakOut at 12:30, on or after StartEntryHourDate, followed by
                                // an inward punch at 13:15, gives BreakIn. A BreakOut dated before
                                // StartEntryHourDate makes the 13:15 punch a ScheduleEntry. The
                                // fixed-hour parameter is not read on either path.
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakIn, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakIN");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakIn, idDevice, String.Empty, "Employee -" + nameEmployee + " Break IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleIN");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2308 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // An inward punch in the exit window after an inward record means no
                            // outward punch was recorded between them. Both outcomes below write
                            // extra hours in under the typology rule. The only difference is that
                            // the first, when inserting, also logs that the employee forgot to
                            // clock out.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        else
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        // The forgotten-clock-out message is logged only when
                                        // inserting and only when lastMovDate is on or after
                                        // StartEntryHourDate. The update path and the other
                                        // outcome do not log it.
                                        this.AddLogInformation("Employee forgot clock OUT SCHEDULE EMPLOYEE-" + idEmployees, 1);
                                    }
                                    return true;
                                }
                                else
                                {
                                    // A previous inward record dated before StartEntryHourDate
                                    // leads to the same extra-hours-in record, without the
                                    // forgotten-clock-out message.
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        else
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // The previous outward record fell inside the exit window. With
                                // ScheduleEntryAndExitHourFixed off, this punch starts extra hours.
                                // With it on, the punch is logged and dropped, and false is
                                // returned. An earlier outward record, before the exit window,
                                // leads to extra hours in whatever the parameter.
                                if (schedule.StartExitHourDate <= lastMovDate && lastMovDate <= schedule.StopExitHourDate)
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                            if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                            }
                                            else
                                            {
                                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                            if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                            }
                                            else
                                            {
                                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                            }
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        else
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // A previous ExtraHoursIn followed by another inward punch in the
                                // exit window: the new punch is also written as extra hours in.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    { this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, ""); }
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2369 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (movementDate > schedule.StopExitHourDate)
                        {
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                // After the exit window, for example at 19:30, a previous
                                // ScheduleEntry or BreakIn leads to extra hours in. This holds
                                // whether lastMovDate is before or after StartEntryHourDate.
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        else
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                        }
                                        else
                                        {
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                        if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        else
                                        {
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut || lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // No else follows this group. An unrecognised previous type
                                // therefore leaves the window chain here and reaches the log call
                                // after it.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleEntry, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleEntry, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                        }
                        // Reached only when the punch is after the exit window and the previous
                        // type matches none of the groups above. Every other inward path with
                        // history has already returned.
                        this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2402 . " + idEmployees, 1);
                        return false;
                    }
                    else if (attState == 1 || attState == 3)
                    {
                        // Outward punch with history and schedule.Isento true. No window is
                        // checked, and each recognised previous type yields ScheduleExit at
                        // movementDate.
                        if (schedule.Isento)
                        {
                            if (lastMovType == MovimentTypesDto.ScheduleEntry)
                            {
                                // Compares the two dates as short-date strings formatted in the
                                // current culture, so the test is on calendar day, not time.
                                if (string.Compare(lastMovDate.ToShortDateString(), movementDate.ToShortDateString()) == 0)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2458 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (movementDate < schedule.StartEntryHourDate)
                        {
                            // Before the entry window, a previous ScheduleEntry or BreakIn is
                            // closed with ScheduleExit. For example, an entry at 22:00 the evening
                            // before and an outward punch at 06:00 give ScheduleExit. lastMovDate
                            // is not read in this window.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // An outward punch after an outward record, for example a
                                // ScheduleExit at 22:00 and then a punch at 06:00, is taken as the
                                // end of extra hours.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // ExtraHoursIn at 06:00 and then an outward punch at 07:30, both
                                // before 08:45: the extra-hours run is closed with extra hours
                                // out.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2948 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (schedule.StartEntryHourDate <= movementDate && movementDate <= schedule.StopEntryHourDate)
                        {
                            // Leaving inside the entry window right after a ScheduleEntry gives
                            // BreakOut when fixed hours are off, whether or not that entry fell in
                            // the same window. When fixed hours are on, the punch is logged and
                            // refused in both cases.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry)
                            {
                                if (schedule.StartEntryHourDate <= lastMovDate && lastMovDate <= schedule.StopEntryHourDate)
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // After an outward record, a further outward punch inside the
                                // entry window is written as ScheduleExit at movementDate.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.BreakIn)
                            {
                                // A previous BreakIn follows the same rule as ScheduleEntry:
                                // BreakOut with fixed hours off, refused with them on, wherever
                                // lastMovDate falls.
                                if (schedule.StartEntryHourDate <= lastMovDate && lastMovDate <= schedule.StopEntryHourDate)
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        this.AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // ExtraHoursIn, for example at 07:00, followed by an outward punch
                                // at 09:00 inside the window, closes the extra-hours run.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                // An unrecognised previous type in this window returns false
                                // without writing any log line, unlike the other windows.
                                return false;
                            }
                        }
                        else if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            // Between the windows, for example leaving at 12:30, every recognised
                            // previous type yields BreakOut at movementDate. Unlike the
                            // first-record case, the look-ahead flag is not read here, and the
                            // lastMovDate tests below lead to BreakOut on both paths.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // A ScheduleExit or ExtraHoursOut followed by another outward
                                // punch between the windows is still written as BreakOut.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.BreakOut)
                            {
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // ExtraHoursIn followed by an outward punch between the windows
                                // gives BreakOut, not ExtraHoursOut.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.BreakOut, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "breakOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.BreakOut, idDevice, String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2579 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // End of a normal day, for example a ScheduleEntry at 08:50 and an
                            // outward punch at 18:03, gives ScheduleExit. With fixed hours on, an
                            // insert is stamped at ExitHourDate, for example 18:00. A previous
                            // record dated before StartEntryHourDate gives the same result.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (schedule.StartEntryHourDate <= lastMovDate)
                                {
                                    if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                }
                                else
                                {
                                    if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                    }
                                    return true;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit)
                            {
                                // A second outward punch in the exit window after a ScheduleExit
                                // is written as another ScheduleExit when fixed hours are off.
                                // With fixed hours on, it is logged as ignored because of the
                                // parameter, and false is returned.
                                if (!this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        // The description reads extraHours OUT here, while the
                                        // type passed is ScheduleExit.
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    this.AddLogInformation("Application Core (NewMoviment) - moviment ignored because parameter scheduleEntryAndExitHourFixed!!", 1);
                                    return false;
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // After an ExtraHoursOut, with fixed hours on, an outward punch in
                                // the exit window is written as ScheduleExit. On insert it is
                                // pinned to ExitHourDate, whenever the earlier ExtraHoursOut
                                // happened.
                                if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    // With fixed hours off, for example an ExtraHoursOut at 17:50
                                    // and then a punch at 18:10: both fall in 17:45 to 18:15, so
                                    // the new punch is extra hours out. An ExtraHoursOut from
                                    // 07:00 would make the 18:10 punch a ScheduleExit instead.
                                    if (schedule.StartExitHourDate <= lastMovDate && lastMovDate <= schedule.StopExitHourDate)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                            if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                            }
                                            else
                                            {
                                                this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                            if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                            }
                                            else
                                            {
                                                this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                            }
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                        }
                                        return true;
                                    }
                                }
                            }
                            else if (lastMovType == MovimentTypesDto.BreakOut)
                            {
                                // A BreakOut at 12:30 with no BreakIn after it, followed by an
                                // outward punch at 18:05, is written as ScheduleExit. With fixed
                                // hours on, an insert is pinned to ExitHourDate.
                                if (this._logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // ExtraHoursIn followed by an outward punch in the exit window
                                // closes extra hours, under the typology rule.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2678 . " + idEmployees, 1);
                                return false;
                            }
                        }
                        else if (movementDate > schedule.StopExitHourDate)
                        {
                            // An inward record followed by leaving after the exit window, for
                            // example at 19:30, is written as ScheduleExit at the real time. No
                            // extra-hours type and no fixed-hour stamp are applied here.
                            if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                                    this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                            {
                                // An outward punch after an outward record, after the exit window,
                                // is written as extra hours out.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                            {
                                // ExtraHoursIn at 18:30 and then an outward punch at 20:00: the
                                // run closes with ExtraHoursOut.
                                if (update)
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                                    }
                                    else
                                    {
                                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                                    if (this._logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                    else
                                    {
                                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                this.AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + lastMovType + ") line 2707 . " + idEmployees, 1);
                                return false;
                            }
                        }
                    }
                }
            }
            // Reached on days without a schedule, on vacation or on a holiday. From the scheduled
            // block it is reached only when attState is outside 0 to 3, because every other
            // scheduled path returns earlier.
            if (lastMovement.Rows.Count == 0)
            {
                // With no previous record, attState 0 and 2 are handled as inward and 1 and 3 as
                // outward, as in the scheduled block. Any other value falls through to the closing
                // debug line and returns false.
                if (attState == 0 || attState == 2)
                {
                    // Update and insert both use movementDate. Nothing in this block is pinned to
                    // EntryHourDate or ExitHourDate.
                    if (update)
                    {
                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                    }
                    else
                    {
                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                        // IdSchedules is still read from schedule and passed on, even when the
                        // employee has no schedule that day.
                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                    }
                    return true;
                }
                else if (attState == 1 || attState == 3)
                {
                    if (update)
                    {
                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                        this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                    }
                    else
                    {
                        Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                        this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS OUT on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                    }
                    return true;
                }
            }
            else
            {
                // The default "-1" keeps the value defined if reading row 0 throws, and it then
                // appears in the final error log line.
                string lastMovType = "-1";
                // Any exception from reading the cell is swallowed. lastMovDate is never read on
                // this path, so the date column plays no part here.
                try
                {
                    lastMovType = lastMovement.Rows[0]["movimentType"].ToString();
                }
                catch (Exception)
                {
                }


				// An inward punch without a schedule becomes ExtraHoursIn at movementDate for
				// every recognised previous type. No window is checked and neither parameter is
				// read.
				if (attState == 0 || attState == 2)
                {
                    // Even a previous ScheduleEntry or BreakIn leads to ExtraHoursIn here. No
                    // outward record is inserted to close it.
                    if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                    {
                        if (update)
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                        }
                        else
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                        }
                        return true;
                    }
                    else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                    {
                        if (update)
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                        }
                        else
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                        }
                        return true;
                    }
                    else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                    {
                        if (update)
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursIn, schedule, dtReason);
                        }
                        else
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursIN");
                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursIn, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                        }
                        return true;
                    }
                }
                else if (attState == 1 || attState == 3)
                {
                    // A previous ScheduleEntry or BreakIn is closed with ScheduleExit. An outward
                    // record or ExtraHoursIn leads to ExtraHoursOut instead. For example, on a
                    // holiday, ExtraHoursIn at 10:00 followed by an outward punch at 14:00 gives
                    // ExtraHoursOut.
                    if (lastMovType == MovimentTypesDto.ScheduleEntry || lastMovType == MovimentTypesDto.BreakIn)
                    {
                        if (update)
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ScheduleExit, schedule, dtReason);
                        }
                        else
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "scheduleOUT");
                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ScheduleExit, idDevice, String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                        }
                        return true;
                    }
                    else if (lastMovType == MovimentTypesDto.ScheduleExit || lastMovType == MovimentTypesDto.BreakOut || lastMovType == MovimentTypesDto.ExtraHoursOut)
                    {
                        if (update)
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                        }
                        else
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                        }
                        return true;
                    }
                    else if (lastMovType == MovimentTypesDto.ExtraHoursIn)
                    {
                        if (update)
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                            this.UpdateMovement(movementDate, idEmployees, MovimentTypesDto.ExtraHoursOut, schedule, dtReason);
                        }
                        else
                        {
                            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") + "extraHoursOUT");
                            this.AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), MovimentTypesDto.ExtraHoursOut, idDevice, String.Empty, "Employee -" + nameEmployee + " EXTRA HOURS OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, dtReason, "");
                        }
                        return true;
                    }
                }

                // Reached for an attState outside 0 to 3, or for a previous type that no group
                // accepts. The message carries both values, including "-1" when the cell could not
                // be read.
                this.AddLogInformation("ERROR FINDING MOVIMENT TYPE... " + attState.ToString() + " OR LAST moviment type " + lastMovType, 1);
                return false;
            }
            // Only reached with an empty lastMovement and an attState outside 0 to 3. The
            // non-empty case above always returns. enrollNumber is used only in this line.
            Shared.Log.Debug((this._logic.DbMethods.ClientId != "" ? this._logic.DbMethods.ClientId + " " : "") +
                "New ProccessManualMovements end: idDevice: " + idDevice +
                "; enrollNumber: " + enrollNumber + "; date: " + movementDate.ToString());
            return false;
        }
    }
}
