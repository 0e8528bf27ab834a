/*
 * Builds SQL Server queries and maps their rows onto DTOs through GenericRepository.QueryCustom,
 * and adds thin CRUD wrappers over GenericRepository. Most queries take a comma-separated employee
 * id list, which ToSafeIdEmployeesList reparses into quoted Guids before it is spliced into an IN
 * clause. Date bounds are written as yyyy-MM-dd HH:mm:ss text under SET DATEFORMAT ymd.
 * GetEmployeeProfileSchedulesDto loads profiles from GetEmployeeProfileDto, builds one SELECT per
 * employee with one column per day, joins them with UNION ALL, and maps each row back into a
 * date-keyed schedule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;

namespace DataLayer {
    public partial class DataLayer {
        #region Moviments
        /// <summary>
        /// Returns only live time movements inside the inclusive date range that are not ignored,
        /// not rejected (approved is NULL or True) and approved by the superior, oldest first.
        /// </summary>
        public List<MovementDto> GetMovementsDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT m.*
                FROM Moviments AS m
                WHERE m.deletedAt IS NULL
                    AND (m.isTimeMoviment = 'True' OR m.isTimeMoviment IS NULL) 
                    AND m.idEmployees IN ({ToSafeIdEmployeesList(listIdEmployees)})
                    AND m.ignored = 0
                    AND m.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    AND (m.approved IS NULL OR m.approved = 'True')
                    AND m.approvedBySuperior = 1
                ORDER BY m.date ASC";

            return GenericRepository.QueryCustom<MovementDto>(sql).ToList();
        }
        #endregion

        #region GetRole
        public RoleDto GetRoleByUserDto(Guid idUsers) {
            var sql = $@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM Roles AS r
                INNER JOIN UsersRoles AS ur ON ur.idRoles = r.idRoles
                WHERE r.deletedAt IS NULL
                  AND ur.deletedAt IS NULL
                  AND ur.idUsers = @IdUsers";

            // Only the first role row is kept. When a user has several live roles, the query has
            // no ORDER BY, so it does not fix which one comes first.
            var role = GenericRepository.QueryCustom<RoleDto>(sql, new { IdUsers = idUsers }).FirstOrDefault();

            // Null when the user has no live role; IsAdmin is then never set, and the null is
            // returned as is.
            if (role != null) {
                role.IsAdmin = role.IdRoles == Oids.idRolesAdmin;
            }

            return role;
        }
        #endregion

        #region GetFunctions
        public List<FunctionDto> GetFunctionsDto(Guid idRoles) {
            string sql;
            // Stays null for the admin branch, whose SQL has no parameters.
            object parameters = null;

            // The admin role gets every live function except four name patterns; any other role
            // gets only the functions linked to it through FunctionsRoles.
            if (idRoles == Oids.idRolesAdmin) {
                sql = @"
                    SET DATEFORMAT ymd;
                    SELECT *
                    FROM Functions
                    WHERE deletedAt IS NULL
                      AND name NOT LIKE 'APP access%'
                      AND name NOT LIKE 'Funcionário'
                      AND name NOT LIKE 'Gestor'
                      AND name NOT LIKE 'Total'
                    ORDER BY Name";
            } else {
                sql = @"
                    SET DATEFORMAT ymd;
                    SELECT f.*
                    FROM FunctionsRoles AS fr
                    INNER JOIN Functions AS f ON fr.idFunctions = f.idFunctions
                    WHERE fr.deletedAt IS NULL
                      AND f.deletedAt IS NULL
                      AND fr.idRoles = @IdRoles";
                parameters = new { IdRoles = idRoles };
            }

            return GenericRepository.QueryCustom<FunctionDto>(sql, parameters).ToList();
        }
        #endregion

        #region GetEmployees
        /// <summary>
        /// An id list with no valid Guid becomes IN (NULL), which matches no row, so the result is
        /// an empty list.
        /// </summary>
        public List<EmployeeDto> GetEmployeesDto(string listIdEmployees) {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM Employees e
                WHERE e.deletedAt IS NULL
                  AND e.idEmployees IN ({ToSafeIdEmployeesList(listIdEmployees)})
                ORDER BY e.number";

            return GenericRepository.QueryCustom<EmployeeDto>(sql).ToList();
        }
        #endregion

        #region GetAbsences
        /// <summary>
        /// A live absence is kept when it overlaps the window: it starts inside it, ends inside it,
        /// or covers all of it. For a window from day 10 to day 20, absences from day 5 to 12, day
        /// 18 to 25 and day 1 to 30 all qualify, but one from day 1 to 9 does not.
        /// </summary>
        public List<AbsenceDto> GetAbsencesDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                FROM Absences a
                WHERE a.deletedAt IS NULL
                  AND a.idEmployees IN ({ToSafeIdEmployeesList(listIdEmployees)})
                  AND (
                      a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR (a.startDate <= '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND a.endDate >= '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                  )
                ORDER BY a.idEmployees, a.startDate";

            return GenericRepository.QueryCustom<AbsenceDto>(sql).ToList();
        }
        #endregion

        #region Vacations
        /// <summary>
        /// Same overlap rule as GetAbsencesDto, but a vacation also needs both approval flags set
        /// to 1.
        /// </summary>
        public List<VacationDto> GetVacationsDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            string sql = $@"
                SET DATEFORMAT ymd;
                SELECT v.*
                FROM Vacations v
                WHERE v.deletedAt IS NULL
                  AND v.idEmployees IN ({ToSafeIdEmployeesList(listIdEmployees)})
                  AND (
                      v.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR v.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR (v.startDate <= '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND v.endDate >= '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                  )
                  AND v.approved = 1
                  AND v.approvedBySuperior = 1
                ORDER BY v.idEmployees, v.startDate";

            return GenericRepository.QueryCustom<VacationDto>(sql).ToList();
        }
        #endregion

        #region GetEmployeeProfileSchedules
        /// <summary>
        /// Returns one DTO per enabled, live employee. Each day from startDate to endDate maps to
        /// the schedule id in the month schedule of the profile covering that day, or to Guid.Empty
        /// where no profile or month schedule applies.
        /// </summary>
        public List<EmployeeProfileSchedulesDto> GetEmployeeProfileSchedulesDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            var employeeProfiles = GetEmployeeProfileDto(listIdEmployees, startDate, endDate);

            var sqlParts = new List<string>();
            // Splits on the same separator that ToSafeIdEmployeesList joins with, so each piece is
            // one quoted Guid. With no valid id the only piece is NULL; no profile is found, and
            // its SELECT compares against NULL and returns no row.
            var allEmployees = ToSafeIdEmployeesList(listIdEmployees).Split(new[] { ", " }, StringSplitOptions.None);

            foreach (var id in allEmployees) {
                var sqlPartColumns = new List<string>();
                var sqlPartBase = new List<string>();
                // Numbers the join aliases pms1/ms1, pms2/ms2 and so on, one pair per month chunk,
                // so the day columns of each chunk read from their own joined row.
                var pmscIndex = 1;

                var day = startDate;
                // Each pass emits either a run of days from one profile within one month, or a
                // single day with no profile. Every day yields exactly one column, so all employee
                // SELECTs have matching columns for UNION ALL.
                while (day <= endDate) {
                    // Profiles arrive ordered by employee and start date, so where profiles
                    // overlap, the one with the earliest start that still covers the day is used.
                    var profile = employeeProfiles.FirstOrDefault(row => (row.IdEmployee == Guid.Parse(id.Replace("'", ""))) && (day >= row.DataInit) && (day <= row.DataEnd));

                    if (profile != null) {
                        var idProfile = profile.IdProfile;
                        var dataEnd = profile.DataEnd;

                        // The chunk ends at the earliest of month end, endDate and the profile's
                        // DataEnd. Starting on day 15 of a 30-day month, with endDate in the next
                        // month and DataEnd on day 20, the chunk covers days 15 to 20 and the next
                        // pass looks for a profile from day 21.
                        var startOfNextMonth = new DateTime(day.Year, day.Month, 1).AddMonths(1);
                        var endOfMonth = (startOfNextMonth <= endDate) ? startOfNextMonth.AddDays(-1) : endDate;

                        if (endOfMonth > dataEnd) endOfMonth = dataEnd;

                        // LEFT JOINs keep the employee row when the profile has no month schedule
                        // for that month; the day columns then come back NULL.
                        sqlPartBase.Add($@"
            LEFT JOIN ProfileMonthSchedules pms{pmscIndex} ON pms{pmscIndex}.idProfile = '{idProfile}' AND pms{pmscIndex}.deletedAt IS NULL AND pms{pmscIndex}.year = {day.Year} AND pms{pmscIndex}.month = {day.Month}
            LEFT JOIN MonthSchedules ms{pmscIndex} ON ms{pmscIndex}.idMonthSchedules = pms{pmscIndex}.idMonthSchedules");

                        for (; day <= endOfMonth; day = day.AddDays(1)) {
                            // The column alias is the date text, which the mapping loop below
                            // parses back into a dictionary key.
                            var columnAsDay = $"ms{pmscIndex}.day{day.Day} as [{day:yyyy-MM-dd}]";
                            sqlPartColumns.Add(columnAsDay);
                        }

                        pmscIndex++;
                    } else {
                        // Days without a covering profile get the empty Guid as a literal string.
                        var columnAsDay = $"'{Guid.Empty}' as [{day:yyyy-MM-dd}]";
                        sqlPartColumns.Add(columnAsDay);

                        // The day must advance here, because otherwise only the for loop in the
                        // profile branch moves it.
                        day = day.AddDays(1);
                    }
                }

                string sqlPartColumnsJoin = string.Join(", ", sqlPartColumns);
                // The id is already quoted, so it is spliced in as a literal; disabled or
                // soft-deleted employees return no row and so get no DTO.
                sqlParts.Add($@"
            SELECT e.idEmployees, 
                e.number, 
                e.name, 
                {sqlPartColumnsJoin}
            FROM Employees e
                {string.Join(Environment.NewLine, sqlPartBase)}
            WHERE e.deletedAt IS NULL 
                AND e.enable = 1
                AND e.idEmployees = {id}");
            }

            var sqlBody = string.Join(" UNION ALL ", sqlParts);
            var sql = $@"SET DATEFORMAT ymd;
                {sqlBody}";

            var result = GenericRepository.QueryCustom<dynamic>(sql);

            var listOfScheduleDtos = new List<EmployeeProfileSchedulesDto>();

            foreach (var item in result) {
                var scheduleDto = new EmployeeProfileSchedulesDto() {
                    IdEmployees = Guid.Parse(item.idEmployees.ToString()),
                    Number = int.Parse(item.number.ToString()),
                    Name = item.name.ToString()
                };

                // Each row is read as a dictionary from column name to value, which gives access
                // to the date-named columns.
                var dateTimeProperties = item as IDictionary<string, object>;

                foreach (var kvp in dateTimeProperties) {
                    // Only keys that parse as dates are schedule days; idEmployees, number and
                    // name fail the parse and are skipped.
                    if (DateTime.TryParse(kvp.Key, out DateTime dateKey)) {
                        // A NULL column from a missing month schedule, or any value that is not a
                        // Guid, is stored as Guid.Empty.
                        scheduleDto.Schedule[dateKey] = Guid.TryParse(kvp.Value?.ToString(), out Guid idSchedule) ? idSchedule : Guid.Empty;
                    }
                }

                listOfScheduleDtos.Add(scheduleDto);
            }

            return listOfScheduleDtos;
        }

        /// <summary>
        /// Keeps live profiles that overlap the window, starting on or before endDate and ending on
        /// or after startDate. The ordering by employee and start date is what the day lookup above
        /// relies on.
        /// </summary>
        public List<EmployeeProfileDto> GetEmployeeProfileDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            var sql = $@"
                SELECT ep.*
                FROM EmployeeProfile ep
                WHERE ep.deletedAt IS NULL 
                    AND ep.idEmployee in ({ToSafeIdEmployeesList(listIdEmployees)}) 
                    AND ep.dataInit <= '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                    AND ep.dataEnd >= '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY ep.idEmployee, ep.dataInit";

            var result = GenericRepository.QueryCustom<EmployeeProfileDto>(sql);

            return result.ToList();
        }

        #endregion

        #region GetScheduleChange
        /// <summary>
        /// Returns changes dated inside the inclusive range, ordered per employee by date.
        /// </summary>
        public List<ScheduleChangeDto> GetScheduleChangeDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            string sql = $@"
                SELECT sc.*
                FROM SchedulesChanges sc
                WHERE sc.deletedAt IS NULL 
                    AND sc.idEmployee in ({ToSafeIdEmployeesList(listIdEmployees)}) 
                    AND sc.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                ORDER BY sc.idEmployee, sc.date";

            var result = GenericRepository.QueryCustom<ScheduleChangeDto>(sql);

            return result.ToList();
        }
        #endregion

        #region GetScale
        public List<ScaleDto> GetScaleDto(string listIdEmployees, DateTime startDate, DateTime endDate) {
            var sql = $@"SET DATEFORMAT ymd
                SELECT s.*
                FROM Scale s
                WHERE s.deletedAt IS NULL
                    AND s.idEmployees in ({ToSafeIdEmployeesList(listIdEmployees)}) 
                    AND s.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY s.idEmployees, s.date ";

            var result = GenericRepository.QueryCustom<ScaleDto>(sql);

            return result.ToList();
        }
        #endregion

        #region GetBreaks
        /// <summary>
        /// The schedule Guid is spliced into the SQL text as a quoted literal, and breaks come back
        /// ordered by exitHour.
        /// </summary>
        public List<BreakDto> GetSchedulesBreaks(Guid idSchedules) {
            var sql = $@"
                SET DATEFORMAT ymd
                SELECT b.*
                FROM Breaks b
                WHERE b.deletedAt IS NULL 
                  AND b.idSchedules = '{idSchedules}'
                ORDER BY b.exitHour";

            var result = GenericRepository.QueryCustom<BreakDto>(sql);

            return result.ToList();
        }
        #endregion

        /// <summary>
        /// Normalizes a comma-separated id list: each piece is trimmed of spaces and single quotes,
        /// kept only if it parses as a Guid, and quoted again. An input holding one quoted valid
        /// Guid, one bare valid Guid and the word abc gives the two Guids as quoted text joined by
        /// a comma and a space.
        /// </summary>
        private static string ToSafeIdEmployeesList(string listIdEmployees) {
            var ids = (listIdEmployees ?? string.Empty)
                .Split(',')
                .Select(id => id.Trim().Trim('\''))
                .Select(id => Guid.TryParse(id, out Guid idEmployee) ? (Guid?)idEmployee : null)
                .Where(id => id.HasValue)
                .Select(id => $"'{id.Value}'")
                .ToList();

            // With no valid id it returns NULL, so callers build IN (NULL), which matches nothing,
            // instead of an empty IN ().
            return ids.Count > 0 ? string.Join(", ", ids) : "NULL";
        }

        #region CRUD

        #region Absence
        /// <summary>
        /// The CRUD members below pass straight through to GenericRepository, keyed by Guid, and
        /// return its results unchanged.
        /// </summary>
        public List<AbsenceDto> GetAllAbsenceDto() {
            return GenericRepository.GetAll<AbsenceDto>().ToList();
        }

        public AbsenceDto GetAbsenceDto(Guid id) {
            return GenericRepository.Get<AbsenceDto>(id);
        }

        /// <summary>
        /// Insert and Update take the whole DTO; how its key and columns map to the table is
        /// decided by the DTO type and GenericRepository, not here.
        /// </summary>
        public bool AddAbsenceDto(AbsenceDto dto) {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateAbsenceDto(AbsenceDto dto) {
            return GenericRepository.Update(dto);
        }

        public bool DeleteAbsenceDto(Guid id) {
            return GenericRepository.Delete<AbsenceDto>(id);
        }
        #endregion

        #region AbsencesJustification
        public List<AbsencesJustificationDto> GetAllAbsencesJustificationDto() {
            return GenericRepository.GetAll<AbsencesJustificationDto>().ToList();
        }

        public AbsencesJustificationDto GetAbsencesJustificationDto(Guid id) {
            return GenericRepository.Get<AbsencesJustificationDto>(id);
        }

        public bool AddAbsencesJustificationDto(AbsencesJustificationDto dto) {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateAbsencesJustificationDto(AbsencesJustificationDto dto) {
            return GenericRepository.Update(dto);
        }

        public bool DeleteAbsencesJustificationDto(Guid id) {
            return GenericRepository.Delete<AbsencesJustificationDto>(id);
        }
        #endregion

        #region AcademicDegree
        public List<AcademicDegreeDto> GetAllAcademicDegreeDto() {
            return GenericRepository.GetAll<AcademicDegreeDto>().ToList();
        }

        public AcademicDegreeDto GetAcademicDegreeDto(Guid id) {
            return GenericRepository.Get<AcademicDegreeDto>(id);
        }

        public bool AddAcademicDegreeDto(AcademicDegreeDto dto) {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateAcademicDegreeDto(AcademicDegreeDto dto) {
            return GenericRepository.Update(dto);
        }

        public bool DeleteAcademicDegreeDto(Guid id) {
            return GenericRepository.Delete<AcademicDegreeDto>(id);
        }
        #endregion

        #region AccessSchedule
        public List<AccessScheduleDto> GetAllAccessScheduleDto() {
            return GenericRepository.GetAll<AccessScheduleDto>().ToList();
        }

        public AccessScheduleDto GetAccessScheduleDto(Guid id) {
            return GenericRepository.Get<AccessScheduleDto>(id);
        }

        public bool AddAccessScheduleDto(AccessScheduleDto dto) {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateAccessScheduleDto(AccessScheduleDto dto) {
            return GenericRepository.Update(dto);
        }

        public bool DeleteAccessScheduleDto(Guid id) {
            return GenericRepository.Delete<AccessScheduleDto>(id);
        }
        #endregion

        #region AccessZone
        public List<AccessZoneDto> GetAllAccessZoneDto() {
            return GenericRepository.GetAll<AccessZoneDto>().ToList();
        }

        public AccessZoneDto GetAccessZoneDto(Guid id) {
            return GenericRepository.Get<AccessZoneDto>(id);
        }
        #endregion

        #endregion
    }
}
