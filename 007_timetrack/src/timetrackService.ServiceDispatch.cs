/*
 * Decides whether a cloud-service row is due at the current minute, dispatches due rows to their
 * jobs by service type id, and holds the terminal movement import. ShouldExecuteService matches
 * the row's day and time against now; ExecuteServiceTask then switches on idCloudServiceType and
 * logs any exception with the task id. The import reads each terminal's log, stores new records in
 * MovimentsFromDevice in batches, and clears the terminal only when every batch stored and the
 * device is set to delete. It then passes each stored record to Logic.Core.NewMoviment and marks
 * the accepted ones imported. Both replay paths switch AutomaticRecalcData off while feeding
 * movements and restore it afterwards.
 */
namespace time.track
{
    using log4net;
    using System;
    using System.Threading;
    using time.track.logic;
    using time.track.logic.Dtos;
    using time.track.utils;
    using Shared = time.track.utils.Shared;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Data;
    using System.Collections;
    using System.Threading.Tasks;

    partial class timetrackService
    {
        /// <summary>
        /// True when the row is due at the current minute. The day must match first, then either
        /// the row's time or one of its repeat slots.
        /// </summary>
        private bool ShouldExecuteService(DataRow serviceRow)
        {
            bool result = false;

            DateTime dateService = Convert.ToDateTime(serviceRow["date"]);

            // A repeating row needs today's weekday number (Sunday 1 through Saturday 7) to appear
            // as text in daysToRepeat; for example, Monday is 2. A one-off row needs its date to
            // be today.
            if ((Convert.ToBoolean(serviceRow["repeat"]) && serviceRow["daysToRepeat"].ToString().Contains(((int)DateTime.Now.DayOfWeek + 1).ToString())) ||
                (!Convert.ToBoolean(serviceRow["repeat"]) && dateService.Date == DateTime.Now.Date))
            {
                string time = serviceRow["time"].ToString();
                bool repeatTime = Convert.ToBoolean(serviceRow["repeatTime"]);
                string timeToRepeat = serviceRow["timeToRepeat"].ToString();
                string repeatDuration = serviceRow["repeatDuration"].ToString();
                DateTime dtNow = DateTime.Now;

                TimeSpan timeService = global::SharedUtils.GetTimeSpanFromString(time);
                // Only hour and minute are compared, so the row matches during the whole minute
                // whatever the seconds are.
                if (timeService.Hours == dtNow.Hour && timeService.Minutes == dtNow.Minute)
                {
                    result = true;
                }
                else
                {
                    if (repeatTime)
                    {
                        // Anchors on today's date at the row's time. If that is still ahead,
                        // yesterday's occurrence is used, so a series begun before midnight
                        // continues; time 22:00 checked at 01:00 anchors to yesterday 22:00.
                        DateTime date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + time);
                        if (date > DateTime.Now)
                        {
                            date = date.AddDays(-1);
                        }

                        // timeToRepeat is read as the interval and repeatDuration as the offset at
                        // which the series stops. With time 08:00, interval 00:30 and duration
                        // 02:00, the slots are 08:30, 09:00, 09:30 and 10:00; 08:00 itself is
                        // matched above.
                        DateTime dtTimeToRepeat = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + timeToRepeat);
                        DateTime dtRepeatDuration = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + repeatDuration);

                        DateTime dtStart = date.AddHours(dtTimeToRepeat.Hour).AddMinutes(dtTimeToRepeat.Minute).AddSeconds(dtTimeToRepeat.Second);
                        DateTime dtStop = date.AddHours(dtRepeatDuration.Hour).AddMinutes(dtRepeatDuration.Minute).AddSeconds(dtRepeatDuration.Second);

                        // A zero interval would never advance the loop, so it becomes one hour.
                        // This happens after dtStart was computed, so the first slot equals the
                        // anchor time.
                        if (dtTimeToRepeat.Hour == 0 && dtTimeToRepeat.Minute == 0)
                        {
                            dtTimeToRepeat = new DateTime(dtTimeToRepeat.Year, dtTimeToRepeat.Month, dtTimeToRepeat.Day, 1, 0, 0);
                        }

                        while (dtStart <= dtStop)
                        {
                            // Slots also match on hour and minute only, ignoring the date.
                            if (dtStart.Hour == dtNow.Hour && dtStart.Minute == dtNow.Minute)
                            {
                                result = true;
                                break;
                            }

                            dtStart = dtStart.AddHours(dtTimeToRepeat.Hour).AddMinutes(dtTimeToRepeat.Minute).AddSeconds(dtTimeToRepeat.Second);
                        }
                    }
                }
            }

            return result;
        }

        private void ExecuteServiceTask(DataRow serviceRow)
        {
            try
            {
                // The type id picks the job. An id with no case, or one of the empty cases, logs
                // only the Execute task line.
                string type = serviceRow["idCloudServiceType"].ToString();
                string name = serviceRow["name"].ToString();

                Shared.Log.Info((UseCloud ? ClientId : "") + " Execute task " + name + ", type " + type + ", database " );

                switch (type)
                {
                    case "23b969b5-500c-4d36-9922-059586f2e2fc":
                        Logic.Core.DateToday = DateTime.Now;
                        Logic.Core.calcStatistics();
                        break;

                    case "f596eae8-9ebd-40fe-b2e3-6cb2762b0a9a":
                        this.SyncDevicesTime();
                        break;

                    case "6873f7f2-e8c2-4629-8b64-caa930dbdcb8":
                        // Reads each device's log, going back numberDaysBack days where the device
                        // supports it.
                        this.ImportMovements(Convert.ToInt32(serviceRow["numberDaysBack"]));
                        break;

                    case "7d01f826-bdfd-41da-b566-d086514c4c6c":
                        // Recalculates only the employees the service row selects.
                        this.RecalcData(Convert.ToInt32(serviceRow["numberDaysBack"]), GetEmployees(serviceRow));
                        break;

                    case "98f5304b-b660-484f-b31b-e81493ccd8cc":
                        this.ProcessExportFiles(serviceRow);
                        break;

                    case "99f5304b-b660-484f-b31b-e81493ccd8cc":
                        this.ProcessAlertsSAP();
                        break;

                    case "88f5304b-b660-484f-b31b-e81493ccd8cd":
                        // Kept as a known type that now only logs.
                        Shared.Log.Info((UseCloud ? ClientId : "") + " Task Recalc Movements is no longer available ");
                        break;

                    case "5fca278c-2f7c-467c-bc20-094aa4d92826":
                        this.BackupDatabase();
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e2fd":
                        this.SendTasksToDevices();
                        break;

                    // These three type ids are accepted but run nothing.
                    case "23b969b5-500c-4d36-9922-059586f2e2fe":
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e2ff":
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e300":
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e301":
                        this.ImportPhcTasks(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e302":
                        this.ExportTasksSgm(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e303":
                        this.ImportPhcCanteen(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e304":
                        this.ExportPhcCanteen(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e305":
                        this.ImportPhcEmployeesCanteen(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e306":
                        this.DeleteDeviceMovements();
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e307":
                        this.ImportPhcMachines(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e308":
                        this.ExportMovementsCSV(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e309":
                        this.ImportEmployeesTalentia(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e310":
                        this.ExportMovementsTalentia(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e312":
                        this.ImportEmployeesGiaf(serviceRow);
                        break;

                    case "23b969b5-500c-4d36-9922-059586f2e313":
                        this.ExportAbsencesExtraHoursGiaf(serviceRow);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the chosen job is logged here with the task id and does not
                // leave this method.
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error process task: " + serviceRow["idCloudServiceTask"].ToString(), ex);
            }
        }

        /// <summary>
        /// With allEmployees false, only the employees linked to the row's idCloudService are
        /// returned; otherwise the full list for the same user id as AdminUser.
        /// </summary>
        private DataTable GetEmployees(DataRow serviceRow)
        {
            if (!Convert.ToBoolean(serviceRow["allEmployees"]))
            {
                return Logic.DbMethods.GetCloudServiceEmployees(serviceRow["idCloudService"].ToString());
            }
            else
            {
                return Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false,false);
            }
        }

        /// <summary>
        /// Passes whole days before today to Logic.Core.RecalcData, together with CloseDays. Errors
        /// are logged, and the start and finish lines are always written.
        /// </summary>
        private void RecalcData(int daysBack, DataTable dtEmployees)
        {
            try
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Start Recalc data " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // With daysBack 2, the range is the day before yesterday at 00:00 to yesterday at
                // 23:59:59. With daysBack 0, the end falls one second before the start.
                DateTime startDate = DateTime.Now.Date.AddDays(-daysBack);
                DateTime stopDate = DateTime.Now.Date.AddSeconds(-1);

                Shared.Log.Debug((UseCloud ? ClientId : "") + " Total employees: " + dtEmployees.Rows.Count.ToString());

                    Shared.Log.Debug((UseCloud ? ClientId : "") + " startDate: " + startDate.ToString());
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " stopDate: " + stopDate.ToString());
                    Logic.Core.RecalcData(dtEmployees, "", startDate, stopDate, CloseDays, true, null);
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error recalc data: " + ex.Message, ex);
            }
            finally
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Finish Recalc data " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        /// <summary>
        /// Replays each employee's stored movements, from daysBack days ago at midnight up to now,
        /// one employee at a time.
        /// </summary>
        private void RecalcMoviments(int daysBack, DataTable dtEmployees)
        {
            try
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Start Recalc moviments " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // Unlike RecalcData, the range runs up to this moment, so today's movements are
                // included.
                DateTime startDate = DateTime.Now.AddDays(-daysBack).Date;
                DateTime stopDate = DateTime.Now;

                Shared.Log.Debug((UseCloud ? ClientId : "") + " Total employees: " + dtEmployees.Rows.Count.ToString());
                Shared.Log.Debug((UseCloud ? ClientId : "") + " startDate: " + startDate.ToString());
                Shared.Log.Debug((UseCloud ? ClientId : "") + " stopDate: " + stopDate.ToString());
       
                for (int i = 0; i < dtEmployees.Rows.Count; i++)
                {
                    string idEmployee = dtEmployees.Rows[i]["idEmployees"].ToString();
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " idEmployee: " + idEmployee);
                    List<string> employees = new List<string>() { idEmployee };
                    // A one-element list, so movements are fetched and replayed per employee.
                    DataTable dtSelectedMoviments = Logic.DbMethods.GetMovimentsFromIntervalByEmp(employees, startDate, stopDate);
                    if (dtSelectedMoviments != null)
                    {
                        // Automatic recalculation is switched off while this employee's movements
                        // are replayed and set back to its previous value after them.
                        bool original = Logic.Parameters.ParametersDto.AutomaticRecalcData;
                        Logic.Parameters.ParametersDto.AutomaticRecalcData = false;
                        foreach (DataRow drMov in dtSelectedMoviments.Rows)
                        {
                            string idDevice = drMov["device"].ToString();
                            // Replayed movements always pass verify mode 0.
                            int verifyMode = 0;
                            DateTime date = Convert.ToDateTime(drMov["date"]);
                            int enrollNumber = Convert.ToInt32(drMov["number"]);
                            // The stored movement type text is mapped back to the integer attState
                            // that NewMoviment takes.
                            int attState = time.track.logic.Enums.MovimentTypesDto.AttState(drMov["movimentType"].ToString());
                            string workCode = drMov["workCode"].ToString();

                            // Movements classified by hand are not passed to NewMoviment; only
                            // CheckMovementsParameters runs for them, with their coordinates.
                            if (!Convert.ToBoolean(drMov["manualyClassified"]))
                            {
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " main.Core.NewMoviment(idDevice, verifyMethod, date, enrollNumber, attState, false, workCode, true);");
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " " + idDevice + " " + verifyMode + " " + date + " " + enrollNumber + " " + attState + " " + false + " " + workCode + " " + true);
                                // Compared with the device import, the two flags are swapped
                                // (false, then true), tnaEvent is -1, and the stored row's
                                // employee id and name are supplied.
                                Logic.Core.NewMoviment(idDevice, verifyMode, date, enrollNumber, attState, false, workCode, true, -1, drMov["idEmployees"].ToString(), drMov["name"].ToString());
                            }
                            else
                            {
                                Logic.Core.CheckMovementsParameters(drMov["idEmployees"].ToString(), workCode, date, idDevice, drMov["latitude"].ToString(), drMov["longitude"].ToString(), null, true);

                                Shared.Log.Debug((UseCloud ? ClientId : "") + " Moviment manualyClassified");
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " idDevice: " + idDevice + " verifyMethod: " + verifyMode + " date: " + date + " enrollNumber: " + enrollNumber + " attState: " + attState);
                            }
                        }
                        Logic.Parameters.ParametersDto.AutomaticRecalcData = original;
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error recalc moviments: " + ex.Message, ex);
            }
            finally
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Finish Recalc moviments " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }

        }

        /// <summary>
        /// Imports new records from every device in Logic.Parameters.AllDevices, one device at a
        /// time. Automatic recalculation is off during the loop.
        /// </summary>
        protected void ImportMovements(int daysBack)
        {
            try
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Start Import moviments " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                // When UseMonitor is set, the import does nothing.
                if (Logic.Parameters.ParametersDto.UseMonitor)
                {
                    Shared.Log.Info((UseCloud ? ClientId : "") + " Use of monitor is active, ignore import of moviments");
                    return;
                }

                bool original = Logic.Parameters.ParametersDto.AutomaticRecalcData;
                Logic.Parameters.ParametersDto.AutomaticRecalcData = false;

                for (int i = 0; i < Logic.Parameters.AllDevices.Count; i++)
                {
                    try
                    {
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " _logic.Parameters.AllDevices [" + i + "]");
                        // Locks the same device object that OnEachDevice locks, so a device job
                        // and this import never share one connection at the same time.
                        lock (Logic.Parameters.AllDevices[i]) this.VerifyNewMovsDevice((DeviceConnections.DeviceConnection)Logic.Parameters.AllDevices[i], daysBack);
                        Shared.Log.Debug(string.Format("{0} FormMain: after VerifyNewMovsDevice({1} )", UseCloud ? ClientId : "", i));
                    }
                    catch (Exception exInt)
                    {
                        // A failure on one device is logged and the loop continues with the next.
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Error trying to verify new movs in device id " + ((DeviceConnections.DeviceConnection)Logic.Parameters.AllDevices[i]).IdDevice + " name : " + ((DeviceConnections.DeviceConnection)Logic.Parameters.AllDevices[i]).Name, exInt);
                    }
                }

                Logic.Parameters.ParametersDto.AutomaticRecalcData = original;
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error import moviments, thread: " + ex.Message, ex);
            }
            finally
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + " Finish Import moviments " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        /// <summary>
        /// Maps each non-empty rhEmployeeNumber to its idEmployees. The first employee with a given
        /// number wins and later duplicates are ignored.
        /// </summary>
        public Hashtable LoadHashtableEmployeesTime()
        {
            Hashtable htAssiduity = new Hashtable();
            DataTable dtAllEmployees = Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false,false);
            try
            {
                if (dtAllEmployees == null)
                {
                    // A null list returns the empty table before Dispose is reached.
                    return htAssiduity;
                }
                Shared.Log.Debug((UseCloud ? ClientId : "") + " dtAllEmployees: " + dtAllEmployees.Rows.Count.ToString());
                foreach (DataRow dr in dtAllEmployees.Rows)
                {
                    try
                    {
                        string number = dr["rhEmployeeNumber"].ToString();
                        if (number != "")
                        {
                            if (!htAssiduity.ContainsKey(number))
                            {
                                htAssiduity.Add(number, dr["idEmployees"].ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Error: " + ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error Loading HashtableAssiduityEmployees in form Main! " + ex.Message, ex);
            }
            dtAllEmployees.Dispose();
            return htAssiduity;
        }

        /// <summary>
        /// Pulls one terminal's attendance log into MovimentsFromDevice, then classifies the stored
        /// records through NewMoviment and marks the accepted ones imported.
        /// </summary>
        public void VerifyNewMovsDevice(DeviceConnections.DeviceConnection device, int daysBack)
        {
            // In cloud demo mode, nothing is imported once the stored movement count exceeds the
            // licence limit. A count of -1 skips this check.
            if (UseCloud && Licence.CloudDemo)
            {
                int movCount = this.Logic.DbMethods.getMovimentsCount();
                if (movCount != -1)
                {
                    if (movCount > Licence.CloudDemoMovsLimit)
                    {
                        Shared.Log.Warn((UseCloud ? ClientId : "") + "Service in cloud demo mode, movement limit reached: " + Licence.CloudDemoMovsLimit);
                        return;
                    }
                }
            }

            Shared.Log.Info((UseCloud ? ClientId : "") + "(VerifyNewMovsDevice) Verifing new logs in device:" + device.Name);

            // The device is skipped, with a log line, when it is one of these three types, a
            // non-time device while OnlyTimeDevices is on, ADMS, disabled, or not answering ping
            // while CheckPing is on. Each of these returns happens before any connection is
            // opened.
            if (device.TimeTrackDeviceType == DeviceConnections.DeviceConnection.TimeTrackDevicesType.AttendanceMonitor || device.TimeTrackDeviceType == DeviceConnections.DeviceConnection.TimeTrackDevicesType.AttendanceMonitorM1 || device.TimeTrackDeviceType == DeviceConnections.DeviceConnection.TimeTrackDevicesType.ZktecoFacial)
            {
                Shared.Log.Info((UseCloud ? ClientId : "") + "USB device, not process");
                return;
            }
            else
            {
                if (OnlyTimeDevices)
                {
                    if (!device.IsTimeDevice)
                    {
                        Shared.Log.Info((UseCloud ? ClientId : "") + "Not time device");
                        return;
                    }
                }

                if (device.IsAdms)
                {
                    Shared.Log.Info((UseCloud ? ClientId : "") + "Device is ADMS, ignore import");
                    return;
                }

                if (!device.Enable)
                {
                    Shared.Log.Info((UseCloud ? ClientId : "") + "Device is disable, ignore import");
                    return;
                }

                if (CheckPing)
                {
                    if (!Utils.PingHost(device.Ip))
                    {
                        Shared.Log.Info((UseCloud ? ClientId : "") + "device not ping, ignore");
                        return;
                    }
                }
                else
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + "ignore ping to devices, connect anyway");
                }

                try
                {
                    if (!device.Connected)
                    {
                        Shared.Log.Debug((UseCloud ? ClientId : "") + "Device not connected, try to connect");
                        bool result = device.ConnectEthernet();

                        Shared.Log.Debug((UseCloud ? ClientId : "") + " result of the connect: " + result);
                    }

                    // Checked again because ConnectEthernet may have failed.
                    if (device.Connected)
                    {
                        DataTable deviceMovs = new DataTable();
                        int countMovs = 0;

                        // A zero result from GetDeviceStatus(6) disconnects and returns without
                        // reading the log. Any other value, negative ones included, reads it.
                        countMovs = device.GetDeviceStatus(6);

                        bool getByDate = false;
                        DateTime dateFrom = DateTime.Now;
                        DateTime dateTo = DateTime.Now;

                        if (countMovs != 0)
                        {
                            Shared.Log.Debug((UseCloud ? ClientId : "") + " countMovs: " + countMovs);
                            if (device.TimeTrackDeviceType == DeviceConnections.DeviceConnection.TimeTrackDevicesType.ZKTecoNatural)
                            {
                                // ZKTeco Natural devices wait three seconds, then use
                                // GetNewRecords instead of the general log.
                                Thread.Sleep(3000);

                                deviceMovs = device.GetNewRecords();
                            }
                            else
                            {

                                // Only ZKTeco Universal devices with daysBack above zero read by
                                // period, from daysBack days ago at midnight to now; every other
                                // device reads the whole log. getByDate, dateFrom and dateTo are
                                // reused for ClearLog, so the clear covers the same span.
                                if (device.TimeTrackDeviceType == DeviceConnections.DeviceConnection.TimeTrackDevicesType.ZKTecoUniversal)
                                {
                                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Device is ZK Universal");
                                    if (daysBack > 0)
                                    {
                                        getByDate = true;
                                        dateFrom = DateTime.Now.AddDays(-daysBack).Date;
                                        dateTo = DateTime.Now;

                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " get moviments per period, number days back: " + daysBack);
                                    }
                                }

                                deviceMovs = device.GetGeneralLogData(getByDate, dateFrom, dateTo);
                            }
                        }
                        else
                        {
                            device.Disconnect();
                            return;
                        }
                        
                        try
                        {

                            // The cutoff starts at a fixed early date and becomes the dwDate of
                            // the last record stored for this device. A future date is clamped to
                            // now, and TimeToCheckOnStart days are then taken off, so recent
                            // records are looked at again; with 1, a last record at 10:00 gives
                            // the previous day at 10:00.
                            DateTime newDeviceLastExportedMovDate = new DateTime(2000, 1, 1);

                            DataTable dtDeviceLastMoviment = Logic.DbMethods.GetMovimentsFromDevice(device.IdDevice, false, false, newDeviceLastExportedMovDate, newDeviceLastExportedMovDate);
                            if (dtDeviceLastMoviment != null && dtDeviceLastMoviment.Rows.Count > 0)
                            {
                                try
                                {
                                    newDeviceLastExportedMovDate = Convert.ToDateTime(dtDeviceLastMoviment.Rows[dtDeviceLastMoviment.Rows.Count - 1]["dwDate"]);
                                }
                                catch (Exception ex)
                                {
                                    Shared.Log.Error((UseCloud ? ClientId : "") + " ", ex);
                                }
                            }
                            if (newDeviceLastExportedMovDate > DateTime.Now)
                            {
                                newDeviceLastExportedMovDate = DateTime.Now;
                            }
                            newDeviceLastExportedMovDate = newDeviceLastExportedMovDate.AddDays(-Logic.Parameters.ParametersDto.TimeToCheckOnStart);

                            int moviments = 0;
                            bool batchesStored = true;

                            // Rows are selected by a text filter on dwDate, then each is checked
                            // again against the cutoff as a DateTime.
                            DataRow[] rows2 = deviceMovs.Select(string.Format("dwDate > '{0}'", Utils.DateTimeToString(newDeviceLastExportedMovDate)));
                            string queryLog = "SET DATEFORMAT ymd ";
                            foreach (DataRow row in rows2)
                            {
                                if (Convert.ToDateTime(row["dwDate"]) > newDeviceLastExportedMovDate)
                                {
                                    Shared.Log.Debug(string.Format("{0} dwEnrollNumber: {1}, dwVerifyMode: {2}, dwInOUTMode: {3}, dwWorkCode: {4}, dwDate: {5:yyyy-MM-dd HH:mm:ss.fff}, doorID: {6}, tnaEvent: {7}, eventType: {8} ",
                                        UseCloud ? ClientId : "",
                                        row["dwEnrollNumber"],
                                        row["dwVerifyMode"],
                                        row["dwInOUTMode"],
                                        row["dwWorkCode"],
                                        Convert.ToDateTime(row["dwDate"]),
                                        row["doorID"],
                                        row["tnaEvent"],
                                        row["eventType"]
                                        ));

                                    // The if not exists guard keeps a record re-read inside the
                                    // cutoff window from being stored twice. Every value passes
                                    // through EscapeSqlValue, and new rows are stored with
                                    // imported 0.
                                    queryLog += string.Format(@"
                                if not exists (select * from MovimentsFromDevice WHERE [idDevices] = '{0}' AND dwEnrollNumber = '{1}' AND dwVerifyMode = '{2}' AND dwInOUTMode = '{3}' AND dwWorkCode = '{4}' AND dwDate = '{5}' AND doorID = '{6}' AND tnaEvent = '{7}' AND eventType = '{8}')
                                INSERT INTO [MovimentsFromDevice] (idDevices, dwEnrollNumber, dwVerifyMode, dwInOUTMode, dwWorkCode, dwDate, doorID, tnaEvent, eventType, imported, createdAt) 
                                VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}');
                                ",
                                        EscapeSqlValue(device.IdDevice), EscapeSqlValue(row["dwEnrollNumber"].ToString()), EscapeSqlValue(row["dwVerifyMode"].ToString()), EscapeSqlValue(row["dwInOUTMode"].ToString()), EscapeSqlValue(row["dwWorkCode"].ToString()),
                                            Utils.DateTimeToString(Convert.ToDateTime(row["dwDate"])), EscapeSqlValue(row["doorID"].ToString()), EscapeSqlValue(row["tnaEvent"].ToString()), EscapeSqlValue(row["eventType"].ToString()),
                                            0, Utils.DateTimeNowToString());
                                    moviments = moviments + 1;
                                    // Every 100 statements the batch runs and the text restarts
                                    // with the date-format prefix. batchesStored stays true only
                                    // if every batch returned a non-negative result.
                                    if (moviments >= 100)
                                    {
                                        batchesStored &= Logic.DbMethods.ExecuteQueries(queryLog, true) >= 0;
                                        moviments = 0;
                                        queryLog = "SET DATEFORMAT ymd ";
                                    }
                                }
                            }

                            // The last partial batch runs first in this condition. The device log
                            // is cleared only when that batch and all earlier ones stored and the
                            // device is set to delete after import, so a failed store leaves the
                            // records on the device.
                            if (this.Logic.DbMethods.ExecuteQueries(queryLog, true) >= 0 && batchesStored)
                            {
                                if (device.DeleteMovimentsAfterImport)
                                {
                                    device.ClearLog(getByDate, dateFrom, dateTo);
                                }
                            }

                            // deviceMovs is replaced by records read back from the table, with
                            // true as the second argument, so the next phase works from stored
                            // rows rather than from the device's data.
                            deviceMovs = Logic.DbMethods.GetMovimentsFromDevice(device.IdDevice, true, false, newDeviceLastExportedMovDate, newDeviceLastExportedMovDate);
                        }
                        catch (Exception ex)
                        {
                            // If anything in this block throws, deviceMovs still holds the rows
                            // read from the device.
                            Shared.Log.Error((UseCloud ? ClientId : "") + " ", ex);
                        }

                        // A second cutoff, taken from the device's last movement.
                        // default(DateTime) means none was found, and then no filtering happens.
                        DataTable dt = Logic.DbMethods.GetDeviceLastMoviment(device.IdDevice);
                        DateTime lastExportedMovDate = new DateTime();

                        if (dt != null)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                try
                                {
                                    lastExportedMovDate = Convert.ToDateTime(dt.Rows[0]["date"]);
                                }
                                catch (Exception ex)
                                {
                                    Shared.Log.Error((UseCloud ? ClientId : "") + " Error converting last log moviment date:" + dt.Rows[0]["date"].ToString(), ex);
                                }
                            }
                            else
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Not exist any moviment for the device");
                            }
                        }
                        else
                        {
                            Shared.Log.Error((UseCloud ? ClientId : "") + " Error selecting last device moviment.");
                        }

                        if (lastExportedMovDate != new DateTime())
                        {
                            if (lastExportedMovDate > DateTime.Now)
                            {
                                lastExportedMovDate = DateTime.Now;
                            }
                            // TimeToCheckOnStart is taken off here and again in the filter, so the
                            // window reaches back twice that many days; with 1, it starts two days
                            // before the last movement.
                            lastExportedMovDate = lastExportedMovDate.AddDays(-Logic.Parameters.ParametersDto.TimeToCheckOnStart);
                            string filter = "dwDate > '" + lastExportedMovDate.AddDays(-Logic.Parameters.ParametersDto.TimeToCheckOnStart).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            Shared.Log.Debug((UseCloud ? ClientId : "") + " strSQL to verifyNewMovsDevices : " + filter);
                            if (deviceMovs != null && deviceMovs.Rows.Count > 0)
                            {
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " deviceMovs.Count : " + deviceMovs.Rows.Count);
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " dwDate : " + deviceMovs.Rows[deviceMovs.Rows.Count - 1]["dwDate"]);
                                DataRow[] dr = deviceMovs.Select(filter);
                                // Copies the matching rows into a table with the same columns.
                                deviceMovs = ConvertDataRowToTable(dr, deviceMovs);
                                Shared.Log.Debug((UseCloud ? ClientId : "") + " deviceMovs.Count : " + deviceMovs.Rows.Count);
                            }
                            else
                            {
                                Shared.Log.Error((UseCloud ? ClientId : "") + " deviceMovs = dev.GetGeneralLogData() has return null or not have movs!");
                            }
                        }

                        string query = "SET DATEFORMAT ymd ";

                        for (int i = 0; i < deviceMovs.Rows.Count; i++)
                        {
                            try
                            {
                                // tnaEvent stays -1 when the column is missing or not a number.
                                int tnaEvent = -1;
                                try
                                {
                                    tnaEvent = Convert.ToInt32(deviceMovs.Rows[i]["tnaEvent"]);
                                }
                                catch
                                {
                                }

                                // A true result from NewMoviment queues the record's imported
                                // flag. A record that returns false stays unimported.
                                if (Logic.Core.NewMoviment(device.IdDevice,
                                        Convert.ToInt32(deviceMovs.Rows[i]["dwVerifyMode"]),
                                        Convert.ToDateTime(deviceMovs.Rows[i]["dwDate"]),
                                        Convert.ToInt32(deviceMovs.Rows[i]["dwEnrollNumber"]),
                                        Convert.ToInt32(deviceMovs.Rows[i]["dwInOUTMode"]),
                                        true,
                                        deviceMovs.Rows[i]["dwWorkCode"].ToString(),
                                        false,
                                        tnaEvent,
                                        "",
                                        ""
                                     ))
                                {
                                    // The update matches on device, enrolment number and dwDate
                                    // only, so it marks every stored record with that key.
                                    query += string.Format("UPDATE [MovimentsFromDevice] SET imported = 1, description = '{0}', updatedAt = '{1}' WHERE idDevices = '{2}' AND dwEnrollNumber = '{3}' AND dwDate = '{4}';\n",
                                        "Movimento importado com sucesso", Utils.DateTimeNowToString(), EscapeSqlValue(device.IdDevice), EscapeSqlValue(deviceMovs.Rows[i]["dwEnrollNumber"].ToString()), Utils.DateTimeToString(Convert.ToDateTime(deviceMovs.Rows[i]["dwDate"])));
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one record is logged and the remaining records are
                                // still processed.
                                Shared.Log.Error((UseCloud ? ClientId : "") + " Error loading mov from device.", ex);
                            }
                        }

                        // All imported flags are written in one batch after the loop.
                        Logic.DbMethods.ExecuteQueries(query, true);
                    }
                    else
                    {
                        Shared.Log.Info("The device " + device.Name + " is not connected and cant be syncronized.");
                    }
                }
                catch (Exception ex)
                {
                    Shared.Log.Error((UseCloud ? ClientId : "") + " Error VerifyNewMovsDevice: " + ex.Message, ex);
                }

                try
                {
                    // Runs after every path that reached the connect step. Clearing Connected
                    // makes the next run connect again.
                    device.Disconnect();
                    device.Connected = false;
                }
                catch (Exception ex)
                {
                    Shared.Log.Error((UseCloud ? ClientId : "") + " ", ex);
                }
            }
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a value stays one SQL string literal; a'b becomes a''b.
            // Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private DataTable ConvertDataRowToTable(DataRow[] results, DataTable orig)
        {

            try
            {
                // Clone copies the columns without rows, and ImportRow adds copies of the matches.
                // Null is returned if copying fails.
                DataTable resultTable = orig.Clone();
                foreach (DataRow row in results)
                {
                    resultTable.ImportRow(row);
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error converting ConvertDataRowToTable on Verify new movs!!!!!", ex);
                return null;
            }
        }

        private void ExportMovementsTalentia(DataRow serviceRow)
        {
            try
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Start export movements Talentia" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                string url = serviceRow["apiUrl"].ToString();
                string login = serviceRow["sqlLogin"].ToString();
                string password = serviceRow["sqlPass"].ToString();

                // The URL, login and password must all be non-empty, or the export only logs and
                // returns.
                if (url == "" || login == "" || password == "")
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Employees Talentia: url, login or password invalid ");
                    return;
                }
                   // Sends the movements not yet exported for the row's selected employees, then
                   // flags them as exported.
                   TalentiaExportMovements( url, login, password, GetEmployees(serviceRow));
               
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error " + ex.Message, ex);
            }
            finally
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Finish export movements Talentia " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }
}
