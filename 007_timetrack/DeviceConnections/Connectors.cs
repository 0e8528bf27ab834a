namespace DeviceConnections
{
    /// <summary>ZKTeco terminals and the FKT58T (password, device number, serial number).</summary>
    public abstract class ZkConnector : DeviceConnection
    {
        protected ZkConnector(TimeTrackDevicesType type, bool hasDevice = true) : base(type, hasDevice) { }
        public int Password { get; internal set; }
        public int Number { get; internal set; }
        public object Sdk { get; internal set; }
        public string SerialNumber { get; internal set; }
    }

    public class ZkRfidDevice : ZkConnector { public ZkRfidDevice() : base(TimeTrackDevicesType.ZK) { } }
    public class ZkBioDevice : ZkConnector { public ZkBioDevice() : base(TimeTrackDevicesType.ZKBIO) { } }
    public class ZkIClockDevice : ZkConnector { public ZkIClockDevice() : base(TimeTrackDevicesType.ZKTecoNatural) { } }
    public class ZkIClockWorkCodeDevice : ZkConnector { public ZkIClockWorkCodeDevice() : base(TimeTrackDevicesType.ZKTecoNatural) { } }
    public class ZkNewDevice : ZkConnector { public ZkNewDevice() : base(TimeTrackDevicesType.ZKNEW) { } }
    public class ZKiFaceConnector : ZkConnector { public ZKiFaceConnector() : base(TimeTrackDevicesType.ZktecoFacial) { } }
    public class ZkUniversalConnector : ZkConnector { public ZkUniversalConnector() : base(TimeTrackDevicesType.ZKTecoUniversal) { } }
    public class FKT58TConnector : ZkConnector { public FKT58TConnector() : base(TimeTrackDevicesType.FKT58T) { } }
    /// <summary>USB reader: no device behind it, answers as a device with no records.</summary>
    public class ZkUSBBioDevice : ZkConnector { public ZkUSBBioDevice() : base(TimeTrackDevicesType.AttendanceMonitor, false) { } }
    /// <summary>USB reader: no device behind it, answers as a device with no records.</summary>
    public class ZkUSB_v10_Connector : ZkConnector { public ZkUSB_v10_Connector() : base(TimeTrackDevicesType.AttendanceMonitorM1, false) { } }

    public class ZKInBioConnector : ZkConnector
    {
        public ZKInBioConnector() : base(TimeTrackDevicesType.ZKInBioWEB) { }
        public string ExtraText { get; internal set; }
        public bool ExtraFlag { get; internal set; }
        public int ExtraNumber { get; internal set; }
    }

    public class KMTronicConector : DeviceConnection
    {
        public KMTronicConector() : base(TimeTrackDevicesType.KMTronic, true) { }
        public string Login { get; internal set; }
        public string Password { get; internal set; }
    }

    /// <summary>Anviz terminals; Port is the Devices row's portNumber.</summary>
    public abstract class AnvizDevice : DeviceConnection
    {
        protected AnvizDevice(TimeTrackDevicesType type) : base(type, true) { }
        public int Password { get; internal set; }
        public string IpServer { get; internal set; }
        /// <summary>The serial number (AnvizConnector) or the device number (T50).</summary>
        public int DeviceNumber { get; internal set; }
        public int TimerInterval { get; internal set; }
        public int AnvizMode { get; internal set; }
    }

    public class AnvizConnector : AnvizDevice { public AnvizConnector() : base(TimeTrackDevicesType.ANVIZ) { } }
    public class AnvizConnectorT50 : AnvizDevice { public AnvizConnectorT50() : base(TimeTrackDevicesType.ANVIZ_LIB) { } }

    public abstract class SupremaDevice : DeviceConnection
    {
        protected SupremaDevice(bool hasDevice = true) : base(TimeTrackDevicesType.Suprema, hasDevice) { }
        public uint SerialNumber { get; internal set; }
        public int TimerInterval { get; internal set; }
        public int SupremaMode { get; internal set; }
        public SupremaServer.SupremaServer Server { get; internal set; }
    }

    public class SupremaConnector : SupremaDevice { }
    public class SupremaBioLiteConnector : SupremaDevice { }
    public class SupremaBioEntryConnector : SupremaDevice { }
    public class SupremaXpassConnector : SupremaDevice { }
    public class SupremaBiostation2Connector : SupremaDevice { }
    public class SupremaFaceStationConnector : SupremaDevice { }
    public class SupremaFirmware2Connector : SupremaDevice { public bool ExtraFlag { get; internal set; } }
    /// <summary>USB reader: no device behind it, answers as a device with no records.</summary>
    public class SupremaUSBConnector : SupremaDevice { public SupremaUSBConnector() : base(false) { } }

    /// <summary>Software clock-in points (a PC, a phone): no device behind them, they answer as a device with no records.</summary>
    public abstract class ClockInPoint : DeviceConnection
    {
        protected ClockInPoint(TimeTrackDevicesType type) : base(type, false) { }
        public string Code { get; internal set; }
    }

    public class PCConnector : ClockInPoint { public PCConnector() : base(TimeTrackDevicesType.PC) { } }
    public class MobileConnector : ClockInPoint { public MobileConnector() : base(TimeTrackDevicesType.Mobile) { } }
}

namespace SupremaServer
{
    /// <summary>Handed to each Suprema connector by the service; the vendor server mode has nothing to hold here.</summary>
    public class SupremaServer
    {
    }
}
