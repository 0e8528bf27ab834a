/*
 * Computes and stores an employee's time-tracking totals through the shared Logic instance:
 * absence summaries on a day's work resume, weekly and monthly hours-package balances, and holiday
 * lookups. ResumePackageHoursWeek and ResumePackageHoursMonth each start from a required-minutes
 * target taken from the schedule. They lower it for days under another schedule, for absences,
 * vacations and weekday holidays, then compare it with worked minutes. The difference is stored on
 * the period's last-day resume row, and updateHoursPackageTable then rolls the month balance
 * forward with caps and manual adjustments. Holiday checks go through VerifyHolidaysWithHalfDay,
 * which fills the employee cache on Logic.Parameters.AllAuxTab on first use.
 */
using DataLayer;
using log4net;
using System;
using log4net.Config;
using System.Data;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    /// <summary>
    /// Classe respons·vel pelas funÁıes b·sicas de leitura e escrita do Logic.
    /// </summary>
    public partial class Core
    {
        /// <summary>
        /// Gives access to database methods, global parameters and cached auxiliary tables; it is
        /// set once in the constructor and every method here reads through it.
        /// </summary>
        private readonly Logic _logic;

        /// <summary>
        /// Atualiza dados da tabela AbsencesInfo com informaÁıes completas sobre uma folga especÌfica do funcion·rio e seu dia de trabalho.
        /// </summary>
        public void UpdateAbsencesInfo(string idEmployee, DateTime date)
        {
            // Any exception is logged and swallowed, so a failed update leaves the work resume row
            // as it was and the caller is not told.
            try
            {
                // The range runs from midnight to one second before the next midnight, so it
                // covers exactly the given calendar day; only the first returned row is used
                // below.
                var dtWorkres = _logic.DbMethods.GetWorkResume(date.Date, date.Date.AddDays(1).AddSeconds(-1), idEmployee);
                if (dtWorkres != null && dtWorkres.Rows.Count > 0)
                {
                    // The absence search uses the work resume's own startOfDay and endOfDay bounds
                    // and its isento flag instead of the calendar day, so it follows the
                    // employee's working period for that date.
                    var dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, Convert.ToDateTime(dtWorkres.Rows[0]["startOfDay"]),
                        Convert.ToDateTime(dtWorkres.Rows[0]["endOfDay"]), date, Convert.ToBoolean(dtWorkres.Rows[0]["isento"]), false, true);
                    // Four summaries come from the same absence table: one with no filter flag,
                    // then one each with the first, second or third flag set, which are stored as
                    // the approved, pending and rejected variants.
                    var absencesInfo = Utils.BuildAbsenceInfo(dtAbsences);
                    var absencesInfoApproved = Utils.BuildAbsenceInfo(dtAbsences, true);
                    var absencesInfoPending = Utils.BuildAbsenceInfo(dtAbsences, false, true);
                    var absencesInfoRejected = Utils.BuildAbsenceInfo(dtAbsences, false, false, true);
                    // Colours default to the work resume's own; they are replaced only when at
                    // least one absence exists, and then by the first absence row's colours.
                    var color = dtWorkres.Rows[0]["backColor"].ToString();
                    var colorText = dtWorkres.Rows[0]["textColor"].ToString();
                    if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                    {
                        color = dtAbsences.Rows[0]["backColor"].ToString();
                        colorText = dtAbsences.Rows[0]["textColor"].ToString();
                    }
                    _logic.DbMethods.changeWorkResumeAbsenceInfo(dtWorkres.Rows[0]["idWorkResume"].ToString(), absencesInfo,
                        absencesInfoApproved, absencesInfoPending, absencesInfoRejected, colorText, color);
                }
            }
            catch (Exception ex)
            {
                // In cloud mode the client id is prefixed to the log entry so errors from
                // different clients can be told apart.
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Retorna string referente ao nome do dia da semana.
        /// </summary>
        public string GetDayOfWeek(string idEmployees, DateTime date)
        {
            // The holiday check runs only when HolidayAsNormalDayIfEmployeeHasSchedule is off;
            // thanks to short-circuit evaluation VerifyHolidays is not even called otherwise, and
            // the day is named as an ordinary weekday.
            return SharedUtils.GetDayOhWeek(!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && VerifyHolidays(date, idEmployees), date);
        }

        #region Pacote de Horas
        /// <summary>
        /// Faz o calculo do resumo pacote de horas do dia com base nas horas efetivas + horas extra do dia.
        /// </summary>
        public bool ResumePackageHoursWeek(string idEmployee, DateTime date, ScheduleDto schedule, bool HoursPackageAutomaticallyApproved, bool HourPackageNeedEmployeeJustification, string HourPackageDayToUse, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            // The switch below widens the single day to the Monday-to-Sunday week that contains
            // it. For a Wednesday, start moves back two days to Monday 00:00:00 and end moves
            // forward four days to Sunday 23:59:59.
            DateTime startDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            DateTime endDate = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    startDate = startDate.AddDays(0);
                    endDate = endDate.AddDays(6);
                    break;
                case DayOfWeek.Tuesday:
                    startDate = startDate.AddDays(-1);
                    endDate = endDate.AddDays(5);
                    break;
                case DayOfWeek.Wednesday:
                    startDate = startDate.AddDays(-2);
                    endDate = endDate.AddDays(4);
                    break;
                case DayOfWeek.Thursday:
                    startDate = startDate.AddDays(-3);
                    endDate = endDate.AddDays(3);
                    break;
                case DayOfWeek.Friday:
                    startDate = startDate.AddDays(-4);
                    endDate = endDate.AddDays(2);
                    break;
                case DayOfWeek.Saturday:
                    startDate = startDate.AddDays(-5);
                    endDate = endDate.AddDays(1);
                    break;
                case DayOfWeek.Sunday:
                    startDate = startDate.AddDays(-6);
                    endDate = endDate.AddDays(0);
                    break;
            }

            // The weekly minimum is stored as a DateTime offset from a fixed base date, so
            // subtracting that base gives the duration. For example, a value one day and sixteen
            // hours past the base yields 40 hours.
            TimeSpan tsMinWorkHoursDay = schedule.MinWeekWorkHours - new DateTime(2001, 1, 1);
            TimeSpan toleranceWeekIsento = schedule.ToleranceWeekIsento.TimeOfDay;

            // The weekly target is spread evenly over five weekdays; with 40 hours each weekday
            // share is 8 hours, and that share is what gets removed for a skipped, vacation or
            // holiday day.
            var hoursPerWork = tsMinWorkHoursDay.TotalHours / 5;

            // When the week began in the previous month, the Monday start is moved forward past
            // days on which HasEmployeeSchedule reports false, stopping at the first day it
            // reports true or at the given date. The loop also changes startDate, so the later
            // absence loop and the worked-hours query both begin from the moved start.
            if (startDate.Month != date.Month)
            {
                DataTable dtSchedules;
                var hasPresence = false;
                var isDayToCount = false;
                while (!HasEmployeeSchedule(idEmployee, startDate, out dtSchedules, out hasPresence, out isDayToCount) && startDate < date)
                {
                    // Only Monday to Friday lower the target here, because weekend days were never
                    // part of the five-share split.
                    if (startDate.DayOfWeek == DayOfWeek.Monday || startDate.DayOfWeek == DayOfWeek.Tuesday || startDate.DayOfWeek == DayOfWeek.Wednesday
                         || startDate.DayOfWeek == DayOfWeek.Thursday || startDate.DayOfWeek == DayOfWeek.Friday)
                    {
                        tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                    }

                    startDate = startDate.AddDays(1);
                }
            }

            // currentDate always sits at midnight while endDate is 23:59:59, so the strict
            // comparison still includes the last day of the range.
            var currentDate = startDate;
            while (currentDate < endDate)
            {
                //se o user muda de horario nao pode descontar as horast
                var employeeSchedulesDto = new Schedules(_logic, idEmployee, currentDate, false, false, true);

                // Days on which the employee follows a different schedule are taken out of this
                // schedule's target by one daily share and skipped. Their absences, vacations and
                // holidays are then not counted a second time.
                if (employeeSchedulesDto.SchedulesDto.EmployeeHasSchedule && employeeSchedulesDto.SchedulesDto.IdSchedules.ToString() != schedule.IdSchedules.ToString())
                {
                    tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                    currentDate = currentDate.AddDays(1);
                    continue;
                }

                // Any package row already stored on this day is zeroed. The week's result is
                // written only to the row on endDate, so older per-day values cannot add to the
                // month total.
                var drPackageHours = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, currentDate);
                if (drPackageHours != null && drPackageHours.Rows.Count != 0)
                {
                    _logic.DbMethods.UpdateHoursPackageResume(drPackageHours.Rows[0]["idHoursPackageResume"].ToString(), 0);
                }

                var dtEmployeeAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, currentDate, currentDate.AddDays(1).AddSeconds(-1), currentDate, true, false, true);
                for (int i = 0; i < dtEmployeeAbsences.Rows.Count; i++)
                {
                    // An absence lowers the target only if its reason is not a system fault and
                    // its start date's day name appears in HourPackageDayToUse. That check is a
                    // substring test on the configured text, and the full hours and minutes of the
                    // absence are subtracted.
                    if (!SharedUtils.IsSystemFault(dtEmployeeAbsences.Rows[i]["idReason"].ToString(), true) && employeeParameters.HourPackageDayToUse.Contains(GetDayOfWeek(idEmployee, Convert.ToDateTime(dtEmployeeAbsences.Rows[i]["startDate"]))))
                    {
                        var hours = Convert.ToInt32(dtEmployeeAbsences.Rows[i]["hours"]);
                        var minutes = Convert.ToInt32(dtEmployeeAbsences.Rows[i]["minutes"]);
                        tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hours));
                        tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromMinutes(minutes));
                    }
                }

                var day = GetDayOfWeek(idEmployee, currentDate);
                // A vacation day lowers the target by one daily share only when that day's name is
                // in HourPackageDayToUse.
                if (IsEmployeeOnVacations(idEmployee, currentDate, out int count) && employeeParameters.HourPackageDayToUse.Contains(day))
                {
                    tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                }

                // Holidays on Saturday or Sunday are ignored because they would not have held a
                // daily share. A weekday holiday removes one share whatever HourPackageDayToUse
                // contains.
                if (currentDate.DayOfWeek != DayOfWeek.Saturday && currentDate.DayOfWeek != DayOfWeek.Sunday && VerifyHolidays(currentDate, idEmployee))
                {
                    tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                }

                currentDate = currentDate.AddDays(1);
            }

            // Worked minutes are summed only for resume rows whose day name is in
            // HourPackageDayToUse. Effective and extra hours are read as times of day, so each
            // contributes hour*60+minute.
            var totalWorkMinutes = 0;
            var dtWorkResumes = _logic.DbMethods.GetWorkResume(startDate, endDate, idEmployee);
            for (int i = 0; i < dtWorkResumes.Rows.Count; i++)
            {
                if (employeeParameters.HourPackageDayToUse.Contains(GetDayOfWeek(idEmployee, Convert.ToDateTime(dtWorkResumes.Rows[i]["date"]))))
                {
                    var efectiveHours = Convert.ToDateTime(dtWorkResumes.Rows[i]["efectiveWorkHours"]);
                    var extraHours = Convert.ToDateTime(dtWorkResumes.Rows[i]["extraHours"]);
                    if (_logic.Parameters.ParametersDto.FullEffectiveHours)
                    {
                        // With FullEffectiveHours set, extra hours are replaced by midnight, which
                        // adds zero minutes, so only effective time counts.
                        extraHours = DateTime.Now.Date;
                    }
                    totalWorkMinutes += (efectiveHours.Hour * 60) + efectiveHours.Minute + ((extraHours.Hour * 60) + extraHours.Minute);
                }

            }

            // A positive result means time worked above the reduced target. Example: 2520 worked
            // minutes against a 40-hour (2400-minute) target gives 120.
            var totalWorkMinutesCalc = (int)(totalWorkMinutes - tsMinWorkHoursDay.TotalMinutes);

            // The tolerance is removed only from a positive surplus, with a floor of zero; a
            // deficit is never changed. Continuing the example, a 30-minute tolerance leaves 90,
            // and a 150-minute tolerance leaves 0.
            if (totalWorkMinutesCalc > 0 && toleranceWeekIsento.TotalMinutes > 0)
            {
                totalWorkMinutesCalc = (int)(totalWorkMinutesCalc - toleranceWeekIsento.TotalMinutes);
                if (totalWorkMinutesCalc < 0)
                {
                    totalWorkMinutesCalc = 0;
                }
            }

            // The week's result lives on the package row for the last day of the range. A new row
            // is inserted only for a nonzero result, while an existing row is always updated, even
            // to zero.
            var drPackageHours1 = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, endDate);
            if (drPackageHours1 == null || drPackageHours1.Rows.Count == 0)
            {
                if (totalWorkMinutesCalc != 0)
                {
                    _logic.DbMethods.InsertHoursPackageResume(idEmployee, totalWorkMinutesCalc, endDate, employeeParameters.HoursPackageAutomaticallyApproved, "28e78659-e182-484f-9a16-3db0aaffd012", !employeeParameters.HourPackageNeedEmployeeJustification);
                }
            }
            else
            {
                _logic.DbMethods.UpdateHoursPackageResume(drPackageHours1.Rows[0]["idHoursPackageResume"].ToString(), totalWorkMinutesCalc);
            }
            // The month's package table is recalculated after the week row is written, because
            // that update reads the stored per-day totals.
            updateHoursPackageTable(idEmployee, date, employeeParameters, dtEmployee);
            // Returns true whenever it completes; exceptions from the database calls are not
            // caught here and reach the caller.
            return true;
        }

        /// <summary>
        /// Faz o calculo do resumo pacote de horas do mÍs com base nas horas efetivas + horas extra do mÍs.
        /// </summary>
        public bool ResumePackageHoursMonth(string idEmployee, DateTime date, ScheduleDto schedule, bool HoursPackageAutomaticallyApproved, bool HourPackageNeedEmployeeJustification, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            // The range is the whole calendar month: the first day at 00:00:00 through one second
            // before the next month begins.
            DateTime startDate = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
            DateTime endDate = startDate.AddMonths(1).AddSeconds(-1);

            // The monthly minimum uses the same offset-from-base-date encoding as the weekly one,
            // and the month tolerance is taken from its time of day.
            TimeSpan tsMinWorkHoursDay = schedule.MinMonthWorkHours - new DateTime(2001, 1, 1);
            TimeSpan toleranceWeekIsento = schedule.ToleranceMonthIsento.TimeOfDay;
            DateTime[] holidays = new DateTime[] { };
            // Business days are counted with an empty holiday list, so the daily share is the
            // monthly target divided by all business days. Example: 176 hours over 22 business
            // days gives 8 hours per day.
            var bussinessDays = Utils.BusinessDaysUntil(new DateTime(date.Year, date.Month, 1, 0, 0, 0), startDate.AddMonths(1).AddSeconds(-1), holidays);
            var hoursPerWork = tsMinWorkHoursDay.TotalHours / bussinessDays;
            var currentDate = startDate;
            while (currentDate < endDate)
            {
                //se o user muda de horario nao pode descontar as horast
                var employeeSchedulesDto = new Schedules(_logic, idEmployee, currentDate, false, false, true);

                // As in the weekly version, a day under another schedule gives up one daily share
                // and is skipped, so its own absences and holidays are not subtracted again.
                if (employeeSchedulesDto.SchedulesDto.EmployeeHasSchedule && (employeeSchedulesDto.SchedulesDto.IdSchedules.ToString() != schedule.IdSchedules.ToString()))
                {
                    tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                    currentDate = currentDate.AddDays(1);
                    continue;
                }

                // Per-day package rows are zeroed so that only the row on the month's last day
                // holds the month's result.
                var drPackageHours = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, currentDate);
                if (drPackageHours != null && drPackageHours.Rows.Count > 0)
                {
                    _logic.DbMethods.UpdateHoursPackageResume(drPackageHours.Rows[0]["idHoursPackageResume"].ToString(), 0);
                }

                var dtEmployeeAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, currentDate, currentDate.AddDays(1).AddSeconds(-1), currentDate, true, false, true);
                for (int i = 0; i < dtEmployeeAbsences.Rows.Count; i++)
                {
                    // Unlike the weekly calculation, every absence whose reason is not a system
                    // fault counts, whatever its weekday.
                    if (!SharedUtils.IsSystemFault(dtEmployeeAbsences.Rows[i]["idReason"].ToString(), true))
                    {
                        var hours = Convert.ToInt32(dtEmployeeAbsences.Rows[i]["hours"]);
                        var minutes = Convert.ToInt32(dtEmployeeAbsences.Rows[i]["minutes"]);
                        tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hours));
                        tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromMinutes(minutes));
                    }
                }

                // Each vacation day lowers the target by one daily share, with no
                // HourPackageDayToUse filter.
                if (IsEmployeeOnVacations(idEmployee, currentDate, out int count))
                {
                    tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                }

                // Weekend holidays are skipped because business days exclude weekends, so they
                // never held a share.
                if (currentDate.DayOfWeek != DayOfWeek.Saturday && currentDate.DayOfWeek != DayOfWeek.Sunday &&
                    VerifyHolidays(currentDate, idEmployee))
                {
                    tsMinWorkHoursDay = tsMinWorkHoursDay.Subtract(TimeSpan.FromHours(hoursPerWork));
                }

                currentDate = currentDate.AddDays(1);
            }

            var totalWorkMinutes = 0;
            // Every work resume row in the month counts toward worked minutes, with no day-of-week
            // filter.
            var dtWorkResumes = _logic.DbMethods.GetWorkResume(new DateTime(date.Year, date.Month, 1, 0, 0, 0), startDate.AddMonths(1).AddSeconds(-1), idEmployee);
            for (int i = 0; i < dtWorkResumes.Rows.Count; i++)
            {
                var efectiveHours = Convert.ToDateTime(dtWorkResumes.Rows[i]["efectiveWorkHours"]);
                var extraHours = Convert.ToDateTime(dtWorkResumes.Rows[i]["extraHours"]);
                if (_logic.Parameters.ParametersDto.FullEffectiveHours)
                {
                    extraHours = DateTime.Now.Date;
                }
                totalWorkMinutes += (efectiveHours.Hour * 60) + efectiveHours.Minute + ((extraHours.Hour * 60) + extraHours.Minute);

            }

            // Worked minutes minus the reduced monthly target, truncated to whole minutes; it is
            // negative when the employee is short.
            var totalWorkMinutesCalc = (int)(totalWorkMinutes - tsMinWorkHoursDay.TotalMinutes);

            // As in the weekly method, the month tolerance shrinks only a positive surplus, with a
            // floor of zero.
            if (totalWorkMinutesCalc > 0 && toleranceWeekIsento.TotalMinutes > 0)
            {
                totalWorkMinutesCalc = (int)(totalWorkMinutesCalc - toleranceWeekIsento.TotalMinutes);
                if (totalWorkMinutesCalc < 0)
                {
                    totalWorkMinutesCalc = 0;
                }
            }

            // The month result is stored on the row for the month's last day. A new row is
            // inserted only when nonzero; an existing row is overwritten.
            var drPackageHours1 = _logic.DbMethods.GetHoursPackageResumeDay(idEmployee, endDate);
            if (drPackageHours1 == null || drPackageHours1.Rows.Count == 0)
            {
                if (totalWorkMinutesCalc != 0)
                {
                    _logic.DbMethods.InsertHoursPackageResume(idEmployee, totalWorkMinutesCalc, endDate, employeeParameters.HoursPackageAutomaticallyApproved, "28e78659-e182-484f-9a16-3db0aaffd012", !employeeParameters.HourPackageNeedEmployeeJustification);
                }
            }
            else
            {
                _logic.DbMethods.UpdateHoursPackageResume(drPackageHours1.Rows[0]["idHoursPackageResume"].ToString(), totalWorkMinutesCalc);
            }
            updateHoursPackageTable(idEmployee, date, employeeParameters, dtEmployee);
            return true;
        }

        /// <summary>
        /// Rebuilds the stored balance for the month of the given date. It starts from the earlier
        /// carried balance, capped, and adds this month's summed package minutes, in which manual
        /// overrides replace computed values. The result is capped at the monthly maximum, then
        /// manual adjustments are added, and the row is inserted or updated.
        /// </summary>
        public void updateHoursPackageTable(string idEmployee, DateTime date, EmployeeParametersDto employeeParameters, DataTable dtEmployee)
        {
            var balance = 0;
            var dtHoursPackage = _logic.DbMethods.GetAllHoursPackageFiltrerByIdEmployeeAndDate(idEmployee, date.Month, date.Year);
            var dtHoursPackageLast = _logic.DbMethods.GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(idEmployee, date);

            // Callers may pass null for the employee row or parameters; the missing one is loaded
            // here, and the parameters are built from the employee row.
            if (dtEmployee == null)
                dtEmployee = _logic.DbMethods.getEmployee(idEmployee);

            if (employeeParameters == null)
            {
                var employeeParametersLogic = new EmployeeParameters(_logic);
                employeeParametersLogic.GetEmployeeParameters(dtEmployee, idEmployee, false, true);
                employeeParameters = employeeParametersLogic.EmployeeParametersDto;
            }

            // The carried balance is the balance column of the first row returned for dates before
            // the given date, or zero when there is none.
            int lastBalance = 0;
            if (dtHoursPackageLast != null && dtHoursPackageLast.Rows.Count != 0)
            {
                lastBalance = Convert.ToInt32(dtHoursPackageLast.Rows[0]["balance"]);
                if (employeeParameters.HourPackageMaxQuarterPass > 0)
                {
                    // In months 1, 5 and 9 the carry is first limited by
                    // HourPackageMaxQuarterPass; a limit of zero or less means no limit.
                    if (date.Month == 1 || date.Month == 5 || date.Month == 9)
                    {
                        if (lastBalance > employeeParameters.HourPackageMaxQuarterPass && employeeParameters.HourPackageMaxQuarterPass > 0)
                        {
                            lastBalance = employeeParameters.HourPackageMaxQuarterPass;
                        }
                    }
                }

                // The monthly carry limit applies in every month and after the quarter limit.
                // Example: 600 carried in May with a quarter limit of 300 and a month limit of 240
                // ends at 240.
                if (lastBalance > employeeParameters.HourPackageMaxMonthPass && employeeParameters.HourPackageMaxMonthPass > 0)
                {
                    lastBalance = employeeParameters.HourPackageMaxMonthPass;
                }
            }

            var dtTotalHourPackage = _logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, date.Month, date.Year, -1);
            if (dtTotalHourPackage != null && dtTotalHourPackage.Rows.Count > 0)
            {
                try
                {
                    // The first cell holds the month's summed package minutes; a value that cannot
                    // convert, such as a database null, leaves the balance at zero.
                    balance = Convert.ToInt32(dtTotalHourPackage.Rows[0][0]);
                }
                catch
                {
                    balance = 0;
                }
            }

            var dtHoursPackageManual = _logic.DbMethods.GetHoursPackageManualFromMonthOfEmployee(idEmployee, date.Month, date.Year);
            if (dtHoursPackageManual != null && dtHoursPackageManual.Rows.Count > 0)
            {
                // For each manual row, the computed total is removed and the manual total added,
                // so the manual value replaces the computed one inside the sum.
                foreach (DataRow drManual in dtHoursPackageManual.Rows)
                {
                    balance = balance - Convert.ToInt32(drManual["total"]);
                    balance = balance + Convert.ToInt32(drManual["totalManual"]);
                }
            }

            // The cap applies to the sum of carry and month total. Example: 240 carried plus 100
            // gives 340, and a 300-minute cap lowers it to 300.
            balance = balance + lastBalance;
            if (balance > employeeParameters.HourPackageMaxMonthMinutes && employeeParameters.HourPackageMaxMonthMinutes > 0)
            {
                balance = employeeParameters.HourPackageMaxMonthMinutes;
            }

            // Manual adjustments are added after the cap, so they can lift the balance above
            // HourPackageMaxMonthMinutes; a +60 adjustment turns 300 into 360.
            var dtTotalHourPackageManual = _logic.DbMethods.GetHoursPackageManualAdjustmentsByDate(idEmployee, date.Month, date.Year);
            if (dtTotalHourPackageManual != null && dtTotalHourPackageManual.Rows.Count > 0)
            {
                foreach (DataRow dr in dtTotalHourPackageManual.Rows)
                {
                    balance += Convert.ToInt32(dr["balance"]);
                }
            }

            // One balance row is kept per employee and month: it is inserted when none exists for
            // the month and overwritten otherwise.
            if (dtHoursPackage == null || dtHoursPackage.Rows.Count == 0)
            {
                _logic.DbMethods.InsertHoursPackage(idEmployee, date, balance);
            }
            else
            {
                _logic.DbMethods.UpdateHoursPackage(idEmployee, date, balance);
            }
        }

        /// <summary>
        /// Atualiza tabela pacotehoras com o resumo das horas do mÍs.
        /// </summary>
        private int getTotalHourPackage(string idEmployee, int hourPackageMaxMonthMinutes, int hourPackageMaxMonthPass, int hourPackageMaxQuarterPass, int hourPackageMaxMonthMinutesNegative)
        {
            // Works on the current clock month. A row already stored for that month has its
            // balance returned as-is. Otherwise the balance is built with the same carry limits as
            // updateHoursPackageTable plus a lower bound, then inserted. On an exception it is
            // logged and whatever total was reached so far is returned.
            var total = 0;
            try
            {
                var dtHoursPackage = _logic.DbMethods.GetAllHoursPackageFiltrerByIdEmployeeAndDate(idEmployee, DateTime.Now.Month, DateTime.Now.Year);
                if (dtHoursPackage == null || dtHoursPackage.Rows.Count == 0)
                {
                    var dtHoursPackageLast = _logic.DbMethods.GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(idEmployee, DateTime.Now);
                    int lastBalance = 0;
                    if (dtHoursPackageLast != null && dtHoursPackageLast.Rows.Count != 0)
                    {
                        lastBalance = Convert.ToInt32(dtHoursPackageLast.Rows[0]["balance"]);
                        if (hourPackageMaxQuarterPass > 0)
                        {
                            // The quarter carry limit applies only when the current month is 1, 5
                            // or 9 and the limit is positive.
                            if (DateTime.Now.Month == 1 || DateTime.Now.Month == 5 || DateTime.Now.Month == 9)
                            {
                                if (lastBalance > hourPackageMaxQuarterPass && hourPackageMaxQuarterPass > 0)
                                {
                                    lastBalance = hourPackageMaxQuarterPass;
                                }
                            }
                        }

                        if (lastBalance > hourPackageMaxMonthPass && hourPackageMaxMonthPass > 0)
                        {
                            lastBalance = hourPackageMaxMonthPass;
                        }
                    }

                    var dtTotalHourPackage = _logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, DateTime.Now.Month, DateTime.Now.Year, -1);
                    if (dtTotalHourPackage != null && dtTotalHourPackage.Rows.Count > 0)
                    {
                        try
                        {
                            total = Convert.ToInt32(dtTotalHourPackage.Rows[0][0]);
                        }
                        catch
                        {
                            total = 0;
                        }
                    }

                    total = total + lastBalance;
                    if (total > hourPackageMaxMonthMinutes && hourPackageMaxMonthMinutes > 0)
                    {
                        total = hourPackageMaxMonthMinutes;
                    }

                    // The negative bound applies only when the configured value is below zero.
                    // Example: with a bound of -600, a total of -900 becomes -600.
                    if (total < hourPackageMaxMonthMinutesNegative && hourPackageMaxMonthMinutesNegative < 0)
                    {
                        total = hourPackageMaxMonthMinutesNegative;
                    }
                    _logic.DbMethods.InsertHoursPackage(idEmployee, DateTime.Now, total);
                }
                else
                {
                    total = Convert.ToInt32(dtHoursPackage.Rows[0]["balance"]);
                }
            }
            catch (Exception ex)
            {
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            return total;
        }
        #endregion

        /// <summary>
        /// Retorna se dia foi feriado do resumo de trabalho. 
        /// Caso seja null verifica na tabela Holidays que dias sao feriados e atualiza na tabela WorkResume para que as proximas consultas seja mais rapida.
        /// </summary>
        public bool GetHolidayFromWorkResume(DataRow drWorkResume, DateTime date, string idEmployee)
        {
            // A stored true or false in isHoliday is returned directly. An empty or unparsable
            // value makes it fall through to the full holiday check, whose result is then saved on
            // the row so later reads can use it.
            if (drWorkResume != null && bool.TryParse(drWorkResume["isHoliday"].ToString(), out bool isHoliday))
                return isHoliday;

            // When no row is given, the holiday is computed but nothing is stored.
            bool valH = VerifyHolidays(date, idEmployee);
            if (drWorkResume != null)
            {
                _logic.DbMethods.UpdateWorkResumeIsHoliday(drWorkResume["idWorkResume"].ToString(), valH);
            }
            return valH;
        }

        /// <summary>
        /// Verifica se dia È feriado, percorre todos os feriados buscando o dia e mes.
        /// </summary>
        public bool VerifyHolidays(DateTime date, string idEmployee)
        {
            return VerifyHolidaysWithHalfDay(date, idEmployee).isHoliday;
        }

        /// <summary>
        /// Verifica se o dia È feriado e retorna tambÈm se È meio feriado
        /// </summary>
        public (bool isHoliday, bool isHalfDay) VerifyHolidaysWithHalfDay(DateTime date, string idEmployee)
        {
            try
            {
                // The global IgnoreHolidays setting and a fixed city id are defaults, used only
                // when the employee is not found in the cached employee table.
                bool ignoreHolidays = _logic.Parameters.ParametersDto.IgnoreHolidays;
                string holidayCityEmployee = "34e64f4f-07a3-4723-a660-27a1eef32f0d";

                // The employee table is loaded once for the current user and kept on the shared
                // AllAuxTab, so later calls on the same Logic reuse it without reloading.
                if (_logic.Parameters.AllAuxTab.Employees == null)
                {
                    _logic.Parameters.AllAuxTab.Employees = _logic.DbMethods.getAllEmployeesDetails(_logic.EmployeeDetails.User.IdUsers.ToString(), false, false);
                }

                var dr = _logic.Parameters.AllAuxTab.Employees.Select("idEmployees = '" + idEmployee + "'");
                if (dr.Length > 0)
                {
                    var emp = dr[0];
                    // When the employee is found, their own ignoreHolidays flag replaces the
                    // global one, with false passed as the fallback, and their workCity replaces
                    // the default city.
                    ignoreHolidays = SharedUtils.GetBool(emp["ignoreHolidays"], false);
                    holidayCityEmployee = emp["workCity"].ToString();
                }

                if (!ignoreHolidays)
                {
                    // A holiday matches on day and month, and on year only when it is not marked
                    // fixed. The values go into a DataTable filter expression, so the date parts
                    // must stay plain numbers.
                    var holidays = _logic.Parameters.AllAuxTab.Holidays.Select($"day = '{date.Day}' AND month = '{date.Month}' AND (year = '{date.Year}' OR fixed = 1)");

                    foreach (var holiday in holidays)
                    {
                        var holidayCity = holiday["holidayCity"].ToString();

                        // A holiday counts when its city is the fixed id used as the default or
                        // the employee's work city. The first match ends the search and also
                        // reports its halfDay flag, with false as the fallback.
                        if (holidayCity == "34e64f4f-07a3-4723-a660-27a1eef32f0d" || holidayCity == holidayCityEmployee)
                        {
                            return (true, SharedUtils.GetBool(holiday["halfDay"], false));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing holiday table, is logged and the method reports
                // no holiday and no half day.
                Log.Error(_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId + " " : "", ex);
            }
            return (false, false);
        }

        /// <summary>
        /// The given Logic instance is kept for the object's lifetime, and every database,
        /// parameter and cache access in this class goes through it.
        /// </summary>
        public Core(Logic logic)
        {
            _logic = logic;
        }

        public bool IgnoredRecalc { get; set; }
    }
}
