/*
 * Runs a per-account processing job once a minute, either as a Windows service or interactively
 * from a console. Start builds the list of services from the cloud account list and drops any
 * without a SQL connection string. It then waits until the next whole minute and drives
 * CheckStatus from a timer. Start blocks until the shared autoEvent is set by Stop or by the
 * service's OnStop.
 */
using static time.track.utils.Shared;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace time.track
{
    class Program
    {
        /// <summary>
        /// Filled by Start and read by every timer tick, so ticks see only services that survived
        /// the connection-string filter.
        /// </summary>
        private static readonly List<timetrackService> listServices = new List<timetrackService>();
        private static AutoResetEvent autoEvent;
        public const string ServiceName = "timetrack_Service";

        [STAThread]
        static void Main()
        {
            if (Environment.UserInteractive)
            {
                Start("console mode");
                Stop();
            }
            else
                using (var daemon = new Service())
                    ServiceBase.Run(daemon);
        }
        static void Start(string startMode)
        {
            autoEvent = new AutoResetEvent(false);

            // get all customers from cloud
            if (timetrackService.CheckCloud(out List<string> lstAccountsAndService)) // read all customers from cloud
            {
                // Each entry is expected as "account|flag"; entries without a '|' are skipped.
                foreach (var account in lstAccountsAndService)
                {
                    Log.Info(account);
                    var strings = account.Split('|');
                    if (strings.Length > 1)
                    {
                        // Convert.ToBoolean accepts only "True" or "False" (any case) and throws
                        // FormatException otherwise, which aborts Start.
                        if (Convert.ToBoolean(strings[1]))
                        {
                            Log.Info($"Start service for account: {strings[0]}");
                            // create service for customer
                            listServices.Add(new timetrackService(strings[0]));
                        }
                        else
                        {
                            Log.Info($"Account, does not have service on cloud: {strings[0]}");
                            new timetrackService(strings[0]);
                        }
                    }
                }
            }
            else
                listServices.Add(new timetrackService(""));

            // Iterates a copy so that Remove inside the loop does not invalidate the enumerator.
            foreach (var service in listServices.ToArray())
            {
                if (string.IsNullOrEmpty(service.SqlConnectionString))
                {
                    Log.Info($"Client {service.ClientId} does not have a database or it is invalid!");
                    listServices.Remove(service);
                }
            }

            Log.Info("Starting " + startMode);
            // Aligns the first tick to second 0: at 12:00:45 this sleeps 15 s, while at exactly
            // 12:00:00 it sleeps a full 60 s.
            var seconds = 60 - DateTime.Now.Second;
            Log.Debug($"Sleep for(seconds), to start at 0s: {seconds}");
            Thread.Sleep(seconds * 1000);
            var stateTimer = new Timer(CheckStatus, autoEvent, 0, 60000);
            // Blocks here until autoEvent is set, then disposes the timer so no further ticks
            // fire.
            autoEvent.WaitOne();
            stateTimer.Dispose();
        }
        static void Stop()
        {
            autoEvent.Set();
        }
        public static void CheckStatus(Object stateInfo)
        {
            try
            {
                var tasks = new List<Task>();
                foreach (var service in listServices)
                {
                    // Each service runs on the thread pool, and its exceptions are logged per
                    // service so one failure does not stop the others.
                    var task = Task.Run(() =>
                    {
                        try
                        {
                            if (service.UseCloud)
                            {
                                Log.Info($"Check status of client: " + service.ClientId);
                            }
                            service.ProcessService();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("", ex);
                        }
                    });
                    tasks.Add(task);
                }

                // Waits for every service before the callback returns; the timer still fires every
                // 60 s, so a slow round can overlap the next one.
                Task.WaitAll(tasks.ToArray());
            }
            catch (Exception exception)
            {
                Log.Error("", exception);
            }
        }
        public class Service : ServiceBase
        {
            private readonly ManualResetEvent _shutdownEvent = new ManualResetEvent(false);
            private Thread _thread;
            public Service()
            {
                ServiceName = Program.ServiceName;
            }
            protected override void OnStart(string[] args)
            {
                // A background thread keeps OnStart from blocking the service controller and does
                // not hold the process open once the service stops.
                _thread = new Thread(() => { Program.Start("service mode"); }) { Name = "ServiceThread", IsBackground = true };
                _thread.SetApartmentState(ApartmentState.STA);
                _thread.Start();
            }
            protected override void OnStop()
            {
                _shutdownEvent.Set();
                // Releases the WaitOne in Start so that the timer is disposed and the service
                // thread exits.
                autoEvent.Set();
            }
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _shutdownEvent.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
