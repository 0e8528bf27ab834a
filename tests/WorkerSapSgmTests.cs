/*
 * Runs one full cycle of the service per test in a separate AppDomain, against a copy of the
 * program's files and a configuration file written for that test. It checks the SAP and SGM
 * imports and exports. Cycle writes the configuration, runs RunCycle in the domain, polls a
 * condition and unloads the domain in a finally block. StandIn starts an HTTP stub process whose
 * received requests land in a folder. Each test seeds its own database through a DataLayer, starts
 * any stub it needs, runs a cycle, then reads the database and the folders.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Threading;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace tests
{
    /// <summary>The worker's SAP and SGM steps (CheckFolderSAP, CheckSapWS, CheckExportTaksSGM) in a cycle of the service.</summary>
    public class WorkerSapSgmTests : IClassFixture<SqlServerFixture>
    {
        const string Admin = "4a4ba34f-3395-4544-843c-db227dd9c1fb", TaskEntry = "84d060d0-e5a8-45f9-b867-5f3553d9418c", TaskEnd = "414bd01e-d4f4-4873-a2f2-30b748b36440";
        /// <summary>
        /// Lazy copies the binaries on first use, and every later cycle in the run shares that
        /// folder.
        /// </summary>
        static readonly Lazy<string> Binaries = new Lazy<string>(CopyBinaries);
        readonly SqlServerFixture server;
        readonly string connection;
        readonly DataLayer.DataLayer db;

        public WorkerSapSgmTests(SqlServerFixture server)
        {
            this.server = server;
            // xUnit builds a new instance per test, so each test gets a database under a fresh
            // name.
            connection = server.ConnectionString("sapsgm" + Guid.NewGuid().ToString("N"));
            string path = AppDomain.CurrentDomain.BaseDirectory;
            // Only the DataLayer of this Logic is kept, to seed and read the database from the
            // test's own domain.
            db = new Logic("", path, connection, false, path, "EN", "1.0.0").DbMethods;
        }

        /// <summary>The program's files in a folder of their own, so that the service takes its database from its configuration file.</summary>
        internal static string CopyBinaries()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, dir = NewFolder("tt-service-");
            // The settings text file and BrandingItens.dll are left out of the copy. Only
            // top-level files of the base directory and of its Scripts folder are copied, not
            // deeper folders.
            foreach (string file in Directory.GetFiles(bin).Where(f => !f.EndsWith("AppSettings.txt") && !f.EndsWith("BrandingItens.dll")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            Directory.CreateDirectory(Path.Combine(dir, "Scripts"));
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Scripts")))
                File.Copy(file, Path.Combine(dir, "Scripts", Path.GetFileName(file)));
            return dir;
        }

        static string NewFolder(string prefix) => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// One cycle (ProcessService, then its worker to the end) of the service as Program builds it, in an AppDomain whose
        /// configuration file holds the site database and the settings given; the domain is unloaded once done() holds.
        /// </summary>
        void Cycle(Func<bool> done, params string[] settings)
        {
            // Each cycle writes its own timetrack.exe.config in a new folder.
            string config = Path.Combine(NewFolder("tt-config-"), "timetrack.exe.config");
            // After Language, the items are read in key, value pairs: items 0 and 1 form group 0,
            // items 2 and 3 form group 1, and so on. For example, "FolderSAPIn" and a folder path
            // become one add element. An odd count would leave a last group whose single item is
            // both key and value. Keys and values are escaped.
            File.WriteAllText(config, "<configuration><appSettings><add key=\"Language\" value=\"EN\" />" + string.Concat(new[] { "SqlConnectionString", connection }.Concat(settings)
                .Select((s, i) => new { s, i }).GroupBy(x => x.i / 2, x => SecurityElement.Escape(x.s)).Select(g => $"<add key=\"{g.First()}\" value=\"{g.Last()}\" />")) + "</appSettings></configuration>");
            // ApplicationBase points at the copied binaries, so the service loads from there, not
            // from the test folder.
            AppDomain domain = AppDomain.CreateDomain("service", null, new AppDomainSetup { ApplicationBase = Binaries.Value, ConfigurationFile = config });
            try
            {
                // DoCallBack runs RunCycle inside the domain and returns when it does. RunCycle is
                // static, so the delegate carries no test instance across.
                domain.DoCallBack(RunCycle);
                // Then done is polled every 100 ms for up to 30 s. A condition that is already
                // true ends the wait at once.
                for (int i = 0; i < 300 && !done(); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                // The domain is unloaded in finally, even when the callback or the wait throws.
                AppDomain.Unload(domain);
            }
        }

        static void RunCycle()
        {
            var service = new time.track.timetrackService("");
            service.ProcessService();
            ((Thread)typeof(time.track.timetrackService).GetField("workerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service)).Join();
        }

        /// <summary>A stand-in under stubs/ on a free port of 127.0.0.1, keeping the requests in a folder.</summary>
        sealed class StandIn : IDisposable
        {
            readonly Process process;
            /// <summary>
            /// Folder is set by its initializer before the constructor body runs, so it is ready to
            /// pass to the process.
            /// </summary>
            public readonly string Url, Folder = NewFolder("tt-standin-");

            public StandIn(string name)
            {
                int port = SqlServerFixture.FreePort();
                string dll = Path.Combine(SqlServerFixture.RepositoryRoot, "stubs", name, "bin", "Debug", "net10.0", name + ".dll");
                process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {port} \"{Folder}\"") { UseShellExecute = false, RedirectStandardOutput = true });
                // The URL is set only after the process has printed its first line.
                process.StandardOutput.ReadLine();
                Url = $"http://127.0.0.1:{port}/";
            }

            /// <summary>
            /// The process is killed without waiting for it to exit.
            /// </summary>
            public void Dispose() => process.Kill();
        }

        EmployeeDto Employee(int number, string name = null)
        {
            // Without a name, the employee is called "Employee" plus its number, for example
            // Employee 701.
            var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = name ?? "Employee " + number, Enable = true };
            Assert.True(db.AddEmployeeDto(employee));
            return employee;
        }

        [Fact]
        public void ASapDropFileBecomesEmployees()
        {
            var department = new DepartmentDto { Code = "10", Name = "Production" };
            Assert.True(db.AddDepartmentDto(department));
            // Employee 502 already exists under another name, so the file must update it, while
            // 501 is new.
            Employee(502, "Old name");
            string folder = NewFolder("tt-sapin-");
            // The file's IdDepartment column carries the department code 10. The assertions expect
            // it to resolve to the department's IdDepartment.
            File.WriteAllText(Path.Combine(folder, "colaboradores.txt"), "Number;Name;Enable;IdDepartment\r\n501;Ana Silva;1;10\r\n502;Rui Costa;0;10\r\n");
            // An always-true condition is enough, since RunCycle has already joined the worker.
            Cycle(() => true, "FolderSAPIn", folder);
            var employees = db.GetAllEmployeeDto().Where(e => e.Number > 500).OrderBy(e => e.Number).ToList();
            Assert.Equal(new[] { (501, "Ana Silva", true), (502, "Rui Costa", false) }, employees.Select(e => (e.Number, e.Name, e.Enable)));
            Assert.All(employees, e => Assert.Equal(department.IdDepartment, e.IdDepartment));
            // The processed file is gone from the drop folder afterwards.
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void AChangedEmployeeIsPushedToSap()
        {
            using (var sap = new StandIn("SapHr"))
            {
                var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 601, Name = "Ana", Enable = true, Address = "Rua Velha 1", PostalCode = "4610-100", DependenceNumber = "2", VigilantNumber = 1 };
                Assert.True(db.AddEmployeeDto(employee));
                // Three field changes are queued for the employee, each recorded under the Admin
                // id.
                foreach (var (name, value) in new[] { ("personalEmail", "ana@example.com"), ("address", "Rua Nova 5"), ("maritalStatus", "1") })
                    db.addEmployeesDataChanged(employee.IdEmployees.ToString(), name, value, true, "", Admin);
                Cycle(() => true, "NeedToProcessSAPWS", "true", "SapWsUrl", sap.Url);
                // The stub saves each request as a file ending in "-" plus the operation name and
                // ".xml". Single requires exactly one such file per operation.
                string Request(string operation) => File.ReadAllText(Directory.GetFiles(sap.Folder, "*-" + operation + ".xml").Single());
                Assert.Contains("<PPernr xmlns=\"\">601</PPernr>", Request("ZhrFmUpdateCommData"));
                Assert.Contains("<PUsridLong xmlns=\"\">ana@example.com</PUsridLong>", Request("ZhrFmUpdateCommData"));
                // The address request carries the changed street together with the postal code
                // already stored on the employee.
                Assert.Contains("<PStras xmlns=\"\">Rua Nova 5</PStras>", Request("ZhrFmUpdateAddressData"));
                Assert.Contains("<PPstlz xmlns=\"\">4610-100</PPstlz>", Request("ZhrFmUpdateAddressData"));
                // The marital status queued as 1 arrives as M. DependenceNumber 2 and
                // VigilantNumber 1 reach the fiscal and personal requests.
                Assert.Contains("<PMstat xmlns=\"\">M</PMstat>", Request("ZhrFmUpdateFiscalData"));
                Assert.Contains("<PNrdep xmlns=\"\">2</PNrdep>", Request("ZhrFmUpdateFiscalData"));
                Assert.Contains("<PChildNr xmlns=\"\">1</PChildNr>", Request("ZhrFmUpdatePersonalData"));
                // No change is left pending afterwards.
                Assert.Empty(db.getEmployeesDataChanged(true, false, "").Rows);
            }
        }

        [Fact]
        public void FinishedTasksReachSgmAndAreMarkedSent()
        {
            using (var sgm = new StandIn("SgmApi"))
            {
                string employee = Employee(701).IdEmployees.ToString(), none = Guid.Empty.ToString();
                db.AddOrUpdateTaskManagement("-1", "1001", "Assembly", "", 1, "", "", "", "", 0, 0, 0, 0, "", "", "", DateTime.Today, "", "", "", "", "", "", "", "", "", "", "", "", "", false);
                DateTime day = DateTime.Today.AddDays(-1);
                // A task start at 09:00 and a task end at 12:00 yesterday on work order 1001 make
                // a three-hour span.
                string[] movements = { db.addMoviment(day.AddHours(9), employee, TaskEntry, none, "", "", "", "1001", true, true, false, true, 0), db.addMoviment(day.AddHours(12), employee, TaskEnd, none, "", "", "", "1001", true, true, false, true, 0) };
                // Both movements must carry the sentToEticadata flag. Cycle polls for this, and
                // the assertion below checks it again.
                Func<bool> sent = () => movements.All(id => SharedUtils.GetBool(db.GetMovimentByID(id).Rows[0]["sentToEticadata"]));
                Cycle(sent, "URLSgmApi", sgm.Url);
                Assert.True(sent());
                // The body is one JSON item: duration "3" from 12:00 minus 09:00, date as
                // yesterday, and the employee number 701 as code.
                Assert.Equal($"[{{ \"workOrderId\": 1001,\"date\": \"{day:yyyy-MM-dd}\",\"duration\": \"3\",\"employeeCode\": \"701\"}}]", File.ReadAllText(Directory.GetFiles(sgm.Folder).Single()));
            }
        }

        [Fact]
        public void SgmEmployeesAreImported()
        {
            string hydra = "hydra" + Guid.NewGuid().ToString("N");
            // A separate database holds the Employee table, reached below through the host,port
            // form of the server address.
            server.Scalar("master", $"CREATE DATABASE [{hydra}]");
            server.Scalar(hydra, "CREATE TABLE Employee (Code int, Active bit, FirstName nvarchar(100), LastName nvarchar(100))");
            server.Scalar(hydra, "INSERT INTO Employee (Code, Active, FirstName, LastName) VALUES (@p0, @p1, @p2, @p3)", 801, true, "Joana", "Reis");
            // Employee 802 is inactive, has a suffixed last name and already exists locally. The
            // import must update it, and the assertion expects the name without the -2 suffix.
            server.Scalar(hydra, "INSERT INTO Employee (Code, Active, FirstName, LastName) VALUES (@p0, @p1, @p2, @p3)", 802, false, "Pedro", "Lopes-2");
            Employee(802, "Old name");
            Cycle(() => true, "HydraSgmServer", "127.0.0.1," + server.Port, "HydraSgmDatabase", hydra, "HydraSgmLogin", "sa", "HydraSgmPassword", "sa");
            var employees = db.GetAllEmployeeDto().Where(e => e.Number > 800).OrderBy(e => e.Number);
            // 801 arrives as a new active employee, named from its first and last name.
            Assert.Equal(new[] { (801, "Joana Reis", true), (802, "Pedro Lopes", false) }, employees.Select(e => (e.Number, e.Name, e.Enable)));
        }
    }
}
