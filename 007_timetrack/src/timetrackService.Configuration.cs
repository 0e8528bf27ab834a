/*
 * Holds the service's settings and shared state and builds its Logic instance. The constructor
 * copies every flag, number and path from appSettings once into readonly fields. It then picks a
 * connection string from the decoded AppSettings.txt or the SqlConnectionString setting, and
 * builds Logic and the SAP importer from it. LoadParameters later loads runtime parameters, the
 * acting user and the devices through that same Logic.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Threading;
using time.track.logic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

namespace time.track
{
    partial class timetrackService
    {
        public string ClientId { get; }
        public bool UseCloud { get; }
        public string SqlConnectionString { get; }
        public Logic Logic { get; }

        private readonly string picturesLocation;
        /// <summary>
        /// SynchronizedCollection locks each single call; a check followed by an add spans two
        /// calls and is not covered by that lock.
        /// </summary>
        private readonly SynchronizedCollection<string> RunningServices = new SynchronizedCollection<string>();
        private readonly SapImport sap;
        /// <summary>
        /// Report tables that the reports branch of ProcessEmployeesAlerts appends rows to.
        /// </summary>
        private DataTable _dtEmployeesReport, _dtAccessReport, _dtEmployeesMissingSchedule;
        private Thread workerThread;
        private ManualResetEvent m_shutdownEvent;
        private DateTime threadStarted, runningDate, lastSgmImportEmployees;
        private DateTime lastSgmSend = new DateTime(2023, 6, 1);

        private readonly bool CloseDays, NeedToProcessPlayAlarm, NeedNetworkCredentials, OnlyTimeDevices, CheckPing, NeedToProcessSAPWS, ForceAbort;
        private readonly int TimeToKillThread;
        private readonly string FolderSAPIn, NetworkCredentialsLogin, NetworkCredentialsDomain, NetworkCredentialsPassword, ExcelLocation, URLSgmApi,
            HydraSgmServer, HydraSgmDatabase, HydraSgmLogin, HydraSgmPassword, SapWsLogin, SapWsPassword;

        public timetrackService(string clientId)
        {
            ClientId = clientId;
            // Any id other than the empty string selects cloud mode, and that includes null.
            UseCloud = clientId != "";
            NameValueCollection settings = ConfigurationManager.AppSettings;
            picturesLocation = settings["PicturesLocation"] ?? "";
            CloseDays = SharedUtils.GetBool(settings["CloseDays"]);
            NeedToProcessPlayAlarm = SharedUtils.GetBool(settings["NeedToProcessPlayAlarm"]);
            NeedNetworkCredentials = SharedUtils.GetBool(settings["NeedNetworkCredentials"]);
            OnlyTimeDevices = SharedUtils.GetBool(settings["OnlyTimeDevices"]);
            CheckPing = SharedUtils.GetBool(settings["CheckPing"]);
            NeedToProcessSAPWS = SharedUtils.GetBool(settings["NeedToProcessSAPWS"]);
            ForceAbort = SharedUtils.GetBool(settings["ForceAbort"]);
            TimeToKillThread = SharedUtils.GetInt(settings["TimeToKillThread"]);
            FolderSAPIn = settings["FolderSAPIn"] ?? "";
            NetworkCredentialsLogin = settings["NetworkCredentialsLogin"] ?? "";
            NetworkCredentialsDomain = settings["NetworkCredentialsDomain"] ?? "";
            NetworkCredentialsPassword = settings["NetworkCredentialsPassword"] ?? "";
            ExcelLocation = settings["ExcelLocation"] ?? "";
            URLSgmApi = settings["URLSgmApi"] ?? "";
            HydraSgmServer = settings["HydraSgmServer"] ?? "";
            HydraSgmDatabase = settings["HydraSgmDatabase"] ?? "";
            HydraSgmLogin = settings["HydraSgmLogin"] ?? "";
            HydraSgmPassword = settings["HydraSgmPassword"] ?? "";
            SapWsLogin = settings["SapWsLogin"] ?? "";
            SapWsPassword = settings["SapWsPassword"] ?? "";

            // AppSettings.txt (as CheckCloud reads it): [0] the site's database, [2] the accounts database.
            string path = Path.GetDirectoryName(typeof(timetrackService).Assembly.Location);
            string file = Path.Combine(path, "AppSettings.txt");
            // When the file exists, Split yields at least one element. Outside cloud mode
            // values[0] is then used even if it is empty, so the SqlConnectionString setting is
            // read only when the file is missing. In cloud mode, fewer than three parts give an
            // empty string.
            string[] values = File.Exists(file) ? Globals.Decode(File.ReadAllText(file), path).Split('|') : new string[0];
            string connection = UseCloud ? (values.Length > 2 ? values[2] : "") : (values.Length > 0 ? values[0] : settings["SqlConnectionString"] ?? "");

            // Logic has to exist before the next two lines: the public connection string is read
            // back from its DbMethods, and SapImport is given that same DbMethods.
            Logic = new Logic(clientId, picturesLocation, connection, UseCloud, path, settings["Language"] ?? "", typeof(timetrackService).Assembly.GetName().Version.ToString());
            SqlConnectionString = Logic.DbMethods.ConnectionString;
            sap = new SapImport(Logic.DbMethods);
        }

        private void LoadParameters()
        {
            Logic.LoadParameters(picturesLocation);
            // Core works as the signed-in user (statistics, automatic movements): the service's.
            Logic.EmployeeDetails = Logic.EmployeeDetails ?? new time.track.logic.Dtos.EmployeeDetailsDto { User = new time.track.logic.Dtos.UserDto { IdUsers = Guid.Parse(AdminUser) } };
            LoadDevices();
        }
    }
}
