/*
 * Evaluates each due employee alert and queues its messages through NeedToSendEmails, with one
 * switch branch per alert type. For each row the loop decides whether it runs, works out the next
 * due time in tmpLastProcess and stores it before moving on; that stored value keeps the row out
 * of later due lists. Most branches judge yesterday, many only once the employee's working window
 * for yesterday has closed, and those call RecalcData for that day before reading its summary.
 * Limits and day counts come from the row's properties text. The reports branch sends nothing and
 * only appends rows to the shared report tables.
 */
namespace time.track
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.ServiceProcess;
    using System.Linq;
    using logic;
    using System.Data.SqlClient;
    using Newtonsoft.Json;
    using static time.track.utils.Shared;

    partial class timetrackService
    {
        /// <summary>
        /// A branch whose schedule test fails leaves tmpLastProcess at today's midnight, which has
        /// already passed. The row is therefore due again on the next pass, until yesterday's
        /// working window has closed. An employee with no schedule yesterday stays due on every
        /// pass for the whole day.
        /// </summary>
        private void ProcessEmployeesAlerts(DataTable dtEmployeesAlerts)
        {
            // One try surrounds the whole loop. An exception not caught inside a branch, for
            // example from AlertCanBeProcessed, RecalcData or the final update, ends the pass, and
            // the remaining rows wait for the next call.
            try
            {
                // Taken once, so every row in this pass is judged against the same moment and the
                // same yesterday.
                DateTime dtNow = DateTime.Now;
                foreach (DataRow r in dtEmployeesAlerts.Rows)
                {
                    // Default next due time is today's midnight, already in the past. Each branch
                    // moves it forward once its work is done.
                    DateTime tmpLastProcess = dtNow.Date;
                    string idEmployeesAlerts = r["idEmployeesAlerts"].ToString();
                    string idEmployees = r["idEmployees"].ToString();
                    // When the row asks for a fingerprint and the employee has none, the row is
                    // parked for a week. With now on day D, the next due time is midnight of D+7.
                    if (NeedFingerPrintToSendAlert(Utils.GetBoolFromString(r["onlySendIfEmployeeHasFingerPrint"].ToString(), false), idEmployees))
                    {
                        tmpLastProcess = tmpLastProcess.AddDays(7);
                        Logic.DbMethods.UpdateEmployeesAlertsLastProcess(idEmployeesAlerts, tmpLastProcess);
                        // continue skips the shared update at the end of the loop, which is why
                        // this path writes its own value just above.
                        continue;
                    }
                    string idAlertType = r["idAlertType"].ToString();
                    // Types listed in EventAlertTypes run on every pass whatever lastProcess
                    // holds. The rest run only when lastProcess is empty or not later than dtNow.
                    bool alertNeedToRun = !AlertsToCheckExecution(idAlertType) || NeedToExecute(r, dtNow);
                    if (alertNeedToRun)
                    {
                        // Midnight of the day before dtNow; most branches judge this whole day.
                        DateTime yesterday = dtNow.Date.AddDays(-1);
                        switch (idAlertType)
                        {
                            // These are exactly the ids in EventAlertTypes, and the two lists must
                            // stay equal. An id found only in that array would run on every pass
                            // but match no case here, so it would keep lastProcess at today's
                            // midnight.
                            case "f2c5c798-6c3f-45f2-b943-00db280ca1a1":
                            case "a09ef9a1-0b2a-45eb-a11d-9d55572efee1":
                            case "520c60be-a294-4a5d-a37a-e2b20fafb567":
                            case "48dedf33-5a46-4842-a112-01c15a3f46bb":
                            case "c843159b-7162-46b3-93fa-6620b5e95190":
                            case "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc":
                            case "6534b33a-e945-432a-90fa-645669c3eb03":
                            case "9b2888f4-b719-4c9c-9201-3964eab4e3e6":
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f27":
                                // Moves lastProcess 50 years ahead so the row no longer comes up
                                // as due. These rows do nothing else here.
                                tmpLastProcess = tmpLastProcess.AddYears(50);
                                break;

                            case "76fb09a9-5686-4a33-931c-6aa55d710ecc":
                                // Goes ahead only if the employee had a schedule yesterday and
                                // yesterday's working window has ended. Otherwise the row stays
                                // due.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out Schedules sch, dtNow))
                                {
                                    // RecalcData runs for yesterday alone, before the summary for
                                    // the period ending yesterday is read, so that read sees
                                    // whatever it wrote.
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        // Window runs from 30 days before yesterday to the end of
                                        // yesterday, so a run can be counted only as far as the
                                        // rows this window returns.
                                        DateTime dtIniAbsences = yesterday.AddDays(-30);
                                        DateTime dtIniFim = yesterday.GetEndDay();
                                        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(dtIniAbsences, dtIniFim, idEmployees);
                                        // properties holds the run length. Text that is not an
                                        // integer throws; the catch logs it and the day still
                                        // advances.
                                        Int32 numConsecutiveFaults = Convert.ToInt32(r["properties"]);
                                        Int32 realNumConsecutiveFaults = 0;

                                        // Walks backwards from the last row and stops at the first
                                        // row without a fault, so only the run at the end of the
                                        // table counts. Fault flags true, false, true, true give
                                        // 2.
                                        for (int i = dtWorkResume.Rows.Count - 1; i >= 0; i--)
                                        {
                                            if (Convert.ToBoolean(dtWorkResume.Rows[i]["fault"]))
                                                realNumConsecutiveFaults++;
                                            else
                                                break;
                                        }
                                        // With properties 2 and that run of 2 the alert is queued,
                                        // with the configured limit passed as alertLimit.
                                        if (realNumConsecutiveFaults >= numConsecutiveFaults)
                                        {
                                            NeedToSendEmails(r, yesterday, "", numConsecutiveFaults.ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert ConsecutiveFaults, employee id: " + idEmployees + ", message: " + ex.Message,ex);
                                    }
                                    // Placed after the catch, so the row moves to tomorrow's
                                    // midnight even when the check threw.
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            // Same steps as the previous branch, counting the trailing run of the
                            // late flag instead of fault.
                            case "3aea44ce-39e5-4fba-b13c-4493a5fb3071":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dtIniAbsences = yesterday.AddDays(-30);
                                        DateTime dtIniFim = yesterday.GetEndDay();
                                        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(dtIniAbsences, dtIniFim, idEmployees);
                                        Int32 numConsecutiveLates = Convert.ToInt32(r["properties"]);
                                        Int32 realNumConsecutiveLates = 0;

                                        for (int i = dtWorkResume.Rows.Count - 1; i >= 0; i--)
                                        {
                                            if (Convert.ToBoolean(dtWorkResume.Rows[i]["late"]))
                                                realNumConsecutiveLates++;
                                            else
                                                break;
                                        }
                                        if (realNumConsecutiveLates >= numConsecutiveLates)
                                        {
                                            // alertLimit carries the configured run and daysTotal
                                            // carries the run found, for example 3 and 4.
                                            NeedToSendEmails(r, yesterday, "", numConsecutiveLates.ToString(), "", realNumConsecutiveLates.ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert ConsecutiveLates, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            // Runs with no schedule test and no RecalcData, whenever due, and
                            // advances a day even when it throws.
                            case "a3c091dd-6fb4-44cd-9ee7-561ff38df8e2":
                                try
                                {
                                    // dStartMonth is yesterday's midnight here, so the window is
                                    // that single day.
                                    DateTime dStartMonth = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 0, 0, 0);
                                    DateTime dEndMonth = yesterday.GetEndDay();
                                    int limitDayExtraHours = Convert.ToInt32(r["properties"]);
                                    DataTable dtEmployeeDatePeriodExtraHours = Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployees, dStartMonth, dEndMonth);
                                    Int32 numExtraHours = 0;
                                    // A null or empty result queues nothing.
                                    if (dtEmployeeDatePeriodExtraHours != null && dtEmployeeDatePeriodExtraHours.Rows.Count > 0)
                                    {
                                        double totalHours = 0;
                                        for (int j = 0; j < dtEmployeeDatePeriodExtraHours.Rows.Count; j++)
                                        {
                                            numExtraHours++;
                                            totalHours += Convert.ToDouble(dtEmployeeDatePeriodExtraHours.Rows[j]["quantity"]);
                                        }
                                        // Sums quantity over the rows. Rows of 1.5 and 2.0 with
                                        // properties 3 give 3.5 > 3, which is queued with
                                        // alertLimit 3, hoursTotal 3.5 and daysTotal 2, the row
                                        // count. The double is formatted with the thread's
                                        // culture.
                                        if (totalHours > limitDayExtraHours)
                                        {
                                            NeedToSendEmails(r, yesterday, "", limitDayExtraHours.ToString(), totalHours.ToString(), numExtraHours.ToString());
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert DayExtraHours, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "d22cd6a4-51f5-4ad0-b1bf-921ac7d277c5":
                                // Document expiry check. It has no schedule test and runs whenever
                                // due.
                                Log.Debug((UseCloud ? ClientId : "") + " Documents");
                                try
                                {
                                    int days;
                                    string documentClass;
                                    (days, documentClass) = ParseProperties(r["properties"].ToString());
                                    if (!string.IsNullOrEmpty(documentClass))
                                    {
                                        // Cutoff is today's midnight plus that many days. Every
                                        // document of the type expiring on or before the cutoff
                                        // queues its own alert with the type name as documentType;
                                        // already expired documents are included.
                                        DateTime dtEnd = dtNow.Date.AddDays(days);
                                        CheckAndSendAlertsDocumentsEnding(r, idEmployees, documentClass, dtEnd);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert DocumentsEnding, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;

                            // Total lateness in minutes from the 1st of yesterday's month to the
                            // end of yesterday.
                            case "85c40452-0eb8-40b8-a3b1-2ab9791e5391":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, yesterday.Month, 1, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();
                                        Int32 limitMinutesLate = Convert.ToInt32(r["properties"]);
                                        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(dStartMonth, dEndMonth, idEmployees);
                                        Int32 sumLateMinutes = 0;
                                        Int32 numLates = 0;
                                        for (int j = 0; j < dtWorkResume.Rows.Count; j++)
                                        {
                                            if (Convert.ToBoolean(dtWorkResume.Rows[j]["late"]))
                                            {
                                                numLates++;
                                                // lateTime's clock part is read as a duration, and
                                                // its seconds are dropped.
                                                DateTime lateTime = Convert.ToDateTime(dtWorkResume.Rows[j]["lateTime"]);
                                                sumLateMinutes += lateTime.Hour * 60;
                                                sumLateMinutes += lateTime.Minute;
                                            }
                                        }
                                        // Late times of 0:45 and 1:20 give 45 + 80 = 125 minutes.
                                        // With properties 120 that exceeds the limit, so the alert
                                        // goes out with 2.08 hours (125/60 rounded to two places)
                                        // and 2 late days.
                                        if (sumLateMinutes > limitMinutesLate)
                                        {
                                            double consumedLateHours = Math.Round(sumLateMinutes / 60.00,2);
                                            NeedToSendEmails(r, yesterday, "", limitMinutesLate.ToString(), consumedLateHours.ToString(), numLates.ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert LateLimite, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            // Same sum of extra-hour quantities as the single-day branch, but from
                            // the 1st of yesterday's month to the end of yesterday, and only after
                            // the schedule test and RecalcData.
                            case "85651ab8-fb3b-4f41-b106-16970aef36bf":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, yesterday.Month, 1, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();
                                        Int32 limitDayExtraHours = Convert.ToInt32(r["properties"]);
                                        DataTable dtEmployeeDatePeriodExtraHours = Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployees, dStartMonth, dEndMonth);
                                        Int32 numExtraHours = 0;
                                        if (dtEmployeeDatePeriodExtraHours != null && dtEmployeeDatePeriodExtraHours.Rows.Count > 0)
                                        {
                                            double totalHours = 0;
                                            for (int j = 0; j < dtEmployeeDatePeriodExtraHours.Rows.Count; j++)
                                            {
                                                numExtraHours++;
                                                totalHours += Convert.ToDouble(dtEmployeeDatePeriodExtraHours.Rows[j]["quantity"]);
                                            }
                                            if (totalHours > limitDayExtraHours)
                                            {
                                                NeedToSendEmails(r, yesterday, "", limitDayExtraHours.ToString(), totalHours.ToString(), numExtraHours.ToString());
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthExtraHours, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            case "99212d54-b58a-46dd-9ea5-1459cf96f003":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, yesterday.Month, 1, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();
                                        Int32 limitDayAbsences = Convert.ToInt32(r["properties"]);
                                        // Counts absence rows with one fixed reason id from the
                                        // 1st of the month to yesterday. The alert fires when the
                                        // count exceeds properties, for example 4 rows over a
                                        // limit of 3, and the count goes out as daysTotal.
                                        DataTable dtEmployeeDatePeriodAbsencesByReason = Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, dStartMonth, dEndMonth, "64696ecc-4ffd-4e76-b646-67b947444cbb");
                                        if (dtEmployeeDatePeriodAbsencesByReason != null && dtEmployeeDatePeriodAbsencesByReason.Rows.Count > limitDayAbsences)
                                            NeedToSendEmails(r, yesterday, "", limitDayAbsences.ToString(), "", dtEmployeeDatePeriodAbsencesByReason.Rows.Count.ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthFaults, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            
                            case "47234c52-0764-42ae-8202-55e6d168c81e":
                                // Queued on every due pass with no condition, stamped with the
                                // current time. The next due time is then tomorrow's midnight.
                                NeedToSendEmails(r, dtNow, "", "");
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "cd5df96e-2a65-42b7-9369-7dde78d2419a":
                                // Queues no message. It only appends rows to the report tables,
                                // and this method runs right after LoadAlertsVariables in
                                // CheckAlerts. If a table is not there, Rows.Add throws into this
                                // branch's catch.
                                try
                                {
                                    string properties = r["properties"].ToString();
                                    // These are substring tests on the properties text, and '5' is
                                    // checked first. Any text containing '5', such as '15', goes
                                    // only to the access report. '1' to '4' without a '5' add one
                                    // row per superior to the employees report.
                                    if(properties.Contains("5"))
                                    {
                                        // Values are positional and must follow the table's column
                                        // order. Passing more values than the table has columns
                                        // throws.
                                        _dtAccessReport.Rows.Add(new object[] { idEmployees, r["sendToEmployees"].ToString(), 
                                            r["employeesSubjectTemplate"].ToString(), r["employeesBodyTemplate"].ToString(), r["idEmployeesAlerts"].ToString(), 
                                            r["sendToSuperior"].ToString(), r["superiorSubjectTemplate"].ToString(), r["superiorBodyTemplate"].ToString(), properties, r["sendToSpecificEmail"].ToString() });
                                    }
                                    else if (properties.Contains("1") || properties.Contains("2") || properties.Contains("3") || properties.Contains("4"))
                                    {
                                        DataTable dt = Logic.DbMethods.GetEmployeeSuperior(idEmployees);
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            for (int i = 0; i < dt.Rows.Count; i++ )
                                            {
                                                // A superior id with no employee record adds no row.
                                                DataTable dtEmp = Logic.DbMethods.getEmployee(dt.Rows[i]["idEmployeesSuperior"].ToString(), false);
                                                if (dtEmp != null && dtEmp.Rows.Count > 0)
                                                {
                                                    _dtEmployeesReport.Rows.Add(new object[] { idEmployees, dt.Rows[i]["idEmployeesSuperior"].ToString(),  r["sendToEmployees"].ToString(), 
                                                    r["employeesSubjectTemplate"].ToString(), r["employeesBodyTemplate"].ToString(), r["idEmployeesAlerts"].ToString(), 
                                                    r["sendToSuperior"].ToString(), r["superiorSubjectTemplate"].ToString(), r["superiorBodyTemplate"].ToString(), properties, r["sendToSpecificEmail"].ToString() });
                                                }
                                            }

                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert ReportsAvailaible, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            // Same extra-hours sum, taken over the year so far, from the first day
                            // of yesterday's year.
                            case "3610e268-2b8a-44ae-9ece-647569501c4a":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, 1, 1, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();
                                        Int32 limitDayExtraHours = Convert.ToInt32(r["properties"]);
                                        DataTable dtEmployeeDatePeriodExtraHours = Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployees, dStartMonth, dEndMonth);
                                        Int32 numExtraHours = 0;
                                        if (dtEmployeeDatePeriodExtraHours != null && dtEmployeeDatePeriodExtraHours.Rows.Count > 0)
                                        {
                                            double totalHours = 0;
                                            for (int j = 0; j < dtEmployeeDatePeriodExtraHours.Rows.Count; j++)
                                            {
                                                numExtraHours++;
                                                totalHours += Convert.ToDouble(dtEmployeeDatePeriodExtraHours.Rows[j]["quantity"]);
                                            }
                                            if (totalHours > limitDayExtraHours)
                                            {
                                                NeedToSendEmails(r, yesterday, "", limitDayExtraHours.ToString(), totalHours.ToString(), numExtraHours.ToString());
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert YearExtraHours, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            // Same absence count as the monthly branch, from the first day of
                            // yesterday's year to the end of yesterday.
                            case "27e955cd-6bda-4490-96e9-c1e7c53a4f1d":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, 1, 1, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();
                                        int limitDayAbsences = Convert.ToInt32(r["properties"]);
                                        DataTable dtEmployeeDatePeriodAbsencesByReason = Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, dStartMonth, dEndMonth, "64696ecc-4ffd-4e76-b646-67b947444cbb");
                                        if (dtEmployeeDatePeriodAbsencesByReason != null && dtEmployeeDatePeriodAbsencesByReason.Rows.Count > limitDayAbsences)
                                            NeedToSendEmails(r, yesterday, "", limitDayAbsences.ToString(), "", dtEmployeeDatePeriodAbsencesByReason.Rows.Count.ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert YearFaults, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            case "27e955cd-6bda-4490-96e9-c1e7c53a4f1e":
                                // Movement pairing check for yesterday, without RecalcData.
                                // schedule comes back through ref, and its working window bounds
                                // the movements that are read.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out Schedules schedule, dtNow))
                                {
                                    try
                                    {
                                        if(Logic.Core.EmployeeHasScheduleAndIsNotHolidaysVacationOrAbsence(yesterday,idEmployees, ref schedule))
                                        {
                                            DataTable dtMovimentsFailure = Logic.DbMethods.GetAllLastEmployeeMovimentsFrominterval(idEmployees,
                                                        schedule.SchedulesDto.StartOfDay, schedule.SchedulesDto.EndOfDay);
                                            if (dtMovimentsFailure != null && dtMovimentsFailure.Rows.Count > 0)
                                            {
                                                // An odd count means one movement has no partner; 3
                                                // movements leave one over. If AutomaticOutOnDayEnd
                                                // is on and the schedule is not Isento,
                                                // AutomaticCloseDays runs first. The movements are
                                                // then read again so the test below sees what it
                                                // wrote.
                                                if (Logic.Parameters.ParametersDto.AutomaticOutOnDayEnd && dtMovimentsFailure.Rows.Count % 2 != 0 &&
                                                    !schedule.SchedulesDto.Isento)
                                                {
                                                    Logic.Core.AutomaticCloseDays(idEmployees, dtMovimentsFailure, schedule.SchedulesDto, false);
                                                    dtMovimentsFailure = Logic.DbMethods.GetAllLastEmployeeMovimentsFrominterval(idEmployees,
                                                        schedule.SchedulesDto.StartOfDay, schedule.SchedulesDto.EndOfDay);
                                                }

                                                // If the count is still odd, the alert is queued
                                                // with the fixed id as movimentFailure. An even
                                                // count, including no movements at all, sends
                                                // nothing.
                                                if (dtMovimentsFailure.Rows.Count % 2 != 0)
                                                {
                                                    NeedToSendEmails(
                                                        r, 
                                                        yesterday,
                                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce");
                                                }
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MovimentFailure, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            case "27e955cd-6bda-4490-96e9-c1e7c53a4f1f":
                                // Same late sums as the monthly minutes branch, but this test
                                // counts late days. With properties 3, a fourth late day in the
                                // month queues the alert whatever the minutes, and the hours and
                                // the count still go out.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, yesterday.Month, 1, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();
                                        Int32 limitMinutesLate = Convert.ToInt32(r["properties"]);
                                        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(dStartMonth, dEndMonth, idEmployees);
                                        Int32 sumLateMinutes = 0;
                                        Int32 numLates = 0;
                                        for (int j = 0; j < dtWorkResume.Rows.Count; j++)
                                        {
                                            if (Convert.ToBoolean(dtWorkResume.Rows[j]["late"]))
                                            {
                                                numLates++;
                                                DateTime lateTime = Convert.ToDateTime(dtWorkResume.Rows[j]["lateTime"]);
                                                sumLateMinutes += lateTime.Hour * 60;
                                                sumLateMinutes += lateTime.Minute;
                                            }
                                        }
                                        if (numLates > limitMinutesLate)
                                        {
                                            double consumedLateHours = Math.Round(sumLateMinutes / 60.00,2);
                                            NeedToSendEmails(r, yesterday, "", limitMinutesLate.ToString(), consumedLateHours.ToString(), numLates.ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthLate, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            case "773eaf06-ac37-4f37-b3e3-e32aef851850":
                                // Runs whenever due, with no schedule test.
                                try
                                {
                                    DataTable dtEmp = Logic.DbMethods.getEmployee(idEmployees, false);
                                    if(dtEmp!= null && dtEmp.Rows.Count > 0)
                                    {
                                        // dateBirth is stored encrypted. The decrypted text is
                                        // parsed with the thread's culture, and a parse failure
                                        // lands in the catch.
                                        string strDateBirth = CryptorEngine.Decrypt(dtEmp.Rows[0]["dateBirth"].ToString());
                                        DateTime dtDateBirth = Convert.ToDateTime(strDateBirth);
                                        Log.Debug((UseCloud ? ClientId : "") + " dateBirth:" + dtDateBirth.ToString("yyyy-MM-dd"));
                                        // Only day and month are compared, so someone born on a
                                        // leap day matches only in leap years.
                                        if (dtDateBirth.Day == dtNow.Day && dtDateBirth.Month == dtNow.Month)
                                        {
                                            NeedToSendEmails(r, dtNow, "");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert Birthday, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;

                            case "cc298845-8754-4c4b-9227-28c1364be6db":
                                // Shortfall check on yesterday's summary, taken row by row; each
                                // row that falls short queues its own alert.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(yesterday.Date, yesterday.Date.AddDays(1).AddSeconds(-1), idEmployees);
                                        for (int i = 0; i < dtWorkResume.Rows.Count; i++)
                                        {
                                            // Rows with one fixed schedule id, week schedules,
                                            // monthIsento rows and holidays are passed over.
                                            if (dtWorkResume.Rows[i]["idSchedule"].ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                                            {
                                                if (!Convert.ToBoolean(dtWorkResume.Rows[i]["weekSchedule"]) && !Convert.ToBoolean(dtWorkResume.Rows[i]["monthIsento"]) && !Logic.Core.GetHolidayFromWorkResume(dtWorkResume.Rows[i],yesterday, idEmployees))
                                                {
                                                    // An absence exempts the row only when it is not
                                                    // counted as a fault. Vacation always exempts it.
                                                    bool onAbsences = Convert.ToBoolean(dtWorkResume.Rows[i]["isOnAbsences"]) && !Convert.ToBoolean(dtWorkResume.Rows[i]["fault"]);
                                                    bool onVacancies = Convert.ToBoolean(dtWorkResume.Rows[i]["isOnVacancies"]);

                                                    if (!onAbsences && !onVacancies)
                                                    {
                                                        int minWorkHours = 0;
                                                        int efectiveWorkHours = 0;
                                                        DateTime min = Convert.ToDateTime(dtWorkResume.Rows[i]["minWorkHours"]);
                                                        DateTime eff = Convert.ToDateTime(dtWorkResume.Rows[i]["efectiveWorkHours"]);
                                                        DateTime extra = Convert.ToDateTime(dtWorkResume.Rows[i]["extraHours"]);
                                                        // Clock parts are read as minutes. A minimum of 8:00
                                                        // gives 480, effective 6:30 plus extra 0:00 gives
                                                        // 390, and 390 < 480 queues the alert. A minimum of
                                                        // 0 never does.
                                                        minWorkHours = min.Hour * 60 + min.Minute;
                                                        efectiveWorkHours = eff.Hour * 60 + eff.Minute + (extra.Hour * 60 + extra.Minute);

                                                        if (minWorkHours > 0 && efectiveWorkHours < minWorkHours)
                                                        {
                                                            bool attachXLS = false;
                                                            // properties is read as a boolean, case-insensitive.
                                                            // Any text other than true or false leaves attachXLS
                                                            // false.
                                                            bool.TryParse(r["properties"].ToString(), out attachXLS);
                                                            NeedToSendEmails(r, yesterday, "", "", "", "", "", false, false, "", !attachXLS);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthLate, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            case "ffcf7be3-257b-488b-bca7-2fea19a3353e":
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(yesterday.Date, yesterday.Date.AddDays(1).AddSeconds(-1), idEmployees);
                                        if (dtWorkResume != null && dtWorkResume.Rows.Count > 0)
                                        {
                                            // Only the first row of yesterday's summary is
                                            // checked. If it is late, the alert is queued with no
                                            // figures.
                                            if (Convert.ToBoolean(dtWorkResume.Rows[0]["late"]))
                                            {
                                                NeedToSendEmails(r, yesterday, "", "", "", "", "", true, false, "",true);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthLate, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            case "ffcf7be3-257b-488b-bca7-2fea19a3353f":
                                // Weekly check with no schedule test. It does work only on the
                                // pass where yesterday is a Sunday, and then covers the Monday
                                // through that Sunday.
                                try
                                {
                                    if (yesterday.DayOfWeek == DayOfWeek.Sunday)
                                    {
                                        DateTime dtIniWeek = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 0, 0, 0);
                                        // Sunday minus 6 days is the Monday of the same week.
                                        dtIniWeek = dtIniWeek.AddDays(-6);
                                        DateTime dtEndWeek = yesterday.GetEndDay();
                                        // The schedule in force on that Monday decides. Anything
                                        // other than a week schedule ends the branch.
                                        DataTable dtSchedule = Logic.DbMethods.GetEmployeeScheduleFromDate(idEmployees, dtIniWeek);
                                        if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                                        {
                                            bool isWeek = Convert.ToBoolean(dtSchedule.Rows[0]["weekSchedule"]);
                                            if (isWeek)
                                            {
                                                string idSchedule = dtSchedule.Rows[0]["idSchedules"].ToString();
                                                DateTime minWorkHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWeekWorkHours"]);
                                                // The weekly minimum becomes a TimeSpan: the stored
                                                // value's distance from the fixed base date in the
                                                // code. The base plus 40 hours gives 40 h.
                                                TimeSpan ts = minWorkHours - new DateTime(2001, 1, 1);
                                                int dayHour = 0;

                                                // Seven passes, Monday to Sunday; dt starts at
                                                // Monday's midnight and dtEndWeek is Sunday's end.
                                                for (DateTime dt = dtIniWeek; dt < dtEndWeek; dt = dt.AddDays(1))
                                                {
                                                    DataTable dtAbs = Logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployees, dt, dt.AddDays(1).AddSeconds(-1), dt,
                                                        Convert.ToBoolean(dtSchedule.Rows[0]["isento"]), false, true);

                                                    for (int i = 0; i < dtAbs.Rows.Count; i++)
                                                    {
                                                        // For each day, every absence row whose reason is
                                                        // neither of the two fixed ids takes 8 hours off the
                                                        // target. A vacation day and a holiday each take off
                                                        // 8 more, so a day that is both takes off 16.
                                                        if (dtAbs.Rows[i]["idReason"].ToString() != "64696ecc-4ffd-4e76-b646-67b947444cbb" &&
                                                            dtAbs.Rows[i]["idReason"].ToString() != "de0032ab-357b-42e9-9188-d61592dbe2c5")
                                                        {
                                                            ts = ts.Subtract(TimeSpan.FromHours(8));
                                                        }
                                                    }

                                                    if(Logic.Core.IsEmployeeOnVacations(idEmployees, dt, out dayHour))
                                                    {
                                                        ts = ts.Subtract(TimeSpan.FromHours(8));
                                                    }

                                                    if (Logic.Core.VerifyHolidays(dt, idEmployees))
                                                    {
                                                        // From 40 h, one holiday and one vacation day leave
                                                        // 24 h, or 1440 minutes. The target can fall below
                                                        // zero, and then no alert is possible.
                                                        ts = ts.Subtract(TimeSpan.FromHours(8));
                                                    }
                                                }


                                                int efectiveWorkHours = 0;
                                                DataTable dtWorkResume = Logic.DbMethods.GetWorkResume(dtIniWeek, dtEndWeek, idEmployees);
                                                for (int i = 0; i < dtWorkResume.Rows.Count; i++)
                                                {
                                                    DateTime eff = Convert.ToDateTime(dtWorkResume.Rows[i]["efectiveWorkHours"]);
                                                    DateTime extra = Convert.ToDateTime(dtWorkResume.Rows[i]["extraHours"]);
                                                    // Effective plus extra time from each summary row,
                                                    // with clock parts read as minutes, summed over the
                                                    // week.
                                                    efectiveWorkHours += eff.Hour * 60 + eff.Minute + (extra.Hour * 60 + extra.Minute);
                                                }

                                                // The alert fires when the week's total is under the
                                                // reduced target, for example 1380 minutes against
                                                // 1440.
                                                if (efectiveWorkHours < ts.TotalMinutes)
                                                {
                                                    NeedToSendEmails(r, yesterday, "", "", "", "", "", true, false, "", true);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthLate, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;

                            case "7406a2d9-1f29-4953-8228-e6620f73b735":
                                // Missing-data check. properties lists option numbers from the
                                // table below, and empty text does nothing.
                                try
                                {
                                    string properties = r["properties"].ToString();
                                    if (properties != "")
                                    {
                                        DataTable dtEmp = Logic.DbMethods.getEmployee(idEmployees, true);
                                        if (dtEmp != null && dtEmp.Rows.Count > 0)
                                        {
                                            // option, employee column, field label
                                            string[,] requiredFields = new string[,]
                                            {
                                                { "1", "fiscalNumber", "NIF" },
                                                { "2", "identityTicket", "CC/BI" },
                                                { "3", "passportNumber", "Passaporte" },
                                                { "4", "address", "Morada" },
                                                { "5", "postalCode", "Código-Postal" },
                                                { "6", "personalMobilePhone", "Telemóvel Pessoal" },
                                                { "7", "companyMobilePhone", "Telemóvel Empresa" },
                                                { "8", "personalHousePhone", "Telefone Pessoal" },
                                                { "9", "companyPhone", "Telefone Empresa" },
                                                { "10", "personalEmail", "Email Pessoal" },
                                                { "11", "companyEmail", "Email Empresa" },
                                                { "12", "nib", "NIB" },
                                                { "13", "socialSecurity", "Segurança Social" }
                                            };
                                            // Splits on runs of non-digits, so '1;4, 12' gives 1,
                                            // 4 and 12. The match below compares whole numbers, so
                                            // 12 does not select 1.
                                            string[] options = System.Text.RegularExpressions.Regex.Split(properties, @"\D+");
                                            for (int i = 0; i < requiredFields.GetLength(0); i++)
                                            {
                                                // Queues one alert per selected field that is empty
                                                // in the employee row, with the field label as
                                                // documentType. A column missing from the row throws
                                                // into the catch.
                                                if (options.Contains(requiredFields[i, 0]) && dtEmp.Rows[0][requiredFields[i, 1]].ToString() == "")
                                                {
                                                    NeedToSendEmails(r, dtNow, "", "", "", "", "", false, false, requiredFields[i, 2], true);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert DocumentsNotFilled, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;

                            case "08d8268f-7d1f-4cc5-9380-0238302a9f09":
                                // Anniversary check; properties is a number of years.
                                try
                                {
                                    Int32 limitDayAbsences = Convert.ToInt32(r["properties"]);

                                    DataTable dtEmp = Logic.DbMethods.getEmployee(idEmployees, false);
                                    if (dtEmp != null && dtEmp.Rows.Count > 0)
                                    {
                                        // joinDate is stored encrypted and is parsed after
                                        // decrypting, like dateBirth in the birthday branch.
                                        string strDateBirth = CryptorEngine.Decrypt(dtEmp.Rows[0]["joinDate"].ToString());
                                        DateTime joinDate = Convert.ToDateTime(strDateBirth);
                                        DateTime dtDateBirth = joinDate.AddYears(limitDayAbsences);
                                        Log.Debug((UseCloud ? ClientId : "") + " joinDate:" + dtDateBirth.ToString("yyyy-MM-dd"));
                                        // Fires on the day that joinDate plus that many years
                                        // falls on; with 5, that is the fifth anniversary of
                                        // joining. The debug line logs that anniversary date.
                                        if (dtDateBirth.Date == dtNow.Date)
                                        {
                                            NeedToSendEmails(r, dtNow, "");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert HomeYears, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;


                            case "08d8268f-7d1f-4cc5-9380-0238302a9f14":
                                // Counts yesterday's absences with one fixed reason id. Any row
                                // queues the alert with the count as daysTotal, and properties is
                                // not read.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    try
                                    {
                                        DateTime dStartMonth = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 0, 0, 0);
                                        DateTime dEndMonth = yesterday.GetEndDay();

                                        DataTable dtEmployeeDatePeriodAbsencesByReason = Logic.DbMethods.GetEmployeeDatePeriodAbsencesByReason(idEmployees, dStartMonth, dEndMonth, "64696ecc-4ffd-4e76-b646-67b947444cbc");
                                        if (dtEmployeeDatePeriodAbsencesByReason != null && dtEmployeeDatePeriodAbsencesByReason.Rows.Count > 0)
                                            NeedToSendEmails(r, yesterday, "", "", "", dtEmployeeDatePeriodAbsencesByReason.Rows.Count.ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthFaults, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            case "08d8268f-7d1f-4cc5-9380-0238302a9f17":
                                // Checks for movements during today's absence or vacation. The
                                // outcome, through processed, also sets the next due time.
                                bool processed = false;
                                try
                                {
                                    DateTime dStartMonth = dtNow.Date;
                                    DateTime dEndMonth = SharedUtils.GetEndDay(dtNow);
                                    bool matched = false;
                                    DataTable dtAbsences = Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployees, dStartMonth, dEndMonth);
                                    if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                                    {
                                        foreach (DataRow row in dtAbsences.Rows)
                                        {
                                            // Only the first absence flagged alertsWhenMovements
                                            // counts, and the loop breaks after it either way.
                                            // With movements today the alert is queued and matched
                                            // is set; without them, processed stays true.
                                            if (Convert.ToBoolean(row["alertsWhenMovements"]))
                                            {
                                                processed = true;
                                                // Check movs
                                                DataTable dtMovs = Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, dStartMonth, dEndMonth, false);
                                                if (dtMovs != null && dtMovs.Rows.Count > 0)
                                                {
                                                    processed = false;
                                                    matched = true;
                                                    NeedToSendEmails(r, dtNow, "");

                                                }
                                                break;
                                            }
                                        }
                                    }
                                    // Vacations are checked only when no flagged absence was
                                    // found. processed is set as soon as the parameter is on, so
                                    // with no vacation today the row also stays due.
                                    if (!processed && !matched)
                                    {
                                        // Check vacancies
                                        if (Logic.Parameters.ParametersDto.VacationsAlertsWhenMovements)
                                        {
                                            processed = true;
                                            DataTable dtVacancies = Logic.DbMethods.getEmployeeVacationsByPeriod(idEmployees, dStartMonth, dEndMonth);
                                            if (dtVacancies != null && dtVacancies.Rows.Count > 0)
                                            {
                                                processed = true;
                                                // Check movs
                                                DataTable dtMovs = Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, dStartMonth, dEndMonth, false);
                                                if (dtMovs != null && dtMovs.Rows.Count > 0)
                                                {
                                                    processed = false;
                                                    NeedToSendEmails(r, dtNow, "");
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert MonthFaults, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                // When processed is true, lastProcess becomes this pass's time, so
                                // the row is due again on the next pass. After an alert, or when
                                // nothing applied, it waits until tomorrow's midnight. An employee
                                // on a flagged absence is rechecked each pass until a movement
                                // arrives, then alerted once for the day.
                                if (processed)
                                {
                                    tmpLastProcess = dtNow;
                                }
                                else
                                {
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f20":
                                // Notice of time zones ahead; properties is a number of days.
                                try
                                {
                                    Int32 days = Convert.ToInt32(r["properties"]);

                                    // dtNow plus that many days, keeping the time of day. It is
                                    // both the date queried and the alert's occurrence.
                                    DateTime dt = dtNow.AddDays(days);
                                    string str = "";
                                    DataTable dtTimeZones = Logic.DbMethods.GetTimeZonesOfEmployeeForDate(idEmployees, dt);
                                    if (dtTimeZones != null && dtTimeZones.Rows.Count > 0)
                                    {
                                        foreach (DataRow row in dtTimeZones.Rows)
                                        {

                                            // Joins device names with '; ', so devices A and B
                                            // give 'A; B'. If the query returns no rows, no alert
                                            // is queued.
                                            str += (str == "" ? string.Format("{0}", row["device"]) : string.Format("; {0}", row["device"]));

                                        }
                                        NeedToSendEmails(r, dt, "", "", "", "", "", false, false, "", true, str);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert ReportsAvailaible, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f22":
                                // Checks for a scheduled day with no movements, yesterday. After
                                // the schedule test and RecalcData, an empty movement table in the
                                // working window queues the alert. This branch has no try of its
                                // own, so an exception here ends the whole pass through the outer
                                // catch.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    Logic.Core.RecalcData(null, idEmployees, yesterday, yesterday, CloseDays, true);
                                    if (Logic.Core.EmployeeHasScheduleAndIsNotHolidaysVacationOrAbsence(yesterday, idEmployees, ref sch))
                                    {
                                        DataTable dtMovimentsFailure = Logic.DbMethods.GetAllLastEmployeeMovimentsFrominterval(idEmployees,
                                                        sch.SchedulesDto.StartOfDay, sch.SchedulesDto.EndOfDay);
                                        // A null table sends nothing here; only an empty one does.
                                        if (dtMovimentsFailure != null && dtMovimentsFailure.Rows.Count == 0)
                                        {
                                            NeedToSendEmails(r, yesterday, "", "", "", "", "", false, false, "", true);
                                        }
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f23":
                                // Waits for yesterday's window like the schedule-based branches,
                                // but skips RecalcData.
                                if (AlertCanBeProcessed(idEmployees, yesterday, out sch, dtNow))
                                {
                                    try
                                    {
                                        int limt = Convert.ToInt32(r["properties"]);
                                        // properties is a number of days, and the query gets the
                                        // moment that many days before now. Any row queues the
                                        // alert with those days as alertLimit.
                                        DataTable dttasks = Logic.DbMethods.GetTaskManagementMovementsToApprove(idEmployees, dtNow.AddDays(-limt));
                                        if (dttasks != null && dttasks.Rows.Count > 0)
                                        {
                                            NeedToSendEmails(r, yesterday, "", limt.ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error((UseCloud ? ClientId : "") + " Error processing alert MovementsTasksToBeApproved, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                    }
                                    tmpLastProcess = tmpLastProcess.AddDays(1);
                                }
                                break;

                            case "08d8268f-7d1f-4cc5-9380-0238302a9f25":
                                try
                                {
                                    // properties is a number of days ahead. The query gets now
                                    // plus that many days, and any row queues one alert stamped
                                    // now.
                                    Int32 limt = Convert.ToInt32(r["properties"]);
                                    DateTime dtLimit = dtNow.AddDays(limt);
                                    DataTable dttasks = Logic.DbMethods.GetEmployeesProofOfLifeApprochingDate(dtLimit, idEmployees);
                                    if (dttasks != null && dttasks.Rows.Count > 0)
                                    {
                                        NeedToSendEmails(r, dtNow);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert ProofOfLifeApproachingDate, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f26":
                                try
                                {
                                    // Same query with now minus one day as the limit; properties
                                    // is not read.
                                    DateTime dtLimit = dtNow.AddDays(-1);
                                    DataTable dttasks = Logic.DbMethods.GetEmployeesProofOfLifeApprochingDate(dtLimit, idEmployees);
                                    if (dttasks != null && dttasks.Rows.Count > 0)
                                    {
                                        NeedToSendEmails(r, dtNow);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert ProofOfLifeSuspended, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f29":
                                // TravelBreakYearLimit
                                try
                                {
                                    // properties is the limit, compared against both the day
                                    // balance and the hour balance of each row up to yesterday.
                                    Int32 limt = Convert.ToInt32(r["properties"]);
                                    DataTable dtContUsed = Logic.DbMethods.GetEmployeeContingentValuesTravelBreakByDate(idEmployees, yesterday);
                                    if(dtContUsed != null && dtContUsed.Rows.Count > 0)
                                    {
                                        foreach (DataRow row in dtContUsed.Rows)
                                        {
                                            // Both balances are converted from their text with the
                                            // thread's culture. An empty value throws into the
                                            // catch.
                                            double balanceDays = Convert.ToDouble(row["balanceDays"].ToString());
                                            double balanceHours = Convert.ToDouble(row["balanceHours"].ToString());

                                            // One alert per row where either figure reaches the
                                            // limit; with 10, either 10 days or 12 hours
                                            // qualifies.
                                            if (balanceDays >= limt || balanceHours >= limt)
                                            {
                                                NeedToSendEmails(r, dtNow);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert TravelBreakYearLimit, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;

                            case "08d8268f-7d1f-4cc5-9380-0238302a9f30":
                                // TravelBreakDaysWithoutBreak
                                try
                                {
                                    Int32 limt = Convert.ToInt32(r["properties"]);
                                    // Runs only when properties is positive. The alert is queued
                                    // when the employee has both travel-break contingent rows and
                                    // travel-break absence rows up to yesterday.
                                    if (limt > 0)
                                    {
                                        DataTable dtContUsed = Logic.DbMethods.GetEmployeeContingentValuesTravelBreakByDate(idEmployees, yesterday);

                                        if (dtContUsed != null && dtContUsed.Rows.Count > 0)
                                        {
                                            DataTable dtContTravelBreakDays = Logic.DbMethods.GetAbsencesEmployeeContingentValuesTravelBreakByDate(idEmployees, yesterday);

                                            if (dtContTravelBreakDays != null && dtContTravelBreakDays.Rows.Count > 0)
                                            {
                                                NeedToSendEmails(r, dtNow);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert TravelBreakDaysWithoutBreak, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f31":
                                // TravelBreakOutsideHomeArea
                                try
                                {
                                    Int32 limt = Convert.ToInt32(r["properties"]);
                                    if (limt > 0)
                                    {
                                        DataTable dtEmp = Logic.DbMethods.getEmployee(idEmployees, false);
                                        if (dtEmp != null && dtEmp.Rows.Count > 0)
                                        {
                                            // With fixedCostCenter true, the employee's own cost
                                            // center is the home list. Otherwise the list comes
                                            // from the employee's cost-center table, and an empty
                                            // list ends the branch.
                                            bool fixedCC = SharedUtils.GetBool(dtEmp.Rows[0]["fixedCostCenter"], true);
                                            List<string> ccList = new List<string>();
                                            if (fixedCC)
                                            {
                                                ccList.Add(dtEmp.Rows[0]["idCostCenter"].ToString());
                                            }
                                            else
                                            {

                                                DataTable dtEmployeeCC = Logic.DbMethods.GetEmployeesCostCenter(idEmployees);
                                                if (dtEmployeeCC != null && dtEmployeeCC.Rows.Count > 0)
                                                {
                                                    foreach (DataRow row in dtEmployeeCC.Rows)
                                                    {
                                                        ccList.Add(row["idCostCenter"].ToString());
                                                    }
                                                }

                                            }
                                            if (ccList.Count > 0)
                                            {
                                                // Window runs from properties days before yesterday
                                                // to the end of yesterday. With 3 and yesterday D,
                                                // that is midnight of D−3 to 23:59:59 of D.
                                                DateTime outDay = yesterday.Date.AddDays(-limt);
                                                DataTable dtMov = Logic.DbMethods.GetDeviceMovementsLocation(idEmployees, outDay, yesterday.Date.AddDays(1).AddSeconds(-1));
                                                if (dtMov != null && dtMov.Rows.Count > 0)
                                                {
													// Builds a DataTable filter of the form
													// idCostCenterAffectation = 'a' OR
													// idCostCenterAffectation = 'b', covering every home
													// cost center.
													string filter = string.Join(" OR ", ccList.Select(c => $"idCostCenterAffectation = '{c}'"));
                                                    DataRow[] rows = dtMov.Select(filter);
                                                    // Continues only when no movement in the window was
                                                    // in a home cost center.
                                                    if (rows.Length == 0)
                                                    {
														DateTime dat = Convert.ToDateTime(dtMov.Rows[0]["date"]);
														// The first row returned must be dated before
														// midnight of D−2, that is on D−3, for the alert to
														// be queued.
														if (dat < outDay.AddDays(1))
														{

															NeedToSendEmails(r, dtNow);
														}
													}
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error((UseCloud ? ClientId : "") + " Error processing alert TravelBreakOutsideHomeArea, employee id: " + idEmployees + ", message: " + ex.Message, ex);
                                }
                                tmpLastProcess = tmpLastProcess.AddDays(1);
                                break;
                            case "08d8268f-7d1f-4cc5-9380-0238302a9f35":
								// No movements on a work day
								try
								{
									// Runs with no schedule-window test and no RecalcData. It
									// needs EmployeeHasScheduleAndIsNotHolidaysVacationOrAbsence
									// to set schedules through ref whenever it returns true, since
									// schedules starts out null.
									Schedules schedules = null;
                                    if (Logic.Core.EmployeeHasScheduleAndIsNotHolidaysVacationOrAbsence(yesterday, idEmployees, ref schedules))
                                    {
                                        DataTable dtMovimments = Logic.DbMethods.GetAllLastEmployeeMovimentsFrominterval(idEmployees,
                                                        schedules.SchedulesDto.StartOfDay, schedules.SchedulesDto.EndOfDay);
                                        // Here a null movement table counts as no movements, the
                                        // same as an empty one.
                                        if (dtMovimments == null || dtMovimments.Rows.Count == 0)
                                        {
                                            NeedToSendEmails(r, yesterday, "", "", "", "", "", false, false, "", true);
                                        }
                                    }
								}
								catch (Exception ex)
								{
									Log.Error((UseCloud ? ClientId : "") + " Error processing alert NoMovementsInWorkDay, employee id: " + idEmployees + ", message: " + ex.Message, ex);
								}
								tmpLastProcess = tmpLastProcess.AddDays(1);
								break;
						}
                    }
                    // Stored for every row that reaches this point, whether it ran or not. An
                    // unknown type matches no case and keeps today's midnight, so it is due on
                    // every pass.
                    Logic.DbMethods.UpdateEmployeesAlertsLastProcess(idEmployeesAlerts, tmpLastProcess);
                }
            }
            catch (Exception ex)
            {
                // The client id prefixes the log only in cloud mode. Rows after the failing one
                // wait for the next call.
                Log.Error((UseCloud ? ClientId : "") + " Error process alerts: " + ex.Message, ex);
            }
        }
    }
}
