using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Hosting;
using time.track.logic;

namespace TimeLogic
{
    /// <summary>
    /// The portal's session object (Session["timeTrackLogic"]): the signed-in user's Logic and the portal settings from web.config appSettings.
    /// </summary>
    public class TimeTrack
    {
        public Logic Logic { get; }
        public Licence fLicence { get; } = new Licence();
        public string PortalUrl { get; }
        public string ExcelPath { get; }
        public string ExcelUrl { get; }
        public string TempPath { get; } = Setting("TempPath");
        public DataTable GridDataTable { get; set; }

        public TimeTrack()
        {
            Logic = new Logic(Setting("ClientId"), Setting("PicturesPath"), Setting("ConnectionString"), IsCloud(), HttpRuntime.BinDirectory, Setting("Language"), Setting("AppVersion"));
            Logic.LoadParameters(Setting("PicturesPath"));
            PortalUrl = HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + VirtualPathUtility.ToAbsolute("~/");
            ExcelUrl = VirtualPathUtility.ToAbsolute(Setting("ExcelUrl"));
            ExcelPath = HostingEnvironment.MapPath(Setting("ExcelUrl"));
            Directory.CreateDirectory(ExcelPath);
        }

        public bool IsCloud()
        {
            return Setting("UseCloud") == "true";
        }

        static string Setting(string name)
        {
            return ConfigurationManager.AppSettings[name] ?? "";
        }
    }

    /// <summary>
    /// Stands in for the IntelliLock licensing library, which can't be had: no licence is ever loaded, so every licensed module answers unlicensed.
    /// </summary>
    public class Licence
    {
        public bool ModuleExportation { get; }
    }
}
