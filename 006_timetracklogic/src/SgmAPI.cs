/*
 * Exports hours worked on tasks to an external HTTP API. GetTasksToExport takes each exit movement
 * that carries a work code and finds the employee's latest earlier movement within the previous
 * day. When that movement has the same code and a fixed movement type, it adds a row with the
 * elapsed hours. ExportTasks turns those rows into a JSON array, posts it, reads a result for each
 * item, matches each result to its row, and marks the movements as sent or the task as closed. The
 * HttpClient is static and rebuilt by every new SgmApi, so all instances use the client built
 * last.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using static time.track.utils.Shared;

namespace time.track.logic
{
    /// <summary>
    /// Item of the JSON array returned by the API; responseData holds that item's result code and
    /// message.
    /// </summary>
    public class SgmTask
    {
        public string workOrderId { get; set; }
        public string date { get; set; }
        public string duration { get; set; }
        public string employeeCode { get; set; }
        public SgmTaskResponse responseData { get; set; }
    }
    public class SgmTaskResponse
    {
        public string result { get; set; }
        public string message { get; set; }
    }
    public class SgmApi
    {
        private readonly Logic _logic;
        private readonly string _url;
        /// <summary>
        /// A new handler for each instance, while the client that uses it is shared as a static.
        /// </summary>
        private readonly HttpMessageHandler handler = new HttpClientHandler();
        static HttpClient client;

        public SgmApi(Logic logic, string url)
        {
            _logic = logic; _url = url;

            if (!_url.EndsWith("/"))
            {
                _url += "/";
            }
            // Replaces the static client for every instance, not only this one; requests time out
            // after one minute.
            client = new HttpClient(handler)
            {
                BaseAddress = new Uri(_url),
                Timeout = new TimeSpan(0, 1, 0)
            };
            // The media type of the posted body is set on the StringContent in ExportTasks.
            client.DefaultRequestHeaders.Add("ContentType", "application/json");
        }

        /// <summary>
        /// A null selection searches all listed tasks with one combined query. A non-null list runs
        /// one query for each selected task. Each output row pairs an entry movement with an exit
        /// movement and gives the time between them.
        /// </summary>
        public DataTable GetTasksToExport(System.Collections.ArrayList selectedIdTaskManagement, DateTime startdate, DateTime endDate, bool byCreated = false, bool onlyNotSent = false)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id", typeof(string));
            dt.Columns.Add("idMovimentsEntry", typeof(string));
            dt.Columns.Add("idMovimentsExit", typeof(string));
            dt.Columns.Add("idTaskManagement", typeof(string));
            dt.Columns.Add("taskCode", typeof(string));
            dt.Columns.Add("taskName", typeof(string));
            dt.Columns.Add("date", typeof(string));
            // Hours as a decimal rounded to two places, the value that ExportTasks sends and later
            // matches against.
            dt.Columns.Add("duration", typeof(decimal));
            dt.Columns.Add("number", typeof(string));
            dt.Columns.Add("name", typeof(string));

            DataTable dtOrders = _logic.DbMethods.getAllTaskManagement("", false, "4a4ba34f-3395-4544-843c-db227dd9c1fb", true, true, true);
            if (selectedIdTaskManagement == null)
            {
                string workCodes = "";
                foreach (DataRow row in dtOrders.Rows)
                {
                    // Doubling single quotes keeps each code a valid quoted literal; the codes A1
                    // and B'2 give the list 'A1', 'B''2'.
                    string code = row["code"].ToString().Replace("'", "''");
                    workCodes += string.IsNullOrEmpty(workCodes) ? $"'{code}'" : $", '{code}'";
                }

                if (!string.IsNullOrEmpty(workCodes))
                {
                    DataTable dtMovsExitTasks = _logic.DbMethods.GetEmployeesWithNewExitTaskMovsOnPeriod("", startdate, endDate, byCreated, onlyNotSent, workCodes);
                    if (dtMovsExitTasks != null && dtMovsExitTasks.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtMovsExitTasks.Rows.Count; i++)
                        {
                            string workCode = dtMovsExitTasks.Rows[i]["workcode"].ToString();
                            // The work code is escaped the same way for the DataTable.Select
                            // filter syntax.
                            DataRow[] dr = dtOrders.Select($"code = '{workCode.Replace("'", "''")}'");
                            if (dr != null && dr.Length > 0)
                            {
                                string idTaskManagement = dr[0]["idTaskManagement"].ToString();
                                string taskName = dr[0]["name"].ToString();

                                TimeSpan duration = new TimeSpan(0, 0, 0);
                                DateTime exitDate = Convert.ToDateTime(dtMovsExitTasks.Rows[i]["date"]);
                                string idEmployee = dtMovsExitTasks.Rows[i]["idEmployee"].ToString();
                                string idMovsExit = dtMovsExitTasks.Rows[i]["idMoviments"].ToString();
                                // Searches from one day before the exit up to one second before
                                // it, so the exit movement itself is left out; the last row
                                // returned is the one compared.
                                DataTable dtMovsEntryTasks = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalWithWorkCode(idEmployee, exitDate.AddDays(-1), exitDate.AddSeconds(-1), workCode);
                                if (dtMovsEntryTasks != null && dtMovsEntryTasks.Rows.Count > 0 && dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["workCode"].ToString() == dtMovsExitTasks.Rows[i]["workCode"].ToString()
                                    && dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["movimentType"].ToString() == "84d060d0-e5a8-45f9-b867-5f3553d9418c")
                                {
                                    DateTime entryDate = Convert.ToDateTime(dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["date"]);
                                    string idMovsEntry = dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["idMoviments"].ToString();

                                    // Example: entry at 08:00 and exit at 10:45 give 2.75 hours; 1
                                    // hour 20 minutes gives 1.333…, which is rounded to 1.33.
                                    duration = duration.Add((exitDate - entryDate));
                                    // Spans of zero or less are left out.
                                    if (duration.TotalMinutes > 0)
                                    {
                                        // The date is written as yyyy-MM-dd, the form that
                                        // ExportTasks compares against the date part returned by
                                        // the API.
                                        dt.Rows.Add(Guid.NewGuid().ToString(), idMovsEntry, idMovsExit, idTaskManagement, workCode, taskName, exitDate.ToString("yyyy-MM-dd"), Decimal.Round(Convert.ToDecimal(duration.TotalHours), 2),
                                            dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["number"].ToString(), dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["name"].ToString());
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                foreach (DataRow row in dtOrders.Rows)
                {
                    if (selectedIdTaskManagement == null || selectedIdTaskManagement.Contains(row["idTaskManagement"].ToString()))
                    {
                        string idTaskManagement = row["idTaskManagement"].ToString();
                        string workCode = row["code"].ToString();
                        string taskName = row["name"].ToString();

                        // In this mode the work code is passed as the first argument and the code
                        // list is left empty, the reverse of the null-selection query.
                        DataTable dtMovsExitTasks = _logic.DbMethods.GetEmployeesWithNewExitTaskMovsOnPeriod(workCode, startdate, endDate, byCreated, onlyNotSent, "");
                        if (dtMovsExitTasks != null && dtMovsExitTasks.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtMovsExitTasks.Rows.Count; i++)
                            {
                                TimeSpan duration = new TimeSpan(0, 0, 0);
                                DateTime exitDate = Convert.ToDateTime(dtMovsExitTasks.Rows[i]["date"]);
                                string idEmployee = dtMovsExitTasks.Rows[i]["idEmployee"].ToString();
                                string idMovsExit = dtMovsExitTasks.Rows[i]["idMoviments"].ToString();
                                DataTable dtMovsEntryTasks = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalWithWorkCode(idEmployee, exitDate.AddDays(-1), exitDate.AddSeconds(-1), workCode);
                                if (dtMovsEntryTasks != null && dtMovsEntryTasks.Rows.Count > 0 && dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["workCode"].ToString() == dtMovsExitTasks.Rows[i]["workCode"].ToString()
                                    && dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["movimentType"].ToString() == "84d060d0-e5a8-45f9-b867-5f3553d9418c")
                                {
                                    DateTime entryDate = Convert.ToDateTime(dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["date"]);
                                    string idMovsEntry = dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["idMoviments"].ToString();
                                    duration = duration.Add((exitDate - entryDate));
                                    if (duration.TotalMinutes > 0)
                                    {
                                        dt.Rows.Add(Guid.NewGuid().ToString(), idMovsEntry, idMovsExit, idTaskManagement, workCode, taskName, exitDate.ToString("yyyy-MM-dd"), Decimal.Round(Convert.ToDecimal(duration.TotalHours), 2),
                                            dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["number"].ToString(), dtMovsEntryTasks.Rows[dtMovsEntryTasks.Rows.Count - 1]["name"].ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dt;
        }

        public Task<bool> TestConnectionAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns the lines collected for each matched result, plus a fixed error line if anything
        /// throws.
        /// </summary>
        public async Task<string> ExportTasks(DataTable dt)
        {
            var message = "";
            try
            {
                Log.Debug($"number tasks to export SGM: {dt.Rows.Count}");

                // The JSON is built by hand: workOrderId is written without quotes, so taskCode
                // must already be a valid JSON value such as a number. The other fields go through
                // JsonConvert.ToString, which produces quoted, escaped strings. The duration text
                // uses the current culture's decimal separator.
                string items = "[";
                foreach (DataRow dr in dt.Rows)
                {
                    // The array starts as "[", so a comma is added before every item except the
                    // first.
                    if(items.Length >1)
                    {
                        items += ",";
                    }
                    items += $"{{ \"workOrderId\": {dr["taskCode"]},\"date\": {JsonConvert.ToString(dr["date"].ToString())},\"duration\": {JsonConvert.ToString(dr["duration"].ToString())},\"employeeCode\": {JsonConvert.ToString(dr["number"].ToString())}}}";
                }
                items += "]";
                Log.Debug($"json: {items}");

                var content = new StringContent(items, Encoding.UTF8, "application/json");
                // ConfigureAwait(false) lets the continuations run without returning to the
                // caller's synchronization context.
                var response = await client.PostAsync("api/WorkOrderEmployeeTimes/Multiple", content).ConfigureAwait(continueOnCapturedContext: false);
                var contentResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);
                if (!response.IsSuccessStatusCode)
                {
                    // A failure status becomes an exception with the code, reason and response
                    // body; the catch below logs it and adds the error line.
                    throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {contentResult}");
                }
                List<SgmTask> sgmTasks = JsonConvert.DeserializeObject<List<SgmTask>>(contentResult);
                foreach (SgmTask sgmTask in sgmTasks)
                {
                    // Each result is matched back to its row by task code, the date part before
                    // 'T', employee number and duration. A result that matches no row is only
                    // logged.
                    DataRow[] drTask = dt.Select("taskCode = '" + sgmTask.workOrderId + "' AND date = '" + sgmTask.date.Split('T')[0] + "' AND number = '" + sgmTask.employeeCode + "' AND duration = '" + sgmTask.duration + "'");
                    if (drTask.Length > 0)
                    {
                        message += "Resultado da tarefa " + sgmTask.workOrderId + ", funcionário " + sgmTask.employeeCode + ", na data " + sgmTask.date.Split('T')[0] + ": " + sgmTask.responseData.message + "\n";
                        Log.Debug("taskCode '" + sgmTask.workOrderId + "', date '" + sgmTask.date + "', number '" + sgmTask.employeeCode + "', result: " + sgmTask.responseData.result + ", message: " + sgmTask.responseData.message);
                        // Result "0" marks both the entry and exit movements of the matched row as
                        // sent, passed as a quoted id list.
                        if (sgmTask.responseData.result == "0")
                        {
                            _logic.DbMethods.UpdateMovimentsSentToEticadata($"'{drTask[0]["idMovimentsEntry"]}', '{drTask[0]["idMovimentsExit"]}'");
                        }
                        else if (sgmTask.responseData.result == "5" && (sgmTask.responseData.message.ToLower()).Contains("fechada"))
                        {
                            _logic.DbMethods.UpdateTaskManagementClosedOnSgm(drTask[0]["idTaskManagement"].ToString(), true);

                        }
                    }
                    else
                    {
                        Log.Debug("taskCode '" + sgmTask.workOrderId + "' not found");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error export task: " + ex.Message, ex);
                message += "Erro ao enviar tarefa para a API!";
            }
            return message;
        }

    }
}
