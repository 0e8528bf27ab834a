using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Web.Script.Serialization;

namespace DeviceConnections
{
    /// <summary>
    /// A terminal or relay board. The vendor SDKs can't be had, so every network connector speaks one plain line protocol
    /// over TCP at Ip:Port (stubs/Terminal): one request line, one JSON answer line ({"ok":..., ...}).
    /// Connectors without a device (USB readers, PC and mobile clock-in points) answer as a connected device with no records.
    /// </summary>
    public abstract class DeviceConnection
    {
        public enum TimeTrackDevicesType { ZK, ZKBIO, ZKNEW, ZKInBioWEB, ZKTecoNatural, ZKTecoUniversal, ZktecoFacial, ANVIZ, ANVIZ_LIB, KMTronic, AttendanceMonitor, AttendanceMonitorM1, FKT58T, Suprema, PC, Mobile }

        static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        readonly bool hasDevice;
        TcpClient client;
        StreamReader reader;
        StreamWriter writer;

        protected DeviceConnection(TimeTrackDevicesType type, bool hasDevice)
        {
            TimeTrackDeviceType = type;
            this.hasDevice = hasDevice;
        }

        public TimeTrackDevicesType TimeTrackDeviceType { get; }
        public string IdDevice { get; internal set; }
        public string Name { get; internal set; }
        public string Location { get; internal set; }
        public string Ip { get; internal set; }
        public int Port { get; internal set; }
        public bool Enable { get; set; }
        public bool Connected { get; set; }
        public bool IsTimeDevice { get; internal set; }
        public bool IsAccessDevice { get; internal set; }
        public bool IsAdms { get; internal set; }
        public DeviceOptions Options { get; internal set; }
        public bool DeleteMovimentsAfterImport => Options.DeleteMovimentsAfterImport;

        public bool ConnectEthernet()
        {
            Disconnect();
            if (!hasDevice)
            {
                return Connected = true;
            }
            try
            {
                client = new TcpClient(Ip, Port);
                reader = new StreamReader(client.GetStream());
                writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                return Connected = Ok(Ask("CONNECT"));
            }
            catch (SocketException)
            {
                Disconnect();
                return false;
            }
        }

        public void Disconnect()
        {
            client?.Close();
            client = null;
            writer = null;
            Connected = false;
        }

        /// <summary>ZK numbering: 2 = users, 6 = attendance records.</summary>
        public int GetDeviceStatus(int what)
        {
            return Ask("STATUS " + what).TryGetValue("value", out object value) ? Convert.ToInt32(value) : 0;
        }

        public DataTable GetGeneralLogData(bool byDate, DateTime from, DateTime to) => Logs(Ask("LOGS" + Range(byDate, from, to)));

        public DataTable GetNewRecords() => Logs(Ask("NEWLOGS"));

        public bool ClearLog(bool byDate, DateTime from, DateTime to) => Ok(Ask("CLEAR" + Range(byDate, from, to)));

        public bool SetDeviceTime(DateTime time) => Ok(Ask("TIME " + time.ToString("s")));

        public bool UnlockDoor(int seconds, int relay) => Ok(Ask("UNLOCK " + seconds + " " + relay));

        /// <summary>backupNumber 12 = all data of the user (ZK numbering).</summary>
        public bool DeleteEnrollData(int enrollNumber, int backupNumber) => Ok(Ask("DELUSER " + enrollNumber + " " + backupNumber));

        public void RefreshData() => Ask("REFRESH");

        /// <summary>The vendor SDK start (Suprema); the line protocol has nothing to start.</summary>
        public void InitSDK()
        {
        }

        Dictionary<string, object> Ask(string request)
        {
            if (!hasDevice)
            {
                return new Dictionary<string, object>();
            }
            StreamWriter w = writer ?? throw new InvalidOperationException(Name + " is not connected");
            lock (w)
            {
                w.WriteLine(request);
                return (Dictionary<string, object>)Json.DeserializeObject(reader.ReadLine() ?? throw new IOException(Name + " closed the connection"));
            }
        }

        static bool Ok(Dictionary<string, object> answer) => answer.TryGetValue("ok", out object ok) && (bool)ok;

        static string Range(bool byDate, DateTime from, DateTime to) => byDate ? " " + from.ToString("s") + " " + to.ToString("s") : "";

        static DataTable Logs(Dictionary<string, object> answer)
        {
            var table = new DataTable("logs");
            table.Columns.Add("dwEnrollNumber", typeof(int));
            table.Columns.Add("dwVerifyMode", typeof(int));
            table.Columns.Add("dwInOUTMode", typeof(int));
            table.Columns.Add("dwWorkCode", typeof(string));
            table.Columns.Add("dwDate", typeof(DateTime));
            table.Columns.Add("doorID", typeof(int));
            table.Columns.Add("tnaEvent", typeof(int));
            table.Columns.Add("eventType", typeof(int));
            if (answer.TryGetValue("logs", out object logs))
            {
                foreach (Dictionary<string, object> p in (object[])logs)
                {
                    table.Rows.Add(p["enroll"], p["verify"], p["inout"], p["workCode"], DateTime.Parse((string)p["date"], CultureInfo.InvariantCulture), p["door"], p["tna"], p["eventType"]);
                }
            }
            return table;
        }
    }

    /// <summary>The arguments every factory of SuportedDevices ends with; the meaning of the last two is not known from the callers.</summary>
    public record DeviceOptions(bool DeleteMovimentsAfterImport, bool IsIntegrated, bool NeedCardConversion, bool NeedSentTwoCards, int NumberToAddTwoCards, bool UseGroups,
        int AddHoursInDaylightSavings, int DeviceTimeZone, int AddToDSTime, bool TimeAndAccessMovementDefinedInDevice, bool ExclusiveTaskDevice, int ExtraNumber, bool ExtraFlag);
}

namespace System.Runtime.CompilerServices
{
    static class IsExternalInit
    {
    }
}
