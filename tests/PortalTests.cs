/*
 * Drives portal page handlers without a web server. Each test seeds rows in its own new database
 * through Logic, builds a page with Page<T>, puts the tables a handler works on into the page's
 * properties with Set, and selects grid rows with Select. It then invokes the handler by
 * reflection and rereads the database, the audit log or the page. Page<T> wraps the page in a
 * request, a response and an in-process session whose TimeTrack carries this test's Logic, so page
 * code and assertions read the same database. Panel prepares the approvals panel on the employee's
 * Monday for the approval tests, and Xlsx with Sheet produce the tables the import pages receive.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using ClosedXML.Excel;
using DevExpress.Web;
using ExcelDataReader;
using time.track.logic;
using time.track.logic.Dtos;
using time.track_portal.ImportExport;
using Xunit;

namespace tests
{
    /// <summary>
    /// The portal pages' handlers, called on a page instance in a signed-in session on a fresh database.
    /// </summary>
    public class PortalTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// The day every approval-panel test works on; a fixed value keeps the recalculated day and
        /// its queries independent of when the tests run.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2026, 3, 2);
        readonly Logic logic;
        readonly EmployeeDto employee;

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own database on the
        /// shared server, named "portal" plus a fresh GUID, and rows from one test never reach
        /// another.
        /// </summary>
        public PortalTests(SqlServerFixture server)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            logic = new Logic("", path, server.ConnectionString("portal" + Guid.NewGuid().ToString("N")), false, path, "EN", "1.0.0");
            // Parameters are loaded before any test touches logic.Parameters; the absence test
            // switches AutomaticRecalcData on through them.
            logic.LoadParameters(path);
            logic.LoadEmployeeDetails(null, Guid.Parse("0b9e7a52-3c1d-4f6e-9a8b-5d2c1e0f4a37"));
            // The employee the panel and punch tests use; number 7 is what the punch import
            // matches, while number 99 in the same sheet has no employee.
            employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 7, Name = "Employee 7", Enable = true };
            Assert.True(logic.DbMethods.AddEmployeeDto(employee));
        }

        /// <summary>
        /// DbMethods and the pages take employee ids as strings, so this form is passed everywhere.
        /// </summary>
        string Id => employee.IdEmployees.ToString();

        /// <summary>The page with its controls, in a request whose session holds the signed-in user (TimeTrack built without hosting).</summary>
        T Page<T>(string query = "") where T : Page, new()
        {
            // Cleared before the page is constructed, so its constructor does not see the context
            // left by an earlier call.
            HttpContext.Current = null;
            var page = new T();
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", query), new HttpResponse(new StringWriter()));
            // An in-process session container is attached so that context.Session works without a
            // session module.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            // Created without running any constructor, so every field keeps its default except the
            // Logic property's backing field, which is set to this test's Logic.
            var track = (TimeLogic.TimeTrack)FormatterServices.GetUninitializedObject(typeof(TimeLogic.TimeTrack));
            typeof(TimeLogic.TimeTrack).GetField("<Logic>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(track, logic);
            // The key under which the session carries the TimeTrack to the page.
            context.Session["timeTrackLogic"] = track;
            // Page keeps its context, request and response in private fields; each field of one of
            // these three types is set here, so Page.Request and Page.Response work without the
            // page passing through a request pipeline.
            var request = new Dictionary<Type, object> { [typeof(HttpContext)] = context, [typeof(HttpRequest)] = context.Request, [typeof(HttpResponse)] = context.Response };
            foreach (FieldInfo field in typeof(Page).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => request.ContainsKey(f.FieldType)))
                field.SetValue(page, request[field.FieldType]);
            // The non-public ScriptManager.SetCurrent registers a new ScriptManager for the page,
            // so ScriptManager.GetCurrent(page) returns it; the punch import test reads the
            // startup scripts the handler registered there.
            typeof(ScriptManager).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { page, new ScriptManager { Page = page } });
            // Every non-public instance field of T whose type is a concrete Control gets a new
            // instance with its ID set to the field's name; the controls are only assigned to the
            // fields and are never added to the page's control tree.
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(Control).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract))
            {
                var control = (Control)Activator.CreateInstance(field.FieldType);
                control.ID = field.Name;
                field.SetValue(page, control);
            }
            return page;
        }

        /// <summary>
        /// Looks for a property of any visibility first and falls back to a non-public field; a
        /// property that exists but returns null also falls through to the field lookup, so the
        /// name must be a property with a value or an existing field.
        /// </summary>
        static object Get(object page, string name) => page.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)?.GetValue(page) ?? page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);

        /// <summary>
        /// Unlike Get, this writes only properties, so every name passed here must be a property of
        /// the page.
        /// </summary>
        static void Set(object page, string name, object value) => page.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(page, value);

        /// <summary>
        /// Handlers receive a null sender and EventArgs.Empty; a handler that needs its own
        /// argument type, such as the grid's RowUpdating, is invoked directly instead.
        /// </summary>
        static void Call(object page, string handler) => page.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });

        /// <summary>Binds the grid to the table with a selection column and selects the row whose key is given, as a posted checkbox does.</summary>
        static void Select(object page, string grid, DataTable table, string key, string value)
        {
            var view = (ASPxGridView)Get(page, grid);
            view.KeyFieldName = key;
            // A selection checkbox column gives the grid a column through which a selection can be
            // posted.
            view.Columns.Add(new GridViewCommandColumn { ShowSelectCheckbox = true });
            view.DataSource = table;
            // The grid is bound before the posted value is loaded, so the row whose key equals
            // value already exists when the selection is applied.
            view.DataBind();
            ((IPostBackDataHandler)view).LoadPostData(view.UniqueID, new NameValueCollection { { view.UniqueID + "$S", value } });
        }

        /// <summary>The approvals panel on the employee's Monday, as the list of days to treat opens it.</summary>
        PanelEditApprovals Panel()
        {
            // Adds a 9:00 punch on Monday with a fixed movement type, so the recalculation below
            // has something to build the day from.
            logic.DbMethods.addMoviment(Monday.AddHours(9), Id, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Guid.Empty.ToString(), "", "", "", "0", true, true, false, true, 0);
            // Recalculating only Monday creates the WorkResume row that dtResultTreatment reads
            // below; Rows[0] there depends on it.
            logic.Core.RecalcData(null, Id, Monday, Monday, false, false);
            var page = Page<PanelEditApprovals>();
            Set(page, "idEmployeeEdit", Id);
            Set(page, "dateEmployeeEdit", Monday);
            // The range runs from Monday 00:00:00 to 23:59:59, one second before Tuesday, so only
            // Monday's row comes back.
            Set(page, "dtResultTreatment", logic.DbMethods.GetWorkResume(Monday, Monday.AddDays(1).AddSeconds(-1), Id));
            // The idWorkResume of that first row becomes the treated exception id; it is read back
            // through Get, so it comes from the table as the page holds it.
            Set(page, "idExceptionTrated", ((DataTable)Get(page, "dtResultTreatment")).Rows[0]["idWorkResume"].ToString());
            return page;
        }

        /// <summary>
        /// Reread on each call, so an assertion sees what a handler has just written rather than a
        /// cached table.
        /// </summary>
        DataRow Resume() => logic.DbMethods.GetWorkResume(Monday, Monday.AddDays(1).AddSeconds(-1), Id).Rows[0];

        /// <summary>
        /// Takes audit rows dated within five minutes either side of now, at most 100, orders them
        /// by date and returns the English description of the newest, which is the entry the
        /// handler under test just wrote.
        /// </summary>
        string LastAudit() => logic.DbMethods.GetSystemAuditByDate(DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5), "", 100).Rows.Cast<DataRow>().OrderBy(r => r["date"]).Last()["descriptionEN"].ToString();

        [Fact]
        public void ApprovingAPendingAbsenceRecalculatesTheDayAndMailsTheSuperiorOfAbsences()
        {
            // A pending absence from 9:00 to 18:00 on the panel's Monday; it is added before Panel
            // so that the recalculation there marks the day as having absences to approve.
            var absence = new AbsenceDto { IdEmployees = employee.IdEmployees, StartDate = Monday.AddHours(9), EndDate = Monday.AddHours(18), Comments = "doctor", Approved = false, SetBySoftware = false };
            Assert.True(logic.DbMethods.AddAbsenceDto(absence));
            // Two level-1 superiors that differ only in TypeOfLevel, "0" for number 20 and "1" for
            // number 21; the final assertion expects only number 20's address among the alert's
            // mails.
            foreach (var (number, typeOfLevel) in new[] { (20, "0"), (21, "1") })
            {
                var superior = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = "Superior " + number, Enable = true, CompanyEmail = $"superior{number}@example.com" };
                Assert.True(logic.DbMethods.AddEmployeeDto(superior) && logic.DbMethods.AddEmployeeSuperiorDto(new EmployeeSuperiorDto { IdEmployee = employee.IdEmployees, IdEmployeesSuperior = superior.IdEmployees, Level = 1, TypeOfLevel = typeOfLevel }));
            }
            string alert = Guid.NewGuid().ToString();
            // The alert row for the employee is inserted directly, with sendToSuperior as the only
            // send flag set, so the superiors are its sole recipients.
            logic.DbMethods.ExecuteQueries($@"INSERT INTO [EmployeesAlerts] (idEmployeesAlerts, idEmployees, idAlertType, sendToEmployees, sendToEmployeesSMS, superiorSubjectTemplate, superiorBodyTemplate,
                sendToSuperior, sendToSuperiorSMS, sendToSpecificEmail, sendToSpecificSMS, mergeEmailsIntoOne) VALUES ('{alert}', '{Id}', 'b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc', 0, 0, 'Absence', 'Decided', 1, 0, '', '', 0)", false);
            // With automatic recalculation on, approving recalculates the day, which is what turns
            // hasAbsencesToApprove false below.
            logic.Parameters.ParametersDto.AutomaticRecalcData = true;
            var page = Panel();
            Assert.True((bool)Resume()["hasAbsencesToApprove"]);
            // Loads the absences awaiting approval from Monday to Tuesday into the session table
            // the grid is bound to; the absence is then selected by its id.
            Set(page, "sessionDataTableAbsences", logic.DbMethods.GetAbsencesToApproveAdminByDate(Id, Monday, Monday.AddDays(1)));
            Select(page, "ASPxGridViewAbsences", (DataTable)Get(page, "sessionDataTableAbsences"), "idAbsences", absence.IdAbsences.ToString());

            Call(page, "ASPxButtonApproveSelectedAbsences_Click");

            Assert.Equal(true, logic.DbMethods.GetAbsence(absence.IdAbsences.ToString()).Rows[0]["approved"]);
            Assert.False((bool)Resume()["hasAbsencesToApprove"]);
            // The handler reloads its grid table, and with the only absence approved nothing is
            // left to show.
            Assert.Empty(((DataTable)Get(page, "sessionDataTableAbsences")).Rows);
            // Exactly one mail row exists for the alert, holding only superior 20's address
            // followed by a semicolon.
            Assert.Equal("superior20@example.com;", logic.DbMethods.GetAlertsEmailByAlert(alert).Rows.Cast<DataRow>().Single()["email"]);
        }

        [Fact]
        public void RejectingAVacationOnAValidatedDayKeepsIt()
        {
            // A pending one-day vacation covering Monday 00:00:00 to 23:59:59.
            var vacation = new VacationDto { IdEmployees = employee.IdEmployees, StartDate = Monday, EndDate = Monday.AddDays(1).AddSeconds(-1), NumberDays = 1, Approved = false };
            Assert.True(logic.DbMethods.AddVacationDto(vacation));
            var page = Panel();
            // Panel has created Monday's WorkResume; closing it, which changes one row, validates
            // the day before the rejection is attempted.
            Assert.Equal(1, logic.DbMethods.changeWorkResumeClosedState(Resume()["idWorkResume"].ToString(), true));
            Set(page, "sessionDataTableVacations", logic.DbMethods.GetVacationsToApproveAdminByDate(Id, Monday));
            Select(page, "ASPxGridViewVacations", (DataTable)Get(page, "sessionDataTableVacations"), "idVacations", vacation.IdVacations.ToString());

            Call(page, "ASPxButtonDeleteSelectedVacations_Click");

            // The vacation is still pending after the delete handler, because its day is closed.
            Assert.Single(logic.DbMethods.GetVacationsToApproveAdminByDate(Id, Monday).Rows);
        }

        [Fact]
        public void TheApprovalsGridNamesTheMovementsType()
        {
            // A second punch at 18:00 with another fixed movement type; unlike Panel's punch, it
            // passes false as the twelfth argument.
            logic.DbMethods.addMoviment(Monday.AddHours(18), Id, "15fdeb65-f005-4af2-bce3-b65007b2044a", Guid.Empty.ToString(), "", "", "", "0", true, true, false, false, 0);
            var page = Panel();

            // LoadInitData takes no arguments, so it is invoked directly rather than through Call.
            page.GetType().GetMethod("LoadInitData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);

            // Of Monday's two punches exactly one lands in the approvals table, and its mtName
            // holds the type's stored name.
            Assert.Equal("Saída", ((DataTable)Get(page, "sessionDataTableApprovals")).Rows.Cast<DataRow>().Single()["mtName"]);
        }

        [Fact]
        public void RejectingPackageHoursMarksThemRejected()
        {
            var page = Panel();
            // A package of 90 for Monday; the returned id is the key that Select posts for the
            // grid.
            string id = logic.DbMethods.InsertHoursPackageResume(Id, 90, Monday, false, null, true);
            Set(page, "sessionDataTablePackageHours", logic.DbMethods.GetHoursPackageToApprove(Id, Monday, Monday.AddDays(1)));
            Select(page, "ASPxGridViewPackageHours", (DataTable)Get(page, "sessionDataTablePackageHours"), "idHoursPackageResume", id);

            Call(page, "ASPxButtonDeleteSelectedPackageHours_Click");

            // After rejection the row still exists, with approved true and idTypeHourPackageReal
            // set to a fixed type id, so a rejection is stored as a decision of that type rather
            // than as a deleted row.
            DataRow row = logic.DbMethods.GetHoursPackageResumeDay(Id, Monday).Rows[0];
            Assert.Equal(new object[] { true, "68ede2c3-9336-47dd-96c3-5f966c6eca6e" }, new[] { row["approved"], row["idTypeHourPackageReal"].ToString() });
        }

        [Fact]
        public void SavingChangedExtraHoursWritesThemAndAuditsTheChange()
        {
            var page = Panel();
            // The day's WorkResume table serves as the extra-hours grid's table, so the update
            // finds a row with a matching date.
            DataTable table = logic.DbMethods.GetWorkResume(Monday, Monday.AddDays(1).AddSeconds(-1), Id);
            Set(page, "sessionDataTableExtraHours", table);
            // The new values of one grid row: date and extraHours, copied from the row, identify
            // it, while approval, compensation and validation note change and fundament is null.
            var edit = new OrderedDictionary { { "date", table.Rows[0]["date"] }, { "extraHours", table.Rows[0]["extraHours"] }, { "extraHoursAproved", "True" }, { "compensation", "Paid" }, { "fundament", null }, { "validationObs", "Month end" } };
            // RowUpdating needs real update arguments, so it is invoked here with
            // ASPxDataUpdatingEventArgs built from the edit, and ButtonSave then writes what it
            // recorded.
            page.GetType().GetMethod("ASPxGridViewExtraHours_RowUpdating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, new DevExpress.Web.Data.ASPxDataUpdatingEventArgs(edit) });

            Call(page, "ButtonSave_Click");

            Assert.Equal(new object[] { true, "Paid", "Month end" }, new[] { "extraHoursAproved", "compensation", "validationObs" }.Select(c => Resume()[c]));
            // The old compensation was empty: "Compensation: " plus an empty old value plus " ->
            // Paid" gives the two spaces before the arrow.
            Assert.Contains("Compensation:  -> Paid", LastAudit());
        }

        [Fact]
        public void ChangingABreakShowsItAndAuditsTheOldAndNewTimesThenDeleteEmptiesTheList()
        {
            // Schedule times are offsets from SharedUtils.GetMinimunDate, so Time(16, 15) is that
            // date plus 16 hours 15 minutes.
            DateTime Time(int h, int m = 0) => SharedUtils.GetMinimunDate().AddHours(h).AddMinutes(m);
            // From 9:00 to 18:00 with eight minimum work hours; every window bound is the minimum
            // date itself.
            var schedule = new ScheduleDto { Name = "Day", MinWorkHours = Time(8), EntryHour = Time(9), ExitHour = Time(18), StartEntryHour = Time(0), StopEntryHour = Time(0), StartExitHour = Time(0), StopExitHour = Time(0) };
            var type = new BreakTypeDto { Name = "Coffee" };
            // The break starts at 16:00, ends at 16:15 and lasts 15 minutes; the change below
            // moves it to 16:30–16:45 and keeps the duration.
            var coffee = new BreakDto { IdBreaks = Guid.NewGuid(), IdSchedules = schedule.IdSchedules, BreakType = type.IdBreakType, Duration = Time(0, 15), ExitHour = Time(16), EntryHour = Time(16, 15), StartExitHour = Time(0), StopExitHour = Time(0), StartEntryHour = Time(0), StopEntryHour = Time(0) };
            // The && chain stops at the first failed insert, and the assertion then fails before
            // any page is built.
            Assert.True(logic.DbMethods.AddScheduleDto(schedule) && logic.DbMethods.AddBreakTypeDto(type) && logic.DbMethods.AddBreakDto(coffee));
            // The query string carries the schedule id that Page_Load uses to fill
            // sessionDataTableBreaks with this schedule's breaks.
            var page = Page<Schedules_AddSchedules>("idSchedules=" + schedule.IdSchedules);
            Call(page, "Page_Load");
            Select(page, "ASPxGridView1", (DataTable)Get(page, "sessionDataTableBreaks"), "id", coffee.IdBreaks.ToString());
            // The editors receive text in HH:mm, as a user would type it.
            foreach (var (edit, time) in new[] { ("ASPxTimeEditBreakStart", "16:30"), ("ASPxTimeEditBreakEnd", "16:45"), ("ASPxTimeEditBreakDuration", "00:15") })
                ((ASPxTimeEdit)Get(page, edit)).Text = time;

            Call(page, "ButtonChange_Click");

            DataRow row = ((DataTable)Get(page, "sessionDataTableBreaks")).Rows[0];
            // The table row now shows the break type's name and the times as HH:mm strings.
            Assert.Equal(new object[] { "Coffee", "16:30", "16:45", "00:15" }, new[] { "breakTypeString", "exitHour", "entryHour", "duration" }.Select(c => row[c]));
            // Only start and end appear in the audit, because the duration stays at 00:15.
            Assert.Equal("Changed: Break changed: Start time: 16:00 -> 16:30; End time: 16:15 -> 16:45; ", LastAudit());

            // Delete runs twice in a row; the second call finds nothing left and must not throw,
            // since Invoke would surface an exception and fail the test.
            Call(page, "ButtonDelete_Click");
            Call(page, "ButtonDelete_Click");

            Assert.Empty(((DataTable)Get(page, "sessionDataTableBreaks")).Rows);
        }

        /// <summary>An .xlsx written with ClosedXML.</summary>
        internal static byte[] Xlsx(params object[][] rows)
        {
            // Each inner array is one row; the value at [r][c] goes to worksheet row r+1 and
            // column c+1 because worksheet cells are 1-based, and XLCellValue.FromObject keeps
            // numbers as numbers and strings as text.
            using (var book = new XLWorkbook())
            using (var stream = new MemoryStream())
            {
                var sheet = book.AddWorksheet("Sheet1");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                book.SaveAs(stream);
                // ToArray runs inside the using blocks, before the stream is disposed.
                return stream.ToArray();
            }
        }

        /// <summary>The .xlsx read back as the pages' upload reads it.</summary>
        static DataTable Sheet(params object[][] rows)
        {
            // ExcelDataReader detects the format from the stream, and AsDataSet without
            // configuration keeps the header row as the table's first row, so the header arrives
            // as Rows[0] and the import handlers must skip it.
            using (var reader = ExcelReaderFactory.CreateReader(new MemoryStream(Xlsx(rows))))
                return reader.AsDataSet().Tables[0];
        }

        [Fact]
        public void ImportingReasonsSkipsTheHeaderAndAddsEachReason()
        {
            var page = Page<IntegrationExcelReasons>();
            // A header row and one reason; the sheet holds no colours.
            Set(page, "dtExcel", Sheet(new object[] { "Código", "Nome", "Descrição", "Abreviatura" }, new object[] { "MED", "Consulta", "Consulta médica", "CM" }));

            Call(page, "ButtonImport_Click");

            DataRow reason = logic.DbMethods.getReasonsByCode("MED").Rows[0];
            // Both colours come from the import itself, since the sheet has none.
            Assert.Equal(new object[] { "Consulta", "CM", "White", "Blue" }, new[] { "name", "abbreviation", "backColorWhenMovements", "textColorWhenMovements" }.Select(c => reason[c]));
            // The header's first cell was not imported as a reason code.
            Assert.Empty(logic.DbMethods.getReasonsByCode("Código").Rows);
        }

        [Fact]
        public void ImportingPunchesAddsThemAndReportsAnUnknownEmployee()
        {
            var page = Page<IntegrationMovementsExcel>();
            // Employee 7 exists and 99 does not; the two rows are otherwise identical.
            Set(page, "dtExcel", Sheet(new object[] { "Código da tarefa", "Nº Funcionário", "Data - Hora", "Entrada/Saída" }, new object[] { 0, 7, "2026-03-02 09:00", 0 }, new object[] { 0, 99, "2026-03-02 09:00", 0 }));

            Call(page, "ButtonImport_Click");

            // Only employee 7's punch is stored.
            Assert.Single(logic.DbMethods.GetLastEmployeeMovimentsFrominterval(Id, Monday, Monday.AddDays(1)).Rows);
            // The handler reports through a startup script; 2 is the row of employee 99, both as
            // its index in the read table, where the header is 0, and as its place among the data
            // rows.
            Assert.Contains(ScriptManager.GetCurrent(page).GetRegisteredStartupScripts(), script => script.Script.Contains("Linhas com funcionário não encontrado: 2"));
        }
    }
}
