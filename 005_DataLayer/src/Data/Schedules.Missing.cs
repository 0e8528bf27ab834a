/*
 * Reads the daily work resume of one employee or a list of employees, joined with employee and
 * schedule fields, and adds minute counts computed in C#. The other methods write single resume
 * fields and the extra-hour periods of a resume through the Repository helpers.
 */
using System;
using System.Data;

namespace Data
{
    public partial class Schedules
    {
        /// <summary>
        /// Minutes past midnight of a stored time, ignoring its date and dropping seconds: 02:15:40
        /// gives 135. DBNull gives 0.
        /// </summary>
        static int Minutes(object time) => time == DBNull.Value ? 0 : (int)Convert.ToDateTime(time).TimeOfDay.TotalMinutes;

        // Days of idEmployee (or, when it is empty, of the quoted list) with the employee and schedule flags; the
        // Hours* columns give the extra, expected and effective time in minutes. Each only* flag keeps the days that have it.
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string idEmployee, string listIdEmployees, bool onlyLate, bool onlyFault, bool onlyExceptions, bool onlyExtraHours, bool onlyAbsences, bool onlyVacations)
        {
            // A non-empty idEmployee takes precedence over the list. An empty list becomes IN
            // (NULL) and returns nothing. Each flag test in the SQL does nothing while its flag is
            // false.
            DataTable table = Query("SELECT w.*, e.[number], e.[name], e.[name] AS emplName, s.[weekSchedule], s.[monthIsento] FROM [WorkResume] w LEFT JOIN [Employees] e ON e.[idEmployees] = w.[idEmployee] LEFT JOIN [Schedules] s ON s.[idSchedules] = w.[idSchedule] " +
                $"WHERE w.[deletedAt] IS NULL AND w.[date] >= @startDate AND w.[date] <= @endDate AND w.[idEmployee] {(string.IsNullOrEmpty(idEmployee) ? "IN @ids" : "= @idEmployee")} " +
                "AND (@onlyLate = 0 OR w.[late] = 1) AND (@onlyFault = 0 OR w.[fault] = 1) AND (@onlyExceptions = 0 OR w.[notTratedExceptions] = 1) AND (@onlyAbsences = 0 OR w.[isOnAbsences] = 1) AND (@onlyVacations = 0 OR w.[isOnVacancies] = 1) ORDER BY e.[number], w.[date]",
                new { startDate, endDate, idEmployee, onlyLate, onlyFault, onlyExceptions, onlyAbsences, onlyVacations, ids = Ids(listIdEmployees) });
            foreach (var (column, source) in new[] { ("HoursExtra", "extraHours"), ("HoursExpectedWork", "minWorkHours"), ("HoursEfectiveWork", "efectiveWorkHours") })
            {
                table.Columns.Add(column, typeof(int));
                foreach (DataRow row in table.Rows)
                    row[column] = Minutes(row[source]);
            }
            // This runs after the query because HoursExtra exists only in C#. table.Select returns
            // an array, so rows can be removed while looping over it.
            if (onlyExtraHours)
                foreach (DataRow row in table.Select("HoursExtra = 0"))
                    table.Rows.Remove(row);
            return table;
        }

        /// <summary>
        /// idWorkResume is the first property, so it is the WHERE key; the rest become SET columns.
        /// </summary>
        public int changeWorkResumeAbsenceInfo(string idWorkResume, string absencesInfo, string absencesInfoApproved, string absencesInfoPending, string absencesInfoRejected, string textColor, string backColor)
            => Update("WorkResume", new { idWorkResume, absencesInfo, absencesInfoApproved, absencesInfoPending, absencesInfoRejected, textColor, backColor, updatedAt = Now });

        public int UpdateWorkResumeIsHoliday(string idWorkResume, bool isHoliday) => Update("WorkResume", new { idWorkResume, isHoliday });

        public int AddWorkResumeExtraHours(string idWorkResume, DateTime extraStart, DateTime extraEnd, DateTime extraHours, bool extraHoursApproved)
            => Insert("WorkResumeExtraHours", new { idWorkResumeExtraHours = Id(), idWorkResume, extraStart, extraEnd, extraHours, extraHoursApproved, createdAt = Now });

        // toDelete starts at 1 on every row; the caller clears it on the periods it keeps and deletes the rest.
        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume)
            => Query("SELECT *, 1 AS toDelete FROM [WorkResumeExtraHours] WHERE [idWorkResume] = @idWorkResume AND [deletedAt] IS NULL ORDER BY [extraStart]", new { idWorkResume });

        /// <summary>
        /// Only rows still active are stamped, so a second call returns 0.
        /// </summary>
        public int DeleteWorkResumeExtraHours(string idWorkResume) => SoftDelete("WorkResumeExtraHours", "[idWorkResume] = @idWorkResume", new { idWorkResume, now = Now });
        public int DeleteWorkResumeExtraHoursById(string idWorkResumeExtraHours) => SoftDelete("WorkResumeExtraHours", "[idWorkResumeExtraHours] = @idWorkResumeExtraHours", new { idWorkResumeExtraHours, now = Now });
    }
}
