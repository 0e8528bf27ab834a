/*
 * Integration tests that run DataLayer against the SQL Server provided by SqlServerFixture, each
 * on its own database named from a fresh GUID, so no test sees another's rows. NewDatabase is the
 * usual entry point: it opens a DataLayer on the named database and runs CheckDatabaseVersion,
 * which the tests rely on to build the schema and seed rows before any other call. Results are
 * checked both through DataLayer reads and through raw SQL via server.Scalar. The raw SQL shows
 * what actually sits in the tables, such as soft-deleted rows the DataLayer no longer returns.
 */
using System;
using System.Linq;
using time.track.logic.Dtos;
using Xunit;

namespace tests
{
    public class DataLayerTests : IClassFixture<SqlServerFixture>
    {
        readonly SqlServerFixture server;

        public DataLayerTests(SqlServerFixture server)
        {
            this.server = server;
        }

        DataLayer.DataLayer NewDatabase(string name, string appVersion)
        {
            // With the fourth argument false, the third is used directly as the database
            // connection; in the cloud test below, true turns it into the accounts database the
            // account is looked up in.
            var dataLayer = new DataLayer.DataLayer("", "", server.ConnectionString(name), false);
            dataLayer.CheckDatabaseVersion(AppDomain.CurrentDomain.BaseDirectory, "EN", appVersion);
            return dataLayer;
        }

        [Fact]
        public void DatabaseIsCreatedStampedAndUpgradedOnlyByANewerVersion()
        {
            // The stored version only moves upward: after 2.1.0, asking for 2.0.9 keeps 2.1.0,
            // while 2.10.0 replaces it.
            string name = "db" + Guid.NewGuid().ToString("N");
            var dataLayer = NewDatabase(name, "2.1.0");
            Assert.Equal("2.1.0", server.Scalar(name, "SELECT [version] FROM [DatabaseVersion]"));
            // A brand-new database already holds the reason with the id Oids.idReasonsFault, so
            // creation also seeds reference rows.
            Assert.Contains(dataLayer.GetAllReasonDto(), r => r.IdReasons == time.track.logic.Oids.idReasonsFault);

            dataLayer.CheckDatabaseVersion(AppDomain.CurrentDomain.BaseDirectory, "EN", "2.0.9");
            Assert.Equal("2.1.0", server.Scalar(name, "SELECT [version] FROM [DatabaseVersion]"));
            dataLayer.CheckDatabaseVersion(AppDomain.CurrentDomain.BaseDirectory, "EN", "2.10.0");
            Assert.Equal("2.10.0", server.Scalar(name, "SELECT [version] FROM [DatabaseVersion]"));
        }

        [Fact]
        public void GenericRepositoryKeepsADtoThroughItsLife()
        {
            string name = "db" + Guid.NewGuid().ToString("N");
            var dataLayer = NewDatabase(name, "1.0.0");
            var holiday = new HolidayDto { Name = "Carnival", Day = 17, Month = 2, Year = 2026, HalfDay = true };
            // AddHolidayDto fills IdHolidays on the DTO it was given; every later call here looks
            // the holiday up by that id.
            Assert.True(dataLayer.AddHolidayDto(holiday));
            holiday.Name = "Carnaval";
            Assert.True(dataLayer.UpdateHolidayDto(holiday));
            HolidayDto stored = dataLayer.GetHolidayDto(holiday.IdHolidays);
            Assert.Equal("Carnaval", stored.Name);
            Assert.True(stored.HalfDay);
            Assert.Single(dataLayer.GetAllHolidayDto(), h => h.IdHolidays == holiday.IdHolidays);
            // Deletion is soft: GetHolidayDto then returns null and GetAllHolidayDto leaves the
            // holiday out, yet the row stays in Holidays with deletedAt set, which the raw count
            // proves.
            Assert.True(dataLayer.DeleteHolidayDto(holiday.IdHolidays));
            Assert.Null(dataLayer.GetHolidayDto(holiday.IdHolidays));
            Assert.Equal(1, server.Scalar(name, "SELECT COUNT(*) FROM [Holidays] WHERE [deletedAt] IS NOT NULL"));

            // A holiday deleted as the portal deletes it no longer counts.
            var christmas = new HolidayDto { Name = "Christmas", Day = 25, Month = 12, Fixed = true };
            Assert.True(dataLayer.AddHolidayDto(christmas));
            dataLayer.delHolidays(christmas.IdHolidays.ToString());
            // The list is empty only if both the soft-deleted holiday above and the one removed
            // through delHolidays are left out.
            Assert.Empty(dataLayer.GetAllHolidayDto());
        }

        [Fact]
        public void CloudAccountsResolveTheTenantOrGiveTheDefaults()
        {
            string tenant = server.ConnectionString("tenant");
            // The tenant string is only data stored in the account rows. The fields here are the
            // account id, a flag that is 1 for A1 and 0 for A2, the connection string, a user
            // count and an expiration date.
            string accounts = server.Accounts(("A1", 1, tenant, 40, new DateTime(2030, 1, 31)), ("A2", 0, tenant, 50, new DateTime(2030, 1, 31)));

            var active = new DataLayer.DataLayer("A1", "", accounts, true);
            Assert.Equal(tenant, active.ConnectionString);
            Assert.Equal(40, active.GetNumberOfUsersFromAccountID("A1"));
            Assert.Equal(new DateTime(2030, 1, 31), active.GetExpirationDateFromAccountID("A1"));

            var inactive = new DataLayer.DataLayer("A2", "", accounts, true);
            Assert.Equal("", inactive.ConnectionString);
            // An account whose flag is 0 resolves to no connection and falls back to 15 users; an
            // unknown account id also gives an empty connection, and its expiration lies more than
            // 14 days ahead.
            Assert.Equal(15, inactive.GetNumberOfUsersFromAccountID("A2"));
            Assert.Equal("", new DataLayer.DataLayer("none", "", accounts, true).ConnectionString);
            Assert.True(inactive.GetExpirationDateFromAccountID("none") > DateTime.Now.AddDays(14));
        }
    
        [Fact]
        public void ConcurrentInsertIfMissingBatchesWaitForEachOther()
        {
            string name = "db" + Guid.NewGuid().ToString("N");
            var dataLayer = NewDatabase(name, "1.0.0");
            // Each batch inserts one row, keyed by enroll number and minute, only if that row is
            // not there yet. Devices 1 to 4 times minutes 00 to 14 give 60 distinct keys, so no
            // insert is skipped, and the point is that concurrent batches all succeed.
            string Batch(int device, int punch) => $"SET DATEFORMAT ymd IF NOT EXISTS (SELECT * FROM MovimentsFromDevice WHERE dwEnrollNumber = '{device}' AND dwDate = '2026-03-02 09:{punch:00}:00') " +
                $"INSERT INTO [MovimentsFromDevice] (dwEnrollNumber, dwDate, imported) VALUES ('{device}', '2026-03-02 09:{punch:00}:00', 0);";
            // Each of the four tasks reports the smallest of its 15 ExecuteQueries results;
            // .Result blocks until every task has finished.
            int[] results = System.Threading.Tasks.Task.WhenAll(Enumerable.Range(1, 4).Select(device => System.Threading.Tasks.Task.Run(() =>
                Enumerable.Range(0, 15).Select(punch => dataLayer.ExecuteQueries(Batch(device, punch), true)).Min()))).Result;
            // A negative result is treated as a failed batch; 4 tasks times 15 batches give the 60
            // rows counted next.
            Assert.All(results, r => Assert.True(r >= 0));
            Assert.Equal(60, server.Scalar(name, "SELECT COUNT(*) FROM [MovimentsFromDevice]"));
        }

        static EmployeeDto Employee(DataLayer.DataLayer dataLayer, int number)
        {
            var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = "Employee " + number, Enable = true };
            Assert.True(dataLayer.AddEmployeeDto(employee));
            return employee;
        }

        [Fact]
        public void EmployeesAreListedUntilDeleted()
        {
            var dataLayer = NewDatabase("db" + Guid.NewGuid().ToString("N"), "1.0.0");
            string id = Employee(dataLayer, 41).IdEmployees.ToString();
            Assert.Equal("Employee 41", dataLayer.getEmployee(id, false).Rows[0]["name"]);
            Assert.Contains(dataLayer.getAllEmployeesDetails(Guid.Empty.ToString()).Rows.Cast<System.Data.DataRow>(), r => r["number"].ToString() == "41");
            dataLayer.delEmployee(id, true);
            // After delEmployee, the employee's number no longer appears in the details listing
            // asked for with an empty GUID.
            Assert.DoesNotContain(dataLayer.getAllEmployeesDetails(Guid.Empty.ToString()).Rows.Cast<System.Data.DataRow>(), r => r["number"].ToString() == "41");
        }

        [Fact]
        public void MovementsAreReadBackInTheirIntervalUnlessIgnored()
        {
            var dataLayer = NewDatabase("db" + Guid.NewGuid().ToString("N"), "1.0.0");
            string id = Employee(dataLayer, 5).IdEmployees.ToString();
            var day = new DateTime(2026, 3, 2);
            // addMoviment returns the new movement's id, kept so that setMovimentIgnored can mark
            // this 09:00 punch later.
            string entry = dataLayer.addMoviment(day.AddHours(9), id, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
            dataLayer.addMoviment(day.AddHours(18), id, "15fdeb65-f005-4af2-bce3-b65007b2044a", Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
            dataLayer.addMoviment(day.AddDays(1).AddHours(9), id, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
            var movements = dataLayer.GetLastEmployeeMovimentsFrominterval(id, day, day.GetEndDay());
            // Only the two punches of the day come back, in time order; the one on the next day
            // lies outside day..GetEndDay.
            Assert.Equal(new[] { day.AddHours(9), day.AddHours(18) }, movements.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDateTime(r["date"])));
            string other = Employee(dataLayer, 8).IdEmployees.ToString();
            dataLayer.addMoviment(day.AddHours(8), other, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
            // The id list is a quoted, comma-separated SQL fragment; it picks 2 punches of the
            // first employee and 1 of the second, while an empty list yields no rows.
            Assert.Equal(3, dataLayer.GetEmployeesMovimentsFromInterval($"'{id}','{other}'", day, day.GetEndDay()).Rows.Count);
            Assert.Empty(dataLayer.GetEmployeesMovimentsFromInterval("", day, day.GetEndDay()).Rows);
            Assert.Equal(4, dataLayer.getMovimentsCount());
            dataLayer.setMovimentIgnored(entry, true);
            Assert.Single(dataLayer.GetLastEmployeeMovimentsFrominterval(id, day, day.GetEndDay()).Rows);
        }

        [Fact]
        public void AbsencesAndVacationsAreFoundByTheirPeriod()
        {
            var dataLayer = NewDatabase("db" + Guid.NewGuid().ToString("N"), "1.0.0");
            string id = Employee(dataLayer, 6).IdEmployees.ToString();
            dataLayer.addEmployeeAbsences(id, new DateTime(2026, 3, 2, 9, 0, 0), new DateTime(2026, 3, 2, 11, 0, 0), 0, time.track.logic.Oids.idReasonsFaultJustify.ToString(), "doctor", true, 2, 0, "", out string idAbsence, true);
            var absences = dataLayer.GetEmployeeDatePeriodAbsences(id, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31));
            Assert.Equal(idAbsence, absences.Rows.Cast<System.Data.DataRow>().Single()["idAbsences"].ToString(), true);
            Assert.Empty(dataLayer.GetEmployeeDatePeriodAbsences(id, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30)).Rows);
            Assert.True(dataLayer.AddVacationDto(new VacationDto { IdEmployees = Guid.Parse(id), StartDate = new DateTime(2026, 8, 3), EndDate = new DateTime(2026, 8, 7), Approved = true, ApprovedBySuperior = true }));
            Assert.Single(dataLayer.GetEmployeeVacationFromDate(id, new DateTime(2026, 8, 5)).Rows);
            Assert.Empty(dataLayer.GetEmployeeVacationFromDate(id, new DateTime(2026, 8, 10)).Rows);
        }
    }
}
