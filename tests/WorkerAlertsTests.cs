/*
 * Runs the service's alert steps against a fresh site database, with local mail and SMS stub
 * processes that write each message they receive to a folder. AlertServersFixture starts those
 * processes and builds an AppDomain whose configuration points at them. ServiceInDomain lives in
 * that domain and invokes service methods by name. Each test seeds rows through a Logic on the
 * same database in the test's own domain and runs steps in the service domain. It then reads the
 * stub folders and the database to check what was sent and how it was marked.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace tests
{
    /// <summary>
    /// The mail (stubs/SmtpSink) and SMS (stubs/SmsGateway) stand-ins on free ports, each with its own folder, and an AppDomain
    /// whose configuration file holds the tests' settings and points the service at them.
    /// </summary>
    public sealed class AlertServersFixture : IDisposable
    {
        readonly Process[] processes;
        public string Mails { get; } = Path.Combine(Path.GetTempPath(), "tt-mail-" + Guid.NewGuid().ToString("N"));
        public string Sms { get; } = Path.Combine(Path.GetTempPath(), "tt-sms-" + Guid.NewGuid().ToString("N"));
        public AppDomain Domain { get; }

        public AlertServersFixture()
        {
            // Both ports are taken before either process starts. Each process gets its port and
            // its output folder as arguments.
            int smtp = SqlServerFixture.FreePort(), sms = SqlServerFixture.FreePort();
            processes = new[] { ("SmtpSink", smtp, Mails), ("SmsGateway", sms, Sms) }
                .Select(s => Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(SqlServerFixture.RepositoryRoot, "stubs", s.Item1, "bin", "Debug", "net10.0", s.Item1 + ".dll")}\" {s.Item2} \"{s.Item3}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                .ToArray();
            // ReadLine blocks until the process prints its first line, so nothing continues before
            // both processes have printed one.
            foreach (Process process in processes)
                process.StandardOutput.ReadLine();
            // The current settings are copied whole and only the mail and SMS keys are replaced,
            // so the new domain keeps every other setting of the test run.
            var settings = ConfigurationManager.AppSettings.AllKeys.ToDictionary(k => k, k => ConfigurationManager.AppSettings[k]);
            settings["SmtpHost"] = "127.0.0.1";
            settings["SmtpPort"] = smtp.ToString();
            settings["SmtpFrom"] = "timetrack@localhost";
            settings["SmsGatewayUrl"] = $"http://127.0.0.1:{sms}/";
            string config = Path.Combine(Path.GetTempPath(), "tt-alerts-" + Guid.NewGuid().ToString("N") + ".config");
            // Values pass through SecurityElement.Escape, so characters such as & or quotes, for
            // instance in a connection string, keep the file valid XML. Keys are written as they
            // are.
            File.WriteAllText(config, "<configuration><appSettings>" + string.Concat(settings.Select(s => $"<add key=\"{s.Key}\" value=\"{SecurityElement.Escape(s.Value)}\" />")) + "</appSettings></configuration>");
            // The domain shares the test's base directory, so ServiceInDomain and the service load
            // from the same binaries. It reads its settings from the file just written.
            Domain = AppDomain.CreateDomain("alerts", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
        }

        public void Dispose()
        {
            // The domain is unloaded first. Then each process is killed and waited for, so both
            // are gone when Dispose returns.
            AppDomain.Unload(Domain);
            foreach (Process process in processes)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }

    /// <summary>The service as Program builds it, in the AppDomain of the alert stand-ins; runs its steps by name.</summary>
    public sealed class ServiceInDomain : MarshalByRefObject
    {
        time.track.timetrackService service;

        /// <summary>
        /// Start must run before Step: until then service is null, and invoking an instance method
        /// on a null target throws.
        /// </summary>
        public void Start() => service = new time.track.timetrackService("");

        /// <summary>
        /// GetMethod searches public and non-public instance methods, so private steps can be run.
        /// An unknown name yields null and the call throws a NullReferenceException. As a
        /// MarshalByRefObject, this class is reached through a proxy from the test domain.
        /// </summary>
        public void Step(string name) => typeof(time.track.timetrackService).GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
    }

    /// <summary>The worker's alert steps (CheckAlerts, CheckEmails, CheckSMS) and the SAP alerts task of the service on a site database.</summary>
    public class WorkerAlertsTests : IClassFixture<SqlServerFixture>, IClassFixture<AlertServersFixture>
    {
        const string ConsecutiveLates = "3aea44ce-39e5-4fba-b13c-4493a5fb3071", Entry = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Exit = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);
        readonly ServiceInDomain service;
        readonly Logic logic;
        readonly AlertServersFixture servers;

        /// <summary>The service as Program builds it for a site whose settings file names a new database, and the logic of that database.</summary>
        public WorkerAlertsTests(SqlServerFixture server, AlertServersFixture servers)
        {
            this.servers = servers;
            // Each test instance gets a database with a new random name, so tests do not share
            // rows.
            string dir = Path.GetDirectoryName(typeof(time.track.timetrackService).Assembly.Location), connection = server.ConnectionString("alerts" + Guid.NewGuid().ToString("N"));
            // The settings go into the service assembly's folder before the service is created
            // below.
            ServiceTests.WriteSettings(dir, connection + "|||False");
            logic = new Logic("", dir, connection, false, dir, "EN", "1.0.0");
            // CreateInstanceAndUnwrap builds ServiceInDomain inside the alerts domain and returns
            // a proxy. Start and Step therefore run there, under that domain's configuration.
            service = (ServiceInDomain)servers.Domain.CreateInstanceAndUnwrap(typeof(ServiceInDomain).Assembly.FullName, typeof(ServiceInDomain).FullName);
            service.Start();
        }

        void Step(string name) => service.Step(name);

        /// <summary>Employee 7 on the 09:00-18:00 plan every day, who came in at 09:20 on each of the last three days.</summary>
        string LateEmployee()
        {
            var db = logic.DbMethods;
            EmployeeDto employee = LogicTests.PlannedEmployee(db, 7, new[] { Yesterday.AddDays(-2), Yesterday }, set: e => e.CompanyEmail = "employee7@example.com");
            string id = employee.IdEmployees.ToString();
            for (DateTime day = Yesterday.AddDays(-2); day <= Yesterday; day = day.AddDays(1))
            {
                // Each day gets an entry at 09:20 and an exit at 18:00, twenty minutes past the
                // planned 09:00 start.
                db.addMoviment(day.AddHours(9).AddMinutes(20), id, Entry, Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
                db.addMoviment(day.AddHours(18), id, Exit, Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
            }
            // Parameters are loaded in both domains, through the service's own step and through
            // the test's Logic, before RecalcData computes the days.
            Step("LoadParameters");
            logic.LoadParameters("Pictures");
            logic.Core.RecalcData(null, id, Yesterday.AddDays(-2), Yesterday.AddDays(-1), false, true);
            return id;
        }

        [Fact]
        public void AnEmployeeLateThreeDaysRunningGetsTheAlertMailOnce()
        {
            string employee = LateEmployee(), alert = Guid.NewGuid().ToString();
            // The doubled braces in the interpolated string store single-brace placeholders such
            // as {daysTotal}, {name} and {date} in the templates, for the mail step to fill in.
            logic.DbMethods.ExecuteQueries($@"INSERT INTO [EmployeesAlerts] (idEmployeesAlerts, idEmployees, idAlertType, sendToEmployees, sendToEmployeesSMS, employeesSubjectTemplate, employeesBodyTemplate,
                sendToSuperior, sendToSuperiorSMS, sendToSpecificEmail, sendToSpecificSMS, mergeEmailsIntoOne, properties, onlySendIfEmployeeHasFingerPrint)
                VALUES ('{alert}', '{employee}', '{ConsecutiveLates}', 1, 0, 'Late {{daysTotal}} days', '{{name}} was late {{daysTotal}} days running, the last on {{date}}.', 0, 0, '', '', 0, '3', 0)", false);
            // Files already in the shared mail folder, left by other tests of the class, are
            // counted so the later count sees only this test's mail.
            int before = Directory.GetFiles(servers.Mails).Length;

            // Two full rounds of alert and mail steps run. The second round must neither queue nor
            // send another mail for the same late run.
            Step("CheckAlerts");
            Step("CheckEmails");
            Step("CheckAlerts");
            Step("CheckEmails");

            string mail = File.ReadAllText(Directory.GetFiles(servers.Mails).Single(f => File.ReadAllText(f).Contains("employee7@example.com")));
            Assert.Contains("Subject: Late 3 days", mail);
            // The placeholders come out filled: name as Employee 7, daysTotal as 3, and date as
            // yesterday in yyyy-MM-dd form.
            Assert.Contains($"Employee 7 was late 3 days running, the last on {Yesterday:yyyy-MM-dd}.", mail);
            Assert.Equal(before + 1, Directory.GetFiles(servers.Mails).Length);
            Assert.True((bool)logic.DbMethods.GetAlertsEmailByAlert(alert).Rows.Cast<DataRow>().Single()["sent"]);
            // After processing, lastProcess moves to tomorrow.
            Assert.Equal(DateTime.Today.AddDays(1), logic.DbMethods.getEmployeesAlertsByEmployeeAndType(employee, ConsecutiveLates).Rows[0]["lastProcess"]);
        }

        [Fact]
        public void AQueuedSmsReachesTheGatewayOnce()
        {
            logic.DbMethods.AddAlertsSMS(Guid.NewGuid().ToString(), "912345678", "Late 3 days", false);

            // The second CheckSMS must find nothing left to send. The gateway folder then holds
            // exactly one file, with the number and the text on two lines.
            Step("CheckSMS");
            Step("CheckSMS");

            Assert.Equal("912345678\nLate 3 days", File.ReadAllText(Directory.GetFiles(servers.Sms).Single()));
            Assert.Empty(logic.DbMethods.GetAlertsSMSToSend().Rows);
        }

        [Fact]
        public void ProcessAlertsSapMailsTheSuperiorOfAnEmployeeLateFiveDaysRunning()
        {
            var db = logic.DbMethods;
            // Only the boss has a company email, so the mail found at the end can reach that
            // address only through the superior relation.
            EmployeeDto employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 16, Name = "Rui", Enable = true }, boss = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 17, Name = "Boss", Enable = true, CompanyEmail = "boss@example.com" };
            Assert.True(db.AddEmployeeDto(employee) && db.AddEmployeeDto(boss));
            Assert.True(db.AddEmployeeSuperiorDto(new EmployeeSuperiorDto { IdEmployee = employee.IdEmployees, IdEmployeesSuperior = boss.IdEmployees, Level = 1 }));
            // Five consecutive late days, from four days before yesterday to yesterday, are
            // written straight into the work summary.
            for (DateTime day = Yesterday.AddDays(-4); day <= Yesterday; day = day.AddDays(1))
                Assert.True(db.AddWorkResumeDto(new WorkResumeDto { IdEmployee = employee.IdEmployees, Date = day, Day = day.Day, Month = day.Month, Year = day.Year, Late = true }));
            string type = "99f5304b-b660-484f-b31b-e81493ccd8cc", id = db.AddOrUpdateService("", type, type, "00:00", DateTime.Today, true, true, "1234567", 2, false, "", "", true, "", false, "", "", "", "", "", "", false, 1);
            // nextRun is set a minute in the past, before ProcessService runs.
            db.UpdateServiceNextRun(id, DateTime.Now.AddMinutes(-1));

            Step("ProcessService");
            // Polls every 100 ms for up to 60 s (600 rounds) until nextRun holds a DateTime later
            // than now. A DBNull or past value keeps the loop waiting.
            for (int i = 0; i < 600 && !(db.getServiceByID(id).Rows[0]["nextRun"] is DateTime next && next > DateTime.Now); i++)
                Thread.Sleep(100);

            // Single requires exactly one mail naming the boss and throws if there are none or
            // several.
            Assert.Contains("Aviso de atrasos", Directory.GetFiles(servers.Mails).Select(File.ReadAllText).Single(m => m.Contains("boss@example.com")));
        }
    }
}
