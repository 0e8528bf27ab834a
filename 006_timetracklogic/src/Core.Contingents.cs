/*
 * Generates automatic clock movements, yearly vacation summaries and contingent balances for one
 * employee, reading and writing everything through _logic.DbMethods. verifyAutomaticInsOuts walks
 * each automatic rule one day at a time, from the day after its last run up to the rule's end date
 * or the last day that has fully ended. On each day it adds movements through
 * CheckAddMovementAutomaticInsOuts, from either the day's schedule or a fixed time, and then
 * stores a new last-run date. CalcVacationsResume combines last year's balance, configured
 * entitlement and absence discounts into one yearly record. CalcEmployeeContingent finds or
 * creates the value row for the period that contains a date and sets its balance using one of six
 * calculation modes. DeleteEmployeeContingent and RecalcEmployeeContingentValues adjust the used
 * amounts when absences change, and every method logs exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Faz a verificação de ins e outs automático
        /// </summary>
        public bool verifyAutomaticInsOuts(string idEmployee)
        {
            // Any exception stops processing of the current rule and of all later rules and is
            // only logged, so the last-run dates of those rules are not written.
            try
            {
                //Obtem os Ins e Outs automaticos ate a data
                DataTable dtEmployeedAutomaticInsOuts = _logic.DbMethods.GetEmployeesAutomaticInsOutsToProcess(idEmployee);
                // A null table means there is nothing to process, and the method still returns
                // true.
                if (dtEmployeedAutomaticInsOuts != null)
                {
                    for (int i = 0; i < dtEmployeedAutomaticInsOuts.Rows.Count; i++)
                    {
                        // This id is used after the day loop to save the new last-run date for
                        // this rule.
                        string idEmployeesAutomaticInsOuts = dtEmployeedAutomaticInsOuts.Rows[i]["idEmployeesAutomaticInsOuts"].ToString();

                        //LAST RUN
                        DateTime lastRun = Convert.ToDateTime(dtEmployeedAutomaticInsOuts.Rows[i]["lastRun"]);

                        DateTime beginDate = Convert.ToDateTime(dtEmployeedAutomaticInsOuts.Rows[i]["beginDate"]);
                        DateTime endDate = Convert.ToDateTime(dtEmployeedAutomaticInsOuts.Rows[i]["endDate"]);

                        // Processing resumes on the day after the last run, set to 23:59:59 so
                        // each cursor value stands for a whole day. For example, a last run on
                        // Monday at 08:00 gives a cursor of Tuesday 23:59:59.
                        lastRun = lastRun.AddDays(1);
                        lastRun = new DateTime(lastRun.Year, lastRun.Month, lastRun.Day, 23, 59, 59);

                        // Moves the end date to 23:59:59 of that day, so that a midnight end date
                        // still counts its own day as inside the range.
                        DateTime endDateAux = endDate.AddHours(23);
                        endDateAux = endDateAux.AddMinutes(59);
                        endDateAux = endDateAux.AddSeconds(59);

                        // When the saved last run is older than the rule's begin date, the cursor
                        // moves forward in one-day steps until it is no earlier than one day
                        // before beginDate. It is never moved backwards.
                        while (lastRun < beginDate.AddDays(-1))
                        {
                            lastRun = lastRun.AddDays(1);
                            lastRun = new DateTime(lastRun.Year, lastRun.Month, lastRun.Day, 23, 59, 59);
                        }

                        // Cursor is declared outside the loop because its value after the loop,
                        // the first day not processed, is used to compute the new last-run date.
                        DateTime Cursor = lastRun;
                        // Each pass handles one day. Today's 23:59:59 is still in the future, so
                        // today is only processed on a call made after the day has ended.
                        for (; Cursor < DateTime.Now && Cursor <= endDateAux; Cursor = Cursor.AddDays(1))
                        {
                            // No automatic movements are added on holidays or vacation days. The
                            // vacation details returned through out are discarded.
                            bool isHoliday = VerifyHolidays(Cursor, idEmployee);
                            bool isOnVacations = IsEmployeeOnVacations(idEmployee, Cursor, out _);

                            if (isHoliday == false && isOnVacations == false)
                            {
                                // daysToRepeat holds day digits, and a digit is matched by
                                // substring search.
                                string daysToRepeat = dtEmployeedAutomaticInsOuts.Rows[i]["daysToRepeat"].ToString();

                                string dayOfWeek = string.Empty;

                                bool runToday = false;

                                // Maps the day of the week to 1 for Sunday up to 7 for Saturday.
                                // With daysToRepeat set to "246", only Monday, Wednesday and
                                // Friday run.
                                switch (Cursor.DayOfWeek.ToString())
                                {
                                    case "Sunday":
                                        dayOfWeek = "1";
                                        break;
                                    case "Monday":
                                        dayOfWeek = "2";
                                        break;
                                    case "Tuesday":
                                        dayOfWeek = "3";
                                        break;
                                    case "Wednesday":
                                        dayOfWeek = "4";
                                        break;
                                    case "Thursday":
                                        dayOfWeek = "5";
                                        break;
                                    case "Friday":
                                        dayOfWeek = "6";
                                        break;
                                    case "Saturday":
                                        dayOfWeek = "7";
                                        break;
                                }

                                if (daysToRepeat.Contains(dayOfWeek))
                                {
                                    runToday = true;
                                }

                                // In cloud mode, every log line is prefixed with the client id.
                                Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "runToday: " + runToday.ToString());

                                if (runToday)
                                {
                                    bool add = true;

                                    // These flags are read again on every qualifying day from the
                                    // same rule row.
                                    bool onlyAddIfHaveMovements = Convert.ToBoolean(dtEmployeedAutomaticInsOuts.Rows[i]["onlyAddIfHaveMovements"]);

                                    bool addEntryExitMovements = Convert.ToBoolean(dtEmployeedAutomaticInsOuts.Rows[i]["addEntryExitMovements"]);
                                    bool addBreakMovements = Convert.ToBoolean(dtEmployeedAutomaticInsOuts.Rows[i]["addBreakMovements"]);

                                    // randomTime is passed unchanged to every
                                    // CheckAddMovementAutomaticInsOuts call for this rule.
                                    DateTime randomTime = Convert.ToDateTime(dtEmployeedAutomaticInsOuts.Rows[i]["randomTime"]);

                                    // With this flag set, the day gets movements only when the
                                    // rows for Cursor include at least one movement whose device
                                    // differs from the fixed device id compared below.
                                    if (onlyAddIfHaveMovements)
                                    {
                                        add = false;

                                        DataTable dtLastMovement = _logic.DbMethods.GetLastMovimentFromDate(idEmployee, Cursor);

                                        if (dtLastMovement != null && dtLastMovement.Rows.Count > 0)
                                        {
                                            foreach (DataRow row in dtLastMovement.Rows)
                                            {
                                                // One row from any other device is enough, so the
                                                // loop stops at the first match.
                                                if (row["device"].ToString() != "1b427d1e-48e0-43b4-b960-30020af78eaa")
                                                {
                                                    add = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (add)
                                    {
                                        Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "Run today");

                                        // There are two modes. Schedule mode places movements at
                                        // the day's scheduled times, and the other mode places one
                                        // movement of the configured type at a fixed time.
                                        if (Convert.ToBoolean(dtEmployeedAutomaticInsOuts.Rows[i]["accordingToSchedule"]))
                                        {
                                            Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "accordingToSchedule");
                                            //Obtem o horário dessa data pra esse funcionario
                                            //A função carrega os intervalos de descanso também.
                                            Schedules schedules = new Schedules(_logic, idEmployee, Cursor, true, true, true, false);
                                            // Nothing is added when the employee has no schedule
                                            // that day or the schedule is flagged Isento.
                                            if (schedules.SchedulesDto.EmployeeHasSchedule && schedules.SchedulesDto.Isento == false)
                                            {
                                                if (addEntryExitMovements)
                                                {
                                                    // The fifth argument is the entry flag, which is the
                                                    // position that receives SharedUtils.IsEntryMovement
                                                    // in the fixed-time branch. It is true for the
                                                    // scheduled entry and false for the scheduled exit.
                                                    // The last argument is true only for these two
                                                    // schedule entry and exit calls.
                                                    CheckAddMovementAutomaticInsOuts(idEmployee, schedules.SchedulesDto.EntryHourDate, randomTime, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", true, true);
                                                    CheckAddMovementAutomaticInsOuts(idEmployee, schedules.SchedulesDto.ExitHourDate, randomTime, "15fdeb65-f005-4af2-bce3-b65007b2044a", false, true);
                                                }

                                                if (addBreakMovements)
                                                {
                                                    foreach (BreakDto breakDto in schedules.SchedulesDto.BreaksList)
                                                    {
                                                        // Breaks flagged ProccessTimeAndMovs get no
                                                        // automatic movements.
                                                        if (!breakDto.ProccessTimeAndMovs)
                                                        {
                                                            //If the break time is random, then we use the random time
                                                            DateTime entryHour = breakDto.EntryHourDate;
                                                            DateTime exitHour = breakDto.ExitHourDate;

                                                            // When the break is shorter than its window, it is
                                                            // placed at a random offset inside the window. For
                                                            // example, a window from 12:00 to 14:00 with a
                                                            // 60-minute duration gives an offset drawn from 0 to
                                                            // 60 minutes; an offset of 25 produces a break from
                                                            // 12:25 to 13:25.
                                                            if (breakDto.TsDuration < breakDto.TsInterval)
                                                            {
                                                                double randomMinutes = Utils.RandomInt(0, (int)(breakDto.ExitHourDate - breakDto.EntryHourDate - breakDto.TsDuration).TotalMinutes);

                                                                entryHour = breakDto.EntryHourDate.AddMinutes(randomMinutes);
                                                                exitHour = entryHour.Add(breakDto.TsDuration);
                                                            }

                                                            // The break start is added with the entry flag set
                                                            // to false and the break end with it set to true,
                                                            // each with its own fixed movement-type id.
                                                            CheckAddMovementAutomaticInsOuts(idEmployee, entryHour, randomTime, "0570cc01-35b1-4060-a64b-dc047fcb5276", false, false);

                                                            CheckAddMovementAutomaticInsOuts(idEmployee, exitHour, randomTime, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", true, false);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "not accordingToSchedule");
                                            // The fixed time must have exactly three
                                            // colon-separated parts. A value such as "08:30" is
                                            // skipped without a log entry, while a non-numeric
                                            // part throws into the outer catch.
                                            string time = dtEmployeedAutomaticInsOuts.Rows[i]["time"].ToString();

                                            string[] timeSplit = time.Split(':');

                                            Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "time: " + time);
                                            Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "timeSplit.Length: " + timeSplit.Length.ToString());

                                            if (timeSplit.Length == 3)
                                            {
                                                DateTime date = new DateTime(Cursor.Year, Cursor.Month, Cursor.Day, Convert.ToInt32(timeSplit[0]), Convert.ToInt32(timeSplit[1]), Convert.ToInt32(timeSplit[2]));

                                                // The movement type comes from the rule, and the
                                                // entry flag is derived from that type.
                                                string movimentType = dtEmployeedAutomaticInsOuts.Rows[i]["movimentType"].ToString();
                                                CheckAddMovementAutomaticInsOuts(idEmployee, date, randomTime, movimentType, SharedUtils.IsEntryMovement(movimentType, false), false);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // After the loop, Cursor is the first day not processed, so saving the day
                        // before it makes the next call start at Cursor. When no day ran, the
                        // value written is the starting cursor's previous day.
                        _logic.DbMethods.UpdateEmployeesAutomaticInsOutsLastRun(idEmployeesAutomaticInsOuts, Cursor.AddDays(-1));
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the error is recorded; the method still reports success below.
                Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") + "verifyAutomaticInsOuts error ", exc);
            }

            // The result is true on both the success path and the error path.
            return true;
        }
        /// <summary>
        /// Creates or updates an employee's vacation summary for one year, holding the total
        /// entitlement and the balance carried over from the previous year.
        /// </summary>
        public void CalcVacationsResume(string idEmployee, int year)
        {
            try
            {
                // This is the year's existing summary row, if one exists.
                DataTable dtResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);

                // For a past year with no record, a zeroed record is inserted and no entitlement
                // or carry-over is calculated.
                if (year < DateTime.Now.Year && dtResume.Rows.Count == 0)
                {
                    _logic.DbMethods.AddVacationsResume(idEmployee, year, 0, 0, 0, "", "", true);

                    return;
                }

                //Cacula o balance do ano anterior
                double balanceLastYear = 0;
                // The previous year's record supplies the balance carried into this year.
                DataTable dtLastResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year - 1);
                if (dtLastResume != null && dtLastResume.Rows.Count > 0)
                {
                    double total = SharedUtils.GetDouble(dtLastResume.Rows[0]["total"], 0);
                    double used = SharedUtils.GetDouble(dtLastResume.Rows[0]["used"], 0);

                    double older = SharedUtils.GetDouble(dtLastResume.Rows[0]["older"], 0);

                    // Carried-over days that were not approved do not count. For example, with a
                    // total of 22, used 20 and older 3, the balance is 2 when older is unapproved
                    // and 5 when it is approved.
                    if (!Convert.ToBoolean(dtLastResume.Rows[0]["olderApproved"]))
                    {
                        older = 0;
                    }

                    balanceLastYear = total + older - used;
                }

                // The default entitlement comes from the global parameters and may be replaced
                // below.
                double total2 = _logic.Parameters.ParametersDto.VacationsDays;

                bool manualyClassified = false;

                if (dtResume != null && dtResume.Rows.Count > 0)
                {
                    // A manually classified year keeps its stored total and skips both the
                    // seniority rules and the absence discount.
                    manualyClassified = Convert.ToBoolean(dtResume.Rows[0]["manualyClassified"]);

                    if (manualyClassified)
                    {
                        total2 = SharedUtils.GetDouble(dtResume.Rows[0]["total"], 0);
                    }
                }

                if (!manualyClassified)
                {
                    DataTable dtVacationsConfiguration = _logic.DbMethods.GetAllVacationsConfiguration();

                    if (dtVacationsConfiguration != null && dtVacationsConfiguration.Rows.Count > 0)
                    {
                        DataTable dt = _logic.DbMethods.getEmployee(idEmployee);

                        // Both join dates are stored encrypted, so each is decrypted before
                        // parsing. The first row of the employee table is read without checking
                        // that it exists.
                        DateTime startDate = Convert.ToDateTime(CryptorEngine.Decrypt(dt.Rows[0]["publicFunctionJoinDate"].ToString()));
                        DateTime joinDate = Convert.ToDateTime(CryptorEngine.Decrypt(dt.Rows[0]["joinDate"].ToString()));
                        // A public-function join date before 1940 is treated as not set, and the
                        // normal join date is used instead.
                        startDate = (startDate.Year < 1940) ? joinDate : startDate; // joinDate               

                        // Seniority is measured up to the current date, not up to the year being
                        // calculated.
                        int workedYears = Utils.CalculateYearsToDate(startDate, DateTime.Now);

                        // Every configuration band whose range contains the worked years applies,
                        // so overlapping bands add to each other.
                        for (int i = 0; i < dtVacationsConfiguration.Rows.Count; i++)
                        {
                            int firstYear = Convert.ToInt32(dtVacationsConfiguration.Rows[i]["firstYear"]);
                            int lastYear = Convert.ToInt32(dtVacationsConfiguration.Rows[i]["lastYear"]);
                            int numberDaysToAdd = Convert.ToInt32(dtVacationsConfiguration.Rows[i]["numberDaysToAdd"]);

                            bool twoDayForEachMonthOfWork = Convert.ToBoolean(dtVacationsConfiguration.Rows[i]["twoDayForEachMonthOfWork"]);
                            bool oneDayForEachMonthOfWork = Convert.ToBoolean(dtVacationsConfiguration.Rows[i]["oneDayForEachMonthOfWork"]);

                            // The band range includes firstYear and excludes lastYear.
                            if (workedYears >= firstYear && workedYears < lastYear)
                            {
                                // In the year the employee joined, this rule replaces the total
                                // with two days per remaining month, capped at 20. Joining in
                                // March gives (12-3)*2 = 18, and joining in January gives 22,
                                // which is capped to 20.
                                if (twoDayForEachMonthOfWork)
                                {
                                    if (joinDate.Year == year)
                                    {
                                        total2 = 0;
                                        int days = (12 - joinDate.Month) * 2;

                                        if (days > 20)
                                        {
                                            days = 20;
                                        }

                                        total2 = days;
                                    }
                                }
                                else if (oneDayForEachMonthOfWork && joinDate.Year == year)
                                {
                                    // In the join year, this rule gives one day per remaining
                                    // month, so joining in March gives 9.
                                    total2 = 12 - joinDate.Month;
                                }

                                // The band's extra days are added whether or not a join-year rule
                                // changed the total.
                                total2 += numberDaysToAdd;
                            }
                        }
                    }

                    double discountDays = 0;

                    // Absences from the previous year that are marked to discount next year's
                    // vacations reduce this year's total.
                    DataTable dtVacationsDiscount = _logic.DbMethods.GetEmployeeAbsencesDiscountVacationsNextYear(idEmployee, year - 1, -1);
                    if (dtVacationsDiscount != null)
                    {
                        foreach (DataRow row in dtVacationsDiscount.Rows)
                        {
                            TimeSpan span = new TimeSpan(Convert.ToInt32(row["hours"]), Convert.ToInt32(row["minutes"]), 0);

                            // An absence longer than 300 minutes counts as a full day, and any
                            // shorter one counts as half a day. So 6h gives 1 and 4h30 gives 0.5.
                            if (span.TotalMinutes > 300)
                            {
                                discountDays++;
                            }
                            else
                            {
                                discountDays += 0.5;
                            }
                        }
                    }

                    // The total is not floored, so large discounts can make it negative.
                    total2 -= discountDays;
                }

                // An existing record keeps its used days, code and notes, while its total and
                // carried balance are recalculated.
                if (dtResume != null && dtResume.Rows.Count > 0)
                {
                    _logic.DbMethods.UpdateVacationsResume(dtResume.Rows[0]["idVacationsResume"].ToString(), idEmployee, year, total2, SharedUtils.GetDouble(dtResume.Rows[0]["used"], 0), balanceLastYear, dtResume.Rows[0]["code"].ToString(), dtResume.Rows[0]["notes"].ToString());
                }
                else
                {
                    // The last argument is true unless the parameters require approval of older
                    // vacations, which matches the true passed for the zeroed past-year record.
                    _logic.DbMethods.AddVacationsResume(idEmployee, year, total2, 0, balanceLastYear, "", "", !_logic.Parameters.ParametersDto.ApprovalOlderVacationsRequired);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged with only the client prefix as the message.
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", exc);
            }
        }

        /// <summary>
        /// For each contingent assigned to the employee whose validity strictly contains dateCalc,
        /// finds the value row that covers dateCalc or works out the sub-period it belongs to. It
        /// then calculates the balance using calcValues and adds or updates that row.
        /// </summary>
        public void CalcEmployeeContingent(string idEmployee, DataTable dtEmployeeContigent, DateTime dateCalc)
        {
            try
            {
                // When the caller passes null, the employee's contingents are loaded here.
                if (dtEmployeeContigent == null)
                {
                    dtEmployeeContigent = _logic.DbMethods.getEmployeeContingent(idEmployee);
                }

                //CONTINGENTES
                foreach (DataRow rowCont in dtEmployeeContigent.Rows)
                {
                    DateTime startDate = Convert.ToDateTime(rowCont["startDate"]);
                    DateTime endDate = Convert.ToDateTime(rowCont["endDate"]);

                    int calcValues = Convert.ToInt32(rowCont["calcValues"]);
                    double fixedValue = Convert.ToInt32(rowCont["fixedValue"]);

                    int period = Convert.ToInt32(rowCont["period"]);
                    int daysOrHours = Convert.ToInt32(rowCont["daysOrHours"]);

                    string idEmployeesContingent = rowCont["idEmployeesContingent"].ToString();

                    string idContingent = rowCont["idContingent"].ToString();

                    //se for uma datacalc que pertença a este período
                    if (dateCalc > startDate && dateCalc < endDate)
                    {
                        // The bounds above are strict, so a dateCalc equal to the contingent's
                        // start or end is ignored.
                        bool add = true;
                        string idEmployeesContingentValues = "";

                        // When no row matches, these keep the last row examined until they are
                        // overwritten in the add branch.
                        DateTime startDateValue = new DateTime();
                        DateTime endDateValue = new DateTime();

                        //VERIFY ADD OR UPDATE
                        //GET CONTINGENTE VALUE ID FOR THIS RPERIOD OF DATES
                        DataTable dtEmployeesContigenValues = _logic.DbMethods.getEmployeeContingentValuesByIdEmployeesContingent(idEmployeesContingent);
                        // Mode 6 matches an existing row only when its start equals dateCalc
                        // exactly, while the other modes match any row whose dates contain
                        // dateCalc. The first match wins and switches the write to an update.
                        if (dtEmployeesContigenValues != null && dtEmployeesContigenValues.Rows.Count > 0)
                        {
                            foreach (DataRow rowContValues in dtEmployeesContigenValues.Rows)
                            {
                                startDateValue = Convert.ToDateTime(rowContValues["startDate"]);
                                endDateValue = Convert.ToDateTime(rowContValues["endDate"]);

                                if (calcValues == 6)
                                {
                                    if (dateCalc == startDateValue)
                                    {
                                        idEmployeesContingentValues = rowContValues["idEmployeesContingentValues"].ToString();
                                        add = false;

                                        break;
                                    }
                                }
                                else
                                {
                                    if (dateCalc >= startDateValue && dateCalc <= endDateValue)
                                    {
                                        idEmployeesContingentValues = rowContValues["idEmployeesContingentValues"].ToString();
                                        add = false;

                                        break;
                                    }
                                }
                            }
                        }

                        double periodValue = 0;

                        if (add)
                        {
                            DateTime start = startDate;
                            DateTime end = endDate;
                            // Period codes map to months: 1 to 1, 2 to 2, 3 to 3, 4 to 6 and 5 to
                            // 12. Code 6 and any unlisted code keep -1, and code 7 uses the whole
                            // contingent range.
                            int months = -1;

                            switch (period)
                            {
                                case 1:
                                    months = 1;
                                    break;
                                case 2:
                                    months = 2;
                                    break;
                                case 3:
                                    months = 3;
                                    break;
                                case 4:
                                    months = 6;
                                    break;
                                case 5:
                                    months = 12;
                                    break;
                                case 6:
                                    break;
                            }

                            if (period != 7)
                            {
                                // Start moves forward in whole periods until the period contains
                                // dateCalc. For example, with three-month periods and dateCalc in
                                // the fifth month of the contingent, start moves once and the
                                // period covers months four to six.
                                while (start.AddMonths(months).AddSeconds(-1) < dateCalc && months != -1)
                                {
                                    start = start.AddMonths(months);
                                }

                                // The period end is clipped to the contingent end and then made
                                // inclusive by subtracting one second.
                                end = start.AddMonths(months);

                                if (end > endDate)
                                {
                                    end = endDate;
                                }

                                end = end.AddSeconds(-1);

                                // Without a month length, the period becomes the calendar year of
                                // dateCalc, ending at midnight on 31 December.
                                if (months == -1)
                                {
                                    start = new DateTime(dateCalc.Year, 1, 1);
                                    end = new DateTime(dateCalc.Year, 12, 31);
                                }
                            }

                            startDateValue = start;
                            endDateValue = end;
                        }

                        #region calcValues
                        // Mode 1 uses the contingent's fixed value.
                        if (calcValues == 1)
                        {
                            periodValue = fixedValue;
                        }
                        else if (calcValues == 2)
                        {
                            // Mode 2 adds up the Sunday HoursExtra minutes in the period and
                            // converts them to hours. For example, 90 + 30 minutes gives 2.0.
                            DataTable dtWorkResume = _logic.DbMethods.GetWorkResume(startDateValue, endDateValue, idEmployee.ToString());
                            if (dtWorkResume != null)
                            {
                                foreach (DataRow row in dtWorkResume.Rows)
                                {
                                    if (Convert.ToDateTime(row["date"]).DayOfWeek == DayOfWeek.Sunday)
                                    {
                                        periodValue += int.Parse(row["HoursExtra"].ToString());
                                    }
                                }
                            }

                            if (periodValue > 0)
                            {
                                periodValue = periodValue / 60;
                            }
                        }
                        else if (calcValues == 3)
                        {
                            DataTable dtWorkResume = _logic.DbMethods.GetWorkResume(startDateValue, endDateValue, idEmployee.ToString());
                            if (dtWorkResume != null)
                            {
                                foreach (DataRow row in dtWorkResume.Rows)
                                {
                                    DateTime date = Convert.ToDateTime(row["date"]);

                                    // Mode 3 counts weekdays plus holidays. Because of
                                    // short-circuit evaluation, GetHolidayFromWorkResume is only
                                    // called for Saturdays and Sundays.
                                    if (date.DayOfWeek == DayOfWeek.Monday || date.DayOfWeek == DayOfWeek.Tuesday || date.DayOfWeek == DayOfWeek.Wednesday || date.DayOfWeek == DayOfWeek.Thursday || date.DayOfWeek == DayOfWeek.Friday || GetHolidayFromWorkResume(row, date, idEmployee.ToString()))
                                    {
                                        periodValue += int.Parse(row["HoursExtra"].ToString());
                                    }
                                }
                            }

                            if (periodValue > 0)
                            {
                                periodValue = periodValue / 60;
                            }
                        }
                        else if (calcValues == 4)
                        {
                            DataTable dtWorkResume = _logic.DbMethods.GetWorkResume(startDateValue, endDateValue, idEmployee.ToString());
                            if (dtWorkResume != null)
                            {
                                foreach (DataRow row in dtWorkResume.Rows)
                                {
                                    // Mode 4 counts the extra minutes of every day in the period.
                                    periodValue += int.Parse(row["HoursExtra"].ToString());
                                }
                            }

                            if (periodValue > 0)
                            {
                                periodValue = periodValue / 60;
                            }
                        }
                        else if (calcValues == 5)
                        {
                            // Mode 5 reads the whole calendar month before the month in which the
                            // period starts.
                            DateTime dt = startDateValue.AddMonths(-1);
                            dt = new DateTime(dt.Year, dt.Month, 1);

                            DataTable dtWorkResume = _logic.DbMethods.GetWorkResume(dt, dt.AddMonths(1).AddSeconds(-1), idEmployee.ToString());
                            int hoursExpected = 0;
                            int hoursEffective = 0;
                            if (dtWorkResume != null)
                            {
                                foreach (DataRow row in dtWorkResume.Rows)
                                {
                                    hoursExpected += int.Parse(row["HoursExpectedWork"].ToString());
                                    hoursEffective += int.Parse(row["HoursEfectiveWork"].ToString());

                                    // Extra time that has not been approved is added to the
                                    // effective minutes.
                                    if (!Convert.ToBoolean(row["extraHoursAproved"]))
                                    {
                                        hoursEffective += int.Parse(row["HoursExtra"].ToString());
                                    }
                                }
                            }

                            //calculo de horas negadas 
                            periodValue = hoursEffective - hoursExpected;

                            //validar se devolver tempo negativo
                            if (periodValue < 0)
                            {
                                periodValue = 0;
                            }
                            //validar se devolver tempo positivo de 420m 
                            if (periodValue > 420)
                            {
                                periodValue = 420;
                            }

                            //valida para devolver em horas
                            if (periodValue > 0)
                            {
                                // The difference is clamped to between 0 and 420 minutes before
                                // conversion, so the result is at most 7.0 hours. For example, 300
                                // minutes over gives 5.0, and 500 minutes is capped to 7.0.
                                periodValue = periodValue / 60;
                            }
                        }
                        else if (calcValues == 6)
                        {
                            // Mode 6 grants the fixed value based on the cost centers recorded on
                            // the employee's located device movements.
                            DataTable dtEmployee = _logic.DbMethods.getEmployee(idEmployee);
                            if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                            {
                                // A missing fixedCostCenter value counts as true.
                                bool fixedCostCenter = SharedUtils.GetBool(dtEmployee.Rows[0]["fixedCostCenter"], true);

                                List<string> listIdCostCenter = new List<string>();

                                if (fixedCostCenter)
                                {
                                    listIdCostCenter.Add(dtEmployee.Rows[0]["idCostCenter"].ToString());
                                }
                                else
                                {
                                    // Employees without a fixed cost center are checked against
                                    // all of their assigned cost centers.
                                    DataTable dtCostCenter = _logic.DbMethods.GetEmployeesCostCenter(idEmployee);

                                    if (dtCostCenter != null && dtCostCenter.Rows.Count > 0)
                                    {
                                        foreach (DataRow row in dtCostCenter.Rows)
                                        {
                                            listIdCostCenter.Add(row["idCostCenter"].ToString());
                                        }
                                    }
                                }

                                // With no cost centers, periodValue stays 0, so a matched row is
                                // deleted below.
                                if (listIdCostCenter.Count > 0)
                                {
                                    //VERIFY LAST REQUEST 3 MONTH
                                    DateTime min = dateCalc.Date.AddDays(-90);

                                    // The look-back window is the 90 days before dateCalc, but it
                                    // never starts before the contingent's own start.
                                    if (min < startDate)
                                    {
                                        min = startDate;
                                    }

                                    // When a value row already starts inside the window, continue
                                    // skips this contingent completely, including the delete and
                                    // the upsert.
                                    if (dtEmployeesContigenValues.Select(string.Format("startDate >= '{0}' AND startDate <= '{1}'", min, dateCalc)).Length > 0)
                                    {
                                        continue;
                                    }

                                    //GET LAST LOCATION
                                    DataTable dtMov = _logic.DbMethods.GetDeviceMovementsLocation(idEmployee, min, dateCalc.Date.AddDays(1).AddSeconds(-1));

                                    if (dtMov != null && dtMov.Rows.Count > 0)
                                    {
                                        // Builds an OR filter across cost centers. With two ids,
                                        // it produces two idCostCenterAffectation comparisons
                                        // joined by OR.
                                        string filter = string.Join(" OR ", listIdCostCenter.Select(c => $"idCostCenterAffectation = '{c}'"));

                                        // The value is granted only when no movement in the window
                                        // matches any of the employee's cost centers.
                                        if (dtMov.Select(filter).Length == 0)
                                        {
                                            // The first row of the result must also fall on the
                                            // first day of the window.
                                            if (Convert.ToDateTime(dtMov.Rows[0]["date"]) < min.AddDays(1))
                                            {
                                                periodValue = fixedValue;

                                                if (add == false)
                                                {
                                                    _logic.DbMethods.updateEmployeeContingentValuesBalance(idEmployeesContingentValues, periodValue);
                                                }
                                                else
                                                {
                                                    // A new mode-6 row starts at dateCalc itself, not at
                                                    // the computed period start. The integer argument
                                                    // truncates the value, so 2.5 is stored there as 2.
                                                    _logic.DbMethods.addEmployeeContingentValues(idEmployeesContingent, idEmployee, idContingent, dateCalc, endDateValue, (int)periodValue, periodValue, 0, 0, 0);
                                                }
                                            }
                                        }
                                    }
                                }                                
                            }

                            //delete row
                            if (periodValue == 0)
                            {
                                // In mode 6, a zero result removes the existing row that matched
                                // dateCalc.
                                if (add == false)
                                {
                                    _logic.DbMethods.deleteEmployeeContingentValues(idEmployeesContingentValues);
                                }
                            }
                        }

                        // All modes except 6 are written here. An unknown calcValues code leaves
                        // periodValue at 0 and still adds or updates a row.
                        if (calcValues != 6)
                        {
                            if (add == false)
                            {
                                _logic.DbMethods.updateEmployeeContingentValuesBalance(idEmployeesContingentValues, periodValue);
                            }
                            else
                            {
                                _logic.DbMethods.addEmployeeContingentValues(idEmployeesContingent, idEmployee, idContingent, startDateValue, endDateValue, (int)periodValue, periodValue, 0, 0, 0);
                            }
                        }

                        #endregion
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", exc);
            }
        }


        /// <summary>
        /// Reduces the used contingent amount for an absence with this reason, counting either one
        /// day or the absence hours over the range.
        /// </summary>
        public void DeleteEmployeeContingent(string idReasons, string idEmployee, DateTime startDate, DateTime endDate, bool diasSeguidos)
        {
            try
            {
                // The reason is looked up in the cached auxiliary table, and an unknown reason
                // does nothing.
                DataRow[] dataRow = _logic.Parameters.AllAuxTab.Reasons.Select(string.Format("idReasons = '{0}' ", idReasons));
                if (dataRow.Length > 0)
                {
                    // needContingent is stored as a number, and any non-zero value enables the
                    // adjustment.
                    if (Convert.ToBoolean(Convert.ToInt32(dataRow[0]["needContingent"])))
                    {
                        #region contingent
                        // Only contingent value rows active on the absence start date are
                        // adjusted, one pass for each contingent linked to the reason.
                        DataTable dt = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee, startDate);

                        DataTable dtReasonsContingent = _logic.DbMethods.getReasonsContingent(idReasons);
                        foreach (DataRow row in dtReasonsContingent.Rows)
                        {
                            DataRow[] cv = dt.Select(string.Format("idContingent = '{0}' ", row["idContingent"]));
                            if (cv.Length > 0)
                            {
                                foreach (DataRow contValues in cv)
                                {
                                    // In days mode, exactly one day is subtracted however long the
                                    // date range is.
                                    if (contValues["daysOrHours"].ToString() == "1")
                                    {
                                        _logic.DbMethods.updateEmployeeContingentValues(contValues["idEmployeesContingentValues"].ToString(), SharedUtils.GetDouble(contValues["usedDays"], 0) - 1);
                                    }
                                    else
                                    {
                                        DateTime iterator = startDate;
                                        // When diasSeguidos is set, every day counts as 7 hours
                                        // instead of the calculated absence time.
                                        TimeSpan minimumTime = new TimeSpan(7, 0, 0);

                                        double hours = 0;

                                        while (iterator <= endDate)
                                        {
                                            Schedules schedules = new Schedules(_logic, idEmployee, iterator, true, false, false, false);

                                            // The non-short-circuit | evaluates both sides. A day
                                            // counts when the employee has a schedule or when
                                            // diasSeguidos is set.
                                            if (schedules.SchedulesDto.EmployeeHasSchedule | diasSeguidos)
                                            {
                                                // Holidays are skipped only when the absence is not
                                                // counted as consecutive days.
                                                if (VerifyHolidays(iterator, idEmployee) && !diasSeguidos)
                                                {
                                                    iterator = iterator.AddDays(1);
                                                    continue;
                                                }

                                                DateTime begin = startDate;
                                                DateTime end = endDate;
                                                TimeSpan span = new TimeSpan(0, 0, 0, 0);

                                                if (!diasSeguidos)
                                                    span = CalculateAbsenceTime(schedules.SchedulesDto, iterator, begin, end, TimeSpan.FromSeconds(0));
                                                else
                                                    span = minimumTime;

                                                //Sempre incia o dia dia 00:00:00, 
                                                if (span.Days >= 1) //Remove os dias caso ele calcule mais que 24h
                                                    span = span.Subtract(new TimeSpan(span.Days, 0, 0, 0));

                                                // hours adds up across days. For example, three
                                                // consecutive days give 21 hours.
                                                hours += span.TotalHours;
                                            }

                                            iterator = iterator.AddDays(1);
                                        }

                                        // The subtraction is not floored, so usedHours can go
                                        // below zero.
                                        _logic.DbMethods.updateEmployeeContingentValues(contValues["idEmployeesContingentValues"].ToString(), SharedUtils.GetDouble(contValues["usedHours"], 0) - hours);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", exc);
            }

        }

        /// <summary>
        /// Rebuilds the used amount of each matching contingent value row from all absences with
        /// this reason inside the row's dates, instead of adjusting it step by step.
        /// </summary>
        public void RecalcEmployeeContingentValues(string idEmployee, DateTime date, string reason)
        {
            try
            {
                // These are the contingent value rows active on the given date.
                DataTable dt = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee.ToString(), date);

                DataTable dtReasonsContingent = _logic.DbMethods.getReasonsContingent(reason);
                foreach (DataRow rowReasonCont in dtReasonsContingent.Rows)
                {
                    DataRow[] cv = dt.Select(string.Format("idContingent = '{0}' ", rowReasonCont["idContingent"]));
                    if (cv.Length > 0)
                    {
                        foreach (DataRow rowCont in cv)
                        {
                            DateTime startDate = Convert.ToDateTime(rowCont["startDate"]);
                            DateTime endDate = Convert.ToDateTime(rowCont["endDate"]);

                            // The bounds are strict, so a date equal to the row's start or end
                            // leaves that row unchanged.
                            if (date > startDate && date < endDate)
                            {
                                double usedHours = 0;
                                bool isDays = false;

                                // A daysOrHours value of "1" means days mode, where each absence
                                // row counts as one.
                                if (rowCont["daysOrHours"].ToString() == "1")
                                {
                                    isDays = true;
                                }

                                // These are the absences with this reason inside this value row's
                                // own dates.
                                DataTable dtAbsenceReasonDateBetween = _logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployee, startDate, endDate, reason);

                                if (dtAbsenceReasonDateBetween != null && dtAbsenceReasonDateBetween.Rows.Count > 0)
                                {
                                    foreach (DataRow rowAbsence in dtAbsenceReasonDateBetween.Rows)
                                    {
                                        if (isDays)
                                        {
                                            usedHours++;
                                        }
                                        else
                                        {
                                            var timeHour = Convert.ToInt32(rowAbsence["hours"]);
                                            var timeMin = Convert.ToInt32(rowAbsence["minutes"]);

                                            usedHours += timeHour;
                                            // Dividing by 60.0 keeps the fractional part, so 2h45
                                            // adds 2.75.
                                            usedHours += (timeMin / 60.0);
                                        }
                                    }
                                }

                                // The result is rounded to two decimals, so 20 minutes is stored
                                // as 0.33.
                                usedHours = Math.Round(usedHours, 2);

                                // The same update call used by DeleteEmployeeContingent for both
                                // modes stores the new used value.
                                _logic.DbMethods.updateEmployeeContingentValues(rowCont["idEmployeesContingentValues"].ToString(), usedHours);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged with only the client prefix as the message.
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", exc);
            }
        }

    }
}
