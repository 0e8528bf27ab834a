/*
 * Runs one or more cycles of the time-tracking service against a throwaway SQL Server process and
 * a TCP terminal process, then checks the database rows that the cycles leave behind. Each test
 * builds a Site, which writes the settings file next to the service assembly, creates the service
 * on a new site database and starts a terminal process that a Devices row points at. RunTask makes
 * a daily task due and runs a cycle. It then polls until the task's nextRun moves into the future.
 * The last test instead starts the compiled program under mono-service in cloud mode and polls
 * each account's database.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using DeviceConnections;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Enums;
using Xunit;

namespace tests
{
    /// <summary>One cycle of the service (ProcessService) as Program runs it, against the SQL Server and terminal stand-ins.</summary>
    public class ServiceTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// Device type ids; they are parsed as Guids into DeviceDto.Type.
        /// </summary>
        const string ZkRfid = "2c15c7ac-8fbc-4f47-8f47-c18269bfcf03", KMTronic = "5d317201-bb42-4227-a37d-781d55cb125f";
        /// <summary>
        /// Task type ids, passed to AddOrUpdateService as both its type and its name.
        /// </summary>
        const string Statistics = "23b969b5-500c-4d36-9922-059586f2e2fc", ImportMovements = "6873f7f2-e8c2-4629-8b64-caa930dbdcb8", RecalcData = "7d01f826-bdfd-41da-b566-d086514c4c6c", NoAction = "23b969b5-500c-4d36-9922-059586f2e2fe";
        /// <summary>
        /// Movement type ids used with addMoviment.
        /// </summary>
        const string Entry = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Exit = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        /// <summary>
        /// Computed once when the class loads; the expected punch and movement dates all derive
        /// from it.
        /// </summary>
        static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);
        /// <summary>
        /// All tests in the class share one server process through IClassFixture, so each Site and
        /// account gets its own database named with a new Guid.
        /// </summary>
        readonly SqlServerFixture server;

        public ServiceTests(SqlServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// The program's settings file beside the program (site database, accounts database) as scripts/run-service.sh writes it,
        /// the service Program builds for that site or cloud account, and a terminal stand-in that a ZK Devices row points at.
        /// </summary>
        /// <summary>
        /// The program's settings file in dir as scripts/run-service.sh writes it: AppSettings.txt (site database|(unused)|accounts
        /// database|cloud) encoded by Globals.Encode with the key file BrandingItens.dll; one key for the test run, as a service's
        /// domain reads the key file once.
        /// </summary>
        internal static void WriteSettings(string dir, string settings)
        {
            // Keys are generated only on the first call, so every later call writes the same key
            // bytes.
            if (EncryptDecryptFiles.Keys == null)
                new EncryptDecryptFiles();
            File.WriteAllBytes(Path.Combine(dir, "BrandingItens.dll"), EncryptDecryptFiles.Keys);
            File.WriteAllText(Path.Combine(dir, "AppSettings.txt"), Globals.Encode(settings, dir));
        }

        /// <summary>
        /// Holds one test's service, device and terminal process; Dispose stops the terminal and
        /// removes its state file.
        /// </summary>
        sealed class Site : IDisposable
        {
            public time.track.timetrackService Service;
            public DataLayer.DataLayer Db => Service.Logic.DbMethods;
            public string IdDevice;
            public int Port;
            /// <summary>
            /// State file handed to the terminal process; a Guid keeps each Site's terminal apart.
            /// </summary>
            readonly string file = Path.Combine(Path.GetTempPath(), "tt-terminal-" + Guid.NewGuid().ToString("N") + ".json");
            readonly Process terminal;

            public Site(SqlServerFixture server, string account = "", string accounts = "")
            {
                string dir = Path.GetDirectoryName(typeof(time.track.timetrackService).Assembly.Location);
                // Builds site|(unused)|accounts|cloud: with the default arguments this is "<site
                // connection>||" + "" + "|False", so the service runs on its own new database, not
                // in cloud mode.
                WriteSettings(dir, server.ConnectionString("site" + Guid.NewGuid().ToString("N")) + "||" + accounts + "|" + (account != ""));
                Service = new time.track.timetrackService(account);
                // Passes port 0 and the state file; stdout is redirected so the line that holds
                // the chosen port can be read.
                terminal = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(SqlServerFixture.RepositoryRoot, "stubs", "Terminal", "bin", "Debug", "net10.0", "Terminal.dll")}\" 0 \"{file}\"") { UseShellExecute = false, RedirectStandardOutput = true });
                // The port is the text between the first ':' or ',' of the terminal's first output
                // line and the next separator.
                Port = int.Parse(terminal.StandardOutput.ReadLine().Split(':', ',')[1]);
                var device = new DeviceDto { Name = "Door", Type = Guid.Parse(ZkRfid), IpAddress = "127.0.0.1", Port = Port, Enable = true };
                // AddDeviceDto fills device.IdDevices, which later tests compare with the
                // connector's IdDevice.
                Assert.True(Db.AddDeviceDto(device));
                IdDevice = device.IdDevices.ToString();
            }

            /// <summary>
            /// Sends one request line per connection and returns the single reply line.
            /// </summary>
            public string Terminal(string request)
            {
                using (var client = new TcpClient("127.0.0.1", Port))
                {
                    // AutoFlush sends the request before ReadLine blocks; a buffered request would
                    // leave both sides waiting.
                    new StreamWriter(client.GetStream()) { AutoFlush = true }.WriteLine(request);
                    return new StreamReader(client.GetStream()).ReadLine();
                }
            }

            /// <summary>An employee on a 09:00-18:00 plan (break 13:00-14:00) for the months of yesterday and today.</summary>
            public string Employee(int number) => LogicTests.PlannedEmployee(Db, number, new[] { Yesterday, DateTime.Today }).IdEmployees.ToString();

            /// <summary>A daily scheduled task of that type, due now; one cycle, then waits until the task has run and set its next run.</summary>
            public DataRow RunTask(string type)
            {
                // A daily task at 00:00 starting today; the next line moves its nextRun a minute
                // into the past so this cycle treats it as due.
                string id = Db.AddOrUpdateService("", type, type, "00:00", DateTime.Today, true, true, "1234567", 1, false, "", "", true, "", false, "", "", "", "", "", "", false, 1);
                Db.UpdateServiceNextRun(id, DateTime.Now.AddMinutes(-1));
                Service.ProcessService();
                // Polls up to 600 times at 100 ms intervals, about 60 s, until nextRun is a date
                // later than now, the sign that the task finished.
                for (int i = 0; i < 600 && !(Db.getServiceByID(id).Rows[0]["nextRun"] is DateTime next && next > DateTime.Now); i++)
                    Thread.Sleep(100);
                return Db.getServiceByID(id).Rows[0];
            }

            public void Dispose()
            {
                terminal.Kill();
                File.Delete(file);
            }
        }

        [Fact]
        public void AnAlarmDueNowOpensTheRelayOfTheTerminal()
        {
            using (var site = new Site(server))
            {
                // The alarm is set to the minute, so after second 50 the test waits until the next
                // minute begins; at second 55 it sleeps (61-55)=6 s and resumes at second 1.
                if (DateTime.Now.Second > 50)
                    Thread.Sleep((61 - DateTime.Now.Second) * 1000);
                site.Db.AddOrUpdateAlarm("", "Bell", DateTime.Now.ToString("HH:mm"), DateTime.Today, 1, 0, "", 5, true, "", 2);
                site.Service.ProcessService();
                // The terminal reports its unlocks as JSON; the alarm's 2 and 5 are expected back
                // as relay 2 for 5 seconds.
                Assert.Matches("\"unlocks\":\\[\\{\"relay\":2,\"seconds\":5,", site.Terminal("UNLOCKS"));
            }
        }

        [Fact]
        public void LoadDevicesBuildsAConnectorForEachDevicesRow()
        {
            using (var site = new Site(server))
            {
                Assert.True(site.Db.AddDeviceDto(new DeviceDto { Name = "Relays", Type = Guid.Parse(KMTronic), IpAddress = "127.0.0.2", Port = 81, Enable = true, CommunicationLogin = "admin" }));
                site.Service.ProcessService();
                // Ordering by Name puts the Site's "Door" device first and the KMTronic "Relays"
                // row second.
                var devices = site.Service.Logic.Parameters.AllDevices.Cast<DeviceConnection>().OrderBy(d => d.Name).ToList();
                Assert.Equal(new[] { "Door", "Relays" }, devices.Select(d => d.Name));
                Assert.IsType<ZkRfidDevice>(devices[0]);
                Assert.Equal((site.IdDevice, "127.0.0.1", site.Port, true), (devices[0].IdDevice, devices[0].Ip, devices[0].Port, devices[0].Enable));
                Assert.Equal(("127.0.0.2", 81, "admin"), (devices[1].Ip, devices[1].Port, ((KMTronicConector)devices[1]).Login));
            }
        }

        [Fact]
        public void TheDispatcherRunsADueTaskAndSetsItsNextRun()
        {
            using (var site = new Site(server))
            {
                DataRow service = site.RunTask(NoAction);
                // A daily task at 00:00 gets tomorrow's midnight as its next run, and lastRun must
                // fall within the last minute.
                Assert.Equal(DateTime.Today.AddDays(1), service["nextRun"]);
                Assert.True((DateTime)service["lastRun"] > DateTime.Now.AddMinutes(-1));
            }
        }

        [Fact]
        public void PunchesOnTheTerminalBecomeMovementsOfTheEmployee()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(7);
                // ADDLOG takes the employee number and a sortable ("s") timestamp; the trailing 1
                // on the second punch is the one expected back as ScheduleExit.
                site.Terminal($"ADDLOG 7 {Yesterday.AddHours(8).AddMinutes(58):s}");
                site.Terminal($"ADDLOG 7 {Yesterday.AddHours(18).AddMinutes(3):s} 1");
                site.RunTask(ImportMovements);
                // Reads the movements between yesterday's start and GetEndDay, in the order that
                // the assertions below expect.
                var movements = site.Db.GetLastEmployeeMovimentsFrominterval(employee, Yesterday, Yesterday.GetEndDay()).Rows.Cast<DataRow>();
                Assert.Equal(new[] { Yesterday.AddHours(8).AddMinutes(58), Yesterday.AddHours(18).AddMinutes(3) }, movements.Select(r => (DateTime)r["date"]));
                Assert.Equal(new[] { MovimentTypesDto.ScheduleEntry, MovimentTypesDto.ScheduleExit }, movements.Select(r => r["movimentType"].ToString()));
            }
        }

        [Fact]
        public void RecalcDataTaskWritesTheWorkResume()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(8);
                site.Terminal($"ADDLOG 8 {Yesterday.AddHours(9):s}");
                site.Terminal($"ADDLOG 8 {Yesterday.AddHours(18):s} 1");
                site.RunTask(ImportMovements);
                // Recalculation runs after the import so that the movements it reads already
                // exist.
                site.RunTask(RecalcData);
                var movements = site.Db.GetLastEmployeeMovimentsFrominterval(employee, Yesterday, Yesterday.GetEndDay()).Rows.Cast<DataRow>();
                Assert.Equal(new[] { MovimentTypesDto.ScheduleEntry, MovimentTypesDto.ScheduleExit }, movements.Select(r => r["movimentType"].ToString()));
                DataRow resume = site.Db.GetWorkResume(Yesterday, Yesterday.GetEndDay(), employee).Rows.Cast<DataRow>().Single();
                // Punches at 09:00 and 18:00 are 9 h; less the 13:00-14:00 break that leaves 8 h,
                // stored as the minimum date plus 8 hours.
                Assert.Equal(SharedUtils.GetMinimunDate().AddHours(8), resume["EfectiveWorkHours"]);
            }
        }

        [Fact]
        public void StatisticsTaskWritesTodaysStatistics()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(10);
                // An Entry movement five minutes old, so today's statistics should list the
                // employee as in.
                site.Db.addMoviment(DateTime.Now.AddMinutes(-5), employee, Entry, Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
                site.RunTask(Statistics);
                DataRow statistics = site.Db.GetStatisticsFromDate(DateTime.Now).Rows.Cast<DataRow>().Single();
                Assert.Contains(employee, statistics["employeesIn"].ToString());
            }
        }

        [Fact]
        public void ACloudDemoAccountOverTheCapImportsNothing()
        {
            // One account, A1, with state 1, the tenant database, 40 users and an expiry far in
            // the future.
            string tenant = server.ConnectionString("tenant" + Guid.NewGuid().ToString("N")), accounts = server.Accounts(("A1", 1, tenant, 40, new DateTime(2099, 1, 31)));
            using (var site = new Site(server, "A1", accounts))
            {
                // In account mode the service takes its connection string from A1's row, not from
                // the site part of the settings.
                Assert.Equal(tenant, site.Service.SqlConnectionString);
                string employee = site.Employee(9);
                // i runs from 0 to 100 inclusive, so 101 movements, one minute apart.
                for (int i = 0; i <= 100; i++)
                    site.Db.addMoviment(Yesterday.AddMinutes(i), employee, Entry, Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
                site.Terminal($"ADDLOG 9 {Yesterday.AddHours(18):s}");
                site.RunTask(ImportMovements);
                // The count is still 101 after the import, so the terminal's punch was not added;
                // the next line confirms that no movements came from the device.
                Assert.Equal(101, site.Db.getMovimentsCount());
                Assert.Empty(site.Db.GetMovimentsFromDevice(site.IdDevice, false, false, Yesterday, Yesterday).Rows);
            }
        }

        [Fact]
        public void TheServiceStartedInCloudModeRunsTheDueTasksOfEachAccount()
        {
            // path is the test output folder where Logic builds the account databases; dir is the
            // copied program folder that mono-service runs from.
            string path = AppDomain.CurrentDomain.BaseDirectory, dir = WorkerSapSgmTests.CopyBinaries();
            // A0 has no site database: the other accounts run all the same
            string accounts = server.Accounts(("A0", 1, "", 50, DateTime.Today.AddYears(1)), ("A1", 1, server.ConnectionString("cloud" + Guid.NewGuid().ToString("N")), 50, DateTime.Today.AddYears(1)),
                ("A2", 1, server.ConnectionString("cloud" + Guid.NewGuid().ToString("N")), 50, DateTime.Today.AddYears(1)));
            // each account's site database, made as the program makes it, with a task due now
            var tasks = new[] { "A1", "A2" }.Select(account => new Logic(account, path, accounts, true, path, "EN", "1.0.0").DbMethods)
                .Select(db => (db, id: db.AddOrUpdateService("", NoAction, NoAction, "00:00", DateTime.Today, true, true, "1234567", 1, false, "", "", true, "", false, "", "", "", "", "", "", false, 1))).ToList();
            // Both tasks are made due before the program starts, so its first cycles should pick
            // them up.
            tasks.ForEach(task => task.db.UpdateServiceNextRun(task.id, DateTime.Now.AddMinutes(-1)));
            // Empty site part and cloud flag True, so the program reads its accounts from the
            // accounts database.
            WriteSettings(dir, "||" + accounts + "|True");
            // -l gives mono-service a lock file holding the service's process id, which the
            // finally block reads to stop it; WaitForExit returns once the launcher exits.
            var start = new ProcessStartInfo("mono-service", $"-l:{dir}/service.lock -d:{dir} {dir}/timetrack.exe") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process.Start(start).WaitForExit();
            try
            {
                // Polls up to 1500 times at 100 ms intervals, about 150 s, until every account's
                // task has a future nextRun.
                for (int i = 0; i < 1500 && !tasks.All(task => task.db.getServiceByID(task.id).Rows[0]["nextRun"] is DateTime next && next > DateTime.Now); i++)
                    Thread.Sleep(100);
                // Both A1 and A2 must reach tomorrow's run even though A0's empty connection
                // string comes first.
                Assert.All(tasks, task => Assert.Equal(DateTime.Today.AddDays(1), task.db.getServiceByID(task.id).Rows[0]["nextRun"]));
            }
            finally
            {
                Process.GetProcessById(int.Parse(File.ReadAllText(Path.Combine(dir, "service.lock")))).Kill();
            }
        }
    }
}
