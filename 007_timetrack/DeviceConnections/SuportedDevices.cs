/*
 * Turns a device record's loose settings into a configured connector object. Each public factory
 * creates one concrete connector, sets any type-specific values in an object initializer, packs
 * the trailing settings into a new DeviceOptions, and passes everything to one of three private
 * helpers. Zk and Suprema assign the fields of their family and then call Set, which fills the
 * DeviceConnection base fields and returns the same instance it received, so the caller gets the
 * concrete type back. No state is kept between calls. Enable comes from the caller only on the
 * ZK-family and KMTronic paths; the Anviz, Suprema, USB Suprema, PC and Mobile paths always pass
 * true.
 */
namespace DeviceConnections
{
    /// <summary>Builds the connector of each terminal type (LoadDevices picks the factory by Devices.type); every factory ends with the DeviceOptions arguments.</summary>
    public static class SuportedDevices
    {
        /// <summary>
        /// Network ZK-family factory: password and number go to the ZkConnector fields, isAdms, sdk
        /// and serialNumber are stored as given, and enable is honoured. DeviceOptions takes its
        /// thirteen values by position in exactly this parameter order, so swapping two arguments
        /// of the same type, such as dstHours and timeZone, still compiles and quietly changes the
        /// settings.
        /// </summary>
        public static ZkRfidDevice ZkRfidDevice(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkRfidDevice(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same parameter list and path as the RFID factory; only the concrete type differs, and
        /// because Zk is generic the caller receives a ZkBioDevice without a cast.
        /// </summary>
        public static ZkBioDevice ZkBioDevice(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkBioDevice(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Identical wiring again; ZkIClockDevice has to derive from ZkConnector, otherwise the
        /// call to Zk with its type constraint would not compile.
        /// </summary>
        public static ZkIClockDevice ZkIClockDevice(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkIClockDevice(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Built the same way as the plain iClock factory; this factory sets no field that the
        /// plain one does not.
        /// </summary>
        public static ZkIClockWorkCodeDevice ZkIClockWorkCodeDevice(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkIClockWorkCodeDevice(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same fields and path as the other network ZK factories, with ZkNewDevice as the concrete
        /// type.
        /// </summary>
        public static ZkNewDevice ZkNewDevice(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkNewDevice(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Goes through Zk like the Device-named factories even though its name ends in Connector;
        /// the helper called, not the name, decides which fields are set.
        /// </summary>
        public static ZKiFaceConnector ZKiFaceConnector(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZKiFaceConnector(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same network ZK path; serialNumber, sdk and isAdms are stored exactly as passed.
        /// </summary>
        public static ZkUniversalConnector ZkUniversalConnector(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkUniversalConnector(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, serialNumber,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// USB-style signature with no isAdms, sdk or serialNumber: Zk receives false, null and
        /// null for them. ip and port are still accepted and stored by Set.
        /// </summary>
        public static ZkUSBBioDevice ZkUSBBioDevice(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkUSBBioDevice(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, false, null, null,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Uses the USB-style signature and is also built through Zk, so FKT58TConnector must be a
        /// ZkConnector. IsAdms ends up false and Sdk and SerialNumber null.
        /// </summary>
        public static FKT58TConnector FKT58TConnector(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new FKT58TConnector(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, false, null, null,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same USB-style path as the two factories above, with enable still taken from the caller.
        /// </summary>
        public static ZkUSB_v10_Connector ZkUSB_v10_Connector(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZkUSB_v10_Connector(), idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, false, null, null,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// The parameter order differs from every other ZK factory: inBioText and inBioFlag sit
        /// between number and isTimeDevice, and inBioNumber sits after deleteAfterImport, so
        /// positional callers must follow this list. The inBio values go onto the connector's
        /// ExtraText, ExtraFlag and ExtraNumber in the initializer, before Zk runs, while
        /// extraNumber and extraFlag still go into DeviceOptions; the two sets are separate.
        /// SerialNumber is always null here.
        /// </summary>
        public static ZKInBioConnector ZKInBioConnector(string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, string inBioText, bool inBioFlag, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk,
            bool deleteAfterImport, int inBioNumber, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Zk(new ZKInBioConnector { ExtraText = inBioText, ExtraFlag = inBioFlag, ExtraNumber = inBioNumber }, idDevice, name, location, password, ip, port, enable, number, isTimeDevice, isAccessDevice, isAdms, sdk, null,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Skips Zk and calls Set directly, so Password here is the connector's own string property
        /// next to Login, not the int ZK password, and no number, isAdms or sdk is set. Port and
        /// enable are passed straight through.
        /// </summary>
        public static KMTronicConector KMTronicConector(string idDevice, string name, string location, string ip, int port, bool enable, string login, string password, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Set(new KMTronicConector { Login = login, Password = password }, idDevice, name, location, ip, port, enable, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Enable is not a parameter: Set always receives true. portNumber becomes Port, the int
        /// serialNumber lands in DeviceNumber, and the int password is set in the initializer.
        /// Example: serialNumber 5 and portNumber 5010 give DeviceNumber 5, Port 5010, Enable true.
        /// </summary>
        public static AnvizConnector AnvizConnector(string idDevice, string name, string location, int password, string ip, string ipServer, int portNumber, int serialNumber, int timerInterval, int anvizMode, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Set(new AnvizConnector { Password = password, IpServer = ipServer, DeviceNumber = serialNumber, TimerInterval = timerInterval, AnvizMode = anvizMode }, idDevice, name, location, ip, portNumber, true, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same shape as the Anviz factory, except that DeviceNumber is read from the parameter
        /// named number, which sits in the slot where the other Anviz factory has serialNumber.
        /// </summary>
        public static AnvizConnectorT50 AnvizConnectorT50(string idDevice, string name, string location, int password, string ip, string ipServer, int portNumber, int number, int timerInterval, int anvizMode, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Set(new AnvizConnectorT50 { Password = password, IpServer = ipServer, DeviceNumber = number, TimerInterval = timerInterval, AnvizMode = anvizMode }, idDevice, name, location, ip, portNumber, true, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Suprema-family factory: the Suprema helper sets the uint serialNumber, timerInterval,
        /// supremaMode and the server passed in, and it supplies true for enable, so connectors
        /// built this way are always enabled.
        /// </summary>
        public static SupremaConnector SupremaConnector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaConnector(), idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same Suprema path and parameter list as SupremaConnector; only the concrete type
        /// differs.
        /// </summary>
        public static SupremaBioLiteConnector SupremaBioLiteConnector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaBioLiteConnector(), idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same Suprema path; SupremaBioEntryConnector has to be a SupremaDevice for the helper's
        /// constraint.
        /// </summary>
        public static SupremaBioEntryConnector SupremaBioEntryConnector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaBioEntryConnector(), idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same Suprema path and fields, created enabled.
        /// </summary>
        public static SupremaXpassConnector SupremaXpassConnector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaXpassConnector(), idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same Suprema path and fields, created enabled.
        /// </summary>
        public static SupremaBiostation2Connector SupremaBiostation2Connector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaBiostation2Connector(), idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Same Suprema path and fields, created enabled.
        /// </summary>
        public static SupremaFaceStationConnector SupremaFaceStationConnector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaFaceStationConnector(), idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// One extra parameter, firmwareFlag, placed after server; it sets the connector's
        /// ExtraFlag in the initializer and is independent of the extraFlag that goes into
        /// DeviceOptions.
        /// </summary>
        public static SupremaFirmware2Connector SupremaFirmware2Connector(string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool firmwareFlag, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Suprema(new SupremaFirmware2Connector { ExtraFlag = firmwareFlag }, idDevice, name, location, serialNumber, ip, port, timerInterval, supremaMode, server, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// No network settings: Set receives a null Ip, Port 0 and enable true. It calls Set
        /// directly, so none of the fields the Suprema helper sets are assigned.
        /// </summary>
        public static SupremaUSBConnector SupremaUSBConnector(string idDevice, string name, string location, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Set(new SupremaUSBConnector(), idDevice, name, location, null, 0, true, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Identified by code rather than by a port: Port is fixed at 0, enable at true, and ip is
        /// stored as given.
        /// </summary>
        public static PCConnector PCConnector(string idDevice, string name, string location, string ip, string code, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Set(new PCConnector { Code = code }, idDevice, name, location, ip, 0, true, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Built exactly like the PC connector, Code included; only the concrete type differs.
        /// </summary>
        public static MobileConnector MobileConnector(string idDevice, string name, string location, string ip, string code, bool isTimeDevice, bool isAccessDevice,
            bool deleteAfterImport, bool integrated, bool cardConversion, bool twoCards, int twoCardsAdd, bool groups, int dstHours, int timeZone, int dstAdd, bool typeInDevice, bool taskDevice, int extraNumber, bool extraFlag)
            => Set(new MobileConnector { Code = code }, idDevice, name, location, ip, 0, true, isTimeDevice, isAccessDevice,
                new DeviceOptions(deleteAfterImport, integrated, cardConversion, twoCards, twoCardsAdd, groups, dstHours, timeZone, dstAdd, typeInDevice, taskDevice, extraNumber, extraFlag));

        /// <summary>
        /// Assigns the ZK-family fields and then calls Set for the common ones. The instance it
        /// returns is the one passed in, so values already set by an initializer survive.
        /// </summary>
        static T Zk<T>(T device, string idDevice, string name, string location, int password, string ip, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object sdk, string serialNumber, DeviceOptions options) where T : ZkConnector
        {
            device.Password = password;
            device.Number = number;
            device.IsAdms = isAdms;
            // Stored as given; the USB-style factories pass null.
            device.Sdk = sdk;
            // Null for the USB, FKT58T and InBio factories.
            device.SerialNumber = serialNumber;
            // Enable comes from the caller here, unlike on the Suprema path.
            return Set(device, idDevice, name, location, ip, port, enable, isTimeDevice, isAccessDevice, options);
        }

        /// <summary>
        /// The Suprema family's counterpart of Zk; it has no enable parameter of its own.
        /// </summary>
        static T Suprema<T>(T device, string idDevice, string name, string location, uint serialNumber, string ip, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer server, bool isTimeDevice, bool isAccessDevice, DeviceOptions options) where T : SupremaDevice
        {
            device.SerialNumber = serialNumber;
            device.TimerInterval = timerInterval;
            device.SupremaMode = supremaMode;
            device.Server = server;
            // Enable is hard-wired to true for every connector built through this helper.
            return Set(device, idDevice, name, location, ip, port, true, isTimeDevice, isAccessDevice, options);
        }

        /// <summary>
        /// Final step of every factory: it writes the nine DeviceConnection fields and returns the
        /// same object typed as T, so the helpers that call it keep the concrete type.
        /// </summary>
        static T Set<T>(T device, string idDevice, string name, string location, string ip, int port, bool enable, bool isTimeDevice, bool isAccessDevice, DeviceOptions options) where T : DeviceConnection
        {
            device.IdDevice = idDevice;
            device.Name = name;
            device.Location = location;
            // Null for the USB Suprema connector; Port is 0 for the USB Suprema, PC and Mobile
            // connectors.
            device.Ip = ip;
            device.Port = port;
            device.Enable = enable;
            device.IsTimeDevice = isTimeDevice;
            device.IsAccessDevice = isAccessDevice;
            // Every factory call builds its own DeviceOptions, so no two connectors get the same
            // options instance.
            device.Options = options;
            return device;
        }
    }
}
