/*
 * Provides the program's single log4net logger, built once when the class is first used. If the
 * assembly's repository is not configured yet, the code first applies the XML configuration. It
 * attaches its own rolling file appender only when that configuration leaves the root logger with
 * no appenders.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace time.track.utils
{
    /// <summary>
    /// The program's log. Written to Logs/timetrack.log beside the program unless the configuration sets up log4net.
    /// </summary>
    public class Shared
    {
        public const string ERRORMSG = "An error occurred";

        public static readonly ILog Log = CreateLog();

        static ILog CreateLog()
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Shared).Assembly);
            // A repository that is already configured is left exactly as it is.
            if (!hierarchy.Configured)
            {
                log4net.Config.XmlConfigurator.Configure(hierarchy);
                // The fallback applies when the XML configuration declares no appenders for the
                // root.
                if (!hierarchy.Root.Appenders.GetEnumerator().MoveNext())
                {
                    var layout = new PatternLayout("%date [%thread] %-5level %message%newline%exception");
                    layout.ActivateOptions();
                    // Keeps up to 10 rolled-over files of 10MB each beside the current one.
                    var appender = new RollingFileAppender
                    {
                        File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "timetrack.log"),
                        AppendToFile = true,
                        Layout = layout,
                        MaxSizeRollBackups = 10,
                        MaximumFileSize = "10MB"
                    };
                    appender.ActivateOptions();
                    hierarchy.Root.AddAppender(appender);
                    hierarchy.Root.Level = log4net.Core.Level.Debug;
                    // Marks the repository as configured so that later checks do not configure it
                    // again.
                    hierarchy.Configured = true;
                }
            }
            // The logger named timetrack inherits the root's appenders and Debug level.
            return LogManager.GetLogger(typeof(Shared).Assembly, "timetrack");
        }
    }
}
