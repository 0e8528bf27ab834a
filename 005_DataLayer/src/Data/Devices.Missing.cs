using System;
using System.Data;

namespace Data
{
    public partial class Devices
    {
        public DataTable GetDeviceByIp(string ip) => Query(DeviceSql + " AND ipAddress = @ip", new { ip });

        // A command for the service to run on the device (restart, import movements or users...); parameters as the command type reads them.
        public int CreateCommand(string idDevices, string idCommandsDevicesType, string parameters, string idUsers, string description) =>
            Execute("INSERT INTO [CommandsDevices] (idCommandsDevices, idDevices, idCommandsDevicesType, parameters, idUsers, description, createdAt) VALUES (@id, @idDevices, @idCommandsDevicesType, @parameters, @idUsers, @description, @now)",
                new { id = Guid.NewGuid(), idDevices, idCommandsDevicesType, parameters, idUsers = string.IsNullOrEmpty(idUsers) ? null : idUsers, description, now = DateTime.Now });

        // The devices whose access periods of the employee cover date; the device name is in the column device.
        public DataTable GetTimeZonesOfEmployeeForDate(string idEmployee, DateTime date) => Query(
            "SELECT t.*, d.name AS device FROM [EmployeesTimeZones] t INNER JOIN [Devices] d ON d.idDevices = t.idDevices WHERE t.idEmployees = @idEmployee AND t.startDate <= @date AND t.endDate >= @date AND t.deletedAt IS NULL AND d.deletedAt IS NULL ORDER BY d.name",
            new { idEmployee, date });
    }
}
