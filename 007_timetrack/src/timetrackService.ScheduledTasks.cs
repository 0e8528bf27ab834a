/*
 * Runs the individual scheduled jobs and the periodic worker steps of the service. Device jobs go
 * through OnEachDevice, which locks, connects, runs and disconnects each enabled terminal in turn.
 * File exports write semicolon-separated CSV to the service row's fileName. Jobs for external
 * systems fetch or post JSON through Get, Post and Http, which join the row's apiUrl with a path.
 * Imported rows are matched against the database by code, name or number before they are added or
 * updated, and exported rows are flagged only after the write or post has returned. Worker steps
 * are wrapped in Step, so an exception is logged under the caller's name instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using DeviceConnections;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;
using time.track.logic;
using time.track.logic.Dtos;
using Shared = time.track.utils.Shared;

namespace time.track
{
    // The remaining scheduled tasks and worker steps. PHC, GIAF and Talentia are reached as JSON over HTTP at the service row's apiUrl
    // (sqlLogin/sqlPass as basic credentials), Eticadata at the setting URLEticadataApi.
    partial class timetrackService
    {
        /// <summary>
        /// User id passed to every data-layer call here that takes a user argument (task lists,
        /// employee lists, device enrolment). GetEmployees and LoadHashtableEmployeesTime use the
        /// same literal.
        /// </summary>
        private const string AdminUser = "4a4ba34f-3395-4544-843c-db227dd9c1fb";
        /// <summary>
        /// Empty when the setting is absent; CheckImportEticadata then skips its query entirely.
        /// </summary>
        private readonly string URLEticadataApi = ConfigurationManager.AppSettings["URLEticadataApi"] ?? "";
        /// <summary>
        /// Empty turns BackupDatabase into a log line only.
        /// </summary>
        private readonly string BackupLocation = ConfigurationManager.AppSettings["BackupLocation"] ?? "";
        /// <summary>
        /// Starts at the minimum date, so the first CheckEmployeesDeleted pass considers every
        /// employee. Each successful pass then moves it forward to that pass's start time.
        /// </summary>
        private DateTime lastEmployeesDeletedCheck = SharedUtils.GetMinimunDate();

        #region Scheduled tasks

        /// <summary>
        /// Sets each enabled, connectable device's clock to this machine's local time and logs the
        /// result the device returns.
        /// </summary>
        private void SyncDevicesTime() => OnEachDevice(device => Shared.Log.Info((UseCloud ? ClientId : "") + " Time of " + device.Name + " set: " + device.SetDeviceTime(DateTime.Now)));

        /// <summary>
        /// Passes false as the by-date flag, the same flag VerifyNewMovsDevice passes to ClearLog
        /// when it read the whole log rather than a period.
        /// </summary>
        private void DeleteDeviceMovements() => OnEachDevice(device => Shared.Log.Info((UseCloud ? ClientId : "") + " Movements of " + device.Name + " deleted: " + device.ClearLog(false, DateTime.Now, DateTime.Now)));

        // Tasks go to the push (ADMS) terminals as users, through the terminals' command queue.
        private void SendTasksToDevices()
        {
            // The task list is read once and reused for every device. Only rows of the auxiliary
            // devices table that are both isAdms and enabled receive it.
            DataTable tasks = Logic.DbMethods.getAllTaskManagement("", false, AdminUser, true, false, false);
            foreach (DataRow device in Logic.Parameters.AllAuxTab.Devices.Rows.Cast<DataRow>().Where(d => SharedUtils.GetBool(d["isAdms"], false) && SharedUtils.GetBool(d["enable"], false)))
            {
                foreach (DataRow task in tasks.Rows)
                {
                    // Every task is queued once per device, so N tasks on M devices make N×M
                    // calls; for example, 5 tasks and 2 devices give 10. The constant arguments
                    // are the same for every task.
                    Logic.DbMethods.AddUserToDevice(task["code"].ToString(), task["name"].ToString(), "0", "", "", "1", "1", device["serialNumber"].ToString(), device["idDevices"].ToString(), AdminUser);
                }
            }
        }

        private void BackupDatabase()
        {
            if (BackupLocation == "")
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Backup of the database: no BackupLocation");
                return;
            }
            // The database name comes from the connection string's Initial Catalog, so the backup
            // always targets the database the service is connected to.
            string database = new SqlConnectionStringBuilder(SqlConnectionString).InitialCatalog;
            // The timestamp to the second makes each run a new file: a catalog named Db gives Db_,
            // then yyyyMMddHHmmss, then .bak.
            string file = Path.Combine(BackupLocation, database + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak");
            // BACKUP DATABASE ... TO DISK resolves the path on the SQL Server machine, not on the
            // machine running this service.
            Sql("BACKUP DATABASE [" + database + "] TO DISK = @file", new SqlParameter("@file", file));
            Shared.Log.Info((UseCloud ? ClientId : "") + " Backup of the database: " + file);
        }

        // The work summaries of the employees over numberDaysBack days, as a CSV file at the row's fileName.
        private void ProcessExportFiles(DataRow serviceRow)
        {
            // The range is whole days. With numberDaysBack 3 and today the 10th, start is the 7th
            // at 00:00 and end is the 9th at 23:59:59, so today is not included.
            DateTime start = DateTime.Now.Date.AddDays(-Convert.ToInt32(serviceRow["numberDaysBack"])), end = DateTime.Now.Date.AddSeconds(-1);
            var lines = new List<string> { "number;name;date;efectiveWorkHours;extraHours;late;fault" };
            foreach (DataRow employee in GetEmployees(serviceRow).Rows)
            {
                foreach (DataRow day in Logic.DbMethods.GetWorkResume(start, end, employee["idEmployees"].ToString()).Rows)
                {
                    // Work hours and extra hours are stored as DateTime values and written as
                    // HH:mm clock times.
                    lines.Add(string.Join(";", employee["number"], employee["name"], Convert.ToDateTime(day["date"]).ToString("yyyy-MM-dd"),
                        Convert.ToDateTime(day["efectiveWorkHours"]).ToString("HH:mm"), Convert.ToDateTime(day["extraHours"]).ToString("HH:mm"), day["late"], day["fault"]));
                }
            }
            // The file is overwritten on each run.
            File.WriteAllLines(serviceRow["fileName"].ToString(), lines);
        }

        private void ExportMovementsCSV(DataRow serviceRow)
        {
            // Ids builds a comma list of quoted ids for the data layer. With no selected employees
            // nothing is written, not even a header, and any previous file stays as it was.
            string employees = Ids(GetEmployees(serviceRow), "idEmployees");
            if (employees == "")
            {
                return;
            }
            // With onlyFromLastExport the period is ignored and only movements not yet flagged are
            // taken. Otherwise it takes numberDaysBack days up to now, including today, which can
            // repeat rows already exported.
            DataTable movements = SharedUtils.GetBool(serviceRow["onlyFromLastExport"], false) ? Logic.DbMethods.GetMovementsNotExported(employees)
                : Logic.DbMethods.GetEmployeeAllMovimentsByListIdEmployeesAndInterval(employees, DateTime.Now.Date.AddDays(-Convert.ToInt32(serviceRow["numberDaysBack"])), DateTime.Now);
            File.WriteAllLines(serviceRow["fileName"].ToString(), new[] { "number;name;date;movimentType;workCode" }.Concat(movements.Rows.Cast<DataRow>()
                .Select(r => string.Join(";", r["number"], r["name"], Convert.ToDateTime(r["date"]).ToString("yyyy-MM-dd HH:mm:ss"), r["movimentType"], r["workCode"]))));
            // Rows are flagged only after the file was written, in both modes. A failed write
            // throws first and leaves the movements for the next run.
            if (movements.Rows.Count > 0)
            {
                Logic.DbMethods.UpdateMovimentsExported(Ids(movements, "idMoviments"));
            }
        }

        private void ExportTasksSgm(DataRow serviceRow)
        {
            // An empty apiUrl on the row falls back to URLSgmApi.
            var api = new SgmApi(Logic, serviceRow["apiUrl"].ToString() != "" ? serviceRow["apiUrl"].ToString() : URLSgmApi);
            DataTable tasks = api.GetTasksToExport(null, DateTime.Now.Date.AddDays(-Convert.ToInt32(serviceRow["numberDaysBack"])), DateTime.Now, true, true);
            if (tasks.Rows.Count > 0)
            {
                // .Result blocks this thread until the asynchronous export finishes, and a failure
                // surfaces as an exception to ExecuteServiceTask.
                Shared.Log.Info((UseCloud ? ClientId : "") + " Export tasks SGM: " + api.ExportTasks(tasks).Result);
            }
        }

        private void ImportPhcTasks(DataRow serviceRow)
        {
            // Get downloads the JSON array at apiUrl/tasks into a DataTable, so the items must
            // carry code and name.
            foreach (DataRow task in Get(serviceRow, "tasks").Rows)
            {
                string code = task["code"].ToString();
                // Matching is by code. An existing task's idTaskManagement is reused; when no task
                // has this code, -1 is passed in its place.
                DataTable current = Logic.DbMethods.getTaskManagementByCode(code);
                Logic.DbMethods.AddOrUpdateTaskManagement(current != null && current.Rows.Count > 0 ? current.Rows[0]["idTaskManagement"].ToString() : "-1", code, task["name"].ToString(), "0c478f84-30b1-4ee7-a636-295799c9be24", 1, code, "", "",
                    Guid.Empty.ToString(), 0, 0, 0, 0.0, "623e6c22-5f51-469d-851e-818b95d5bf32", code, "", DateTime.Now.Date, "", "", null, "", "", "", "", "", "", "", "", "", "", false);
            }
        }

        // The canteen plan: one row per menu, plate, date and submenu; menus and plates are found or added by name.
        private void ImportPhcCanteen(DataRow serviceRow)
        {
            foreach (DataRow row in Get(serviceRow, "canteen").Rows)
            {
                var menu = new CanteenMenuDto { Name = row["menu"].ToString() };
                var plate = new CanteenPlateDto { Name = row["plate"].ToString() };
                DateTime date = Convert.ToDateTime(row["date"]);
                int submenu = Convert.ToInt32(row["submenu"]);
                // FirstId gives the id of the first menu with this name. When there is none, the
                // DTO is added and its Id is used, or Guid.Empty if the add returns false. Plates
                // follow the same rule on the next line.
                Guid idMenu = FirstId(Logic.DbMethods.GetCanteenMenuByName(menu.Name)) ?? (Logic.DbMethods.AddCanteenMenuDto(menu) ? menu.Id : Guid.Empty);
                Guid idPlate = FirstId(Logic.DbMethods.GetCanteenPlatesByName(plate.Name)) ?? (Logic.DbMethods.AddCanteenPlateDto(plate) ? plate.Id : Guid.Empty);
                // A plate already planned for this menu on that day with the same submenu number
                // is skipped, so running the import twice adds nothing the second time.
                if (!Logic.DbMethods.GetCanteenMenuReservationsPlates(idMenu.ToString(), date.Date, SharedUtils.GetEndDay(date), 0).Rows.Cast<DataRow>()
                    .Any(r => r["name"].ToString() == plate.Name && Convert.ToInt32(r["submenuNumber"]) == submenu))
                {
                    Logic.DbMethods.AddCanteenMenuPlateDto(new CanteenMenuPlateDto { IdCanteenMenu = idMenu, IdCanteenPlates = idPlate, Date = date.Date, SubmenuNumber = submenu });
                }
            }
        }

        // The canteen bookings of numberDaysBack days up to today not yet sent.
        private void ExportPhcCanteen(DataRow serviceRow)
        {
            string employees = Ids(GetEmployees(serviceRow), "idEmployees");
            if (employees == "")
            {
                return;
            }
            // The period runs from numberDaysBack days ago at midnight to the end of today.
            DataTable bookings = Logic.DbMethods.GetCanteenMenuReservationsToPhc(employees, DateTime.Now.Date.AddDays(-Convert.ToInt32(serviceRow["numberDaysBack"])), SharedUtils.GetEndDay(DateTime.Now));
            if (bookings.Rows.Count > 0)
            {
                // All bookings go in one POST. If it throws, none are flagged and all are sent
                // again on the next run.
                Post(serviceRow, "canteen/reservations", bookings.Rows.Cast<DataRow>().Select(r => new { number = r["number"].ToString(), date = Convert.ToDateTime(r["date"]).ToString("yyyy-MM-dd"), plate = r["plateName"].ToString(), submenu = Convert.ToInt32(r["submenuNumber"]) }));
                foreach (DataRow booking in bookings.Rows)
                {
                    // Each booking is flagged on its own, only after the post returned.
                    Logic.DbMethods.UpdateCanteenMenuReservationsSendToPhc(booking["id"].ToString());
                }
            }
        }

        /// <summary>
        /// The three employee imports differ only in the service row, whose apiUrl and credentials
        /// pick the source. All three read the employees path.
        /// </summary>
        private void ImportPhcEmployeesCanteen(DataRow serviceRow) => ImportEmployees(Get(serviceRow, "employees"));

        private void ImportEmployeesTalentia(DataRow serviceRow) => ImportEmployees(Get(serviceRow, "employees"));

        private void ImportEmployeesGiaf(DataRow serviceRow) => ImportEmployees(Get(serviceRow, "employees"));

        private void ImportPhcMachines(DataRow serviceRow)
        {
            foreach (DataRow machine in Get(serviceRow, "machines").Rows)
            {
                // The row is inserted only when no machine has this name, so the name acts as the
                // key and reruns add nothing. The id is generated here.
                Sql("INSERT INTO [Machines] (idMachines, name) SELECT @id, @name WHERE NOT EXISTS (SELECT 1 FROM [Machines] WHERE name = @name)",
                    new SqlParameter("@id", Guid.NewGuid()), new SqlParameter("@name", machine["name"].ToString()));
            }
        }

        // The employees' movements not exported yet.
        private void TalentiaExportMovements(string url, string login, string password, DataTable employees)
        {
            // With no employees, no query is made.
            DataTable movements = employees.Rows.Count > 0 ? Logic.DbMethods.GetMovementsNotExported(Ids(employees, "idEmployees")) : new DataTable();
            if (movements.Rows.Count > 0)
            {
                // Posts to url/movements with basic credentials, then flags the rows. A failed
                // post throws before any flag is set.
                Http(url, "movements", login, password, Movements(movements));
                Logic.DbMethods.UpdateMovimentsExported(Ids(movements, "idMoviments"));
            }
        }

        // The absences of exported reasons and the extra hours of numberDaysBack days up to yesterday.
        private void ExportAbsencesExtraHoursGiaf(DataRow serviceRow)
        {
            DataTable employees = GetEmployees(serviceRow);
            if (employees.Rows.Count == 0)
            {
                return;
            }
            // From numberDaysBack days ago at 00:00 to yesterday at 23:59:59.
            DateTime start = DateTime.Now.Date.AddDays(-Convert.ToInt32(serviceRow["numberDaysBack"])), end = DateTime.Now.Date.AddSeconds(-1);
            // Hours and minutes become 0 when they cannot be read as integers. Dates use the
            // sortable yyyy-MM-ddTHH:mm:ss form.
            var absences = Logic.DbMethods.GetEmployeesAbsencesByList(Ids(employees, "idEmployees"), start, end, true).Rows.Cast<DataRow>().Select(r => new { number = r["number"].ToString(),
                code = r["code"].ToString(), startDate = Convert.ToDateTime(r["startDate"]).ToString("s"), endDate = Convert.ToDateTime(r["endDate"]).ToString("s"), hours = SharedUtils.GetInt(r["hours"], 0), minutes = SharedUtils.GetInt(r["minutes"], 0) });
            // Extra hours are queried one employee at a time. The queries run when ToList in the
            // post body enumerates the sequence.
            var extraHours = employees.Rows.Cast<DataRow>().SelectMany(e => Logic.DbMethods.GetEmployeeDatePeriodExtraHours(e["idEmployees"].ToString(), start, end).Rows.Cast<DataRow>()
                .Select(r => new { number = e["number"].ToString(), date = Convert.ToDateTime(r["date"]).ToString("yyyy-MM-dd"), code = r["code"].ToString(), quantity = Convert.ToDouble(r["quantity"]) }));
            // One body with two arrays, absences and extraHours, is posted even when both are
            // empty.
            Post(serviceRow, "absences-extra-hours", new { absences = absences.ToList(), extraHours = extraHours.ToList() });
        }

        #endregion

        #region Worker steps

        // Deleted employees leave every terminal.
        private void CheckEmployeesDeleted() => Step(() =>
        {
            // Captured before the query, so changes made while this pass runs fall at or after the
            // next pass's starting point.
            DateTime now = DateTime.Now;
            List<int> numbers = Logic.DbMethods.getAllEmployeesDetailsByCreateUpdateDate(lastEmployeesDeletedCheck).Rows.Cast<DataRow>()
                .Where(r => r["deletedAt"] != DBNull.Value).Select(r => Convert.ToInt32(r["number"])).ToList();
            if (numbers.Count > 0)
            {
                // On each device, every number's enrolment data is deleted with the argument 12.
                // RefreshData runs once for each number whose delete returned true.
                OnEachDevice(device => numbers.Where(number => device.DeleteEnrollData(number, 12)).ToList().ForEach(number => device.RefreshData()));
            }
            // Reached only when nothing above threw. A failed query leaves the old time in place,
            // so the next pass looks at the same span again.
            lastEmployeesDeletedCheck = now;
        });

        // Movements waiting to be treated (mobile clockings) are classified again with their employees' movements since then.
        private void CheckNotTratedMovements() => Step(() =>
        {
            DataTable movements = Logic.DbMethods.GetMovimentsNotTrated();
            if (movements != null && movements.Rows.Count > 0)
            {
                // Days back are counted from the oldest untreated movement's date to today. For
                // example, oldest on the 3rd and today the 5th gives 2, and RecalcMoviments
                // replays from the 3rd at midnight. Only the distinct idEmployees of the untreated
                // rows are replayed.
                RecalcMoviments((DateTime.Now.Date - movements.Rows.Cast<DataRow>().Min(r => Convert.ToDateTime(r["date"])).Date).Days, movements.DefaultView.ToTable(true, "idEmployees"));
                foreach (DataRow movement in movements.Rows)
                {
                    // Flags are set after the replay. RecalcMoviments catches and logs its own
                    // exceptions, so the flags are set whether or not the replay completed.
                    Logic.DbMethods.updateMovimentsNotTrated(movement["idMoviments"].ToString());
                }
            }
        });

        private void CheckRocaExcel() => CheckRensanexExcel();

        private void CheckAutomaticInsOuts() => Step(() =>
        {
            // Distinct stops an employee listed on several rows from being verified more than once
            // per pass.
            foreach (string idEmployee in Logic.DbMethods.GetAllEmployeesAutomaticInsOuts().Rows.Cast<DataRow>().Select(r => r["idEmployee"].ToString()).Distinct())
            {
                Logic.Core.verifyAutomaticInsOuts(idEmployee);
            }
        });

        /// <summary>
        /// Not wrapped in Step, so an exception from processTaskMoviments reaches the caller.
        /// </summary>
        private void CheckNotTratedTaskMovements() => Logic.Core.processTaskMoviments();

        // Finished task movements are approved.
        private void CheckAutomaticalyAppovedTaskMovements() => Step(() =>
        {
            foreach (DataRow employee in Logic.DbMethods.getAllEmployeesDetails(AdminUser, false, false).Rows)
            {
                foreach (DataRow movement in Logic.DbMethods.GetTaskManagementMovementsToApprove(employee["idEmployees"].ToString(), DateTime.Now).Rows)
                {
                    // Only movements whose end is a DateTime later than the minimum date are
                    // approved. DBNull or any other value fails the pattern and the movement is
                    // left unapproved.
                    if (movement["endDate"] is DateTime end && end > SharedUtils.GetMinimunDate())
                    {
                        Logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsApproved(movement["idTaskManagementEmployeesOrMachinesMovements"].ToString(), true);
                    }
                }
            }
        });

        // Task movements not sent yet go to Eticadata.
        private void CheckImportEticadata() => Step(() =>
        {
            // Without a configured URL the query is skipped and nothing is sent.
            DataTable movements = URLEticadataApi != "" ? Logic.DbMethods.GetTaskMovementsNotSentToEticadata() : null;
            if (movements != null && movements.Rows.Count > 0)
            {
                // The empty login makes Http send no Authorization header.
                Http(URLEticadataApi, "movements", "", "", Movements(movements));
                Logic.DbMethods.UpdateMovimentsSentToEticadata(Ids(movements, "idMoviments"));
            }
        });

        #endregion

        /// <summary>
        /// CallerMemberName fills step with the calling method's name, for example
        /// CheckAutomaticInsOuts, so the log names the step that failed.
        /// </summary>
        private void Step(Action action, [CallerMemberName] string step = "")
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error " + step + ": " + ex.Message, ex);
            }
        }

        private void OnEachDevice(Action<DeviceConnection> action)
        {
            // Devices are handled one after another. A failure on one is logged and the loop moves
            // on to the next.
            foreach (DeviceConnection device in Logic.Parameters.AllDevices.Cast<DeviceConnection>().Where(d => d.Enable))
            {
                // Due tasks run on threads of their own and share the device's connection: one connect…disconnect at a time.
                lock (device)
                {
                    try
                    {
                        if (device.ConnectEthernet())
                        {
                            action(device);
                        }
                        else
                        {
                            Shared.Log.Info((UseCloud ? ClientId : "") + " The device " + device.Name + " is not connected");
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Error on device " + device.Name + ": " + ex.Message, ex);
                    }
                    finally
                    {
                        // Disconnect runs whether the connection failed, the action threw or it
                        // completed.
                        device.Disconnect();
                    }
                }
            }
        }

        // Adds the employees that the list (number, name, active) names and the tenant lacks, and updates the others.
        private void ImportEmployees(DataTable employees)
        {
            // The current list is read once, before the loop. An employee added during the loop is
            // not in it, so a number that appears twice in the input reaches AddImportedEmployee
            // twice.
            DataTable current = Logic.DbMethods.getAllEmployeesDetails(AdminUser, true, false);
            foreach (DataRow row in employees.Rows)
            {
                int number = Convert.ToInt32(row["number"]);
                string name = row["name"].ToString();
                // Active defaults to true when the value is missing or unreadable.
                bool active = SharedUtils.GetBool(row["active"], true);
                // The number goes into the filter as an integer literal. When several rows share
                // it, the first match is updated.
                DataRow[] found = current.Select("number = " + number);
                if (found.Length > 0)
                {
                    Logic.DbMethods.UpdateEmployee(found[0]["idEmployees"].ToString(), number, name, active);
                }
                else
                {
                    AddImportedEmployee(number, name, active);
                }
            }
        }

        /// <summary>
        /// The JSON shape shared by the Talentia and Eticadata exports is number, date as
        /// yyyy-MM-ddTHH:mm:ss, movimentType and workCode.
        /// </summary>
        private static IEnumerable<object> Movements(DataTable movements) => movements.Rows.Cast<DataRow>().Select(r => new { number = r["number"].ToString(),
            date = Convert.ToDateTime(r["date"]).ToString("s"), movimentType = r["movimentType"].ToString(), workCode = r["workCode"].ToString() }).ToList();

        /// <summary>
        /// For example, ids a and b give 'a','b'. An empty table gives the empty string, which
        /// callers use as their "nothing to do" test.
        /// </summary>
        private static string Ids(DataTable table, string column) => string.Join(",", table.Rows.Cast<DataRow>().Select(r => "'" + r[column] + "'"));

        /// <summary>
        /// Reads column id of the first row. Null for a null or empty table lets callers chain ??
        /// to add a new item.
        /// </summary>
        private static Guid? FirstId(DataTable table) => table != null && table.Rows.Count > 0 ? Guid.Parse(table.Rows[0]["id"].ToString()) : (Guid?)null;

        private void Sql(string sql, params SqlParameter[] parameters)
        {
            using (var connection = new SqlConnection(SqlConnectionString))
            {
                // The returned DataSet is discarded; the call is used only to run the statement.
                SqlHelper.ExecuteDataset(connection, CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// A GET whose JSON array is turned into a DataTable, with columns taken from the JSON
        /// properties.
        /// </summary>
        private static DataTable Get(DataRow serviceRow, string path) => JsonConvert.DeserializeObject<DataTable>(Http(serviceRow["apiUrl"].ToString(), path, serviceRow["sqlLogin"].ToString(), serviceRow["sqlPass"].ToString()));

        private static void Post(DataRow serviceRow, string path, object body) => Http(serviceRow["apiUrl"].ToString(), path, serviceRow["sqlLogin"].ToString(), serviceRow["sqlPass"].ToString(), body);

        private static string Http(string url, string path, string login, string password, object body = null)
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                // An empty login sends no Authorization header.
                if (login != "")
                {
                    // For example, login u and password p give Basic dTpw.
                    web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
                }
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // A trailing slash on the base is dropped, so base/ or base joined with tasks both
                // give base/tasks.
                url = url.TrimEnd('/') + "/" + path;
                // With no body this is a GET through DownloadString. A body is serialized with
                // Json.NET and sent through UploadString, which uses POST by default. Non-success
                // status codes throw WebException.
                return body == null ? web.DownloadString(url) : web.UploadString(url, JsonConvert.SerializeObject(body));
            }
        }
    }
}
