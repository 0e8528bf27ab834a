/*
 * Runs the service's scheduled tasks and worker steps end to end. Each test builds a Site, which
 * writes a fresh database into the service's settings, creates the service and registers a
 * terminal stub process as a device. When ERP data is given, a Site also starts an HTTP stub that
 * answers from that data and records the requests it gets. Tests then mark a task as due or seed
 * rows, drive ProcessService cycles, and check the database, written files, the terminal's answers
 * or the recorded requests. Cycle waits on the service's worker event, and Run also polls until
 * every given task's nextRun lies in the future. Running a task twice and asserting a single
 * record checks that it sends nothing twice.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace tests
{
    /// <summary>
    /// The remaining scheduled tasks and worker steps, each run from a service cycle (ProcessService) against the SQL Server,
    /// terminal, ERP (stubs/ErpApi) and SGM stand-ins.
    /// </summary>
    public class ServiceTasksTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// Movement type ids used for punches; with TaskStart and TaskEnd, the eighth addMoviment
        /// argument is the task number, which later shows up as workCode.
        /// </summary>
        const string Entry = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", TaskStart = "84d060d0-e5a8-45f9-b867-5f3553d9418c", TaskEnd = "414bd01e-d4f4-4873-a2f2-30b748b36440";
        /// <summary>
        /// Midnight at the start of yesterday, fixed once for the run; tests put their data on a
        /// day that is already over.
        /// </summary>
        static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);
        readonly SqlServerFixture server;

        public ServiceTasksTests(SqlServerFixture server)
        {
            // Only the fixture is kept; every test builds its own Site, and with it its own
            // database.
            this.server = server;
        }

        /// <summary>
        /// Runs the built stub dll from stubs/&lt;name&gt;/bin/Debug/net10.0 with dotnet and blocks
        /// until the stub writes its first line to standard output, which announces where it
        /// listens; callers parse that line.
        /// </summary>
        static Process Start(string stub, string arguments, out string listening)
        {
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(SqlServerFixture.RepositoryRoot, "stubs", stub, "bin", "Debug", "net10.0", stub + ".dll")}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true });
            listening = process.StandardOutput.ReadLine();
            return process;
        }

        /// <summary>
        /// Only a unique name under the temp folder; nothing is created, so callers create the
        /// directory or write the file themselves and add an extension where they need one.
        /// </summary>
        static string Temp(string name) => Path.Combine(Path.GetTempPath(), "tt-" + name + "-" + Guid.NewGuid().ToString("N"));

        /// <summary>The service on a new site database with a ZK terminal stand-in in its Devices and, when given data, the ERP stand-in.</summary>
        sealed class Site : IDisposable
        {
            /// <summary>
            /// The service object the cycles run on; Db reaches its database layer.
            /// </summary>
            public readonly time.track.timetrackService Service;
            public DataLayer.DataLayer Db => Service.Logic.DbMethods;
            /// <summary>
            /// Api stays empty unless ERP data is given, and ErpFile always gets a path, but the
            /// file exists only when ERP data was written to it.
            /// </summary>
            public readonly string IdDevice, Api = "", ErpFile = Temp("erp") + ".json";
            readonly Process terminal, erp;
            readonly int port;

            public Site(SqlServerFixture server, JObject erpData = null)
            {
                string dir = Path.GetDirectoryName(typeof(time.track.timetrackService).Assembly.Location);
                // ServiceTests.WriteSettings puts the connection string of a new database, named
                // "tasks" plus a GUID, beside the service assembly; this happens before the
                // service is created, so each Site's service works on its own database.
                ServiceTests.WriteSettings(dir, server.ConnectionString("tasks" + Guid.NewGuid().ToString("N")) + "|||False");
                Service = new time.track.timetrackService("");
                // Port 0 is passed and the actual port is taken from the announcement; the JSON
                // path gives this terminal its own state file.
                terminal = Start("Terminal", $"0 \"{Temp("terminal")}.json\"", out string listening);
                // The announcement is split on ':' and ','; for a line shaped like
                // "listening:5123,more", element 1 is "5123".
                port = int.Parse(listening.Split(':', ',')[1]);
                // The terminal is registered as an enabled device at the announced port with a
                // fixed device type id; IdDevice is what tests pass as the device of their
                // punches.
                var device = new DeviceDto { Name = "Door", Type = Guid.Parse("2c15c7ac-8fbc-4f47-8f47-c18269bfcf03"), IpAddress = "127.0.0.1", Port = port, Enable = true };
                Assert.True(Db.AddDeviceDto(device));
                IdDevice = device.IdDevices.ToString();
                if (erpData != null)
                {
                    // The ERP stub reads its answers from this file, and the same file later holds
                    // the "received" list that Received reads.
                    File.WriteAllText(ErpFile, erpData.ToString());
                    erp = Start("ErpApi", $"0 \"{ErpFile}\"", out listening);
                    // The base URL is the third space-separated word of the announcement with
                    // trailing commas and slashes trimmed, so a path a test appends joins with a
                    // single slash.
                    Api = listening.Split(' ')[2].TrimEnd(',', '/');
                }
            }

            /// <summary>
            /// Each request opens its own connection: one line goes out, one line comes back, then
            /// the connection closes; AutoFlush sends the line before the read blocks.
            /// </summary>
            public string Terminal(string request)
            {
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    new StreamWriter(client.GetStream()) { AutoFlush = true }.WriteLine(request);
                    return new StreamReader(client.GetStream()).ReadLine();
                }
            }

            /// <summary>The requests the ERP stand-in has had.</summary>
            public JArray Received => (JArray)JsonConvert.DeserializeObject<JObject>(File.ReadAllText(ErpFile), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })["received"] ?? new JArray();

            /// <summary>A setting of the service (as App.config would give it).</summary>
            public void Set(string setting, string value) => typeof(time.track.timetrackService).GetField(setting, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Service, value);

            public string Employee(int number, string name = null)
            {
                // An enabled employee whose name defaults to "Employee <number>", which the export
                // tests expect in their output.
                var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = name ?? "Employee " + number, Enable = true };
                Assert.True(Db.AddEmployeeDto(employee));
                return employee.IdEmployees.ToString();
            }

            /// <summary>
            /// The code fills several fields, and the name becomes "Task &lt;code&gt;", which the
            /// push terminal command carries; the returned string is the task's id.
            /// </summary>
            public string Task(string code) => Db.AddOrUpdateTaskManagement("-1", code, "Task " + code, "", 1, code, "", "", "", 0, 0, 0, 0.0, "", code, "", DateTime.Today, "", "", "", "", "", "", "", "", "", "", "", "", "", false);

            /// <summary>
            /// Reads the service's private m_shutdownEvent on every access; Worker?. is used where
            /// no cycle may have run yet, and after ProcessService the event is expected to exist,
            /// so Cycle waits on it without the check.
            /// </summary>
            ManualResetEvent Worker => (ManualResetEvent)typeof(time.track.timetrackService).GetField("m_shutdownEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Service);

            /// <summary>One cycle of the service, after the worker of the last one has ended; then waits for this cycle's worker.</summary>
            public void Cycle()
            {
                // Waits up to two minutes for a worker still running from an earlier cycle, so
                // that cycles never overlap.
                Worker?.WaitOne(120000);
                Service.ProcessService();
                // The test fails if this cycle's worker does not signal within two minutes.
                Assert.True(Worker.WaitOne(120000));
            }

            /// <summary>A daily scheduled task of that type, due now, whose row names an API, login/pass and a file; one cycle, until the task has run.</summary>
            public void RunTask(string type, string apiUrl = "", string fileName = "", bool onlyFromLastExport = false) => Run(Due(type, apiUrl, fileName, onlyFromLastExport));

            public string Due(string type, string apiUrl = "", string fileName = "", bool onlyFromLastExport = false)
            {
                // A service row of the given type, also named after it, due from 00:00 today,
                // carrying the login and pass that the ERP stub later reports as the user
                // "login:pass".
                string id = Db.AddOrUpdateService("", type, type, "00:00", DateTime.Today, true, true, "1234567", 2, false, "", "", true, "", onlyFromLastExport, fileName, "", "", "login", "pass", apiUrl, false, 1);
                // nextRun is set a minute into the past, so the next cycle treats the task as due.
                Db.UpdateServiceNextRun(id, DateTime.Now.AddMinutes(-1));
                return id;
            }

            /// <summary>One cycle, until each of the due tasks has run.</summary>
            public void Run(params string[] ids)
            {
                Cycle();
                // Polls every 100 ms, at most 600 times, about a minute, until every id's nextRun
                // is a date later than now; a null nextRun keeps the wait going, and a timeout
                // ends the wait without failing, leaving the failure to the test's own assertions.
                for (int i = 0; i < 600 && !ids.All(id => Db.getServiceByID(id).Rows[0]["nextRun"] is DateTime next && next > DateTime.Now); i++)
                    Thread.Sleep(100);
            }

            public void Dispose()
            {
                // The last worker is allowed to finish before the stub processes are killed, so no
                // task is cut off mid-request; the temp files remain.
                Worker?.WaitOne(120000);
                terminal.Kill();
                erp?.Kill();
            }
        }

        /// <summary>
        /// ERP data mapping one request key, a method followed by a path, to the answer the stub
        /// returns, serialised from an anonymous object or array.
        /// </summary>
        static JObject Erp(string key, object answer) => new JObject { [key] = JToken.FromObject(answer) };

        [Fact]
        public void SyncDevicesTimeAndDeleteDeviceMovementsDueTogetherBothReachTheTerminal()
        {
            using (var site = new Site(server))
            {
                // The terminal clock is set far off, and one log record for user 5 is added at
                // 9:00 yesterday before the tasks run.
                site.Terminal("TIME 2001-01-01T00:00:00");
                site.Terminal($"ADDLOG 5 {Yesterday.AddHours(9):s}");
                // Both tasks are due in the same cycle, and Run waits for both of them.
                site.Run(site.Due("f596eae8-9ebd-40fe-b2e3-6cb2762b0a9a"), site.Due("23b969b5-500c-4d36-9922-059586f2e306"));
                // The sync must have brought the terminal clock to within the last minute.
                Assert.InRange((DateTime)JObject.Parse(site.Terminal("TIME"))["time"], DateTime.Now.AddMinutes(-1), DateTime.Now);
                Assert.Equal(0, (int)JObject.Parse(site.Terminal("STATUS 6"))["value"]);
            }
        }

        [Fact]
        public void SendTasksToDevicesQueuesEachTaskForThePushTerminals()
        {
            using (var site = new Site(server))
            {
                // A second device, marked IsAdms, with a serial number and no port; the test then
                // looks up the commands queued in the database under that serial.
                Assert.True(site.Db.AddDeviceDto(new DeviceDto { Name = "Push", Type = Guid.Parse("2c15c7ac-8fbc-4f47-8f47-c18269bfcf03"), IpAddress = "127.0.0.3", Enable = true, IsAdms = true, SerialNumber = "ADMS1" }));
                site.Task("42");
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e2fd");
                // The queued command carries the task code as PIN and the task name as Name,
                // separated by tabs; only its start is compared.
                Assert.Contains(site.Db.getCommandsToGet("ADMS1").Rows.Cast<DataRow>(), r => r["command"].ToString().StartsWith("DATA UPDATE USERINFO PIN=42\tName=Task 42\t"));
            }
        }

        [Fact]
        public void BackupDatabaseWritesABackupFile()
        {
            using (var site = new Site(server))
            {
                string folder = Directory.CreateDirectory(Temp("backup")).FullName;
                // BackupLocation is a private field of the service, set directly; the backup must
                // leave exactly one non-empty .bak file in the new folder.
                site.Set("BackupLocation", folder);
                site.RunTask("5fca278c-2f7c-467c-bc20-094aa4d92826");
                Assert.True(new FileInfo(Directory.GetFiles(folder, "*.bak").Single()).Length > 0);
            }
        }

        [Fact]
        public void ProcessExportFilesWritesTheWorkSummariesToTheRowsFile()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(8), file = Temp("summaries") + ".csv";
                // One late day of eight effective hours yesterday, with extra hours and fault left
                // unset.
                Assert.True(site.Db.AddWorkResumeDto(new WorkResumeDto { IdEmployee = Guid.Parse(employee), Date = Yesterday, Day = Yesterday.Day, Month = Yesterday.Month, Year = Yesterday.Year, EfectiveWorkHours = SharedUtils.GetMinimunDate().AddHours(8), Late = true }));
                site.RunTask("98f5304b-b660-484f-b31b-e81493ccd8cc", fileName: file);
                // A header plus one line: eight hours becomes 08:00, the unset extra hours 00:00,
                // late True and fault False.
                Assert.Equal(new[] { "number;name;date;efectiveWorkHours;extraHours;late;fault", $"8;Employee 8;{Yesterday:yyyy-MM-dd};08:00;00:00;True;False" }, File.ReadAllLines(file));
            }
        }

        [Fact]
        public void ExportMovementsCsvWritesTheMovementsNotExportedOnce()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(9), file = Temp("movements") + ".csv";
                // One punch at 9:00 yesterday from the terminal device, not yet exported.
                site.Db.addMoviment(Yesterday.AddHours(9), employee, Entry, site.IdDevice, "", "", "", "0", true, true, false, true, 0);
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e308", fileName: file, onlyFromLastExport: true);
                // The first run writes a header and this one line, with the date in yyyy-MM-dd
                // HH:mm:ss followed by the movement type id.
                Assert.Equal($"9;Employee 9;{Yesterday.AddHours(9):yyyy-MM-dd HH:mm:ss};{Entry};0", File.ReadAllLines(file).Skip(1).Single());
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e308", fileName: file, onlyFromLastExport: true);
                // With only-from-last-export set, the second run finds nothing new and the file
                // holds just the header line.
                Assert.Single(File.ReadAllLines(file));
            }
        }

        [Fact]
        public void ExportTasksSgmSendsTheTaskTimesAndMarksWhatSgmTook()
        {
            int port = SqlServerFixture.FreePort();
            string folder = Temp("sgm");
            // The SgmApi stub listens on a free port from the fixture and writes each payload it
            // receives as a file in the folder.
            Process sgm = Start("SgmApi", $"{port} \"{folder}\"", out _);
            try
            {
                using (var site = new Site(server))
                {
                    string employee = site.Employee(10);
                    site.Task("77");
                    // A start 65 minutes ago and an end 5 minutes ago on task 77 make one finished
                    // 60-minute span for employee 10.
                    site.Db.addMoviment(DateTime.Now.AddMinutes(-65), employee, TaskStart, site.IdDevice, "", "", "", "77", true, true, false, true, 0);
                    site.Db.addMoviment(DateTime.Now.AddMinutes(-5), employee, TaskEnd, site.IdDevice, "", "", "", "77", true, true, false, true, 0);
                    // The API URL in the task row points at the stub's port.
                    site.RunTask("23b969b5-500c-4d36-9922-059586f2e302", $"http://127.0.0.1:{port}");
                    // Exactly one file means one request; its first array element is the first
                    // task time sent.
                    JToken sent = JArray.Parse(File.ReadAllText(Directory.GetFiles(folder).Single()))[0];
                    Assert.Equal(("77", "10"), ((string)sent["workOrderId"], (string)sent["employeeCode"]));
                    // Sent movements are marked, so none remain pending for the next export.
                    Assert.Empty(site.Db.GetTaskMovementsNotSentToEticadata().Rows);
                }
            }
            finally
            {
                // The stub is killed even when an assertion fails.
                sgm.Kill();
            }
        }

        [Fact]
        public void ImportPhcTasksAddsThePhcTasks()
        {
            using (var site = new Site(server, Erp("GET /phc/tasks", new[] { new { code = "501", name = "Paint" } })))
            {
                // The base path is appended to the stub URL, and the task's requests go below it.
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e301", site.Api + "/phc");
                Assert.Equal("Paint", site.Db.getTaskManagementByCode("501").Rows[0]["name"]);
                // The task authenticates with the login and pass of its service row.
                Assert.Equal("login:pass", (string)site.Received.Single()["user"]);
            }
        }

        [Fact]
        public void ImportPhcCanteenAddsTheMenusPlatesAndDaysOnce()
        {
            DateTime tomorrow = DateTime.Today.AddDays(1);
            // One plate for tomorrow in submenu 1.
            using (var site = new Site(server, Erp("GET /phc/canteen", new[] { new { menu = "Lunch", plate = "Soup", date = tomorrow.ToString("yyyy-MM-dd"), submenu = 1 } })))
            {
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e303", site.Api + "/phc");
                // A second run; Single below proves it added no duplicate menu or day.
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e303", site.Api + "/phc");
                string menu = site.Db.GetCanteenMenuByName("Lunch").Rows.Cast<DataRow>().Single()["id"].ToString();
                DataRow day = site.Db.GetCanteenMenuReservationsPlates(menu, tomorrow, tomorrow.AddDays(1).AddSeconds(-1), 0).Rows.Cast<DataRow>().Single();
                Assert.Equal(("Soup", 1), (day["name"].ToString(), Convert.ToInt32(day["submenuNumber"])));
            }
        }

        [Fact]
        public void ExportPhcCanteenSendsTheBookingsOnce()
        {
            // An empty data object still starts the ERP stub, which then records requests without
            // any canned answers.
            using (var site = new Site(server, new JObject()))
            {
                string employee = site.Employee(11);
                var menu = new CanteenMenuDto { Name = "Lunch" };
                var plate = new CanteenPlateDto { Name = "Soup" };
                var day = new CanteenMenuPlateDto { IdCanteenMenu = menu.Id, IdCanteenPlates = plate.Id, Date = DateTime.Today, SubmenuNumber = 1 };
                Assert.True(site.Db.AddCanteenMenuDto(menu) && site.Db.AddCanteenPlateDto(plate) && site.Db.AddCanteenMenuPlateDto(day));
                // A reservation made yesterday for today's plate.
                Assert.True(site.Db.AddCanteenMenuReservationDto(new CanteenMenuReservationDto { IdCanteenMenuPlates = day.Id, IdEmployees = Guid.Parse(employee), DateReservation = Yesterday }));
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e304", site.Api + "/phc");
                // The second run must not send the booking again.
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e304", site.Api + "/phc");
                JToken sent = site.Received.Single();
                // The date sent is the plate's day, today, not the reservation date of yesterday.
                Assert.Equal(("/phc/canteen/reservations", "11", "Soup", DateTime.Today.ToString("yyyy-MM-dd")), ((string)sent["path"], (string)sent["body"][0]["number"], (string)sent["body"][0]["plate"], (string)sent["body"][0]["date"]));
            }
        }

        [Theory]
        [InlineData("23b969b5-500c-4d36-9922-059586f2e305", "/phc")]
        [InlineData("23b969b5-500c-4d36-9922-059586f2e309", "/talentia")]
        [InlineData("23b969b5-500c-4d36-9922-059586f2e312", "/giaf")]
        public void EmployeeImportsAddNewEmployeesAndUpdateKnownOnes(string type, string path)
        {
            // Number 12 already exists under an old name and must be updated; 13 is new and
            // arrives inactive.
            var employees = new[] { new { number = 12, name = "New name", active = true }, new { number = 13, name = "Ana", active = false } };
            // Each of the three task types is served the same list at its own path.
            using (var site = new Site(server, Erp("GET " + path + "/employees", employees)))
            {
                site.Employee(12, "Old name");
                site.RunTask(type, site.Api + path);
                Assert.Equal("New name", site.Db.GetEmployeeFromNumber(12, true, false).Rows[0]["name"]);
                // The new employee 13 is added with enable false.
                Assert.False((bool)site.Db.GetEmployeeFromNumber(13, true, true).Rows[0]["enable"]);
            }
        }

        [Fact]
        public void ImportPhcMachinesAddsEachMachineOnce()
        {
            using (var site = new Site(server, Erp("GET /phc/machines", new[] { new { name = "Lathe" } })))
            {
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e307", site.Api + "/phc");
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e307", site.Api + "/phc");
                // Machines are checked with plain SQL on the service's connection string; two runs
                // must leave exactly one row, named Lathe.
                using (var connection = new SqlConnection(site.Service.SqlConnectionString))
                using (var command = new SqlCommand("SELECT name FROM Machines", connection))
                {
                    connection.Open();
                    Assert.Equal("Lathe", command.ExecuteScalar());
                    command.CommandText = "SELECT COUNT(*) FROM Machines";
                    Assert.Equal(1, Convert.ToInt32(command.ExecuteScalar()));
                }
            }
        }

        [Fact]
        public void ExportMovementsTalentiaSendsTheNewMovementsOnce()
        {
            using (var site = new Site(server, new JObject()))
            {
                string employee = site.Employee(14);
                // One punch at 9:00 yesterday for employee 14; the second run must not send it
                // again.
                site.Db.addMoviment(Yesterday.AddHours(9), employee, Entry, site.IdDevice, "", "", "", "0", true, true, false, true, 0);
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e310", site.Api + "/talentia");
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e310", site.Api + "/talentia");
                JToken sent = site.Received.Single();
                // The date goes out in the sortable "s" format, and the user is the task row's
                // login and pass.
                Assert.Equal(("/talentia/movements", "login:pass", "14", Yesterday.AddHours(9).ToString("s")), ((string)sent["path"], (string)sent["user"], (string)sent["body"][0]["number"], (string)sent["body"][0]["date"]));
            }
        }

        [Fact]
        public void ExportAbsencesExtraHoursGiafSendsBoth()
        {
            using (var site = new Site(server, new JObject()))
            {
                string employee = site.Employee(15);
                // A reason marked for export; its code D1 is what the export sends.
                var reason = new ReasonDto { Name = "Doctor", Code = "D1", IsExported = true };
                Assert.True(site.Db.AddReasonDto(reason));
                // An absence from 9:00 to 11:00 yesterday with that reason, which the export
                // reports as 2 hours.
                site.Db.addEmployeeAbsences(employee, Yesterday.AddHours(9), Yesterday.AddHours(11), 1, reason.IdReasons.ToString(), "", true, 2, 0, "", out _, true);
                Assert.True(site.Db.AddExtraHourDto(new ExtraHourDto { IdEmployee = Guid.Parse(employee), Date = Yesterday, Quantity = 1.5m }));
                site.RunTask("23b969b5-500c-4d36-9922-059586f2e313", site.Api + "/giaf");
                // Both absences and extra hours travel in one request body.
                JToken body = site.Received.Single()["body"];
                Assert.Equal(("15", "D1", 2), ((string)body["absences"][0]["number"], (string)body["absences"][0]["code"], (int)body["absences"][0]["hours"]));
                Assert.Equal(("15", Yesterday.ToString("yyyy-MM-dd"), 1.5), ((string)body["extraHours"][0]["number"], (string)body["extraHours"][0]["date"], (double)body["extraHours"][0]["quantity"]));
            }
        }

        [Fact]
        public void CheckEmployeesDeletedRemovesDeletedEmployeesFromTheTerminals()
        {
            using (var site = new Site(server))
            {
                // The terminal starts with users 18 and 19, and only employee 18 is deleted in the
                // database.
                site.Terminal("ADDUSER 18 Deleted");
                site.Terminal("ADDUSER 19 Kept");
                string deleted = site.Employee(18);
                site.Employee(19);
                site.Db.delEmployee(deleted, true);
                // No task is due; the deleted-employee check runs as part of the cycle itself.
                site.Cycle();
                Assert.Equal(1, (int)JObject.Parse(site.Terminal("STATUS 2"))["value"]);
                // Deleting user 18 again fails, so the cycle has already removed it from the
                // terminal.
                Assert.False((bool)JObject.Parse(site.Terminal("DELUSER 18 12"))["ok"]);
            }
        }

        [Fact]
        public void CheckNotTratedMovementsTreatsTheMobileClockings()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(20);
                // A mobile clocking that arrives untreated.
                site.Db.addMovimentFromTimeTrackMobile(Yesterday.AddHours(9), employee, Entry, site.IdDevice, "", "", "", "0", "", "", true, true);
                Assert.Single(site.Db.GetMovimentsNotTrated().Rows);
                // A plain cycle with no task due treats it.
                site.Cycle();
                Assert.Empty(site.Db.GetMovimentsNotTrated().Rows);
            }
        }

        [Fact]
        public void CheckRocaExcelImportsTheEmployeesOfTheExcelFiles()
        {
            using (var site = new Site(server))
            {
                string folder = Directory.CreateDirectory(Temp("excel")).FullName, file = Path.Combine(folder, "employees.xlsx");
                // A hand-built workbook whose single row holds a number, a name, a date and an
                // empty cell.
                Xlsx(file, "21", "Rita", "2020-01-06", "");
                // ExcelLocation is the folder the cycle scans for workbooks.
                site.Set("ExcelLocation", folder);
                site.Cycle();
                Assert.Equal("Rita", site.Db.GetEmployeeFromNumber(21, true, true).Rows[0]["name"]);
                // After the import the file is removed from the folder.
                Assert.False(File.Exists(file));
            }
        }

        /// <summary>A one-sheet workbook with one row of text cells.</summary>
        static void Xlsx(string file, params string[] cells)
        {
            // The parts are written into a unique temp folder and zipped into file;
            // ZipFile.CreateFromDirectory throws if file already exists, so the target must be
            // new.
            string dir = Temp("xlsx");
            // Creates any subfolder the part's name needs and prefixes the XML declaration.
            void Part(string name, string xml)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, name)));
                File.WriteAllText(Path.Combine(dir, name), "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
            }
            const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // Content types: defaults for .rels and .xml parts, with overrides that mark the
            // workbook and the sheet.
            Part("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
            // The package relationship leads to the workbook; the workbook's rId1 then leads to
            // sheet1, which its sheet element names through r:id.
            Part("_rels/.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"{Rel}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            Part("xl/workbook.xml", $"<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"{Rel}\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            Part("xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"{Rel}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            // Cells are inline strings, so no shared-strings part is needed; column letters come
            // from 'A' + i, so at most 26 cells fit, for example "21" in A1 and "Rita" in B1, and
            // text goes in unescaped, so it must not contain XML markup characters.
            Part("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData><row r=\"1\">" +
                string.Concat(cells.Select((c, i) => $"<c r=\"{(char)('A' + i)}1\" t=\"inlineStr\"><is><t>{c}</t></is></c>")) + "</row></sheetData></worksheet>");
            ZipFile.CreateFromDirectory(dir, file);
        }

        [Fact]
        public void CheckAutomaticInsOutsAddsTheEmployeesAutomaticMovement()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(22);
                // One automatic entry at 09:00 for yesterday; the call reports one inserted row.
                Assert.Equal(1, site.Db.InsertEmployeesAutomaticInsOuts(employee, 0, Entry, "09:00:00", Yesterday, Yesterday, 1, 1, "1234567", Yesterday.AddDays(-1), false, SharedUtils.GetMinimunDate(), false, false));
                site.Cycle();
                // Reads yesterday up to its end through GetEndDay; exactly one movement must
                // exist.
                DataRow movement = site.Db.GetLastEmployeeMovimentsFrominterval(employee, Yesterday, Yesterday.GetEndDay(), false).Rows.Cast<DataRow>().Single();
                Assert.Equal((Yesterday.AddHours(9), Entry), ((DateTime)movement["date"], movement["movimentType"].ToString()));
            }
        }

        [Fact]
        public void CheckNotTratedTaskMovementsTurnsCardAndTaskReadingsIntoMovements()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(23);
                site.Task("88");
                // Card CARD23 belongs to employee 23.
                site.Db.addRfidCards(employee, "CARD23", true, "");
                // A raw reading of card CARD23 on task 88, ten minutes ago and in state 0, is
                // inserted directly into TaskManagementMoviments.
                using (var connection = new SqlConnection(site.Service.SqlConnectionString))
                using (var command = new SqlCommand("INSERT INTO TaskManagementMoviments (idTaskManagementMoviments, cardNumber, taskNumber, date, ip, state) VALUES (@id, 'CARD23', '88', @date, '127.0.0.1', 0)", connection))
                {
                    command.Parameters.AddWithValue("@id", Guid.NewGuid());
                    command.Parameters.AddWithValue("@date", DateTime.Now.AddMinutes(-10));
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                site.Cycle();
                // After the cycle no reading is left in the queue, and employee 23 has a movement
                // for today with workCode 88.
                Assert.Empty(site.Db.GetTaskMoviments(1, "").Rows);
                Assert.Contains(site.Db.GetLastEmployeeMovimentsWorkCodeFrominterval(employee, DateTime.Today, DateTime.Now).Rows.Cast<DataRow>(), r => r["workCode"].ToString() == "88");
            }
        }

        [Fact]
        public void CheckAutomaticalyAppovedTaskMovementsApprovesTheFinishedOnes()
        {
            using (var site = new Site(server))
            {
                string employee = site.Employee(24), task = site.Task("89");
                // One finished movement from 10:00 to 11:00 yesterday, in state "1".
                site.Db.InsertTaskManagementEmployeesOrMachinesMovements(task, employee, null, null, employee, employee, Yesterday.AddHours(10), Yesterday.AddHours(11), "1", false, false, SharedUtils.GetMinimunDate(), SharedUtils.GetMinimunDate(), SharedUtils.GetMinimunDate(), "");
                // One movement still open from 12:00, with its end at the minimum date, in state
                // "0".
                site.Db.InsertTaskManagementEmployeesOrMachinesMovements(task, employee, null, null, employee, null, Yesterday.AddHours(12), SharedUtils.GetMinimunDate(), "0", false, false, SharedUtils.GetMinimunDate(), SharedUtils.GetMinimunDate(), SharedUtils.GetMinimunDate(), "");
                site.Cycle();
                // Only the open movement is left to approve, so the cycle approved the finished
                // one.
                Assert.Equal(Yesterday.AddHours(12), site.Db.GetTaskManagementMovementsToApprove(employee, DateTime.Now).Rows.Cast<DataRow>().Single()["startDate"]);
            }
        }

        [Fact]
        public void CheckImportEticadataSendsTheTaskMovementsOnce()
        {
            using (var site = new Site(server, new JObject()))
            {
                string employee = site.Employee(25);
                // The service's API setting points at the ERP stub's base URL plus a path.
                site.Set("URLEticadataApi", site.Api + "/eticadata");
                // A task-start punch on task 90 at 10:00 yesterday.
                site.Db.addMoviment(Yesterday.AddHours(10), employee, TaskStart, site.IdDevice, "", "", "", "90", true, true, false, true, 0);
                site.Cycle();
                // Two cycles but one request: the second cycle must not send the movement again.
                site.Cycle();
                JToken sent = site.Received.Single();
                Assert.Equal(("/eticadata/movements", "25", "90"), ((string)sent["path"], (string)sent["body"][0]["number"], (string)sent["body"][0]["workCode"]));
                // The movement is marked as sent once the stub has taken it.
                Assert.Empty(site.Db.GetTaskMovementsNotSentToEticadata().Rows);
            }
        }
    }
}
