/*
 * Starts the portal under fastcgi-mono-server4 behind nginx from a temporary copy of the web
 * folder, signs in once, and then seeds rows through SqlServerFixture. Browser drives the WebForms
 * pages over HttpClient. Every Get, Post and Upload ends in Read, which records the response URL
 * and HTML, so the next Post or Click rebuilds the form from the last page and posts back to it.
 * Each test class shares one host fixture, but each test instance signs in its own Browser with
 * its own cookies. Tests check results through the page's alert scripts, the rendered HTML and
 * direct queries through Scalar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using ExcelDataReader;
using Xunit;

namespace tests
{
    /// <summary>
    /// The portal served as scripts/run-portal.sh serves it (a copy of 003_time/web with the built bin, fastcgi-mono-server4 behind nginx)
    /// against its own SQL Server stand-in, with two holidays and a device added after the first sign-in created the database.
    /// </summary>
    public class PortalHostFixture : IDisposable
    {
        /// <summary>
        /// Owned by this fixture and disposed last in Dispose, after the web processes are stopped.
        /// </summary>
        readonly SqlServerFixture sql = new SqlServerFixture();
        /// <summary>
        /// Kept in start order: index 0 is the FastCGI server and index 1 is nginx, which Dispose
        /// relies on.
        /// </summary>
        readonly List<Process> processes = new List<Process>();
        public string Url { get; }
        /// <summary>
        /// A unique folder per fixture, so the plain and cloud hosts never share files; the config
        /// and nginx.conf below point into it.
        /// </summary>
        readonly string web = Path.Combine(Path.GetTempPath(), "tt-web-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The site database, which tests query directly even in cloud mode.
        /// </summary>
        public string ConnectionString => sql.ConnectionString("timetrack");

        public PortalHostFixture() : this(null) { }

        /// <summary>In cloud mode for the account given: the portal reaches the site database through an accounts database.</summary>
        protected PortalHostFixture(string account)
        {
            string root = SqlServerFixture.RepositoryRoot;
            // Copy skips the source's own bin folder, so the built output copied next becomes the
            // only web/bin.
            Copy(Path.Combine(root, "003_time", "web"), web);
            Copy(Path.Combine(root, "003_time", "bin", "Debug", "net48"), Path.Combine(web, "bin"));
            // Without an account the portal uses the site database directly; otherwise it uses the
            // string sql.Accounts returns for a tuple holding the account and the site connection
            // string.
            string connectionString = account == null ? ConnectionString : sql.Accounts((account, 1, ConnectionString, 50, DateTime.Today.AddYears(1)));
            // Values are interpolated as they are; with no account, ClientId is written as an
            // empty string because a null interpolates to nothing.
            File.WriteAllText(Path.Combine(web, "portal.local.config"), $"<appSettings><add key=\"ConnectionString\" value=\"{connectionString}\" /><add key=\"UseCloud\" value=\"{(account != null ? "true" : "false")}\" /><add key=\"ClientId\" value=\"{account}\" />" +
                $"<add key=\"TempPath\" value=\"{web}/temp\" /><add key=\"PicturesPath\" value=\"{web}/pictures\" /></appSettings>");
            // One port for nginx to serve HTTP, the other for the FastCGI link between nginx and
            // the Mono server.
            int port = SqlServerFixture.FreePort(), fcgi = SqlServerFixture.FreePort();
            Start("fastcgi-mono-server4", $"--applications=/:{web} --socket=tcp:127.0.0.1:{fcgi}");
            // Pid, error log and every nginx temp path live under the web folder, and "user root"
            // is added only when running as root. Only "/" and .aspx, .ascx and .axd paths go to
            // FastCGI; nginx serves every other file from the folder. The doubled braces and
            // quotes are escapes of the verbatim interpolated string.
            File.WriteAllText(Path.Combine(web, "nginx.conf"), $@"pid {web}/nginx.pid; error_log {web}/nginx-error.log;{(Environment.UserName == "root" ? " user root;" : "")}
events {{ worker_connections 64; }}
http {{ include /etc/nginx/mime.types; access_log off; client_body_temp_path {web}/body; fastcgi_temp_path {web}/fastcgi; proxy_temp_path {web}/proxy; uwsgi_temp_path {web}/uwsgi; scgi_temp_path {web}/scgi;
  server {{ listen 127.0.0.1:{port}; root {web};
    location ~ (^/$|\.(aspx|ascx|axd)$) {{ fastcgi_pass 127.0.0.1:{fcgi}; include /etc/nginx/fastcgi_params; fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name; fastcgi_param PATH_INFO """"; }} }} }}");
            // "daemon off" keeps the nginx master in the foreground, so the started Process is the
            // master itself.
            Start("nginx", $"-c {web}/nginx.conf -g \"daemon off;\"");
            Url = $"http://127.0.0.1:{port}/";
            // SignIn polls until the server answers, so the constructor returns only once the site
            // is up; the inserts come after it.
            new Browser(Url).SignIn();
            // Each row gets a fresh Guid. The tests rely on these names, on Christmas being the
            // only row with fixed = 1, and on the device's address.
            sql.Scalar("timetrack", "INSERT INTO [Holidays] (idHolidays, name, day, month, year, fixed, halfDay) VALUES (@p0, 'Carnival 2025', 4, 3, 2025, 0, 0), (@p1, 'Christmas', 25, 12, 2025, 1, 0), (@p3, 'Easter 2025', 20, 4, 2025, 0, 0);"
                + " INSERT INTO [Devices] (idDevices, name, ipAddress, serialNumber, enable) VALUES (@p2, 'Door A', '10.0.0.5', 'SN-A', 1);", Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        }

        /// <summary>
        /// Runs a query with one parameter value against the site database.
        /// </summary>
        public object Scalar(string query, string value) => sql.Scalar("timetrack", query, value);

        void Start(string file, string args)
        {
            // Started without a shell so the handle is the real process, which Dispose waits on or
            // kills.
            processes.Add(Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }));
        }

        /// <summary>
        /// Mirrors a tree by swapping the path prefix, creating every directory first so File.Copy
        /// has a target, and overwriting existing files. Files under from/bin/ are skipped; the
        /// check uses "/" as the separator.
        /// </summary>
        static void Copy(string from, string to)
        {
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories).Where(f => !f.StartsWith(Path.Combine(from, "bin") + "/")))
                File.Copy(file, file.Replace(from, to), true);
        }

        public void Dispose()
        {
            // nginx stops its workers itself; a killed master would leave them running
            Process.Start("nginx", $"-c {web}/nginx.conf -s quit").WaitForExit();
            // Gives the nginx master up to ten seconds to exit after the quit signal; anything
            // still running, such as the Mono server, is then killed.
            processes[1].WaitForExit(10000);
            foreach (var process in processes.Where(p => !p.HasExited))
                process.Kill();
            sql.Dispose();
        }
    }

    /// <summary>What a browser does with a WebForms page: keeps the cookie, posts back the form's fields with the ones changed or clicked.</summary>
    public sealed class Browser
    {
        readonly HttpClient http;
        /// <summary>
        /// The URI of the last request that was answered, which Post and Upload send to.
        /// </summary>
        Uri url;
        public string Html { get; private set; }

        public Browser(string baseUrl)
        {
            // Each Browser has its own cookie container, so the sign-in cookie belongs to that
            // Browser alone. Relative paths resolve against the site root.
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromMinutes(2) };
        }

        public Browser SignIn()
        {
            // Up to 300 tries, 200 ms apart (about a minute), until Get returns a page. Get also
            // returns null for non-success statuses, because Read throws HttpRequestException for
            // them.
            for (int i = 0; i < 300 && Get("Login.aspx?ReturnUrl=%2fUsers%2fListProfile.aspx") == null; i++)
                Thread.Sleep(200);
            // Posts back the login page just loaded, with the user fields and the button that was
            // clicked.
            Post(("TextBoxUser", "admin"), ("TextBoxPassword", "admin"), ("ButtonLogin", "Sign in"));
            return this;
        }

        public string Get(string path)
        {
            try
            {
                // Any failure becomes null. Html still holds an error page if Read got that far
                // before throwing.
                return Read(http.GetAsync(path).Result);
            }
            catch (Exception e) when (e is AggregateException || e is HttpRequestException)
            {
                return null;
            }
        }

        /// <summary>Posts the form: fields named by the end of their name; a null value drops the field.</summary>
        public string Post(params (string name, string value)[] changes) =>
            Read(http.PostAsync(url, new FormUrlEncodedContent(Form(changes).Select(f => new KeyValuePair<string, string>(f.name, f.value)))).Result);

        /// <summary>Posts the form as multipart, with the file in the file input named, as the button given sends it.</summary>
        public string Upload(string input, string file, byte[] content, string button)
        {
            var form = new MultipartFormDataContent();
            // The button goes in as a change, so it is sent with "Load" like a clicked submit.
            foreach (var field in Form(new[] { (button, "Load") }))
                form.Add(new StringContent(field.value), field.name);
            // The file part takes the full name of the first name ending in "$" plus the input
            // given, and carries the file name.
            form.Add(new ByteArrayContent(content), Names().First(n => n.EndsWith("$" + input)), file);
            return Read(http.PostAsync(url, form).Result);
        }

        List<(string name, string value)> Form((string name, string value)[] changes)
        {
            // Mimics a browser: submit and image inputs are left out, checkboxes and radios count
            // only when checked, and a missing value becomes "on". Each select contributes the
            // first option marked selected after its opening tag. Fields without a name are
            // dropped.
            var fields = Regex.Matches(Html, "<input [^>]*>").Cast<Match>().Select(m => m.Value)
                .Where(i => Attr(i, "type") != "submit" && Attr(i, "type") != "image" && ((Attr(i, "type") != "checkbox" && Attr(i, "type") != "radio") || i.Contains(" checked")))
                .Select(i => (name: Attr(i, "name"), value: Attr(i, "value") ?? "on"))
                .Concat(Regex.Matches(Html, "<select name=\"([^\"]+)\".*?<option value=\"([^\"]*)\" selected", RegexOptions.Singleline).Cast<Match>().Select(m => (name: m.Groups[1].Value, value: m.Groups[2].Value)))
                .Where(f => f.name != null).ToList();
            foreach (var change in changes)
            {
                // A short name resolves to the first full name equal to it or ending in "$" plus
                // it. For example, "ASPxTextBox1" resolves to "ctl00$MainContent$ASPxTextBox1".
                // Names not on the page, such as __EVENTTARGET, confirm_value or the ".x"
                // coordinates, are kept as given.
                string name = Names().FirstOrDefault(n => n == change.name || n.EndsWith("$" + change.name)) ?? change.name;
                // A value replaces every field of that name, except names ending in "$S", where it
                // is added beside them. A null value removes only the entries with a non-empty
                // value, which unchecks a checked node.
                fields.RemoveAll(f => f.name == name && (change.value != null ? !name.EndsWith("$S") : f.value != ""));
                if (change.value != null)
                    fields.Add((name, change.value));
            }
            return fields;
        }

        /// <summary>Clicks the image button with that alternate text, in the grid row showing the text given.</summary>
        public string Click(string alt, string row, params (string name, string value)[] changes)
        {
            // The HTML is split at each "<tr", and the first chunk containing the row text and an
            // input with that alt wins. An empty row text matches every chunk, so it picks the
            // first such button on the page.
            string input = Regex.Split(Html, "<tr").Where(r => r.Contains(row)).Select(r => Regex.Match(r, "<input [^>]*alt=\"" + alt + "\"[^>]*>").Value).First(i => i != "");
            // Browsers send an image button click as its name with ".x" and ".y" coordinates,
            // which is how the server knows which button was pressed.
            return Post(changes.Concat(new[] { (Attr(input, "name") + ".x", "1"), (Attr(input, "name") + ".y", "1") }).ToArray());
        }

        /// <summary>The name and value of a tree node's radio or checkbox, by its text.</summary>
        public (string, string) Node(string text)
        {
            // If no input carries that data-text, both parts come back null.
            string input = Regex.Match(Html, "<input [^>]*data-text=\"" + text + "\"[^>]*>").Value;
            return (Attr(input, "name"), Attr(input, "value"));
        }

        /// <summary>
        /// Regex.Unescape turns the script's escape sequences back into the text the user would
        /// see.
        /// </summary>
        public IEnumerable<string> Alerts => Regex.Matches(Html, "alert\\(\"(.*?)\"\\);").Cast<Match>().Select(m => Regex.Unescape(m.Groups[1].Value));

        /// <summary>
        /// The first window.open target, or an empty string if there is none.
        /// </summary>
        public string Opened => Regex.Match(Html, "window.open\\('([^']+)'").Groups[1].Value;

        /// <summary>
        /// Resolved against the site root rather than the current page; any failure throws.
        /// </summary>
        public byte[] Download(string path) => http.GetByteArrayAsync(path).Result;

        /// <summary>
        /// Every name attribute on the page, decoded, including selects and other non-input
        /// elements.
        /// </summary>
        IEnumerable<string> Names() => Regex.Matches(Html, "name=\"([^\"]+)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value));

        static string Attr(string tag, string name)
        {
            // The leading space keeps a name such as "name" from matching inside "data-name". The
            // result is null when the attribute is absent.
            var match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        string Read(HttpResponseMessage response)
        {
            // Stored before the status check, so a failing page is still readable through Html.
            url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            return response.IsSuccessStatusCode ? Html : throw new HttpRequestException(response.StatusCode + ": " + Html);
        }
    }

    /// <summary>The jobs of the holiday, device, profile, cost-centre, department and monthly-scale pages, as a user does them through the served portal.</summary>
    public class PortalPagesTests : IClassFixture<PortalHostFixture>
    {
        readonly PortalHostFixture host;
        readonly Browser browser;

        public PortalPagesTests(PortalHostFixture host)
        {
            this.host = host;
            // xUnit creates this class once per test, so each test signs in again while sharing
            // the host.
            browser = new Browser(host.Url).SignIn();
        }

        [Fact]
        public void HolidaysAreListedByYear()
        {
            Assert.Contains("Christmas", browser.Get("Configurations/EditHoliday.aspx"));
            Assert.DoesNotContain("Carnival 2025", browser.Html);

            // Sets the postback target to the year combo's full name with option value 9; after
            // that both 2025 holidays show.
            browser.Post(("__EVENTTARGET", "ctl00$MainContent$ASPxComboBoxYear"), ("ASPxComboBoxYear", "9"));

            Assert.Contains("Carnival 2025", browser.Html);
            Assert.Contains("Christmas", browser.Html);
        }

        [Fact]
        public void AHolidayIsDeletedOnlyWhenConfirmed()
        {
            browser.Get("Configurations/EditHoliday.aspx");
            browser.Post(("__EVENTTARGET", "ctl00$MainContent$ASPxComboBoxYear"), ("ASPxComboBoxYear", "9"));
            // Reads the two strings the page's confirm(...) ? "..." : "..." script would send, so
            // posting one as confirm_value answers the dialog. It reads Html when called, so each
            // answer comes from the page then current.
            string answer(bool yes) => Regex.Match(browser.Html, "confirm\\(.*?\\) \\? \"(.*?)\" : \"(.*?)\"").Groups[yes ? 1 : 2].Value;

            browser.Click("Delete", "Easter 2025", ("confirm_value", answer(false)));
            Assert.Contains("Easter 2025", browser.Html);

            browser.Click("Delete", "Easter 2025", ("confirm_value", answer(true)));
            Assert.Contains("Holiday successfully deleted.", browser.Alerts);
            Assert.DoesNotContain("Easter 2025", browser.Html);
            // The row stays in the table with deletedAt set, rather than being removed.
            Assert.IsType<DateTime>(host.Scalar("SELECT deletedAt FROM [Holidays] WHERE name = @p0", "Easter 2025"));
        }

        [Fact]
        public void TheHolidayListIsExportedToXlsx()
        {
            browser.Get("Configurations/EditHoliday.aspx");
            // The empty row text picks the first Excel button; the page answers by opening the
            // file in a window.
            browser.Click("Excel", "");

            using (var reader = ExcelReaderFactory.CreateReader(new MemoryStream(browser.Download(browser.Opened))))
            {
                DataTable sheet = reader.AsDataSet().Tables[0];
                // The sheet is flattened row by row, giving the header and then the single
                // Christmas row.
                Assert.Equal(new object[] { "Day", "Month", "Name", "25", "December", "Christmas" }, sheet.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
            }
        }

        [Fact]
        public void DevicesAreListedAndTheirCommandsQueued()
        {
            Assert.Contains("10.0.0.5", browser.Get("Configurations/EditDevice.aspx"));

            browser.Click("Restart", "Door A");

            Assert.Contains("Information saved in the database.", browser.Alerts);
            // The queued command's type id must equal this fixed value.
            Assert.Equal("19023c07-3c3b-4a30-b17f-63a8ed6d419e", host.Scalar("SELECT idCommandsDevicesType FROM [CommandsDevices] WHERE description = @p0", "Restart Door A").ToString());
        }

        [Fact]
        public void TheExcelImportsNeedTheExportLicenceOutsideCloudMode()
        {
            // This host is not in cloud mode, so both import pages refuse to open.
            foreach (string page in new[] { "ImportExport/IntegrationMovementsExcel.aspx", "ImportExport/IntegrationExcelReasons.aspx" })
            {
                browser.Get(page);
                Assert.Contains("This module was not purchased.", browser.Alerts);
            }
        }

        [Fact]
        public void ProfilesAreListed()
        {
            browser.Get("Users/ListProfile.aspx");

            Assert.Contains("Administrador", browser.Html);
            // Decoded because the page may send the accented letter as an HTML entity.
            Assert.Contains("Funcionário", WebUtility.HtmlDecode(browser.Html));
        }

        /// <summary>Refuses an empty name, adds a unit under the root, a second under the first picked in the tree, then renames the second.</summary>
        void AddAndChangeUnderAParent(string page, string query, string table, string parent, string changed)
        {
            // a is "A" plus eight hex digits; b appends the literal text "{b}".
            string a = "A" + Guid.NewGuid().ToString("N").Substring(0, 8), b = a + "{b}";
            browser.Get(page);
            // The refusal page becomes the form for the next post, which only changes the name.
            browser.Post(("ASPxTextBox1", ""), ("ASPxTextBoxCode", "X"), ("ButtonSave", "Save"));
            Assert.Contains("Please fill in the name.", browser.Alerts);
            browser.Post(("ASPxTextBox1", a), ("ButtonSave", "Save"));
            browser.Get(page);
            // Node(a) picks a's entry in the tree as the parent of b.
            browser.Post(("ASPxTextBox1", b), browser.Node(a), ("ButtonSave", "Save"));
            string id = host.Scalar($"SELECT id{table} FROM [{table}] WHERE name = @p0", b).ToString();
            Assert.Equal(host.Scalar($"SELECT id{table} FROM [{table}] WHERE name = @p0", a), host.Scalar($"SELECT {parent} FROM [{table}] WHERE name = @p0", b));

            // The edit page must load b's values by id, and saving must keep that id.
            browser.Get(page + "?" + query + "=" + id);
            Assert.Contains("value=\"" + b + "\"", browser.Html);
            browser.Post(("ASPxTextBox1", b + "2"), ("ButtonSave", "Save"));

            Assert.Contains(changed, browser.Alerts);
            Assert.Equal(id, host.Scalar($"SELECT id{table} FROM [{table}] WHERE name = @p0", b + "2").ToString());
        }

        [Fact]
        public void ACostCentreIsAddedAndChangedUnderAParent()
        {
            AddAndChangeUnderAParent("AuxiliaryTables/CostCenterDetails.aspx", "idCostCenter", "CostCenter", "idParent", "Cost center successfully changed.");
        }

        [Fact]
        public void ADepartmentIsAddedAndChangedUnderAParent()
        {
            AddAndChangeUnderAParent("Configurations/AddDepartment.aspx", "idDepartment", "Department", "idFather", "Department successfully changed.");
        }

        [Fact]
        public void AMonthlyScaleIsAddedAndChangedWithItsDepartments()
        {
            // The name is made unique per run so the Profile lookups below find just this scale.
            string name = "S{" + Guid.NewGuid().ToString("N").Substring(0, 8) + "}";
            browser.Get("Schedules/AddMonthScale.aspx");
            // Node("All") picks the tree node labelled All, which yields one live
            // ProfileDepartments row.
            browser.Post(("ASPxTextBox1", name), ("ASPxCheckBoxAtive", "on"), browser.Node("All"), ("ButtonSave", "Save"));
            Assert.Contains("Monthly plan successfully added.", browser.Alerts);
            string id = host.Scalar("SELECT idProfile FROM [Profile] WHERE name = @p0", name).ToString();
            Assert.Equal(1, Convert.ToInt32(host.Scalar("SELECT COUNT(*) FROM [ProfileDepartments] WHERE deletedAt IS NULL AND idProfile = @p0", id)));

            browser.Get("Schedules/AddMonthScale.aspx?idScalesEdit=" + id);
            Assert.Contains("value=\"" + name + "\"", browser.Html);
            // A null value removes the checked All entry from the form, so the edit posts it
            // unchecked and the live department rows drop to zero.
            browser.Post(("ASPxTextBox1", name + "b"), (browser.Node("All").Item1, null), ("ButtonSave", "Save"));

            Assert.Contains("Monthly plan successfully changed.", browser.Alerts);
            Assert.Equal(id, host.Scalar("SELECT idProfile FROM [Profile] WHERE name = @p0", name + "b").ToString());
            Assert.Equal(0, Convert.ToInt32(host.Scalar("SELECT COUNT(*) FROM [ProfileDepartments] WHERE deletedAt IS NULL AND idProfile = @p0", id)));
        }
    }

    public sealed class CloudPortalHostFixture : PortalHostFixture
    {
        /// <summary>
        /// The account given makes the fixture write a cloud-mode config that reaches the site
        /// through sql.Accounts.
        /// </summary>
        public CloudPortalHostFixture() : base("A1") { }
    }

    /// <summary>The portal in cloud mode (account A1): its Excel imports, which a site without the export licence can't open.</summary>
    public class PortalCloudTests : IClassFixture<CloudPortalHostFixture>
    {
        readonly CloudPortalHostFixture host;

        public PortalCloudTests(CloudPortalHostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void PunchesOfTwoEmployeesAreImportedFromAnXlsxIntoTheAccountsSite()
        {
            // Adds employees 7 and 8 directly to the site database; the import looks punches up by
            // these numbers.
            var site = new DataLayer.DataLayer("", "", host.ConnectionString, false);
            foreach (int number in new[] { 7, 8 })
                Assert.True(site.AddEmployeeDto(new time.track.logic.Dtos.EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = "Employee " + number, Enable = true }));
            var browser = new Browser(host.Url).SignIn();
            object[] header = { "Código da tarefa", "Nº Funcionário", "Data - Hora", "Entrada/Saída" };
            // Each import loads the page, uploads an xlsx built by PortalTests.Xlsx with the
            // header first, and then posts the Import button on the page that comes back.
            void Import(params object[][] rows)
            {
                browser.Get("ImportExport/IntegrationMovementsExcel.aspx");
                browser.Upload("FileUploadDocument", "punches.xlsx", PortalTests.Xlsx(new[] { header }.Concat(rows).ToArray()), "ButtonUploadDocument");
                browser.Post(("ButtonImport", "Import"));
            }

            // Two punches for employee 7 and one for employee 8 give the three moves counted
            // below.
            Import(new object[] { 0, 7, "2026-03-02 09:00", 0 }, new object[] { 0, 7, "2026-03-02 18:00", 1 }, new object[] { 0, 8, "2026-03-02 08:30", 0 });

            Assert.Contains("Import process completed.", browser.Alerts);
            Assert.Equal(3, Convert.ToInt32(host.Scalar("SELECT COUNT(*) FROM [Moviments] WHERE [justification] = @p0", "Importação de movimento através do excel de tarefas")));

            // No employee 99 exists, so the single row is reported as not found.
            Import(new object[] { 0, 99, "2026-03-03 09:00", 0 });

            Assert.Contains("Linhas com funcionário não encontrado: 1", browser.Alerts);
        }
    }
}
