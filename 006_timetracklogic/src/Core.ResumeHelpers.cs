/*
 * Builds the pieces of an employee's daily work summary. It marks movements that belong to
 * scheduled breaks and records fault absences for time taken beyond a break, finds which
 * configured zone a latitude/longitude pair falls in, and derives meal, compensatory-break,
 * extra-hour, night-hour, approval and display-colour values. Most methods compute from
 * ScheduleDto, EmployeeParametersDto and TimeSpan/DateTime inputs and read settings from
 * _logic.Parameters.ParametersDto; the zone, approval and extra-hour methods query
 * _logic.DbMethods, and HandleNightWork also writes extra-hour records through it. Several results
 * are durations stored as a DateTime offset from a base date (SharedUtils.GetMinimunDate() or 1
 * Jan 2000), so only their time of day is meaningful. ProccessTimeAndMovsFromBreaks changes the
 * movement table and the absence accumulators passed by ref, so that table needs "date",
 * "movimentType", "ignoreToBreakTime" and "ignoreMove" columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using log4net;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        /// <summary>
        /// Matches break exits and returns to each scheduled break. For every break flagged
        /// ProccessTimeAndMovs, it scans the inner rows for an exit whose following row (i + 1) is
        /// treated as the return. The pair is accepted if the exit falls inside the break window,
        /// or if the return is an entry inside or past the window. An accepted pair gets both flags
        /// set and any time beyond the break charged as an Oids.idReasonsFault absence via
        /// CheckIfCanAddAbsence. Only the first match per break is handled.
        /// </summary>
        public void ProccessTimeAndMovsFromBreaks(Guid idEmployees, ScheduleDto schedule, ref DataTable dtMoviments,
            ref TimeSpan tsTotalAbsences, ref List<AbsenceWithReasonDto> listAbsencesOfDay)
        {
            // Any exception is logged, with the client id as prefix in cloud mode, and then
            // swallowed. Row flags and absences applied before the failure stay in place, so
            // callers receive a partly processed table rather than an error.
            try
            {
                // The scan index runs from 1 to Count - 2, so the first and last rows are never
                // examined as break exits. With two rows or fewer there is nothing to scan. For
                // example, four rows (entry, exit, entry, exit) are checked at i = 1 and i = 2
                // only.
                if (dtMoviments.Rows.Count > 2 && schedule.BreaksList.Count > 0)
                    for (var b = 0; b < schedule.BreaksList.Count; b++)
                    {
                        // Breaks are processed in list order. Rows already flagged by an earlier
                        // break are not excluded from later breaks' scans, because the code does
                        // not read ignoreMove here.
                        var breakToCheck = schedule.BreaksList[b];

                        // Breaks without ProccessTimeAndMovs are skipped entirely, leaving their
                        // movements untouched.
                        if (breakToCheck.ProccessTimeAndMovs)
                            for (var i = 1; i < dtMoviments.Rows.Count - 1; i++)
                            {
                                // The exit time is read through SharedUtils.GetDateTime, which is
                                // given the IgnoreSecondsOfMovements setting, so the comparisons
                                // below use the same precision as the rest of the day's
                                // processing.
                                var dt = SharedUtils.GetDateTime(dtMoviments.Rows[i]["date"],
                                    _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                                // Colocar em lista a ser desconsiderada, pq pertence ao break
                                if (!SharedUtils.IsExitMovement(dtMoviments.Rows[i]["movimentType"].ToString()))
                                    continue;

                                // Case A: the exit falls inside the break window, with both ends
                                // inclusive. The break is taken whatever happens next, so row i is
                                // flagged below even if the return row is skipped.
                                if (dt >= breakToCheck.StartEntryHour && dt <= breakToCheck.StopExitHour)
                                {
                                    if (i + 1 < dtMoviments.Rows.Count)
                                    {
                                        // The next row is read as the return without checking its
                                        // movement type. The test below leaves this exit for the
                                        // following break when three things hold: the employee
                                        // stayed away more than twice the break duration, another
                                        // break exists, and the return is after that break's
                                        // StartEntryHour. For example, with a 30 min duration and
                                        // 70 min away, the scan moves on to the next row instead.
                                        var dtMovementEntry = SharedUtils.GetDateTime(dtMoviments.Rows[i + 1]["date"],
                                            _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                                        // Calcula tempo de intervalo
                                        var difBreakMov = dtMovementEntry - dt;

                                        // Se a movimentação durou mais que o dobro da duração do break
                                        // e tem mais um Break
                                        if (difBreakMov > breakToCheck.TsDuration.Add(breakToCheck.TsDuration) &&
                                            b + 1 < schedule.BreaksList.Count &&
                                            dtMovementEntry > schedule.BreaksList[b + 1].StartEntryHour)
                                            continue;

                                        // Adiciona movimento na lista de delay
                                        dtMoviments.Rows[i + 1]["ignoreToBreakTime"] = true;
                                        // Adiciona movimento na lista de ignorados
                                        dtMoviments.Rows[i + 1]["ignoreMove"] = true;

                                        // Se o intervalo for maior que a duração, 
                                        // verifica se descontou o break caso exista
                                        if (breakToCheck.TsInterval > breakToCheck.TsDuration)
                                        {
                                            // Calcula diferença do break
                                            if (difBreakMov > breakToCheck.TsDuration)
                                            {
                                                // With a flexible window (interval longer than
                                                // duration), only the excess over the duration is
                                                // charged, ending at the return. For example, a 60
                                                // min duration and 75 min away charge the 15 min
                                                // before the return.
                                                var edit = difBreakMov - breakToCheck.TsDuration;
                                                // CheckIfCanAddAbsence accumulates into
                                                // listAbsencesOfDay and tsTotalAbsences through ref,
                                                // so every call in this method adds to the same day
                                                // totals.
                                                CheckIfCanAddAbsence(idEmployees,
                                                    dtMovementEntry.Add(-edit),
                                                    dtMovementEntry, Oids.idReasonsFault, false, false,
                                                    null,
                                                    ref listAbsencesOfDay, ref tsTotalAbsences);
                                            }
                                        }
                                        // Se saiu depois do intervalo, desconta o que estender do intervalo do break
                                        else if (dtMovementEntry > breakToCheck.StopExitHour)
                                        {
                                            // With a fixed window (interval not longer than
                                            // duration), a charge is made only when the return is
                                            // after StopExitHour. It runs from the break's
                                            // ExitHour to the return, so an early exit inside the
                                            // window costs nothing.
                                            CheckIfCanAddAbsence(idEmployees,
                                                breakToCheck.ExitHour,
                                                dtMovementEntry, Oids.idReasonsFault, false, false,
                                                null,
                                                ref listAbsencesOfDay, ref tsTotalAbsences);
                                        }
                                    }

                                    // Adiciona movimento na lista de delay
                                    dtMoviments.Rows[i]["ignoreToBreakTime"] = true;
                                    // Adiciona movimento na lista de ignorados
                                    dtMoviments.Rows[i]["ignoreMove"] = true;

                                    // Sai do Loop
                                    break;
                                }

                                // Case B: the exit is outside the window. The following row must
                                // not be the last row, so a return recorded as the day's final
                                // movement is never paired here.
                                if (i + 1 < dtMoviments.Rows.Count - 1)
                                {
                                    var dtMovementExit = SharedUtils.GetDateTime(dtMoviments.Rows[i + 1]["date"],
                                        _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                                    // Colocar em lista a ser desconsiderada, pq pertence ao break
                                    if (SharedUtils.IsEntryMovement(dtMoviments.Rows[i + 1]["movimentType"].ToString()
                                        ))
                                    {
                                        // Dentro do intervalo do break
                                        if (dtMovementExit >= breakToCheck.StartEntryHour &&
                                            dtMovementExit <= breakToCheck.StopExitHour)
                                        {
                                            // Se o intervalo for maior que a duração, 
                                            //verifica se descontou o break caso exista
                                            if (breakToCheck.TsInterval > breakToCheck.TsDuration)
                                            {
                                                // Calcula diferença do break
                                                var difBreakMov = dtMovementExit - dt;
                                                // The time away from exit to return is compared with
                                                // the break duration, and the excess is charged just
                                                // before the return, as in case A.
                                                if (difBreakMov > breakToCheck.TsDuration)
                                                {
                                                    var edit = difBreakMov - breakToCheck.TsDuration;
                                                    // For example, exit 11:50, return 13:10 and a 60 min
                                                    // duration give 80 min away. That is 20 min over, so
                                                    // 12:50 to 13:10 is charged.
                                                    CheckIfCanAddAbsence(idEmployees,
                                                        dtMovementExit.Add(-edit),
                                                        dtMovementExit, Oids.idReasonsFault, false, false,
                                                        null,
                                                        ref listAbsencesOfDay, ref tsTotalAbsences);
                                                }
                                            }
                                            // Se entrou depois do inicio do intervalo, desconta o que estender 
                                            // do intervalo do break
                                            else if (dt < breakToCheck.StartEntryHour)
                                            {
                                                // The exit came before the window opened, so the
                                                // early part from the exit up to the break's
                                                // EntryHour is charged. The return inside the window
                                                // is not charged.
                                                CheckIfCanAddAbsence(idEmployees,
                                                    dt,
                                                    breakToCheck.EntryHour, Oids.idReasonsFault, false, false,
                                                    null,
                                                    ref listAbsencesOfDay, ref tsTotalAbsences);
                                            }

                                            // Adiciona movimento na lista de delay
                                            dtMoviments.Rows[i]["ignoreToBreakTime"] = true;
                                            // Both the exit and the return are flagged, so later
                                            // steps that exclude flagged moves treat the pair as
                                            // the break rather than as work time.
                                            dtMoviments.Rows[i + 1]["ignoreToBreakTime"] = true;
                                            // Adiciona movimento na lista de ignorados
                                            dtMoviments.Rows[i]["ignoreMove"] = true;
                                            // Leaving the loop after flagging means each break
                                            // claims at most one exit/return pair.
                                            dtMoviments.Rows[i + 1]["ignoreMove"] = true;

                                            // Sai do Loop
                                            break;
                                        }

                                        // Entrada antes do break e saída depois do Break
                                        if (dt < breakToCheck.StartEntryHour &&
                                            dtMovementExit > breakToCheck.StopExitHour)
                                        {
                                            // Se o intervalo for maior que a duração, 
                                            // verifica se descontou o break caso exista
                                            if (breakToCheck.TsInterval > breakToCheck.TsDuration)
                                            {
                                                // Calcula diferença do break
                                                var difBreakMov = dtMovementExit - dt;
                                                // Here the exit is before StartEntryHour and the
                                                // return after StopExitHour, so the whole window was
                                                // skipped. With a flexible window, only the time
                                                // beyond the duration is charged.
                                                if (difBreakMov > breakToCheck.TsDuration)
                                                {
                                                    var edit = difBreakMov - breakToCheck.TsDuration;
                                                    // For example, exit 11:00, return 14:30 and a 60 min
                                                    // duration give 210 min away. That is 150 min over,
                                                    // so 12:00 to 14:30 is charged.
                                                    CheckIfCanAddAbsence(idEmployees,
                                                        dtMovementExit.Add(-edit),
                                                        dtMovementExit, Oids.idReasonsFault, false, false,
                                                        null,
                                                        ref listAbsencesOfDay, ref tsTotalAbsences);
                                                }
                                            }
                                            // Se entrou e saiu fora do intervalo do break
                                            else
                                            {
                                                // With a fixed window, the time before the break is
                                                // charged, from the exit to the break's EntryHour.
                                                CheckIfCanAddAbsence(idEmployees, dt,
                                                    breakToCheck.EntryHour, Oids.idReasonsFault, false, false,
                                                    null,
                                                    ref listAbsencesOfDay, ref tsTotalAbsences);
                                                // The time after the break is charged separately,
                                                // from the break's ExitHour to the return. The break
                                                // itself is not counted as absence.
                                                CheckIfCanAddAbsence(idEmployees, breakToCheck.ExitHour,
                                                    dtMovementExit, Oids.idReasonsFault, false, false,
                                                    null,
                                                    ref listAbsencesOfDay, ref tsTotalAbsences);
                                            }

                                            // Adiciona movimento na lista de delay
                                            dtMoviments.Rows[i]["ignoreToBreakTime"] = true;
                                            // Flagging the pair here, as in the inside-window
                                            // case, keeps these movements out of the worked-time
                                            // pairing.
                                            dtMoviments.Rows[i + 1]["ignoreToBreakTime"] = true;
                                            // Adiciona movimento na lista de ignorados
                                            dtMoviments.Rows[i]["ignoreMove"] = true;
                                            // Both flags are needed on both rows; setting only
                                            // ignoreMove would leave the pair visible to logic
                                            // that reads ignoreToBreakTime.
                                            dtMoviments.Rows[i + 1]["ignoreMove"] = true;
                                            // Sai do Loop
                                            break;
                                        }
                                    }
                                }
                            }
                    }
            }
            catch (Exception ex)
            {
                // The prefix is the client id plus a space in cloud mode and empty otherwise,
                // matching the other log lines in this file.
                Shared.Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Returns the idZones of the first zone shape that contains the given coordinates. It
        /// returns "" when no shape matches or the coordinates are empty or "0", and "-1" when a
        /// shape matches but the current time is outside that zone's hours. The hour check runs
        /// only for a known employee and when checkHour is true.
        /// </summary>
        public string CheckActualEmployeeZone(string idEmployee, string latitude,
            string longitude, bool checkHour = true)
        {
            // The raw latitude and longitude strings are logged before any validation, so empty or
            // zero inputs still appear in the debug log.
            Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") +
                             "Check actual employee zone: " + latitude + " " + longitude);
            // polygons collects one entry per distinct idPolygons across every zone loaded;
            // idZones stays "" unless a shape matches.
            var polygons = new List<Polygons>();
            var idZones = "";

            DataTable employeesZones = null, employee = null;

            // An employee with allowAllZones equal to 0 is limited to their assigned zones; any
            // other value gets every zone. The employee query is assumed to return at least one
            // row, since Rows[0] is read directly.
            if (!string.IsNullOrEmpty(idEmployee))
            {
                employee = _logic.DbMethods.getEmployee(idEmployee, true);
                if (Convert.ToInt32(employee.Rows[0]["allowAllZones"]) == 0)
                    employeesZones = _logic.DbMethods.GetEmployeesZones(idEmployee);
                else
                    employeesZones = _logic.DbMethods.GetZones("", true);
            }
            else
            {
                // Without an employee id, all zones are checked. Because employee stays null, the
                // opening-hours check further down is skipped for this path.
                employeesZones = _logic.DbMethods.GetZones("", true);
            }

            // Empty or "0" coordinates return "" only after the zone queries above have already
            // run; no polygon data is loaded for them.
            if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude) || latitude == "0" ||
                longitude == "0")
                return "";

            // Each polygon row from GetPolygons is one vertex. Rows are grouped by idPolygons, so
            // a shape whose vertices arrive as several rows becomes a single Polygons entry with
            // its coordinates in row order.
            foreach (DataRow dr in employeesZones.Rows)
            {
                var coordinates = _logic.DbMethods.GetPolygons(dr["idZones"].ToString());
                coordinates.Columns.Add("Position", typeof(double));
                foreach (DataRow dr2 in coordinates.Rows)
                    if (!polygons
                            .Where(x => x.idPolygons == Guid.Parse(dr2["idPolygons"].ToString()))
                            .Any())
                    {
                        // The first row of a shape creates its entry and fixes its type, zone and
                        // radius from that row. Later rows of the same shape add only their
                        // coordinates.
                        polygons.Add(new Polygons
                        {
                            idPolygons = Guid.Parse(dr2["idPolygons"].ToString()),
                            idZones = dr2["idZones"].ToString(),
                            type = dr2["type"].ToString(),
                            coordinates = new List<Coordinates>(),
                            radius = dr2["radius"].ToString()
                        });
                        polygons.Last().coordinates.Add(new Coordinates
                            { coordinates = dr2["coordinates"].ToString() });
                    }
                    else if (polygons
                                 .Where(x => x.idPolygons == Guid.Parse(dr2["idPolygons"].ToString()))
                                 .Any())
                    {
                        // Repeated rows for an existing idPolygons append their vertex to the
                        // first matching entry. Zones returned twice therefore add vertices twice
                        // rather than creating a second shape.
                        polygons.Where(x => x.idPolygons == Guid.Parse(dr2["idPolygons"].ToString()))
                                .FirstOrDefault().coordinates.Add(new Coordinates
                                    { coordinates = dr2["coordinates"].ToString() });
                    }
            }

            //verificar se está no circulo ou no poligono
            if (polygons.Count > 0)
                foreach (var polygon in polygons)
                {
                    // Input coordinates are parsed with SharedUtils.GetDouble once per shape, then
                    // reused for the circle or polygon test.
                    var currentPositionGeolocationLatitude = SharedUtils.GetDouble(latitude);
                    var currentPositionGeolocationLongitude =
                        SharedUtils.GetDouble(longitude);

                    // A "circle" uses only its first coordinate, as "lat,lng", for the centre, and
                    // takes the radius from the radius column. Any further vertex rows are
                    // ignored.
                    if (polygon.type.Equals("circle"))
                    {
                        var coord = polygon.coordinates[0].coordinates.Split(',');

                        var latitudeZone = SharedUtils.GetDouble(coord[0].Trim());
                        var longitudeZone = SharedUtils.GetDouble(coord[1].Trim());
                        var radius = SharedUtils.GetDouble(polygon.radius.Trim());

                        // The distance from Utils.GetDistance is multiplied by 1000 before the
                        // strict comparison with the radius, so a point exactly on the edge counts
                        // as outside.
                        var distanceBetweenCurrentLocationAndCircleCenter = Utils.GetDistance(
                            currentPositionGeolocationLatitude, currentPositionGeolocationLongitude, latitudeZone,
                            longitudeZone);

                        // verifica se a localização atual está dentro do circulo
                        if (distanceBetweenCurrentLocationAndCircleCenter * 1000 < radius)
                        {
                            // The first containing shape wins. Order follows the zone rows and
                            // then the order in which shapes were first seen, so overlapping zones
                            // resolve to the earlier one.
                            idZones = polygon.idZones;
                            Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") +
                                             "idZones: " + idZones);
                            break;
                        }
                    }
                    else
                    {
                        // Any type other than "circle" is treated as a polygon. Its vertices are
                        // placed in list order, with latitude as X and longitude as Y, and
                        // narrowed to float.
                        var points = new PointF[polygon.coordinates.Count];
                        points.Initialize();
                        foreach (var coordinates in polygon.coordinates)
                        {
                            var coord = coordinates.coordinates.Split(',');
                            var latitudeZone = SharedUtils.GetDouble(coord[0].Trim());
                            var longitudeZone = SharedUtils.GetDouble(coord[1].Trim());
                            points[polygon.coordinates.IndexOf(coordinates)] = new PointF((float)latitudeZone, (float)longitudeZone);
                        }

                        // verifica se a localização atual está dentro do poligono
                        if (Utils.IsCurrentLocationInPolygon(points,
                                new PointF((float)currentPositionGeolocationLatitude,
                                    (float)currentPositionGeolocationLongitude)))
                        {
                            // Same first-match rule as the circle branch; the loop stops at the
                            // first polygon that contains the point.
                            idZones = polygon.idZones;
                            Shared.Log.Debug((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "") +
                                             "idZones: " + idZones);
                            break;
                        }
                    }
                }

            // The time window is checked only when a zone matched, the employee row was loaded,
            // zones exist and checkHour is true. Otherwise the matched zone id, or "", is returned
            // unchanged.
            if (!string.IsNullOrEmpty(idZones) && employee != null && employee.Rows.Count > 0 &&
                employeesZones != null && employeesZones.Rows.Count > 0 && checkHour)
            {
                // The matched zone's row is found by filtering employeesZones on idZones, and only
                // the first hit's hours are used.
                var res = employeesZones.Select("idZones = '" + idZones + "'");
                if (res.Length > 0)
                {
                    // Only the time of day of startHour and endHour is kept; the next lines move
                    // both onto today's date.
                    var startHour = Convert.ToDateTime(res[0]["startHour"].ToString());
                    var endHour = Convert.ToDateTime(res[0]["endHour"].ToString());
                    startHour = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, startHour.Hour,
                        startHour.Minute, startHour.Second);
                    endHour = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, endHour.Hour,
                        endHour.Minute, endHour.Second);
                    // An end before the start means the window crosses midnight. With 22:00 to
                    // 06:00, at 03:00 the start moves to yesterday 22:00; at 23:00 the end moves
                    // to tomorrow 06:00.
                    if (endHour < startHour && DateTime.Now <= endHour) startHour = startHour.AddDays(-1);
                    else if (endHour < startHour) endHour = endHour.AddDays(1);
                    // Both window ends are inclusive.
                    if (DateTime.Now >= startHour && DateTime.Now <= endHour)
                        return idZones;
                    // "-1" marks a zone that contains the point but is closed right now, which
                    // differs from "" meaning no zone.
                    return "-1";
                }
            }

            return idZones;
        }

        /// <summary>
        /// Returns 1 if the day earns a meal and 0 otherwise. The first branch whose threshold
        /// applies decides, and a day that misses its threshold does not fall through to a later
        /// rule.
        /// </summary>
        public int CalculateMeal(TimeSpan tsFullEffectiveWorkHours, TimeSpan tsExpectedWorkHours, ScheduleDto schedule)
        {
            // Calcula refeição
            if (_logic.Parameters.ParametersDto.MinimumWokTimeToCountMeal > 0 &&
                schedule.EmployeeHasSchedule)
            {
                // This applies to scheduled days with a positive MinimumWokTimeToCountMeal. Worked
                // minutes must strictly exceed it; for example, a threshold of 240 gives 0 at
                // exactly 240 minutes.
                if (tsFullEffectiveWorkHours.TotalMinutes >
                    _logic.Parameters.ParametersDto.MinimumWokTimeToCountMeal)
                    return 1;
            }
            else if (_logic.Parameters.ParametersDto.MinimumWokTimeOnDayOffToCountMeal > 0 &&
                     !schedule.EmployeeHasSchedule)
            {
                // This applies to days without a schedule when MinimumWokTimeOnDayOffToCountMeal
                // is positive, using the same strict comparison.
                if (tsFullEffectiveWorkHours.TotalMinutes >
                    _logic.Parameters.ParametersDto.MinimumWokTimeOnDayOffToCountMeal)
                    return 1;
            }
            else if (tsExpectedWorkHours.TotalMinutes / 2 < tsFullEffectiveWorkHours.TotalMinutes)
            {
                // When no threshold applies, the employee must have worked more than half the
                // expected time. For example, with 480 expected minutes, 241 worked give 1. An
                // expected time of zero makes any positive work qualify.
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Returns the compensatory break in seconds, with the discount subtracted, and as a
        /// DateTime on 1 Jan 2000 whose time of day holds the minutes before the discount.
        /// </summary>
        public (int, DateTime) CalculateCompensatoryBreak(
            EmployeeParametersDto employeeParameters,
            ScheduleDto schedule,
            double compensatoryBreakMinutes,
            DateTime extraNight,
            TimeSpan discountFromCompensatoryBreakTime)
        {
            // The 1 Jan 2000 base stays at midnight when neither branch runs, which encodes a zero
            // break.
            var compensatoryBreakHour = new DateTime(2000, 1, 1, 0, 0, 0);
            var compensatoryBreakTimeSeconds = 0;
            // The minutes passed in are used when any of these hold: the day is not a package-hour
            // day, the schedule has a weekly complementary break, or the rest-between-shifts
            // parameter is on.
            if (!employeeParameters.PackageHourDay || schedule.WeeklyComplementaryBreak ||
                _logic.Parameters.ParametersDto.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts)
            {
                compensatoryBreakHour = compensatoryBreakHour.AddMinutes(compensatoryBreakMinutes);
                // The cast to int truncates fractional seconds; 12.51 minutes give 750 seconds.
                compensatoryBreakTimeSeconds = (int)(compensatoryBreakMinutes * 60);
            }
            else if (employeeParameters.HourPackageNotCountNightWork)
            {
                // Package-hour days with HourPackageNotCountNightWork ignore the passed minutes
                // and use 25% of extraNight's hour and minute. For example, 02:00 of extra night
                // gives 30 minutes, or 1800 seconds.
                compensatoryBreakMinutes = (extraNight.Hour * 60 + extraNight.Minute) * 0.25;
                compensatoryBreakHour = compensatoryBreakHour.AddMinutes(compensatoryBreakMinutes);
                compensatoryBreakTimeSeconds = (int)(compensatoryBreakMinutes * 60);
            }

            // The discount is always subtracted, even when no branch ran, so the seconds can be
            // negative. The DateTime part is not reduced by the discount.
            compensatoryBreakTimeSeconds -= (int)discountFromCompensatoryBreakTime.TotalSeconds;

            return (compensatoryBreakTimeSeconds, compensatoryBreakHour);
        }

        /// <summary>
        /// Gives the compensatory break in minutes, using one of two methods chosen by
        /// CompensatoryBreakCalculatedThroughRestHoursBetweenShifts.
        /// </summary>
        public double CalculateCompensatoryBreakMinutes(
            DateTime extraDiurnal,
            DateTime extraNight,
            DateTime weeklyComplementaryBreakUntil8h,
            DateTime weeklyComplementaryBreakAfter8h,
            DateTime holidayUntil8h,
            DateTime holidayAfter8h,
            ScheduleDto schedule,
            DateTime date,
            string idEmployees,
            EmployeesWorkResumeInformation employeesWorkResumeInformation)
        {
            var compensatoryBreakMinutes = 0.0;
            if (_logic.Parameters.ParametersDto.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts &&
                schedule.EmployeeHasSchedule)
            {
                // The next day's schedule is read from employeesWorkResumeInformation.Schedules
                // keyed by date.Date.AddDays(1), so that entry has to be present for scheduled
                // days in this mode.
                var nextDay = employeesWorkResumeInformation.Schedules[date.Date.AddDays(1)];
                if (nextDay.EmployeeHasSchedule)
                {
                    // The break is the amount by which today's exit plus 11 hours runs past the
                    // next day's entry. For example, exit 22:00 gives 09:00, and a next entry at
                    // 08:00 yields 60 minutes. A next day with no schedule yields 0.
                    var scheduleEndLimitWithDayOver = schedule.ExitHourDate.AddHours(11);
                    if (scheduleEndLimitWithDayOver > nextDay.EntryHourDate)
                        compensatoryBreakMinutes = (scheduleEndLimitWithDayOver - nextDay.EntryHourDate).TotalMinutes;
                }
            }
            else
            {
                // Otherwise the result is 25% of the summed time of day of the six extra-hour
                // values. Only hours and minutes count; the day part and seconds are dropped. For
                // example, 01:00 diurnal plus 00:40 night gives 100 × 0.25 = 25.
                compensatoryBreakMinutes =
                    ((extraDiurnal.Hour * 60) + extraDiurnal.Minute +
                     (extraNight.Hour * 60) + extraNight.Minute +
                     (weeklyComplementaryBreakUntil8h.Hour * 60) + weeklyComplementaryBreakUntil8h.Minute +
                     (weeklyComplementaryBreakAfter8h.Hour * 60) + weeklyComplementaryBreakAfter8h.Minute +
                     (holidayUntil8h.Hour * 60) + holidayUntil8h.Minute +
                     (holidayAfter8h.Hour * 60) + holidayAfter8h.Minute) * 0.25;
            }

            return compensatoryBreakMinutes;
        }

        /// <summary>
        /// Splits the day's effective work into one category. The priority order is weekly required
        /// break, weekly complementary break, holiday, and then extra hours beyond the expected
        /// time. Every value not set by the chosen branch stays at SharedUtils.GetMinimunDate().
        /// </summary>
        public (DateTime extraDiurnal, DateTime nightWork, DateTime extraHoursOnDayOfWork, DateTime extraNight,
            DateTime compensatedHourWithRest, DateTime discountCompensatedHourWithRest,
            DateTime weeklyComplementaryBreakUntil8h, DateTime weeklyComplementaryBreakAfter8h,
            DateTime holidayUntil8h, DateTime holidayAfter8h,
            DateTime weeklyRequiredBreakUntil8h, DateTime weeklyRequiredBreakAfter8h)
            CalculateDateTimes(
                TimeSpan tsFullEffectiveWorkHours,
                TimeSpan tsExpectedWorkHours,
                bool isHoliday,
                ScheduleDto schedule,
                DateTime date,
                EmployeeParametersDto employeeParameters,
                DateTime lastMove)
        {
            var extraDiurnal = SharedUtils.GetMinimunDate();
            var nightWork = SharedUtils.GetMinimunDate();
            var extraHoursOnDayOfWork = SharedUtils.GetMinimunDate();
            var extraNight = SharedUtils.GetMinimunDate();
            var compensatedHourWithRest = SharedUtils.GetMinimunDate();
            var discountCompensatedHourWithRest = SharedUtils.GetMinimunDate();
            var weeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate();
            var weeklyComplementaryBreakAfter8h = SharedUtils.GetMinimunDate();
            var holidayUntil8h = SharedUtils.GetMinimunDate();
            var holidayAfter8h = SharedUtils.GetMinimunDate();
            var weeklyRequiredBreakUntil8h = SharedUtils.GetMinimunDate();
            var weeklyRequiredBreakAfter8h = SharedUtils.GetMinimunDate();

            // Each of the first three categories is split at 480 minutes (8 hours): up to 8 hours
            // goes in Until8h and the rest in After8h, both as offsets from the minimum date. For
            // example, 9.5 h gives min+8h and min+1.5h.
            if (schedule.WeeklyRequiredBreak)
            {
                // Exactly 480 minutes goes entirely into Until8h, because the comparison is
                // strict.
                if (tsFullEffectiveWorkHours.TotalMinutes > 480)
                {
                    weeklyRequiredBreakUntil8h = SharedUtils.GetMinimunDate().AddHours(8);
                    weeklyRequiredBreakAfter8h = SharedUtils.GetMinimunDate()
                        .Add(tsFullEffectiveWorkHours.Subtract(TimeSpan.FromHours(8)));
                }
                else
                {
                    weeklyRequiredBreakUntil8h = SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours);
                }
            }
            else if (schedule.WeeklyComplementaryBreak)
            {
                // Same 8-hour split as above, applied only when there is no weekly required break
                // on this schedule.
                if (tsFullEffectiveWorkHours.TotalMinutes > 480)
                {
                    weeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate().AddHours(8);
                    weeklyComplementaryBreakAfter8h = SharedUtils.GetMinimunDate()
                        .Add(tsFullEffectiveWorkHours.Subtract(TimeSpan.FromHours(8)));
                }
                else
                {
                    weeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours);
                }
            }
            else if (isHoliday)
            {
                // Holidays are split the same way, but only when the schedule has neither kind of
                // weekly break.
                if (tsFullEffectiveWorkHours.TotalMinutes > 480)
                {
                    holidayUntil8h = SharedUtils.GetMinimunDate().AddHours(8);
                    holidayAfter8h = SharedUtils.GetMinimunDate()
                        .Add(tsFullEffectiveWorkHours.Subtract(TimeSpan.FromHours(8)));
                }
                else
                {
                    holidayUntil8h = SharedUtils.GetMinimunDate().Add(tsFullEffectiveWorkHours);
                }
            }
            else if (tsFullEffectiveWorkHours.TotalMinutes > tsExpectedWorkHours.TotalMinutes)
            {
                // The excess over the expected hours is divided into night and diurnal parts
                // around limitNightShift. Parts are encoded on a 1 Jan 2000 base that keeps only
                // the Hours, Minutes and Seconds components.
                var diurnalNight = tsFullEffectiveWorkHours - tsExpectedWorkHours;

                // The night limit is the employee's ExtraHourNightShift time of day placed on this
                // date. It moves to the next day when it does not fall after schedule.StartOfDay,
                // so shifts starting late still see the limit ahead of them.
                var limitNightShift = date.Date.Add(employeeParameters.ExtraHourNightShift.TimeOfDay);

                if (limitNightShift <= schedule.StartOfDay) limitNightShift = limitNightShift.AddDays(1);

                if (lastMove > limitNightShift)
                {
                    // timePast is how long the last movement ran beyond the night limit. lastMove
                    // is the final movement of the day as passed by the caller.
                    var timePast = lastMove - limitNightShift;
                    // se o tempo trabalhado depois limite da noite é maior que a diferença, todas as horas serão noturnas
                    if (timePast.TotalMinutes > diurnalNight.TotalMinutes)
                    {
                        // All the excess is night. compensatedHourWithRest to
                        // discountCompensatedHourWithRest then spans [lastMove − excess,
                        // lastMove]. For example, 1 h excess with lastMove 02:00 gives 01:00 to
                        // 02:00.
                        var dateNewTime = new DateTime(2000, 1, 1, diurnalNight.Hours, diurnalNight.Minutes,
                            diurnalNight.Seconds);
                        extraNight = dateNewTime;
                        discountCompensatedHourWithRest = lastMove;
                        compensatedHourWithRest = lastMove.Add(-diurnalNight);
                    }
                    else // Caso contrário, conta o resto como horas noturnas
                    {
                        var dateNewTime = new DateTime(2000, 1, 1, timePast.Hours, timePast.Minutes,
                            timePast.Seconds);
                        // Only timePast is night, spanning from the limit to lastMove; the rest of
                        // the excess is diurnal and ends at the limit.
                        extraNight = dateNewTime;
                        compensatedHourWithRest = limitNightShift;
                        discountCompensatedHourWithRest = lastMove;

                        // For example, 2 h excess, limit 22:00 and lastMove 23:00 give timePast 1
                        // h. Night is 01:00, diurnal is 1 h, nightWork is 21:00 and
                        // extraHoursOnDayOfWork is 22:00.
                        diurnalNight = diurnalNight.Subtract(timePast);
                        var dateNewTime2 = new DateTime(2000, 1, 1, diurnalNight.Hours, diurnalNight.Minutes,
                            diurnalNight.Seconds);
                        extraDiurnal = dateNewTime2;
                        extraHoursOnDayOfWork = limitNightShift;
                        nightWork = limitNightShift.Add(-diurnalNight);
                    }
                }
                else // Caso contrário, todas as horas são diurnas
                {
                    // The last movement is not past the limit, so all the excess is diurnal.
                    // nightWork to extraHoursOnDayOfWork spans [lastMove − excess, lastMove].
                    var dateNewTime = new DateTime(2000, 1, 1, diurnalNight.Hours, diurnalNight.Minutes,
                        diurnalNight.Seconds);
                    extraDiurnal = dateNewTime;
                    extraHoursOnDayOfWork = lastMove;
                    nightWork = extraHoursOnDayOfWork.Add(-diurnalNight);
                }
            }

            return (
                extraDiurnal,
                nightWork,
                extraHoursOnDayOfWork,
                extraNight,
                compensatedHourWithRest,
                discountCompensatedHourWithRest,
                weeklyComplementaryBreakUntil8h,
                weeklyComplementaryBreakAfter8h,
                holidayUntil8h,
                holidayAfter8h,
                weeklyRequiredBreakUntil8h,
                weeklyRequiredBreakAfter8h
            );
        }

        /// <summary>
        /// Turns the movement rows into a list of their dates in row order, padded with
        /// SharedUtils.GetMinimunDate() to at least ten entries. lastMove is the date of the last
        /// row, not the latest date.
        /// </summary>
        public (List<DateTime> todayMoviments, DateTime lastMove) GetListMovements(DataTable todayMoviments)
        {
            var todayMovimentsList = new List<DateTime>();
            var lastMove = SharedUtils.GetMinimunDate();
            // A null table yields ten minimum dates and a minimum-date lastMove.
            if (todayMoviments != null)
                foreach (DataRow dr in todayMoviments.Rows)
                {
                    var date = Convert.ToDateTime(dr["date"]);
                    todayMovimentsList.Add(date);
                    lastMove = date;
                }

            // Only short lists are padded. More than ten movements are all kept, so the list
            // length is not fixed at ten.
            while (todayMovimentsList.Count < 10)
                todayMovimentsList.Add(SharedUtils.GetMinimunDate());

            return (todayMovimentsList, lastMove);
        }

        /// <summary>
        /// Runs four approval queries for the employee. A flag is true when its query returns a
        /// non-null table with rows.
        /// </summary>
        public (bool hasMovementsToApprove, bool hasAbsencesToApprove, bool hasVacationsToApprove,
            bool hasHoursPackageToApprove) GetApprovalStatus(string idEmployees, DateTime startOfDay,
                DateTime endOfDay,
                DateTime date)
        {
            var movementsToApprove =
                _logic.DbMethods.GetLastEmployeeMovimentsFromintervalToApproveAdmin(idEmployees, startOfDay,
                    endOfDay, "");
            var absencesToApprove = _logic.DbMethods.GetAbsencesToApproveAdminByDate(idEmployees, startOfDay,
                endOfDay);
            // Vacations are queried by the single date, while the other three use the startOfDay
            // to endOfDay range.
            var vacancieToApprove = _logic.DbMethods.GetVacationsToApproveAdminByDate(idEmployees, date);
            var hoursPackageToApprove =
                _logic.DbMethods.GetHoursPackageToApprove(idEmployees, startOfDay, endOfDay);

            var hasMovementsToApprove = movementsToApprove != null && movementsToApprove.Rows.Count > 0;
            var hasAbsencesToApprove = absencesToApprove != null && absencesToApprove.Rows.Count > 0;
            var hasVacationsToApprove = vacancieToApprove != null && vacancieToApprove.Rows.Count > 0;
            var hasHoursPackageToApprove = hoursPackageToApprove != null && hoursPackageToApprove.Rows.Count > 0;

            return (hasMovementsToApprove, hasAbsencesToApprove, hasVacationsToApprove,
                hasHoursPackageToApprove);
        }

        /// <summary>
        /// Picks text and background colours for a day in this priority order: absence, vacation,
        /// exception, pending approval, holiday, weekend. If none applies, both are empty. The
        /// tuple is returned as (text colour, background colour).
        /// </summary>
        public (string, string) DetermineColors(DataTable absenceInfo, bool onVacancies,
            bool existExceptions, bool hasMovementsToApprove, bool hasAbsencesToApprove, bool hasVacationsToApprove,
            bool hasHoursPackageToApprove, bool isHoliday, DateTime date, DataTable todayMoviments,
            ref string absenceDescription)
        {
            var color = "";
            var backColor = "";
            try
            {
                if (absenceInfo != null && absenceInfo.Rows.Count > 0)
                {
                    var diffColors = false;
                    // todayMoviments is read without a null check here and in the vacation branch.
                    // A null table raises an exception that the catch turns into empty colours.
                    if (todayMoviments.Rows.Count > 0)
                    {
                        // Among absence rows, the first one with differentColorsWhenMovements set
                        // supplies the colours used on days with movements.
                        foreach (DataRow row in absenceInfo.Rows)
                        {
                            diffColors =
                                SharedUtils.GetBool(row["differentColorsWhenMovements"]);
                            if (diffColors)
                            {
                                backColor = row["backColorWhenMovements"].ToString();
                                color = row["textColorWhenMovements"].ToString();
                                break;
                            }
                        }
                    }

                    // If no row asked for different colours, or the day has no movements, the
                    // first absence row's normal colours are used.
                    if (!diffColors)
                    {
                        backColor = absenceInfo.Rows[0]["backColor"].ToString();
                        color = absenceInfo.Rows[0]["textColor"].ToString();
                    }
                }
                else if (onVacancies)
                {
                    // Vacation days with movements use the alternative vacation colours only when
                    // VacationsDifferentColorsWhenMovements is on.
                    if (todayMoviments.Rows.Count > 0 &&
                        _logic.Parameters.ParametersDto.VacationsDifferentColorsWhenMovements)
                    {
                        backColor = _logic.Parameters.ParametersDto.VacationsBackColorWhenMovements;
                        color = _logic.Parameters.ParametersDto.VacationsTextColorWhenMovements;
                    }
                    else
                    {
                        backColor = _logic.Parameters.ParametersDto.VacationsBackColor;
                        color = _logic.Parameters.ParametersDto.VacationsTextColor;
                    }

                    // The localized vacation label becomes the description when it is blank, or is
                    // appended after " | " otherwise. A null description throws before this
                    // assignment, so it is left unchanged while the colours are cleared.
                    absenceDescription = "" == absenceDescription.Trim()
                        ? Resx.Vacations
                        : absenceDescription + " | " + Resx.Vacations;
                }
                else if (existExceptions)
                {
                    backColor = _logic.Parameters.ParametersDto.ExceptionsBackColor;
                    color = _logic.Parameters.ParametersDto.ExceptionsTextColor;
                }
                else if (hasMovementsToApprove || hasAbsencesToApprove || hasVacationsToApprove ||
                         hasHoursPackageToApprove)
                {
                    backColor = _logic.Parameters.ParametersDto.ApprovalsBackColor;
                    color = _logic.Parameters.ParametersDto.ApprovalsTextColor;
                }
                else if (isHoliday)
                {
                    backColor = _logic.Parameters.ParametersDto.HolidaysBackColor;
                    color = _logic.Parameters.ParametersDto.HolidaysTextColor;
                }
                else if (Utils.IsWeekend(date))
                {
                    backColor = _logic.Parameters.ParametersDto.WeekendsBackColor;
                    color = _logic.Parameters.ParametersDto.WeekendsTextColor;
                }
            }
            catch
            {
                backColor = "";
                color = "";
            }

            return (color, backColor);
        }

        /// <summary>
        /// Gives the extra-hours text for the summary. A manual value wins; otherwise the computed
        /// TimeSpan is shown, optionally rounded, or forced to "00:00".
        /// </summary>
        public string DetermineExtraHoursToDisplay(
            bool extraHoursManual,
            DateTime extraHoursManualValue,
            bool ignoreExtraHours,
            EmployeeParametersDto employeeParameters,
            TimeSpan tsExtraHours,
            ref string resumeInfo)
        {
            string extraHoursToDisplay;

            if (extraHoursManual)
            {
                // Manual values are formatted directly and never change resumeInfo.
                extraHoursToDisplay = Utils.DateTimeToStringOnlyHourAbbreviated(extraHoursManualValue);
            }
            else
            {
                // && binds tighter than ||, so "00:00" is shown either when the day is a
                // package-hour day and HourPackageShowExtraHours is off, or whenever
                // ignoreExtraHours is set.
                extraHoursToDisplay = !_logic.Parameters.ParametersDto.HourPackageShowExtraHours &&
                                      employeeParameters.PackageHourDay ||
                                      ignoreExtraHours
                    ? "00:00"
                    : SharedUtils.TimeSpanToHourFormat(
                        _logic.Parameters.ParametersDto.RoundExtraHours
                            ? SharedUtils.RoundTimeSpan(tsExtraHours,
                                _logic.Parameters.ParametersDto.MinTimeForExtraHours,
                                _logic.Parameters.ParametersDto.RoundExtraHoursUp)
                            : tsExtraHours);

                // A zero display replaces resumeInfo with the second identifier, but only when
                // resumeInfo currently holds the first one. Any other resumeInfo value is left
                // alone.
                if (extraHoursToDisplay == "00:00" &&
                    resumeInfo == "54a695ab-7a75-4aa3-864d-2058e8ac9d67")
                    resumeInfo = "787b6557-0ebc-4309-9545-93c15d26323a";
            }

            return extraHoursToDisplay;
        }

        /// <summary>
        /// Returns the day's night hours as an offset from the minimum date. It also writes an
        /// extra-hours record for each qualifying extra-hour type row.
        /// </summary>
        public DateTime HandleNightWork(DateTime date, EmployeeParametersDto employeeParameters,
            ScheduleDto schedule, string idEmployees, bool byCountry, DataTable allExtraHoursType,
            DataTable todayMoviments, TimeSpan tsFullEffectiveWorkHours, bool isHoliday)
        {
            // One-move-a-day employees and days without movements get a zero result, and no
            // records are written.
            if (employeeParameters.OneMoveADay || todayMoviments == null || todayMoviments.Rows.Count == 0)
                return SharedUtils.GetMinimunDate();

            // The night periods from CalculateNightWorkPeriods are needed only when the schedule
            // does not count the whole day as night.
            var nightWorkPeriods = CalculateNightWorkPeriods(date, employeeParameters, schedule);

            double nightHours;
            if (schedule.CountAsNightHours)
            {
                // When the schedule counts all hours as night, the larger of expected and
                // effective hours is used. An employee who worked less is still credited the
                // expected hours.
                nightHours = schedule.TsExpectedWorkHours > tsFullEffectiveWorkHours
                    ? schedule.TsExpectedWorkHours.TotalHours
                    : tsFullEffectiveWorkHours.TotalHours;
            }
            else
            {
                // Otherwise only the movement time overlapping the computed night periods counts.
                nightHours = CalculateNightHours(todayMoviments, nightWorkPeriods).TotalHours;
            }

            // Night time below the ToleranceNightWork minutes is dropped. For example, a tolerance
            // of 30 and 0.4 h (24 min) yield 0.
            if (_logic.Parameters.ParametersDto.ToleranceNightWork > 0 && nightHours > 0)
            {
                if (TimeSpan.FromHours(nightHours).TotalMinutes <
                    _logic.Parameters.ParametersDto.ToleranceNightWork)
                    nightHours = 0;
            }

            // Each type row is checked against four fixed type ids. A record is written only when
            // its factor is positive, and each id has its own condition: night hours present,
            // holiday, Sunday or Saturday.
            if (allExtraHoursType != null && allExtraHoursType.Rows.Count > 0)
                for (var i = 0; i < allExtraHoursType.Rows.Count; i++)
                {
                    var idTypeExtraHours = allExtraHoursType.Rows[i]["idTypeExtraHours"].ToString();
                    var factor = Convert.ToDecimal(allExtraHoursType.Rows[i]["factor"]);

                    // Values are passed as strings of decimal hours. The country-specific type id
                    // is sent when byCountry is set, and the literal "NULL" otherwise.
                    if (idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff210" && factor > 0 && nightHours > 0)
                        _logic.DbMethods.AddExtraHours(date, nightHours.ToString(),
                            "20bc091b-dfce-43d9-b09d-d45a989ff210",
                            idEmployees,
                            byCountry ? allExtraHoursType.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL",
                            date);
                    // Holiday, Sunday and Saturday records carry the total effective hours, not
                    // the night hours.
                    if (idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff214" && factor > 0 && isHoliday)
                        _logic.DbMethods.AddExtraHours(date, tsFullEffectiveWorkHours.TotalHours.ToString(),
                            "20bc091b-dfce-43d9-b09d-d45a989ff214",
                            idEmployees,
                            byCountry ? allExtraHoursType.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL",
                            date);
                    if (idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff215" && factor > 0 &&
                        date.DayOfWeek == DayOfWeek.Sunday)
                        _logic.DbMethods.AddExtraHours(date, tsFullEffectiveWorkHours.TotalHours.ToString(),
                            "20bc091b-dfce-43d9-b09d-d45a989ff215",
                            idEmployees,
                            byCountry ? allExtraHoursType.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL",
                            date);
                    if (idTypeExtraHours == "20bc091b-dfce-43d9-b09d-d45a989ff216" && factor > 0 &&
                        date.DayOfWeek == DayOfWeek.Saturday)
                        _logic.DbMethods.AddExtraHours(date, tsFullEffectiveWorkHours.TotalHours.ToString(),
                            "20bc091b-dfce-43d9-b09d-d45a989ff216",
                            idEmployees,
                            byCountry ? allExtraHoursType.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL",
                            date);
                }

            // The returned value reflects the tolerance zeroing and does not depend on whether any
            // record was written.
            return SharedUtils.GetMinimunDate().AddHours(nightHours);
        }

        /// <summary>
        /// Chooses the extra-hour type table. byCountry is true only when a country-specific table
        /// with rows was found, and it tells HandleNightWork to send idTypeExtraHoursByCountry.
        /// </summary>
        public (bool byCountry, DataTable AllExtraHoursType) GetExtraHoursType(
            Guid idEmployees,
            EmployeeParametersDto employeeParameters,
            string idCountry)
        {
            var byCountry = false;
            DataTable allExtraHoursType;

            if (employeeParameters.DifferentTypeExtraHours)
            {
                // Employees with their own types always use them, with byCountry left false.
                allExtraHoursType = _logic.DbMethods.GetEmployeesTypeExtraHours(idEmployees.ToString());
            }
            else if (idCountry == "45eebe60-f844-40e1-92d5-c1cc1527b450")
            {
                // For the one country id compared literally here, the generic type table is used
                // without querying per country.
                allExtraHoursType = _logic.DbMethods.GetAllTypeExtraHours();
            }
            else
            {
                allExtraHoursType = _logic.DbMethods.GetTypeExtraHoursByCountry(idCountry);

                // An empty or null country table falls back to the generic types, so callers
                // always get the generic list rather than nothing when no country types exist.
                if (allExtraHoursType == null || allExtraHoursType.Rows.Count == 0)
                {
                    allExtraHoursType = _logic.DbMethods.GetAllTypeExtraHours();
                }
                else
                {
                    byCountry = true;
                }
            }

            return (byCountry, allExtraHoursType);
        }
    }
}
