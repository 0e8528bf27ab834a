/*
 * Reads and writes the Devices table and the tables tied to a device: employees assigned to mobile
 * and GPRS terminals, and PC movements waiting to be imported. Device rows are not removed;
 * delDevices stamps deletedAt, and the lookups built on DeviceSql or DeviceField then leave the
 * row out. Single values come back as strings, with "" when nothing matches, while lists come back
 * as a DataTable or DataSet straight from the query. PC movements follow a fixed cycle:
 * AddPcMovimentLog stores them as not imported, GetPcMovementsLogs returns those still pending,
 * and SetImportedPcMov marks each one done so it is not returned again.
 */
using System;
using System.Data;

namespace Data
{
    public partial class Devices : Repository
    {
        /// <summary>
        /// Key of the device row that stands for the server itself; GetIpServer reads that row's
        /// ipAddress through DeviceField.
        /// </summary>
        const string ServerDevice = "1b427d1e-48e0-43b4-b960-30020af78eaa";
        /// <summary>
        /// Ends on the soft-delete condition with no ORDER BY, so each caller appends either " AND
        /// ..." conditions or " ORDER BY ..."; GetDeviceByIp builds on it the same way.
        /// </summary>
        const string DeviceSql = "SELECT * FROM [Devices] WHERE deletedAt IS NULL";

        /// <summary>
        /// The connection string is handed unchanged to Repository, which runs every query of this
        /// class.
        /// </summary>
        public Devices(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Inserts one device with every setting given and createdAt from the local clock,
        /// returning the new key as text, or "-1" when Execute reports no row written.
        /// </summary>
        public string addDevices(string name, string location, bool ethernet, int password, string ipAddress, int port, int portNumber, int baundRate, string type, bool enable, int number, bool isGPRS, int gprsPort, bool importFingerPrints, int timerInterval, string serialNumber, string code, int enrollNumber, int versionFingerPrint, int deviceTimeZone, string communicationLogin, string communicationPassword, bool importFaces, int anvizMode, int supremaMode, bool isTimeDevice, bool isAccessDevice, bool isAdms, bool importPalm, bool deleteMovimentsAfterImport, string idCostCenter, string idDevicesTypeBrand, string idDevicesTypeModel, bool allMovsTimeAndAccess, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice, int timezonePushDevices, bool fleetActive, string fleetURL, string fleetUsername, string fleetPassword, string fleetImei, int supremaTimezone, bool supremaSyncTime, string idCostCenterAffectation)
        {
            // The key is made here, before the insert, so the same value is both written as
            // idDevices and returned to the caller.
            Guid idDevice = Guid.NewGuid();
            return Execute("INSERT INTO [Devices] (idDevices, name, location, ethernet, password, ipAddress, port, portNumber, baundRate, type, enable, number, isGPRS, gprsPort, importFingerPrints, timerInterval, serialNumber, code, enrollNumber, versionFingerPrint, deviceTimeZone, communicationLogin, communicationPassword, importFaces, anvizMode, supremaMode, isTimeDevice, isAccessDevice, isAdms, importPalm, deleteMovimentsAfterImport, idCostCenter, idDevicesTypeBrand, idDevicesTypeModel, allMovsTimeAndAccess, valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, timezonePushDevices, fleetActive, fleetURL, fleetUsername, fleetPassword, fleetImei, supremaTimezone, supremaSyncTime, idCostCenterAffectation, createdAt) " +
                "VALUES (@idDevice, @name, @location, @ethernet, @password, @ipAddress, @port, @portNumber, @baundRate, @type, @enable, @number, @isGPRS, @gprsPort, @importFingerPrints, @timerInterval, @serialNumber, @code, @enrollNumber, @versionFingerPrint, @deviceTimeZone, @communicationLogin, @communicationPassword, @importFaces, @anvizMode, @supremaMode, @isTimeDevice, @isAccessDevice, @isAdms, @importPalm, @deleteMovimentsAfterImport, @idCostCenter, @idDevicesTypeBrand, @idDevicesTypeModel, @allMovsTimeAndAccess, @valueAddInSummerTime, @timeAndAccessMovementDefinedInDevice, @exclusiveTaskDevice, @timezonePushDevices, @fleetActive, @fleetURL, @fleetUsername, @fleetPassword, @fleetImei, @supremaTimezone, @supremaSyncTime, @idCostCenterAffectation, @now)",
                new { idDevice, name, location, ethernet, password, ipAddress, port, portNumber, baundRate, type, enable, number, isGPRS, gprsPort, importFingerPrints, timerInterval, serialNumber, code, enrollNumber, versionFingerPrint, deviceTimeZone, communicationLogin, communicationPassword, importFaces, anvizMode, supremaMode, isTimeDevice, isAccessDevice, isAdms, importPalm, deleteMovimentsAfterImport, idCostCenter, idDevicesTypeBrand, idDevicesTypeModel, allMovsTimeAndAccess, valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, timezonePushDevices, fleetActive, fleetURL, fleetUsername, fleetPassword, fleetImei, supremaTimezone, supremaSyncTime, idCostCenterAffectation, now = DateTime.Now }) > 0 ? idDevice.ToString() : "-1";
        }

        /// <summary>
        /// Overwrites every setting of the device and sets updatedAt; createdAt and the key stay.
        /// The match is on idDevices alone, so a soft-deleted device is written as well, and the
        /// result is the count Execute returns.
        /// </summary>
        public int changeDevices(string idDevice, string name, string location, bool ethernet, int password, string ipAddress, int port, int portNumber, int baundRate, string type, bool enable, int number, bool isGPRS, int gprsPort, bool importFingerPrints, int timerInterval, string serialNumber, string code, int enrollNumber, int versionFingerPrint, int deviceTimeZone, string communicationLogin, string communicationPassword, bool importFaces, int anvizMode, int supremaMode, bool isTimeDevice, bool isAccessDevice, bool isAdms, bool importPalm, bool deleteMovimentsAfterImport, string idCostCenter, string idDevicesTypeBrand, string idDevicesTypeModel, bool allMovsTimeAndAccess, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice, int timezonePushDevices, bool fleetActive, string fleetURL, string fleetUsername, string fleetPassword, string fleetImei, int supremaTimezone, bool supremaSyncTime, string idCostCenterAffectation) =>
            Execute("UPDATE [Devices] SET name = @name, location = @location, ethernet = @ethernet, password = @password, ipAddress = @ipAddress, port = @port, portNumber = @portNumber, baundRate = @baundRate, type = @type, enable = @enable, number = @number, isGPRS = @isGPRS, gprsPort = @gprsPort, importFingerPrints = @importFingerPrints, timerInterval = @timerInterval, serialNumber = @serialNumber, code = @code, enrollNumber = @enrollNumber, versionFingerPrint = @versionFingerPrint, deviceTimeZone = @deviceTimeZone, communicationLogin = @communicationLogin, communicationPassword = @communicationPassword, importFaces = @importFaces, anvizMode = @anvizMode, supremaMode = @supremaMode, isTimeDevice = @isTimeDevice, isAccessDevice = @isAccessDevice, isAdms = @isAdms, importPalm = @importPalm, deleteMovimentsAfterImport = @deleteMovimentsAfterImport, idCostCenter = @idCostCenter, idDevicesTypeBrand = @idDevicesTypeBrand, idDevicesTypeModel = @idDevicesTypeModel, allMovsTimeAndAccess = @allMovsTimeAndAccess, valueAddInSummerTime = @valueAddInSummerTime, timeAndAccessMovementDefinedInDevice = @timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice = @exclusiveTaskDevice, timezonePushDevices = @timezonePushDevices, fleetActive = @fleetActive, fleetURL = @fleetURL, fleetUsername = @fleetUsername, fleetPassword = @fleetPassword, fleetImei = @fleetImei, supremaTimezone = @supremaTimezone, supremaSyncTime = @supremaSyncTime, idCostCenterAffectation = @idCostCenterAffectation, updatedAt = @now WHERE idDevices = @idDevice",
                new { idDevice, name, location, ethernet, password, ipAddress, port, portNumber, baundRate, type, enable, number, isGPRS, gprsPort, importFingerPrints, timerInterval, serialNumber, code, enrollNumber, versionFingerPrint, deviceTimeZone, communicationLogin, communicationPassword, importFaces, anvizMode, supremaMode, isTimeDevice, isAccessDevice, isAdms, importPalm, deleteMovimentsAfterImport, idCostCenter, idDevicesTypeBrand, idDevicesTypeModel, allMovsTimeAndAccess, valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, timezonePushDevices, fleetActive, fleetURL, fleetUsername, fleetPassword, fleetImei, supremaTimezone, supremaSyncTime, idCostCenterAffectation, now = DateTime.Now });

        /// <summary>
        /// A soft delete: the row stays, and every later lookup through DeviceSql or DeviceField
        /// leaves it out.
        /// </summary>
        public int delDevices(string idDevice) => Execute("UPDATE [Devices] SET deletedAt = @now WHERE idDevices = @idDevice", new { idDevice, now = DateTime.Now });

        /// <summary>
        /// Live devices only, sorted by their machine number.
        /// </summary>
        public DataTable GetAllDevices() => Query(DeviceSql + " ORDER BY number");

        /// <summary>
        /// Returns an empty table when the id is unknown or the device is soft-deleted.
        /// </summary>
        public DataTable GetDeviceById(string idDevices) => Query(DeviceSql + " AND idDevices = @idDevices", new { idDevices });

        /// <summary>The devices given to the user (UsersDevices).</summary>
        public DataTable GetDevicesByUser(string idUser) =>
            Query("SELECT d.* FROM [Devices] d INNER JOIN [UsersDevices] u ON u.idDevice = d.idDevices WHERE u.idUser = @idUser AND u.deletedAt IS NULL AND d.deletedAt IS NULL ORDER BY d.number", new { idUser });

        /// <summary>
        /// Only the fields the Inbio settings need, for one live device.
        /// </summary>
        public DataTable GetDevicesInbioConfigurations(string idDevices) =>
            Query("SELECT idDevices, number, antipassback, inbioEventTrigger, timeOpen, releaseTime, button FROM [Devices] WHERE idDevices = @idDevices AND deletedAt IS NULL", new { idDevices });

        /// <summary>
        /// The id of the live device with that name, or "" when none; with no ORDER BY, which of
        /// several same-named devices answers is not fixed.
        /// </summary>
        public string GetDeviceByName(string name) => DeviceField("idDevices", "name = @v", name);

        /// <summary>
        /// Same lookup on the code column; pcId is compared with it as given.
        /// </summary>
        public string GetIdDeviceByCode(string pcId) => DeviceField("idDevices", "code = @v", pcId);

        /// <summary>
        /// The machine number is bound as an int, so it is matched against number numerically.
        /// </summary>
        public string getIdDeviceFromMachineNumber(int machineNumber) => DeviceField("idDevices", "number = @v", machineNumber);

        /// <summary>
        /// Gives "" when the device is missing, soft-deleted or has no address.
        /// </summary>
        public string GetIpDeviceFromIdDevice(string idDevice) => DeviceField("ipAddress", "idDevices = @v", idDevice);

        /// <summary>Address of the server's own device.</summary>
        public string GetIpServer() => DeviceField("ipAddress", "idDevices = @v", ServerDevice);

        /// <summary>
        /// Unlike the DeviceField lookups, this one does not filter on deletedAt, so a soft-deleted
        /// device still answers; when no row comes back the null falls through to -1.
        /// </summary>
        public int GetVersionFingerPrint(string idDevices) => Convert.ToInt32(Scalar("SELECT versionFingerPrint FROM [Devices] WHERE idDevices = @idDevices", new { idDevices }) ?? -1);

        string DeviceField(string column, string where, object v) => Scalar("SELECT " + column + " FROM [Devices] WHERE deletedAt IS NULL AND " + where, new { v })?.ToString() ?? "";

        // employees sent to mobile and GPRS devices
        public int AddEmployeesInMobile(string idDevices, string idEmployees) =>
            Execute("INSERT INTO [EmployeesInMobile] (idEmployeesInMobile, idDevices, idEmployees) VALUES (@id, @idDevices, @idEmployees)", new { id = Guid.NewGuid(), idDevices, idEmployees });

        /// <summary>
        /// Removes the rows outright, for every device the employee was sent to at once.
        /// </summary>
        public int delEmployeesInMobile(string idEmployees) => Execute("DELETE FROM [EmployeesInMobile] WHERE idEmployees = @idEmployees", new { idEmployees });

        /// <summary>
        /// Joins the employee so each row carries number and name; soft-deleted employees drop out
        /// even while their link remains.
        /// </summary>
        public DataTable GetEmployeesInMobileDevice(string idDevices) =>
            Query("SELECT m.*, e.number, e.name FROM [EmployeesInMobile] m INNER JOIN [Employees] e ON e.idEmployees = m.idEmployees WHERE m.idDevices = @idDevices AND e.deletedAt IS NULL ORDER BY e.number", new { idDevices });

        /// <summary>
        /// Takes the employee first and the device second, the reverse of AddEmployeesInMobile;
        /// each call inserts a new row with its own key.
        /// </summary>
        public int AddEmployeesInGPRS(string idEmployees, string idDevices) =>
            Execute("INSERT INTO [EmployeesInGPRS] (idEmployeesInGPRS, idEmployees, idDevices) VALUES (@id, @idEmployees, @idDevices)", new { id = Guid.NewGuid(), idEmployees, idDevices });

        /// <summary>
        /// Hard delete of the link for one employee on one device; the employee's links to other
        /// devices stay.
        /// </summary>
        public int DelEmployeesInGRPS(string idEmployees, string idDevices) => Execute("DELETE FROM [EmployeesInGPRS] WHERE idEmployees = @idEmployees AND idDevices = @idDevices", new { idEmployees, idDevices });

        /// <summary>
        /// Same shape as GetEmployeesInMobileDevice, over the GPRS links.
        /// </summary>
        public DataTable GetEmployeesInGPRS(string idDevices) =>
            Query("SELECT g.*, e.number, e.name FROM [EmployeesInGPRS] g INNER JOIN [Employees] e ON e.idEmployees = g.idEmployees WHERE g.idDevices = @idDevices AND e.deletedAt IS NULL ORDER BY e.number", new { idDevices });

        // movements registered on PCs, waiting to be imported
        public int AddPcMovimentLog(DateTime hora, int movementType, string idDevice, int enrollNumber, string obs, string activeDirName) =>
            Execute("INSERT INTO [PcMovementsTemp] (idPcMovementsTemp, hora, movementType, idDevice, enrollNumber, obs, activeDirName, imported) VALUES (@id, @hora, @movementType, @idDevice, @enrollNumber, @obs, @activeDirName, 0)",
                new { id = Guid.NewGuid(), hora, movementType, idDevice, enrollNumber, obs, activeDirName });

        /// <summary>
        /// Only rows still marked imported = 0, oldest hora first, so a caller importing in order
        /// replays them as they happened.
        /// </summary>
        public DataSet GetPcMovementsLogs(string idDevice) => QuerySet("SELECT * FROM [PcMovementsTemp] WHERE idDevice = @idDevice AND imported = 0 ORDER BY hora", new { idDevice });

        /// <summary>
        /// Must be called for each row once it is imported; otherwise GetPcMovementsLogs returns
        /// that row again on the next read.
        /// </summary>
        public int SetImportedPcMov(string idPcMovementsTemp) => Execute("UPDATE [PcMovementsTemp] SET imported = 1 WHERE idPcMovementsTemp = @idPcMovementsTemp", new { idPcMovementsTemp });
    }
}
