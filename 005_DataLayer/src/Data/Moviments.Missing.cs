using System;
using System.Data;

namespace Data
{
    public partial class Moviments
    {
        const string TaskEnd = "414bd01e-d4f4-4873-a2f2-30b748b36440";

        // Attendance movements of the interval without a task code, ignored ones included; access movements only with accessMoviments.
        public DataTable GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployee, DateTime start, DateTime end, bool accessMoviments)
            => Movs(Emp + Range + NoWorkCode + (accessMoviments ? "" : Time), new { idEmployee, start, end });

        // The newest numbMovs employee movements of the interval made on devices reserved to tasks.
        public DataTable GetLastMovimentsExclusiveOfTaskdevices(int numbMovs, DateTime start, DateTime end)
            => Take(Movs(Range + Valid + "AND d.[exclusiveTaskDevice] = 1 AND m.[idEmployees] IS NOT NULL ", new { start, end }, Desc), numbMovs);

        // Task end movements of the period (by movement or creation date), of one work code or of the quoted list workCodes.
        public DataTable GetEmployeesWithNewExitTaskMovsOnPeriod(string workCode, DateTime startDate, DateTime endDate, bool byCreated, bool onlyNotSent, string workCodes)
            => Query("SELECT m.[idMoviments], m.[idEmployees] AS idEmployee, m.[date], m.[workCode], e.[number], e.[name] FROM [Moviments] m INNER JOIN [Employees] e ON e.[idEmployees] = m.[idEmployees] " +
                $"WHERE m.[deletedAt] IS NULL AND COALESCE(m.[ignored], 0) = 0 AND m.[movimentType] = @taskEnd AND m.[{(byCreated ? "createdAt" : "date")}] >= @startDate AND m.[{(byCreated ? "createdAt" : "date")}] <= @endDate " +
                "AND (@onlyNotSent = 0 OR COALESCE(m.[sentToEticadata], 0) = 0)" + (string.IsNullOrEmpty(workCode) ? "" : " AND m.[workCode] = @workCode") +
                (string.IsNullOrEmpty(workCodes) ? "" : " AND m.[workCode] IN @workCodes") + " ORDER BY m.[date]",
                new { taskEnd = TaskEnd, startDate, endDate, onlyNotSent, workCode, workCodes = Ids(workCodes) });

        // Clockings read from the device, oldest first; onlyNotImported leaves out those already turned into movements.
        public DataTable GetMovimentsFromDevice(string idDevices, bool onlyNotImported, bool byDate, DateTime startDate, DateTime endDate)
            => Query("SELECT * FROM [MovimentsFromDevice] WHERE [idDevices] = @idDevices AND (@onlyNotImported = 0 OR COALESCE([imported], 0) = 0) AND (@byDate = 0 OR ([dwDate] >= @startDate AND [dwDate] <= @endDate)) ORDER BY [dwDate]",
                new { idDevices, onlyNotImported, byDate, startDate, endDate });
    }
}
