/*
 * Integration tests of Logic and its Core calculations, each on a new SQL Server database from the
 * shared fixture. A test takes a Logic from NewLogic and creates employees through
 * PlannedEmployee, so that every day of the planned months carries one schedule. It writes
 * punches, absences, reasons or holidays through DbMethods, then runs a Core operation and reads
 * the outcome back, mostly from the work resume row RecalcData leaves for each employee and day.
 * After reasons or parameter rows change in the database, the tests call LoadParameters again
 * before the Core call that depends on them; other settings are changed only in
 * Logic.Parameters.ParametersDto and last only for that Logic.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Enums;
using Xunit;

namespace tests
{
    public class LogicTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// Punches are written with these movement types directly, so the tests fix each punch's
        /// role instead of leaving it to classification.
        /// </summary>
        const string Entry = MovimentTypesDto.ScheduleEntry;
        const string Exit = MovimentTypesDto.ScheduleExit;
        /// <summary>
        /// Base day for most tests; PlannedEmployee plans the whole month of the day it is given,
        /// this one by default.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2026, 3, 2);
        readonly SqlServerFixture server;

        public LogicTests(SqlServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Times of day and durations are DateTime values offset from SharedUtils.GetMinimunDate,
        /// as the resume columns hold them: Time(8) is eight hours, Time(0, 5) five minutes,
        /// Time(7, 40) the 460 minutes of a late day.
        /// </summary>
        static DateTime Time(int hours, int minutes = 0) => SharedUtils.GetMinimunDate().AddHours(hours).AddMinutes(minutes);

        /// <summary>A Logic on a fresh database, as the portal starts it and signs in the administrator.</summary>
        Logic NewLogic()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            // Every Logic works on a new database named from a fresh GUID, at app version 1.0.0
            // with EN as language.
            var logic = new Logic("", path, server.ConnectionString("db" + Guid.NewGuid().ToString("N")), false, path, "EN", "1.0.0");
            logic.LoadParameters(path);
            logic.LoadEmployeeDetails(null, Guid.Parse("0b9e7a52-3c1d-4f6e-9a8b-5d2c1e0f4a37"));
            return logic;
        }

        /// <summary>An employee on a plan (March 2026 unless planned says), then the parameters and tables reloaded as the program does after a change.</summary>
        static EmployeeDto Employee(Logic logic, int number, ScheduleDto schedule = null, Action<EmployeeDto> set = null, DateTime? planned = null)
        {
            // Only the month of planned, or of Monday when it is null, gets a month plan; the
            // statistics test passes today so that the day it runs on is planned.
            EmployeeDto employee = PlannedEmployee(logic.DbMethods, number, new[] { planned ?? Monday }, schedule, set);
            logic.LoadParameters(AppDomain.CurrentDomain.BaseDirectory);
            return employee;
        }

        /// <summary>
        /// An employee on a profile (2020-2030) whose month plans, for the months of the days given, have one schedule every day:
        /// by default 09:00-18:00 (8 h expected, 5 min tolerance, break 13:00-14:00).
        /// </summary>
        internal static EmployeeDto PlannedEmployee(DataLayer.DataLayer db, int number, DateTime[] days, ScheduleDto schedule = null, Action<EmployeeDto> set = null)
        {
            if (schedule == null)
            {
                // The default day has entry at 09:00, exit at 18:00 and eight hours expected. The
                // break below is tied to this schedule through IdSchedules before AddScheduleDto
                // runs, so it relies on the id the new DTO already carries.
                schedule = new ScheduleDto { Name = "Day", MinWorkHours = Time(8), EntryHour = Time(9), ExitHour = Time(18), StartEntryHour = Time(2), StopEntryHour = Time(0, 5), StartExitHour = Time(0, 5), StopExitHour = Time(4) };
                Assert.True(db.AddBreakDto(new BreakDto { IdBreaks = Guid.NewGuid(), IdSchedules = schedule.IdSchedules, Duration = Time(1), ExitHour = Time(13), EntryHour = Time(14), StartExitHour = Time(0, 30), StopExitHour = Time(0, 30), StartEntryHour = Time(0, 30), StopEntryHour = Time(0, 30), CountToRemoveLunchHour = true }));
            }
            Assert.True(db.AddScheduleDto(schedule));
            var month = new MonthScheduleDto();
            // Reflection sets every property whose name starts with Day to the one schedule, so
            // every day of the month, weekends included, is a working day; a day without punches
            // is therefore a fault.
            foreach (var day in typeof(MonthScheduleDto).GetProperties().Where(p => p.Name.StartsWith("Day")))
                day.SetValue(month, schedule.IdSchedules);
            Assert.True(db.AddMonthScheduleDto(month));
            var profile = new ProfileDto();
            Assert.True(db.AddProfileDto(profile));
            // One profile month row per distinct month among the days, all pointing to the same
            // month plan: days in March and April give two rows.
            foreach (DateTime first in days.Select(d => new DateTime(d.Year, d.Month, 1)).Distinct())
                Assert.True(db.AddProfileMonthScheduleDto(new ProfileMonthScheduleDto { IdProfile = profile.IdProfile, Year = first.Year, Month = first.Month, IdMonthSchedules = month.IdMonthSchedules }));
            var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = "Employee " + number, Enable = true, IdProfile = profile.IdProfile };
            // set runs before AddEmployeeDto so that its changes, such as DifferentParameters, are
            // stored with the employee.
            set?.Invoke(employee);
            Assert.True(db.AddEmployeeDto(employee));
            Assert.True(db.AddEmployeeProfileDto(new EmployeeProfileDto { IdEmployee = employee.IdEmployees, IdProfile = profile.IdProfile, DataInit = new DateTime(2020, 1, 1), DataEnd = new DateTime(2030, 12, 31) }));
            return employee;
        }

        static void Punch(Logic logic, EmployeeDto employee, DateTime date, string type)
        {
            // Unlike NewMoviment, this call takes the movement type as given instead of working it
            // out from the time.
            logic.DbMethods.addMoviment(date, employee.IdEmployees.ToString(), type, Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
        }

        static DataRow Resume(Logic logic, EmployeeDto employee, DateTime day)
        {
            // Single fails the test if RecalcData left no resume row, or more than one, for the
            // employee on that day.
            return logic.DbMethods.GetWorkResume(day, day.GetEndDay(), employee.IdEmployees.ToString()).Rows.Cast<DataRow>().Single();
        }

        [Fact]
        public void RecalcDataGivesEachDaysWorkLateAndFault()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 7);
            DateTime tuesday = Monday.AddDays(1), wednesday = Monday.AddDays(2), thursday = Monday.AddDays(3);
            Assert.True(logic.DbMethods.AddVacationDto(new VacationDto { IdEmployees = employee.IdEmployees, StartDate = thursday.AddHours(9), EndDate = thursday.AddHours(14), NumberDays = 0.5, Approved = true, ApprovedBySuperior = true }));
            // Monday runs exactly to plan. Tuesday's entry is 20 minutes late, so its first
            // stretch is 13:00 − 09:20 = 3:40, plus 4:00 in the afternoon.
            foreach (DateTime entry in new[] { Monday.AddHours(9), tuesday.AddHours(9).AddMinutes(20) })
            {
                Punch(logic, employee, entry, Entry);
                Punch(logic, employee, entry.Date.AddHours(13), Exit);
                Punch(logic, employee, entry.Date.AddHours(14), Entry);
                Punch(logic, employee, entry.Date.AddHours(18), Exit);
            }

            // One pass recalculates Monday through Thursday for this employee; each day then has
            // the resume row that Resume reads.
            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), Monday, thursday, false, false);

            DataRow onTime = Resume(logic, employee, Monday), late = Resume(logic, employee, tuesday), none = Resume(logic, employee, wednesday);
            // On time: 4 h + 4 h = 8 h worked, the hour between 13:00 and 14:00 counted as break,
            // and 480 minutes worked against 480 expected.
            Assert.Equal(new object[] { Time(8), Time(1), Time(0), false, false, 480, 480 }, Values(onTime));
            // 20 minutes late with 5 minutes of tolerance: 15 minutes late, 7:40 worked
            Assert.Equal(new object[] { Time(7, 40), Time(1), Time(0, 15), true, false, 460, 480 }, Values(late));
            // No punches: nothing worked, Fault set, and the 480 expected minutes stay.
            Assert.Equal(new object[] { Time(0), Time(0), Time(0), false, true, 0, 480 }, Values(none));
            Assert.Equal(Time(0), onTime["NightWork"]);
            // the day without punches gets a system fault absence to approve
            Assert.True((bool)none["HasAbsencesToApprove"]);
            // The fault absence was created by RecalcData, not by the test; IsSystemFault
            // recognises its reason.
            DataRow fault = logic.DbMethods.GetEmployeeDatePeriodAbsencesToApprove(employee.IdEmployees.ToString(), wednesday, wednesday.GetEndDay()).Rows.Cast<DataRow>().Single();
            Assert.True(fault["reason"].ToString().IsSystemFault());
            // a morning off, 09:00-14:00 over the 13:00-14:00 break, leaves 4 of the 8 hours expected
            Assert.Equal(240, Resume(logic, employee, thursday)["HoursExpectedWork"]);
        }

        /// <summary>
        /// Assert.Equal compares positionally, so the asserted arrays must follow this column
        /// order.
        /// </summary>
        static object[] Values(DataRow resume) => new[] { "EfectiveWorkHours", "BreakHours", "LateTime", "Late", "Fault", "HoursEfectiveWork", "HoursExpectedWork" }.Select(c => resume[c]).ToArray();

        [Fact]
        public void NewMovimentClassifiesEntryAndExitAndDropsADuplicate()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 8);
            var device = new DeviceDto { Name = "Door", Enable = true };
            Assert.True(logic.DbMethods.AddDeviceDto(device));
            string idDevice = device.IdDevices.ToString();
            // Set in memory only, for this Logic; the stored parameter is unchanged.
            logic.Parameters.ParametersDto.AutomaticAnalyseMovs = true;

            // The 8 here is the number given to the employee above. A punch at 08:58, near the
            // 09:00 entry, is stored as an entry, and the same punch again returns false and adds
            // no row; 18:03 becomes an exit.
            Assert.True(logic.Core.NewMoviment(idDevice, 1, Monday.AddHours(8).AddMinutes(58), 8, 0, true, "0", false, -1));
            Assert.False(logic.Core.NewMoviment(idDevice, 1, Monday.AddHours(8).AddMinutes(58), 8, 0, true, "0", false, -1));
            Assert.True(logic.Core.NewMoviment(idDevice, 1, Monday.AddHours(18).AddMinutes(3), 8, 0, true, "0", false, -1));

            var movements = logic.DbMethods.GetLastEmployeeMovimentsFrominterval(employee.IdEmployees.ToString(), Monday, Monday.GetEndDay()).Rows.Cast<DataRow>();
            Assert.Equal(new[] { MovimentTypesDto.ScheduleEntry, MovimentTypesDto.ScheduleExit }, movements.Select(r => r["movimentType"].ToString()));
        }

        static ReasonDto Reason(Logic logic, string code, Action<ReasonDto> set)
        {
            // set runs before AddReasonDto so the limit is stored, and the reload lets Core see
            // the new reason.
            var reason = new ReasonDto { Name = code, Code = code, Abbreviation = code };
            set(reason);
            Assert.True(logic.DbMethods.AddReasonDto(reason));
            logic.LoadParameters(AppDomain.CurrentDomain.BaseDirectory);
            return reason;
        }

        [Fact]
        public void ProcessAbsencesToDBKeepsTheAbsenceInsideTheScheduleAndAuditsIt()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 9);
            string id = employee.IdEmployees.ToString();
            DateTime tuesday = Monday.AddDays(1);

            ArrayList result = logic.Core.ProcessAbsencesToDB(id, tuesday.AddHours(7), tuesday.AddHours(11), Oids.idReasonsFaultJustify.ToString(), "doctor", true, true, "", false, "", true, false, out string ids);

            // 07:00-11:00 is cut to the schedule's 09:00 entry: 2 hours
            DataRow absence = logic.DbMethods.GetEmployeeDatePeriodAbsences(id, tuesday, tuesday.GetEndDay()).Rows.Cast<DataRow>().Single();
            // ids lists each written absence id followed by a semicolon; the comparison ignores
            // case.
            Assert.Equal(absence["idAbsences"] + ";", ids, true);
            Assert.Equal(new object[] { tuesday.AddHours(9), tuesday.AddHours(11) }, new[] { absence["startDate"], absence["endDate"] });
            Assert.Equal(new[] { 2, 0 }, new[] { Convert.ToInt32(absence["hours"]), Convert.ToInt32(absence["minutes"]) });
            // The audit row is stamped with the current time, hence the ten-minute window around
            // now; Single requires that this is the only audit row in the window.
            DataRow audit = logic.DbMethods.GetSystemAuditByDate(DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5), "", 10).Rows.Cast<DataRow>().Single();
            Assert.Equal("Added: Absence (FJ) 2026-03-03 09:00:00 to 2026-03-03 11:00:00 for employee Employee 9", audit["descriptionEN"]);
            Assert.Single(result);

            // a reason of at most 60 minutes refuses two hours and writes nothing
            ReasonDto shortReason = Reason(logic, "S", r => r.MaxDurationMinutes = 60);
            // Two hours are 120 minutes, over the 60 allowed, so the call returns a list holding
            // -5.
            Assert.Equal(new ArrayList { -5 }, logic.Core.ProcessAbsencesToDB(id, Monday.AddHours(9), Monday.AddHours(11), shortReason.IdReasons.ToString(), "", true, true, "", false, "", true, false, out _));
            Assert.Empty(logic.DbMethods.GetEmployeeDatePeriodAbsences(id, Monday, Monday.GetEndDay()).Rows);
        }

        [Fact]
        public void CheckReasonsContingentRefusesTooManyDaysAndAMissingQuota()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 10);
            string id = employee.IdEmployees.ToString();
            ReasonDto oneDay = Reason(logic, "D1", r => r.MaxDuration = 1);
            ReasonDto quota = Reason(logic, "Q", r => r.NeedContingent = 1);

            // An empty string means the absence is allowed. Monday 09:00-18:00 is one day, within
            // MaxDuration 1; Monday to Wednesday is three days and gets the refusal message.
            Assert.Equal("", logic.Core.CheckReasonsContingent(id, "10", oneDay.IdReasons.ToString(), Monday.AddHours(9), Monday.AddHours(18), false, true, false));
            Assert.StartsWith(time.track.logic.Resources.Localization.Resx.HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason, logic.Core.CheckReasonsContingent(id, "10", oneDay.IdReasons.ToString(), Monday.AddHours(9), Monday.AddDays(2).AddHours(18), false, true, false));
            // A reason needing a quota, with no contingent linked to it or to the employee, is
            // refused; the second argument, "10", ends the message.
            Assert.Equal(time.track.logic.Resources.Localization.Resx.DoesNotHaveNecessaryQuotaToUseAbsence + " 10!", logic.Core.CheckReasonsContingent(id, "10", quota.IdReasons.ToString(), Monday.AddHours(9), Monday.AddHours(18), false, true, false));
        }

        [Fact]
        public void CheckReasonsContingentConsumesTheQuotaUntilItRunsOut()
        {
            Logic logic = NewLogic();
            string id = Employee(logic, 19).IdEmployees.ToString();
            ReasonDto quota = Reason(logic, "Q", r => r.NeedContingent = 1);
            // An allowance with a fixed value of 2 days, linked both to the reason and, for the
            // year, to the employee.
            var contingent = new ContingentDto { Code = "Q2", Name = "Two days a year", CalcValues = 1, FixedValue = 2, Period = 5, DaysOrHours = 1 };
            Assert.True(logic.DbMethods.AddContingentDto(contingent));
            logic.DbMethods.addReasonsContingent(quota.IdReasons.ToString(), contingent.IdContingent.ToString());
            logic.DbMethods.addEmployeeContingent(id, contingent.IdContingent.ToString(), new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), 1, 2, 5, 1);

            // Each accepted check consumes days. Monday takes 1 of the 2, so Tuesday and Wednesday
            // together (1 + 2 = 3) are refused, while Tuesday alone (1 + 1 = 2) still fits; the
            // refused call consumes nothing.
            Assert.Equal("", logic.Core.CheckReasonsContingent(id, "19", quota.IdReasons.ToString(), Monday.AddHours(9), Monday.AddHours(18), false, true, false));
            Assert.Equal(time.track.logic.Resources.Localization.Resx.TheEmployeeHasNoBalanceToUseThisAbsence + " 19!", logic.Core.CheckReasonsContingent(id, "19", quota.IdReasons.ToString(), Monday.AddDays(1).AddHours(9), Monday.AddDays(2).AddHours(18), false, true, false));
            Assert.Equal("", logic.Core.CheckReasonsContingent(id, "19", quota.IdReasons.ToString(), Monday.AddDays(1).AddHours(9), Monday.AddDays(1).AddHours(18), false, true, false));
            DataRow values = logic.DbMethods.getEmployeeContingentValuesByDate(id, Monday).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { 2, 2 }, new[] { Convert.ToInt32(values["balanceDays"]), Convert.ToInt32(values["usedDays"]) });
        }

        [Fact]
        public void CalcVacationsResumeCarriesLastYearsBalanceAndDiscountsAbsences()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 11);
            string id = employee.IdEmployees.ToString();
            Assert.Equal(0, logic.DbMethods.changeParametroByName("VacationsDays", "22")); // loaded again as the reason is added
            // Last year's resume: 22 days with 19 used, leaving the 3 days expected as older.
            logic.DbMethods.AddVacationsResume(id, 2025, 22, 19, 0, "", "", true);
            ReasonDto nextYear = Reason(logic, "NY", r => r.DiscountFromVacationsNextYear = 1);
            // absences of last year: 6 hours count a day, 2 hours half a day
            logic.DbMethods.addEmployeeAbsences(id, new DateTime(2025, 5, 5, 9, 0, 0), new DateTime(2025, 5, 5, 15, 0, 0), 0, nextYear.IdReasons.ToString(), "", true, 6, 0, "", out _, true);
            logic.DbMethods.addEmployeeAbsences(id, new DateTime(2025, 6, 2, 9, 0, 0), new DateTime(2025, 6, 2, 11, 0, 0), 0, nextYear.IdReasons.ToString(), "", true, 2, 0, "", out _, true);

            // Trace: 6 h counts 1 day and 2 h half a day, so 1.5 days come off the 22 days of the
            // parameter, giving a total of 20.5; used is 0 and older holds last year's 3.
            logic.Core.CalcVacationsResume(id, 2026);

            DataRow resume = logic.DbMethods.GetEmployeeYearVacationsResume(id, 2026).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { 20.5, 0, 3 }, new[] { "total", "used", "older" }.Select(c => SharedUtils.GetDouble(resume[c], -1)));
        }

        [Fact]
        public void VerifyHolidaysFollowsTheEmployeesCityAndRecalcDataSparesTheDay()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 12);
            string id = employee.IdEmployees.ToString();
            DateTime tuesday = Monday.AddDays(1);
            // Marked Fixed, so the holiday dated in an earlier year still matches this year's day
            // and month in the employee's WorkCity; the second holiday is in another city.
            Assert.True(logic.DbMethods.AddHolidayDto(new HolidayDto { Name = "Everywhere", Day = 2, Month = 3, Year = 2020, Fixed = true, HolidayCity = employee.WorkCity }));
            Assert.True(logic.DbMethods.AddHolidayDto(new HolidayDto { Name = "Elsewhere", Day = 3, Month = 3, Year = 2026, HolidayCity = Guid.NewGuid() }));
            logic.LoadParameters(AppDomain.CurrentDomain.BaseDirectory);

            Assert.True(logic.Core.VerifyHolidays(Monday, id));
            Assert.False(logic.Core.VerifyHolidays(tuesday, id));
            // A year later and one day on is a different day and month, so it is not a holiday
            // either.
            Assert.False(logic.Core.VerifyHolidays(Monday.AddYears(1).AddDays(1), id));

            // Four hours are punched on the holiday, 09:00-13:00, which the next assertion expects
            // as 240 extra minutes.
            Punch(logic, employee, Monday.AddHours(9), Entry);
            Punch(logic, employee, Monday.AddHours(13), Exit);
            logic.Core.RecalcData(null, id, Monday, tuesday.AddDays(1), false, false);
            DataRow holiday = Resume(logic, employee, Monday), workday = Resume(logic, employee, tuesday);
            // work on a holiday expects nothing and is all extra; the next day, without punches, is a fault
            Assert.Equal(new object[] { true, false, 0, 240 }, new[] { holiday["IsHoliday"], holiday["Fault"], holiday["HoursExpectedWork"], holiday["HoursExtra"] });
            Assert.Equal(new object[] { false, true, 480, 0 }, new[] { workday["IsHoliday"], workday["Fault"], workday["HoursExpectedWork"], workday["HoursExtra"] });
        }

        [Fact]
        public void ApprovalsNeedTheRequiredNumberOfDistinctSuperiors()
        {
            Logic logic = NewLogic();
            string id = Employee(logic, 13).IdEmployees.ToString();
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), request = Guid.NewGuid().ToString();
            // These settings change only the in-memory ParametersDto and ask for two approvals.
            ParametersDto parameters = logic.Parameters.ParametersDto;
            parameters.ApprovalAbsencesRequired = true;
            parameters.RequiredNumberOfApprovals = true;
            parameters.NumberOfApprovals = 2;

            Assert.True(logic.Core.CheckApprovedOrNot(false, "absences", request, id, id, true, true, false));
            Assert.True(logic.Core.CheckApprovedOrNot(false, "vacations", request, first, id, false, false, true));
            Assert.False(logic.Core.CheckApprovedOrNot(false, "absences", request, first, id, false, false, true));
            // A superior's first approval returns 1; the same superior approving again returns -2
            // and is not counted.
            Assert.Equal(1, logic.Core.AddOrUpdateApprovals("absences", request, first, id, false, true));
            Assert.Equal(-2, logic.Core.AddOrUpdateApprovals("absences", request, first, id, false, true));
            Assert.True(logic.Core.CheckApprovedOrNot(false, "absences", request, second, id, false, false, true));
            Assert.Equal(1, logic.Core.AddOrUpdateApprovals("absences", request, second, id, true, true));
            Assert.Equal(-2, logic.Core.AddOrUpdateApprovals("absences", request, second, id, true, true));
            DataRow approvals = logic.DbMethods.GetApprovalsById(request).Rows.Cast<DataRow>().Single();
            // Two approvals are stored, with the approvers' ids joined by semicolons in the order
            // they approved.
            Assert.Equal(new object[] { 2, first + ";" + second }, new object[] { Convert.ToInt32(approvals["numberOfApprovals"]), approvals["idEmployeesWhoApproved"] });
        }

        [Fact]
        public void SystemAuditWritesEachLanguageThroughTheTypesResource()
        {
            Logic logic = NewLogic();
            string admin = logic.EmployeeDetails.User.IdUsers.ToString();
            // The English description is the type's resource text followed by ": " and the text
            // given, so this type id yields "Deleted: Holiday 1".
            logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", "Feriado 1", "Holiday 1", "Jour férié 1", "Festivo 1", admin, "Portal");
            // This second call, with another user id, leaves no audit row, as the Single below
            // requires.
            logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", "x", "x", "x", "x", "4a4ba34f-3395-4544-843c-db227dd9c1fc", "Portal");

            DataRow audit = logic.DbMethods.GetSystemAuditByDate(DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5), "", 10).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Deleted: Holiday 1", "Portal", "Administrador" }, new[] { audit["descriptionEN"], audit["app"], audit["userName"] });
            Assert.EndsWith(": Feriado 1", audit["descriptionPT"].ToString());
        }

        [Fact]
        public void ExtraHoursOfAPackageDayGoToTheHourPackage()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 18);
            logic.DbMethods.changeParametroByName("HourPackageDayToUse", "2,3,4,5,6");
            logic.LoadParameters(AppDomain.CurrentDomain.BaseDirectory);
            // UseHourPackage is set in memory after the reload; HourPackageDayToUse was stored and
            // reloaded first.
            logic.Parameters.ParametersDto.UseHourPackage = true;
            // Trace: 09:00-13:00 is 4 h and 14:00-19:30 is 5 h 30, so 9 h 30 are worked against 8
            // h expected.
            Punch(logic, employee, Monday.AddHours(9), Entry);
            Punch(logic, employee, Monday.AddHours(13), Exit);
            Punch(logic, employee, Monday.AddHours(14), Entry);
            Punch(logic, employee, Monday.AddHours(19).AddMinutes(30), Exit);

            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), Monday, Monday, false, false);

            // 9:30 worked on an 8 hour day: 90 minutes into the package, waiting for approval
            DataRow package = logic.DbMethods.GetHoursPackageResumeDay(employee.IdEmployees.ToString(), Monday).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { 90, false }, new[] { Convert.ToInt32(package["total"]), package["approved"] });
            Assert.Equal(90, Resume(logic, employee, Monday)["HoursExtra"]);
        }

        [Fact]
        public void CalcStatisticsStoresWhoIsInAndWhoIsOnVacationToday()
        {
            Logic logic = NewLogic();
            DateTime today = DateTime.Today;
            // present is on an exempt (Isento) schedule with one entry punch at midnight today;
            // away is on approved vacation for the whole of today. Both are planned for today's
            // month, since the test runs on the real date.
            EmployeeDto present = Employee(logic, 20, new ScheduleDto { Name = "Free", Isento = true, MinWorkHours = Time(8) }, planned: today), away = Employee(logic, 21, planned: today);
            Punch(logic, present, today, Entry);
            Assert.True(logic.DbMethods.AddVacationDto(new VacationDto { IdEmployees = away.IdEmployees, StartDate = today, EndDate = today.GetEndDay(), Approved = true, ApprovedBySuperior = true }));
            // DateToday is set to now, so the statistics concern the day that
            // GetStatisticsFromDate reads back.
            logic.Core.DateToday = DateTime.Now;

            logic.Core.calcStatistics();

            // Each column holds ids in single quotes, as an SQL list would; no one is counted as a
            // fault.
            DataRow statistics = logic.DbMethods.GetStatisticsFromDate(DateTime.Now).Rows.Cast<DataRow>().Single();
            // the administrator, without a schedule, is among the others
            Assert.Equal(new[] { $"'{present.IdEmployees}'", $"'{away.IdEmployees}'", "", $"'{Oids.idEmployee}'" }, new[] { "employeesIn", "employeesVacation", "employeesFault", "employeesOthers" }.Select(c => statistics[c].ToString()));
        }

        [Fact]
        public void ANightScheduleKeepsItsWorkOnTheDayItStartsAndCountsItAsNightWork()
        {
            Logic logic = NewLogic();
            // HourToChangeDay 12:00 makes the working day run from Monday 12:00, so the 22:00
            // entry and the 06:00 exit on Tuesday both fall in Monday.
            var night = new ScheduleDto { Name = "Night", MinWorkHours = Time(8), EntryHour = Time(22), ExitHour = Time(6), HourToChangeDay = Time(12), StartEntryHour = Time(2), StopEntryHour = Time(0, 5), StartExitHour = Time(0, 5), StopExitHour = Time(4) };
            EmployeeDto employee = Employee(logic, 14, night);
            DateTime tuesday = Monday.AddDays(1);
            Punch(logic, employee, Monday.AddHours(22), Entry);
            Punch(logic, employee, tuesday.AddHours(6), Exit);

            ScheduleDto dated = new Schedules(logic, employee.IdEmployees.ToString(), Monday).SchedulesDto;
            Assert.Equal(new[] { Monday.AddHours(12), Monday.AddHours(22), tuesday.AddHours(6) }, new[] { dated.StartOfDay, dated.EntryHourDate, dated.ExitHourDate });

            logic.Core.RecalcData(null, employee.IdEmployees.ToString(), Monday, Monday, false, false);
            DataRow resume = Resume(logic, employee, Monday);
            // Entry at 22:00 to exit at 06:00 is 8 h with no break, 480 of 480 minutes, and all of
            // it counts as NightWork.
            Assert.Equal(new object[] { Time(8), Time(0), Time(0), false, false, 480, 480 }, Values(resume));
            Assert.Equal(Time(8), resume["NightWork"]);
        }

        [Fact]
        public void AScheduleChangeReplacesThePlannedDay()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 22);
            string id = employee.IdEmployees.ToString();
            DateTime tuesday = Monday.AddDays(1), wednesday = Monday.AddDays(2);
            // Tuesday is moved from the planned schedule to the one with id Oids.idSchedules.
            Assert.True(logic.DbMethods.AddScheduleChangeDto(new ScheduleChangeDto { IdEmployee = employee.IdEmployees, Date = tuesday, IdScheduleAfter = Oids.idSchedules }));

            ScheduleDto changed = new Schedules(logic, id, tuesday).SchedulesDto;
            Assert.Equal(new[] { false, true }, new[] { changed.EmployeeHasSchedule, changed.ChangedSchedule });

            logic.Core.RecalcData(null, id, Monday, wednesday, false, false);
            // without punches the planned days are faults, the day off is not
            Assert.Equal(new object[] { true, true }, new[] { Resume(logic, employee, Monday)["Fault"], Resume(logic, employee, wednesday)["Fault"] });
            // DoesNotContain also passes if Tuesday has no resume row at all.
            Assert.DoesNotContain(logic.DbMethods.GetWorkResume(tuesday, tuesday.GetEndDay(), id).Rows.Cast<DataRow>(), r => (bool)r["Fault"]);
        }

        [Fact]
        public void AnApprovedAbsenceAtTheStartOfTheDayIsNotLateness()
        {
            Logic logic = NewLogic();
            EmployeeDto employee = Employee(logic, 15);
            string id = employee.IdEmployees.ToString();
            ReasonDto doctor = Reason(logic, "DR", r => { });
            // An approved one-hour absence, 09:00-10:00, covers the time before the 10:00 entry.
            logic.DbMethods.addEmployeeAbsences(id, Monday.AddHours(9), Monday.AddHours(10), 0, doctor.IdReasons.ToString(), "doctor", true, 1, 0, "", out _, true);
            Punch(logic, employee, Monday.AddHours(10), Entry);
            Punch(logic, employee, Monday.AddHours(13), Exit);
            Punch(logic, employee, Monday.AddHours(14), Entry);
            Punch(logic, employee, Monday.AddHours(18), Exit);

            logic.Core.RecalcData(null, id, Monday, Monday, false, false);

            DataRow resume = Resume(logic, employee, Monday);
            Assert.Equal(new object[] { Time(0), false, false, true }, new[] { resume["LateTime"], resume["Late"], resume["Fault"], resume["IsOnAbsences"] });
        }

        [Fact]
        public void EmployeeParametersOverrideTheGlobalOnesOnlyForThatEmployee()
        {
            Logic logic = NewLogic();
            // DifferentParameters is stored with the employee through set, and OneMoveADay is then
            // turned on for that employee alone.
            EmployeeDto single = Employee(logic, 16, set: e => e.DifferentParameters = 1), other = Employee(logic, 17);
            logic.DbMethods.UpdateEmployeeParameter(single.IdEmployees.ToString(), "OneMoveADay", "True");
            foreach (EmployeeDto employee in new[] { single, other })
                Punch(logic, employee, Monday.AddHours(9), Entry);

            // Each employee punches only at 09:00, then each is recalculated on its own.
            logic.Core.RecalcData(null, single.IdEmployees.ToString(), Monday, Monday, false, false);
            logic.Core.RecalcData(null, other.IdEmployees.ToString(), Monday, Monday, false, false);

            // one punch a day is a full day for the employee allowed to punch once
            Assert.Equal(480, Resume(logic, single, Monday)["HoursEfectiveWork"]);
            Assert.Equal(0, Resume(logic, other, Monday)["HoursEfectiveWork"]);
        }
    }
}
