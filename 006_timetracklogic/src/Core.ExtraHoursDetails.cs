/*
 * Works out how a day's extra time is split into dated intervals and adjusts extra time, lateness
 * and absences against a schedule's tolerance windows. SaveWorkResumeExtraHoursDetails spreads a
 * total of extra minutes over the day's movement rows. It reuses matching stored detail rows, adds
 * new ones through DbMethods and deletes the ones left over. Two helpers shrink the extra-time
 * TimeSpan by tolerance windows. The remaining methods add late-entry, early-exit and break
 * absences to lists passed by ref, with HandleLateEntryOrEarlyExit routing movements by type and
 * the others sharing AdjustForFixedSchedule, GetCorrectBreak and CheckIfCanAddAbsence; switches in
 * _logic.Parameters.ParametersDto gate each step.
 */
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Hands out tsExtraHours, one chunk at a time, to intervals built from todayMoviments,
        /// stopping once the minutes run out. Each interval is first looked up in the stored
        /// details by exact extraStart/extraEnd text. A match is kept by setting toDelete to 0.
        /// With no match, a new row is inserted. Rows that were never matched are deleted at the
        /// end, so running the method again on the same input keeps existing rows instead of
        /// duplicating them.
        /// </summary>
        public void SaveWorkResumeExtraHoursDetails(bool haveInfo, string idWorkResume, TimeSpan tsExtraHours, DataRow[] drWorkResumes, ScheduleDto schedule, bool isHoliday, DataTable todayMoviments, bool removeBreakHour)
        {
            // Nothing is read or written unless haveInfo is set and idWorkResume is not "-1".
            if (haveInfo && idWorkResume != "-1") {
                DataTable workResumeExtraHoursDetails = _logic.DbMethods.GetWorkResumeExtraHoursDetails(idWorkResume);
                // The cast drops any part-minute, so 1h30m45s gives 90 minutes; a zero or negative
                // total takes the cleanup branch at the bottom.
                int remainingMinutes = (int)tsExtraHours.TotalMinutes;
                if (remainingMinutes > 0) {
                    // New rows are approved by default only when approval is not required, but the
                    // first work-resume row's extraHoursAproved flag, when present, overrides that
                    // default.
                    bool approved = !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired;
                    if (drWorkResumes != null && drWorkResumes.Length != 0) {
                        approved = Convert.ToBoolean(drWorkResumes[0]["extraHoursAproved"]);
                    }


                    // With a schedule on a non-holiday, intervals are placed around the scheduled
                    // entry, exit and break. Otherwise the branch below fills entry/exit pairs
                    // from the start of the day.
                    if (schedule.EmployeeHasSchedule && !isHoliday) {
                        DateTime lastMovementDate;
                        if (todayMoviments != null) {
                            // Expects todayMoviments to have at least one row. The last movement
                            // anchors any minutes still left after the loop.
                            lastMovementDate = todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                            for (int z = 0; z < todayMoviments.Rows.Count; z++) {
                                DateTime movementDate = todayMoviments.Rows[z]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                string movementType = todayMoviments.Rows[z]["movimentType"].ToString();
                                bool isLastMovement = z == todayMoviments.Rows.Count - 1;
                                if (movementType.IsEntryMovement()) {
                                    // Applies only when a row follows, and only to an entry before
                                    // StartEntryHourDate. When ExtraHoursDiscountTolerancePeriod
                                    // is off, an entry before EntryHourDate also counts. This
                                    // matches ApplyExtraHoursDiscountTolerance, which already
                                    // subtracts entries inside the window when that option is on.
                                    if (z + 1 < todayMoviments.Rows.Count && (movementDate < schedule.StartEntryHourDate || (movementDate < schedule.EntryHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod))) {
                                        DateTime nextMovementDate = todayMoviments.Rows[z + 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                        string nextMovementType = todayMoviments.Rows[z + 1]["movimentType"].ToString();
                                        // The worked span runs past the scheduled entry, so only
                                        // the part before EntryHourDate is extra. Example: entry
                                        // 07:30, EntryHourDate 08:00 gives 30 minutes.
                                        if (nextMovementDate > schedule.EntryHourDate) {
                                            
                                            int minutesBeforeEntry = (int)(schedule.EntryHourDate - movementDate).TotalMinutes;
                                            if (remainingMinutes >= minutesBeforeEntry) {
                                                // Durations are stored as a time of day on a fixed
                                                // date. For example, 30 minutes becomes 2000-01-01
                                                // 00:30.
                                                DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(minutesBeforeEntry);
                                                // DataTable.Select filter. Both ends must match the
                                                // stored text produced by Utils.DateTimeToString for
                                                // the row to be reused.
                                                DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(schedule.EntryHourDate)));
                                                if (existingRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, movementDate, schedule.EntryHourDate, extraDuration, approved);
                                                } else {
                                                    existingRows[0]["toDelete"] = 0;
                                                }

                                                // Here `continue` goes on to the next row without
                                                // the extra z++, because the following row is not
                                                // being consumed as a pair.
                                                remainingMinutes -= minutesBeforeEntry;
                                                if (remainingMinutes <= 0) {
                                                    break;
                                                }

                                                continue;
                                            }

                                            // Fewer minutes remain than the early span, so the
                                            // interval is cut short from the entry forward.
                                            // Example: 20 left from 07:30 gives 07:30–07:50.
                                            DateTime extraEnd = movementDate.AddMinutes(remainingMinutes);
                                            DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                            DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(extraEnd)));
                                            if (partialRows.Length == 0) {
                                                _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, movementDate, extraEnd, partialDuration, approved);
                                            } else {
                                                partialRows[0]["toDelete"] = 0;
                                            }

                                            remainingMinutes = 0;
                                            break;
                                        } else if (nextMovementType.IsExitMovement()) {                                        
                                            int periodMinutes = (int)(nextMovementDate - movementDate).TotalMinutes;
                                            if (remainingMinutes >= periodMinutes) {
                                                DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(periodMinutes);
                                                DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(nextMovementDate)));
                                                if (existingRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, movementDate, nextMovementDate, extraDuration, approved);
                                                } else {
                                                    existingRows[0]["toDelete"] = 0;
                                                }

                                                remainingMinutes -= periodMinutes;
                                            } else {
                                                DateTime extraEnd = movementDate.AddMinutes(remainingMinutes);
                                                DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                                DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(extraEnd)));
                                                if (partialRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, movementDate, extraEnd, partialDuration, approved);
                                                } else {
                                                    partialRows[0]["toDelete"] = 0;
                                                }

                                                remainingMinutes = 0;
                                                break;
                                            }

                                            // Reached after a whole pair was counted, or when the
                                            // next row is neither past the entry hour nor an exit.
                                            // Together with the loop's increment, this skips row
                                            // z+1.
                                            z++;
                                        }
                                    }
                                } else if (movementType == "15fdeb65-f005-4af2-bce3-b65007b2044a" || movementType == "537680e4-965b-4464-a75d-9571fca36bb5") {    
                                    // Needs a previous row. The exit must be after
                                    // StopExitHourDate, or after ExitHourDate when the tolerance
                                    // discount is off.
                                    if (z > 0 && (movementDate > schedule.StopExitHourDate || (movementDate > schedule.ExitHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod))) {
                                        DateTime previousMovementDate = todayMoviments.Rows[z - 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                        string previousMovementType = todayMoviments.Rows[z - 1]["movimentType"].ToString();
                                        // The span from the previous row to this exit crosses the
                                        // scheduled exit time.
                                        if (previousMovementDate < schedule.ExitHourDate) {
                                            // On the day's last movement, the interval is anchored
                                            // backwards from the exit by all remaining minutes.
                                            // Example: exit 19:00 with 45 left gives 18:15–19:00.
                                            if (isLastMovement) {
                                                DateTime extraStart = movementDate.AddMinutes(-remainingMinutes);
                                                int periodMinutes = (int)(movementDate - extraStart).TotalMinutes;
                                                if (remainingMinutes >= periodMinutes) {
                                                    DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(periodMinutes);
                                                    DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(extraStart), Utils.DateTimeToString(movementDate)));
                                                    if (existingRows.Length == 0) {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, extraStart, movementDate, extraDuration, approved);
                                                    } else {
                                                        existingRows[0]["toDelete"] = 0;
                                                    }

                                                    remainingMinutes -= periodMinutes;
                                                    if (remainingMinutes <= 0) {
                                                        break;
                                                    }

                                                    continue;
                                                }

                                                DateTime remainingStart = movementDate.AddMinutes(-remainingMinutes);
                                                DateTime remainingDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                                DataRow[] remainingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(remainingStart), Utils.DateTimeToString(movementDate)));
                                                if (remainingRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, remainingStart, movementDate, remainingDuration, approved);
                                                } else {
                                                    remainingRows[0]["toDelete"] = 0;
                                                }

                                                remainingMinutes = 0;
                                                break;
                                            }

                                            // Otherwise only the part after ExitHourDate counts.
                                            // Example: ExitHourDate 17:00, exit 17:40 gives 40
                                            // minutes.
                                            int minutesAfterExit = (int)(movementDate - schedule.ExitHourDate).TotalMinutes;
                                            if (remainingMinutes >= minutesAfterExit) {
                                                DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(minutesAfterExit);
                                                DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(schedule.ExitHourDate), Utils.DateTimeToString(movementDate)));
                                                if (existingRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, schedule.ExitHourDate, movementDate, extraDuration, approved);
                                                } else {
                                                    existingRows[0]["toDelete"] = 0;
                                                }

                                                remainingMinutes -= minutesAfterExit;
                                                if (remainingMinutes <= 0) {
                                                    break;
                                                }

                                                continue;
                                            }

                                            // Fewer minutes remain than the late span, so they are
                                            // placed immediately before the exit.
                                            DateTime partialStart = movementDate.AddMinutes(-remainingMinutes);
                                            DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                            DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(partialStart), Utils.DateTimeToString(movementDate)));
                                            if (partialRows.Length == 0) {
                                                _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, partialStart, movementDate, partialDuration, approved);
                                            } else {
                                                partialRows[0]["toDelete"] = 0;
                                            }

                                            remainingMinutes = 0;

                                            break;
                                        } else if (previousMovementType.IsEntryMovement()) {
                                            int periodMinutes = (int)(movementDate - previousMovementDate).TotalMinutes;
                                            if (remainingMinutes >= periodMinutes) {
                                                DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(periodMinutes);
                                                DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(previousMovementDate), Utils.DateTimeToString(movementDate)));
                                                if (existingRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, previousMovementDate, movementDate, extraDuration, approved);
                                                } else {
                                                    existingRows[0]["toDelete"] = 0;
                                                }

                                                remainingMinutes -= periodMinutes;
                                            } else {
                                                // The partial interval ends at the exit and reaches
                                                // back by the minutes left.
                                                DateTime partialStart = movementDate.AddMinutes(-remainingMinutes);
                                                DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                                DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(partialStart), Utils.DateTimeToString(movementDate)));
                                                if (partialRows.Length == 0) {
                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, partialStart, movementDate, partialDuration, approved);
                                                } else {
                                                    partialRows[0]["toDelete"] = 0;
                                                }

                                                remainingMinutes = 0;
                                                break;
                                            }

                                            // Adds a row skip on top of the loop's increment.
                                            z++;
                                        }
                                    }
                                } else if (movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276" && !removeBreakHour && z + 1 < todayMoviments.Rows.Count) {
                                    BreakDto correctBreak = GetCorrectBreak(schedule, movementDate);
                                    if (correctBreak != null) {
                                        DateTime breakEndDate = todayMoviments.Rows[z + 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                        TimeSpan breakDuration = breakEndDate - movementDate;                     
                                        // Only a break longer than the matched break's configured
                                        // duration produces extra intervals. The Duration value is
                                        // compared as hours, minutes and seconds.
                                        if (breakDuration > new TimeSpan(correctBreak.Duration.Hour, correctBreak.Duration.Minute, correctBreak.Duration.Second)) {
                                            // Time between the break's EntryHour and the actual
                                            // movement counts as extra. Example: EntryHour 12:00,
                                            // movement 12:20 gives 20 minutes.
                                            if (movementDate > correctBreak.EntryHour) {
                                                int minutesBeforeBreak = (int)(movementDate - correctBreak.EntryHour).TotalMinutes;

                                                if (remainingMinutes >= minutesBeforeBreak) {
                                                    DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(minutesBeforeBreak);
                                                    DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(correctBreak.EntryHour), Utils.DateTimeToString(movementDate)));
                                                    if (existingRows.Length == 0) {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, correctBreak.EntryHour, movementDate, extraDuration, approved);
                                                    } else {
                                                        existingRows[0]["toDelete"] = 0;
                                                    }

                                                    remainingMinutes -= minutesBeforeBreak;
                                                } else {
                                                    // With too few minutes left, the interval ends at
                                                    // the movement and reaches back by the remainder.
                                                    DateTime partialStart = movementDate.AddMinutes(-remainingMinutes);
                                                    DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                                    DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(partialStart), Utils.DateTimeToString(movementDate)));
                                                    if (partialRows.Length == 0) {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, partialStart, movementDate, partialDuration, approved);
                                                    } else {
                                                        partialRows[0]["toDelete"] = 0;
                                                    }

                                                    remainingMinutes = 0;
                                                    break;
                                                }
                                            }

                                            // Time between the break's actual end and the break's
                                            // ExitHour also counts. Example: break ends 12:40,
                                            // ExitHour 13:00 gives 20 minutes.
                                            if (breakEndDate < correctBreak.ExitHour) {
                                                int minutesAfterBreak = (int)(correctBreak.ExitHour - breakEndDate).TotalMinutes;
                                                if (remainingMinutes >= minutesAfterBreak) {
                                                    DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(minutesAfterBreak);
                                                    DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(breakEndDate), Utils.DateTimeToString(correctBreak.ExitHour)));
                                                    if (existingRows.Length == 0) {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, breakEndDate, correctBreak.ExitHour, extraDuration, approved);
                                                    } else {
                                                        existingRows[0]["toDelete"] = 0;
                                                    }

                                                    remainingMinutes -= minutesAfterBreak;
                                                } else {
                                                    // The partial interval here starts at the break end
                                                    // and runs forward by the minutes left.
                                                    DateTime extraEnd = breakEndDate.AddMinutes(remainingMinutes);
                                                    DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                                    DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(breakEndDate), Utils.DateTimeToString(extraEnd)));
                                                    if (partialRows.Length == 0) {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, breakEndDate, extraEnd, partialDuration, approved);
                                                    } else {
                                                        partialRows[0]["toDelete"] = 0;
                                                    }

                                                    remainingMinutes = 0;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Skips the row used as the break end. This happens even when
                                    // no matching break was found.
                                    z++;
                                }

                                // Stops scanning as soon as every extra minute has been placed.
                                if (remainingMinutes <= 0) {
                                    break;
                                }
                            }

                            // Save the remaining extra hours
                            if (remainingMinutes > 0) {
                                // Leftover minutes not tied to any pattern above are placed just
                                // before the last movement. Example: 15 left, last movement 18:30
                                // gives 18:15–18:30.
                                DateTime lastExtraStart = lastMovementDate.AddMinutes(-remainingMinutes);
                                DateTime lastExtraDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                DataRow[] lastRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(lastExtraStart), Utils.DateTimeToString(lastMovementDate)));
                                if (lastRows.Length == 0) {
                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, lastExtraStart, lastMovementDate, lastExtraDuration, approved);
                                } else {
                                    lastRows[0]["toDelete"] = 0;
                                }
                            }
                        }

                        // Rows whose toDelete is still "1" after the matching above were not
                        // produced by this run and are removed one by one.
                        foreach (DataRow detailRow in workResumeExtraHoursDetails.Rows) {
                            if (detailRow["toDelete"].ToString() == "1") {
                                _logic.DbMethods.DeleteWorkResumeExtraHoursById(detailRow["idWorkResumeExtraHours"].ToString());
                            }
                        }
                    } else {
                        // Without a schedule, or on a holiday, each entry followed by an exit is
                        // counted in order from the earliest. The day's minutes fill these pairs
                        // until they run out.
                        if (todayMoviments != null) {
                            for (int i = 0; i < todayMoviments.Rows.Count; i++) {
                                DateTime entryDate = todayMoviments.Rows[i]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                if (todayMoviments.Rows[i]["movimentType"].ToString().IsEntryMovement() && i + 1 < todayMoviments.Rows.Count) {
                                    DateTime exitDate = todayMoviments.Rows[i + 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                                    if (todayMoviments.Rows[i + 1]["movimentType"].ToString().IsExitMovement()) {
                                        int periodMinutes = (int)(exitDate - entryDate).TotalMinutes;
                                        if (remainingMinutes >= periodMinutes) {
                                            DateTime extraDuration = (new DateTime(2000, 1, 1)).AddMinutes(periodMinutes);
                                            DataRow[] existingRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(entryDate), Utils.DateTimeToString(exitDate)));
                                            if (existingRows.Length == 0) {
                                                _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, entryDate, exitDate, extraDuration, approved);
                                            } else {
                                                existingRows[0]["toDelete"] = 0;
                                            }

                                            remainingMinutes -= periodMinutes;
                                        } else {
                                            // The final partial interval starts at the entry and
                                            // runs forward by the remaining minutes. Both paths
                                            // below end the loop.
                                            DateTime extraEnd = entryDate.AddMinutes(remainingMinutes);
                                            DateTime partialDuration = (new DateTime(2000, 1, 1)).AddMinutes(remainingMinutes);
                                            DataRow[] partialRows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(entryDate), Utils.DateTimeToString(extraEnd)));
                                            if (partialRows.Length == 0) {
                                                _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, entryDate, extraEnd, partialDuration, approved);
                                                break;
                                            }

                                            partialRows[0]["toDelete"] = 0;
                                            break;
                                        }

                                        // Skips the exit row just paired with the entry.
                                        i++;
                                    }
                                }

                                if (remainingMinutes <= 0) {
                                    break;
                                }
                            }
                        }

                        // Same cleanup as in the scheduled branch: unmatched stored rows are
                        // deleted.
                        foreach (DataRow detailRow in workResumeExtraHoursDetails.Rows) {
                            if (detailRow["toDelete"].ToString() == "1") {
                                _logic.DbMethods.DeleteWorkResumeExtraHoursById(detailRow["idWorkResumeExtraHours"].ToString());
                            }
                        }
                    }
                } else if (workResumeExtraHoursDetails.Rows.Count > 0) {
                    // With no positive extra minutes, every stored detail row for this work resume
                    // is removed in a single call.
                    _logic.DbMethods.DeleteWorkResumeExtraHours(idWorkResume);
                }
            }
        }

        /// <summary>
        /// Returns tsExtraHours unchanged when the option is off, the schedule is Isento, the total
        /// is zero, or the day is a full holiday. A full holiday is skipped unless holidays count
        /// as normal days for an employee with a schedule. Otherwise every movement strictly inside
        /// either tolerance window shortens the total. Example: window 07:45–08:00, movement 07:50
        /// removes 10 minutes.
        /// </summary>
        private TimeSpan ApplyExtraHoursDiscountTolerance(TimeSpan tsExtraHours, bool isHoliday, bool halfHoliday, ScheduleDto schedule, DataTable todayMoviments)
        {
            if (!_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod || schedule.Isento || tsExtraHours.TotalSeconds == 0.0 || (isHoliday && !halfHoliday && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule)))
                return tsExtraHours;

            if (schedule.EmployeeHasSchedule) {
                foreach (DataRow row in todayMoviments.Rows) {
                    var movement = row["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                    // Checks every row regardless of movement type, so two movements inside a
                    // window both subtract.
                    if (schedule.StartEntryHourDate < movement && movement < schedule.EntryHourDate) {
                        tsExtraHours -= schedule.EntryHourDate - movement;
                    }

                    // Time past ExitHourDate but before StopExitHourDate is removed in the same
                    // way.
                    if (schedule.ExitHourDate < movement && movement < schedule.StopExitHourDate) {
                        tsExtraHours -= movement - schedule.ExitHourDate;
                    }
                }

                // Clamped so that the subtractions never produce a negative total.
                if (tsExtraHours.TotalSeconds < 0)
                    tsExtraHours = TimeSpan.Zero;
            }
            return tsExtraHours;
        }

        /// <summary>
        /// Removes a whole tolerance window's width, not the actual gap, once per side. The entry
        /// window is removed when any movement is at or before StartEntryHourDate. The exit window
        /// is removed when any movement is at or after StopExitHourDate. Example: a 15-minute entry
        /// window and 60 extra minutes gives 45. The holiday and Isento rules match
        /// ApplyExtraHoursDiscountTolerance.
        /// </summary>
        private TimeSpan RemoveToleranceTimeFromExtraHours(TimeSpan tsExtraHours, bool isHoliday, bool halfHoliday, ScheduleDto schedule, DataTable todayMoviments)
        {
            if (!_logic.Parameters.ParametersDto.RemoveToleranceTimeFromExtraHours || schedule.Isento || (isHoliday && !halfHoliday && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule)))
                return tsExtraHours;

            if (schedule.EmployeeHasSchedule && tsExtraHours.TotalSeconds > 0) {
                // These flags make each window's width come off at most once, however many
                // movements qualify.
                bool entryToleranceRemoved = false;
                bool exitToleranceRemoved = false;
                foreach (DataRow row in todayMoviments.Rows) {
                    var movement = row["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                    if (!entryToleranceRemoved && movement <= schedule.StartEntryHourDate) {
                        tsExtraHours -= schedule.EntryHourDate - schedule.StartEntryHourDate;
                        entryToleranceRemoved = true;
                    }

                    if (!exitToleranceRemoved && movement >= schedule.StopExitHourDate) {
                        tsExtraHours -= schedule.StopExitHourDate - schedule.ExitHourDate;
                        exitToleranceRemoved = true;
                    }
                }
                
                // The result is floored at zero.
                if (tsExtraHours.TotalSeconds < 0)
                    tsExtraHours = TimeSpan.Zero;
            }
            return tsExtraHours;
        }

        /// <summary>
        /// Adds up the minutes of lateTime stored on the employee's work resumes from the first of
        /// the month to one second before this day, then adds today's lateTime. MaxLateMonth is
        /// compared in minutes, and a value of 0 or less turns the check off.
        /// </summary>
        private void HandleMaxLateMonth(Guid idEmployees, DateTime date, bool late, TimeSpan lateTime, ScheduleDto schedule, DataTable todayMoviments, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (_logic.Parameters.ParametersDto.MaxLateMonth <= 0 || !late)
                return;

            DateTime dtStart = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
            DateTime dtEnd = date.Date.AddSeconds(-1);
            // Each stored lateTime is read as a date and only its time of day is summed. Example:
            // 00:25 counts as 25 minutes.
            double totalLateMinutes = (from row in _logic.DbMethods.GetWorkResume(dtStart, dtEnd, idEmployees.ToString(), "", false, false, false, false, false, false).AsEnumerable()
                          select Convert.ToDateTime(row["lateTime"]).TimeOfDay.TotalMinutes).Sum() + lateTime.TotalMinutes;

            // Example: MaxLateMonth 60, earlier days 50, today 15 gives 65, so the limit is
            // passed.
            if (!(totalLateMinutes > _logic.Parameters.ParametersDto.MaxLateMonth))
                return;

            if (_logic.Parameters.ParametersDto.AddFullDayAbsenceOnMaxLate) {
                // A full-day absence is added only on the day that first crosses the limit, when
                // the earlier total was still within it. With 50 before and 15 today, 50 ≤ 60
                // qualifies; a later day starting above 60 adds nothing here.
                if (totalLateMinutes - lateTime.TotalMinutes <= _logic.Parameters.ParametersDto.MaxLateMonth) {
                    addFaultToAbsences(idEmployees, date, true, schedule.TsExpectedWorkHours, todayMoviments, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                }
            } else {
                // Otherwise only the first entry-type row matters. When it is later than
                // EntryHourDate, the gap from EntryHourDate to it is recorded as a late absence.
                foreach (DataRow row in todayMoviments.Rows) {
                    var movimentType = row["movimentType"].ToString();
                    if (movimentType.IsEntryMovement()) {
                        DateTime dtMoviment = row["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                        if (dtMoviment <= schedule.EntryHourDate)
                            return;

                        CheckIfCanAddAbsence(idEmployees, schedule.EntryHourDate, dtMoviment, Oids.idReasonsLate, true, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Records late entries, early exits and break deviations as absences. late and lateTime
        /// are updated by ref. Absences go through CheckIfCanAddAbsence. The method returns early
        /// when both options are off, there is no schedule, the day is a full holiday not treated
        /// as normal, the schedule is Isento, the employee is on vacancies, or there are no
        /// movements.
        /// </summary>
        private void HandleLateEntryOrEarlyExit(Guid idEmployee, DateTime date, bool isHoliday, bool halfHoliday, bool onVacancies, ref bool late, ref TimeSpan lateTime, ScheduleDto schedule, DataTable todayMoviments, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (!_logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit && !_logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)
                return;

            if (!schedule.EmployeeHasSchedule)
                return;

            if (isHoliday && !halfHoliday && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule))
                return;

            if (schedule.Isento || onVacancies || todayMoviments.Rows.Count <= 0)
                return;

            try {
                foreach (DataRow row in todayMoviments.Rows) {
                    string movementType = row["movimentType"].ToString();
                    DateTime dateMoviment = row["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                    // Only an entry in the first row is checked for lateness. IndexOf makes each
                    // check a linear search over the rows.
                    if (movementType.IsEntryMovement() && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit && todayMoviments.Rows.IndexOf(row) == 0) {
                        AdjustForFixedSchedule(schedule, date, ref dateMoviment, true);
                        if (dateMoviment > schedule.StopEntryHourDate) {
                            // The absence starts at EntryHourDate when tolerance counts toward
                            // lateness; otherwise it starts at the end of the tolerance window,
                            // StopEntryHourDate.
                            TimeSpan tsTemp = CheckIfCanAddAbsence(idEmployee, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? schedule.EntryHourDate : schedule.StopEntryHourDate, dateMoviment, Oids.idReasonsLate, true, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);

                            // late and lateTime are set only by the first late amount greater than
                            // zero found in this loop. The absence itself was already handled by
                            // CheckIfCanAddAbsence.
                            if (late || !(tsTemp.TotalMinutes > 0.0))
                                continue;

                            late = true;
                            lateTime = lateTime.Add(tsTemp);
                        }
                    } else if (movementType.IsExitMovement() && todayMoviments.Rows.IndexOf(row) == todayMoviments.Rows.Count - 1 && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit) {
                        AdjustForFixedSchedule(schedule, date, ref dateMoviment, false);
                        if (dateMoviment < schedule.StartExitHourDate) {
                            CheckIfCanAddAbsence(idEmployee, dateMoviment, _logic.Parameters.ParametersDto.ToleranceCountToEarlyExit ? schedule.ExitHourDate : schedule.StartExitHourDate, Oids.idReasonsEarlyExit, false, true, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    } else if (movementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks) {
                        HandleBreakEntry(idEmployee, date, schedule, dateMoviment, row, todayMoviments, ref late, ref lateTime, ref listAbsencesOfDay, ref tsTotalAbsences);
                    } else if (movementType == "0570cc01-35b1-4060-a64b-dc047fcb5276" && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks) {
                        HandleBreakExit(idEmployee, date, schedule, dateMoviment, ref listAbsencesOfDay, ref tsTotalAbsences);
                    }
                }
            } catch (Exception ex) {
                // Any exception stops the loop. It is logged with the client id as a prefix in
                // cloud mode, and absences added before the failure stay in the lists.
                Shared.Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Error extraHoursDiscountTolerancePeriod, for employee(id):  " + idEmployee, ex);
            }
        }

        /// <summary>
        /// When FaultInCaseOfMissingFixedSchedule is on, a movement strictly inside a fixed block
        /// is moved to the block's start (isStart) or its end. Example: fixed 09:00–12:00, entry
        /// 10:15 becomes 09:00.
        /// </summary>
        private void AdjustForFixedSchedule(ScheduleDto schedule, DateTime date, ref DateTime dateMoviment, bool isStart)
        {
            if (!_logic.Parameters.ParametersDto.FaultInCaseOfMissingFixedSchedule)
                return;

            if (schedule.Fixed1 && dateMoviment > schedule.FixedStart1Date && dateMoviment < schedule.FixedStop1Date) {
                dateMoviment = isStart ? schedule.FixedStart1Date : schedule.FixedStop1Date;
            }

            // The second block is tested against the value that may already have been moved by the
            // first block.
            if (schedule.Fixed2 && dateMoviment > schedule.FixedStart2Date && dateMoviment < schedule.FixedStop2Date) {
                dateMoviment = isStart ? schedule.FixedStart2Date : schedule.FixedStop2Date;
            }
        }

        /// <summary>
        /// A movement later than the matched break's StopExitHour is recorded as late from ExitHour
        /// or StopExitHour, depending on the tolerance option. Otherwise, when the previous row is
        /// the type routed to HandleBreakExit, any time beyond the break's allowed duration is
        /// recorded as late instead.
        /// </summary>
        private void HandleBreakEntry(Guid idEmployee, DateTime date, ScheduleDto schedule, DateTime dateMoviment, DataRow row, DataTable todayMoviments, ref bool late, ref TimeSpan lateTime, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            var correctBreak = GetCorrectBreak(schedule, dateMoviment);
            if (correctBreak != null) {
                AdjustForFixedSchedule(schedule, date, ref dateMoviment, true);
                // lateAdded stops the same break from being counted twice, once for lateness and
                // once for overlong duration.
                bool lateAdded = false;
                if (dateMoviment > correctBreak.StopExitHour) {
                    TimeSpan tsTemp = CheckIfCanAddAbsence(idEmployee, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? correctBreak.ExitHour : correctBreak.StopExitHour, dateMoviment, Oids.idReasonsLate, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                    if (tsTemp.TotalMinutes > 0.0) {
                        late = true;
                        lateTime = lateTime.Add(tsTemp);
                        lateAdded = true;
                    }
                }

                if (!lateAdded && todayMoviments.Rows.IndexOf(row) > 0 && todayMoviments.Rows[todayMoviments.Rows.IndexOf(row) - 1]["movimentType"].ToString() == "0570cc01-35b1-4060-a64b-dc047fcb5276") {
                    DateTime dateExit = todayMoviments.Rows[todayMoviments.Rows.IndexOf(row) - 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                    // The duration uses the movement time after fixed-schedule adjustment,
                    // measured from the previous row's time.
                    TimeSpan tsDuration = dateMoviment - dateExit;
                    if (tsDuration > correctBreak.TsDuration) {
                        // Only the excess is recorded, ending at this movement. Example: 13:00 to
                        // 14:10 with 60 allowed gives 14:00–14:10.
                        TimeSpan tsTemp = CheckIfCanAddAbsence(idEmployee, dateMoviment.AddMinutes(-(tsDuration - correctBreak.TsDuration).TotalMinutes), dateMoviment, Oids.idReasonsLate, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                        if (tsTemp.TotalMinutes > 0.0) {
                            late = true;
                            lateTime = lateTime.Add(tsTemp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A movement before the matched break's StartEntryHour is recorded as an early exit. The
        /// absence runs from the movement to EntryHour or StartEntryHour, depending on the
        /// tolerance option, after any fixed-block adjustment toward the block's end.
        /// </summary>
        private void HandleBreakExit(Guid idEmployee, DateTime date, ScheduleDto schedule, DateTime dateMoviment, ref List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            var correctBreak = GetCorrectBreak(schedule, dateMoviment);
            if (correctBreak != null) {
                AdjustForFixedSchedule(schedule, date, ref dateMoviment, false);
                if (dateMoviment < correctBreak.StartEntryHour) {
                    CheckIfCanAddAbsence(idEmployee, dateMoviment, _logic.Parameters.ParametersDto.ToleranceCountToEarlyExit ? correctBreak.EntryHour : correctBreak.StartEntryHour, Oids.idReasonsEarlyExit, false, false, schedule, ref listAbsencesOfDay, ref tsTotalAbsences);
                }
            }
        }
    }
}
