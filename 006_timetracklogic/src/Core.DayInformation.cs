/*
 * Builds the per-day picture of schedules and attendance for the time tracking core, and writes
 * automatic movements when parameters call for them. GetMovimentsFromDate chooses a 24-hour window
 * from a schedule's change-of-day hour and reads the attendance movements inside it.
 * CheckMovementsParameters inserts automatic start-of-attendance or task-closing movements one
 * second before an approved movement. LoadDayInformation builds a day's detail: it filters
 * holidays, reads vacations and absences, calls LoadDateSchedulesInfo to build CoreSchedules with
 * timed CoreOperations, and flattens their employees. The shared idCoreSchedulesCount field
 * supplies the id that links each CoreSchedules to its operations, and addStatisticsToDB saves
 * per-category employee lists as the current day's statistics row.
 */
using System;
using System.Collections;
using System.Data;

using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Running counter used by LoadDateSchedulesInfo. It is incremented before each
        /// CoreSchedules is built, and the new value becomes the id of that schedule and of every
        /// CoreOperations created for it, so operations can be matched back to their schedule.
        /// </summary>
        private int idCoreSchedulesCount;

        /// <summary>
        /// Returns the attendance movements (those without a work code) of idEmployees in a 24-hour
        /// window for date, or null if anything throws. When needCheckSchedule is true, the passed
        /// hourToChangeDaySchedule and startPreviousDay are replaced by values from the employee's
        /// schedule; otherwise the caller's values are used. The start and stop arguments are
        /// recomputed in both paths, so their incoming values have no effect. dtSchedule receives
        /// the table that HasEmployeeSchedule gives for date itself, not for an earlier day.
        /// </summary>
        public DataTable GetMovimentsFromDate(DateTime date, string idEmployees, bool needCheckSchedule, DateTime hourToChangeDaySchedule, DateTime start, DateTime stop, bool startPreviousDay, ref DataTable dtSchedule)
        {
            DataTable movDt = null;
            try
            {
                if (needCheckSchedule)
                {
                    // Defaults stay in force when no schedule row supplies values: a midnight
                    // change-of-day hour and a window that starts on the date itself.
                    hourToChangeDaySchedule = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                    start = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                    stop = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
                    startPreviousDay = false;
                    bool entryMovementFound;
                    bool exitMovementFound;
                    // The current day's schedule takes precedence; earlier days are consulted only
                    // when it has none.
                    if (HasEmployeeSchedule(idEmployees, date, out dtSchedule, out entryMovementFound, out exitMovementFound))
                    {
                        if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                        {
                            try
                            {
                                // A missing or unconvertible hourToChangeDay is ignored, so the
                                // midnight default remains.
                                hourToChangeDaySchedule = Convert.ToDateTime(dtSchedule.Rows[0]["hourToChangeDay"]);
                            }
                            catch
                            {
                            }
                            try
                            {
                                // A failed conversion is logged and startPreviousDay keeps its
                                // false default.
                                startPreviousDay = Convert.ToBoolean(dtSchedule.Rows[0]["startPreviousDay"]);
                            }
                            catch (Exception ex)
                            {
                                Log.Error(@"Error: startPreviousDay not defined. Use default (false)", ex);
                            }
                        }
                    }
                    else // Se a data atual não tiver horário verifica o dia anterior, pois pode o dia anterior ter um horário com a tolerancia nas horas extra que entra no dia atual (caso batidas do dia anterior não tenham sido feitas
                    {
                        DataTable previousDay;
                        bool entryMovementFoundPreviousDay;
                        bool exitMovementFoundPreviousDay;
                        // Looks at the previous day so that a schedule whose overtime tolerance
                        // runs past midnight still sets this day's window. Both fields are read
                        // the same way as for the current day.
                        if (HasEmployeeSchedule(idEmployees, date.AddDays(-1), out previousDay, out entryMovementFoundPreviousDay, out exitMovementFoundPreviousDay))
                        {
                            if (previousDay != null && previousDay.Rows.Count > 0)
                            {
                                try
                                {
                                    hourToChangeDaySchedule = Convert.ToDateTime(previousDay.Rows[0]["hourToChangeDay"]);
                                }
                                catch
                                {
                                }
                                try
                                {
                                    startPreviousDay = Convert.ToBoolean(previousDay.Rows[0]["startPreviousDay"]);
                                }
                                catch (Exception ex)
                                {
                                    Log.Error(@"Error: startPreviousDay not defined. Use default (false)", ex);
                                }
                            }
                        }
                        else
                        {
                            // Only on a Sunday, the schedule from two days back is tried when
                            // neither the day nor the day before has one. On other weekdays the
                            // defaults remain.
                            if (date.DayOfWeek == DayOfWeek.Sunday && HasEmployeeSchedule(idEmployees, date.AddDays(-2), out previousDay, out exitMovementFoundPreviousDay, out entryMovementFoundPreviousDay))
                            {
                                if (previousDay != null && previousDay.Rows.Count > 0)
                                {
                                    try
                                    {
                                        hourToChangeDaySchedule = Convert.ToDateTime(previousDay.Rows[0]["hourToChangeDay"]);
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        startPreviousDay = Convert.ToBoolean(previousDay.Rows[0]["startPreviousDay"]);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(@"Error: startPreviousDay not defined. Use default (false)", ex);
                                    }
                                }
                            }
                        }
                    }

                }
                // The window starts at the date's change-of-day hour and minute; the seconds of
                // hourToChangeDaySchedule are dropped. For example, hourToChangeDay 06:30 gives a
                // start of 06:30:00 on the date.
                start = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                start = start.AddHours(hourToChangeDaySchedule.Hour).AddMinutes(hourToChangeDaySchedule.Minute);
                if (startPreviousDay)
                {
                    // With startPreviousDay the window opens a day earlier. For example, 06:30:00
                    // on the previous day.
                    start = start.AddDays(-1);
                }
                // Stop is one second short of 24 hours after start. For example, start 06:30:00
                // gives stop 06:29:59 on the following day, so consecutive windows do not overlap.
                stop = start.AddDays(1).AddSeconds(-1);
                movDt = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, start, stop);
            }
            catch (Exception ex)
            {
                // The error is logged and null is returned, so callers must handle a null table.
                Log.Error(@"", ex);
            }
            return movDt;
        }

        /// <summary>
        /// Adds automatic movements around an approved movement at date for idEmployees; an
        /// unapproved movement returns with no change. Two independent, parameter-gated steps run
        /// in order. First, attendance is started when a work-code movement arrives with no open
        /// attendance. Second, a forgotten task and running tasks are closed when a non-work-code
        /// movement arrives from a time device. Each automatic movement is dated one second before
        /// date and is skipped if IsDuplicatedMoviment reports one at that instant.
        /// </summary>
        public void CheckMovementsParameters(string idEmployees, string workCode, DateTime date, string idDevices, string latitude, string longitude, ScheduleDto schedule, bool approved)
        {
            try
            {
                if (!approved)
                {
                    return;
                }
                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "CheckMovementsParameters");
                // Runs only when the triggering movement carries a work code.
                if (_logic.Parameters.ParametersDto.AutomaticStartAssiduity && SharedUtils.IsWorkCodeMovement(workCode)) //se parametro a true
                {
                    DataTable movDt = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, schedule.StartOfDay, date); //movimentos desde entrada em maquina ate tarefa atual
                    if (movDt != null && movDt.Rows.Count == 0) //caso nao tenha havido nenhum movimento de assidua entre o movimento de entrar em maquina e tarefa atual, insere mov de assidua
                    {
                        // The task search ends one second before date so that the triggering
                        // movement at date is not counted.
                        DataTable movDtTasks = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, schedule.StartOfDay, date.AddSeconds(-1));
                        if (movDtTasks != null && movDtTasks.Rows.Count == 0) //move por parede.. tem que haver verificacao se nao ja tiver aberto tarefa
                        {

                            // One second earlier places the automatic attendance movement just
                            // ahead of the task movement at date.
                            DateTime dateToInsert = date.AddSeconds(-1);
                            if (!_logic.Core.IsDuplicatedMoviment(dateToInsert, idEmployees))
                            {
                                // The fixed identifiers and the work code "0" are passed as they
                                // stand. The logged text is whatever addMoviment returns.
                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "CheckMovementsParameters result addMov: " + _logic.DbMethods.addMoviment(dateToInsert, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", "Inicio de assiduidade automático", "0", latitude, longitude, true, true));
                            }
                        }
                    }
                    else if (SharedUtils.IsExitMovement(movDt.Rows[movDt.Rows.Count - 1]["movimentType"].ToString())) //se o ultimo registo nao foi de entrada - v6.2 inserir na marcacao de entrada no dia - assim evita-se repeticao
                    {

                        DateTime lastTaskDate = Convert.ToDateTime(movDt.Rows[movDt.Rows.Count - 1]["date"]); // workcode da tarefa completa mais recente
                        // The task search starts one second after that last movement, so that
                        // movement itself is excluded, and stops one second before date.
                        DataTable movDtTasks = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, lastTaskDate.AddSeconds(1), date.AddSeconds(-1));
                        if (movDtTasks != null && movDtTasks.Rows.Count == 0) //move por parede.. tem que haver verificacao se nao ja tiver aberto tarefa
                        {
                            DateTime dateToInsert = date.AddSeconds(-1);
                            if (!_logic.Core.IsDuplicatedMoviment(dateToInsert, idEmployees))
                            {
                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "CheckMovementsParameters result addMov: " + _logic.DbMethods.addMoviment(dateToInsert, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", "Inicio de assiduidade automático", "0", latitude, longitude, true, true));
                            }
                        }
                    }
                }
                // Runs only for movements without a work code, and only when the first device row
                // for idDevices has isTimeDevice true.
                if (_logic.Parameters.ParametersDto.AutomaticCloseTask && !SharedUtils.IsWorkCodeMovement(workCode)) //parametro a true
                {
                    DataTable devicesDt = _logic.DbMethods.getDevicesById(idDevices);
                    if (devicesDt != null && devicesDt.Rows.Count > 0 && Convert.ToBoolean(devicesDt.Rows[0]["isTimeDevice"])) //caso seja timeDevice
                    {
                        DataTable lastMovDt = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployees, date); // v6.2.x 18/11/2024 - alterada a verificacao para mais rapida
                        if (lastMovDt != null && lastMovDt.Rows.Count > 0 && Convert.ToDateTime(lastMovDt.Rows[0]["date"]) > schedule.StartOfDay) // caso não seja movimento do dia anterior, ...
                        {
                            string inOutType = lastMovDt.Rows[0]["movimentType"].ToString();
                            if (inOutType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6" || inOutType == "84d060d0-e5a8-45f9-b867-5f3553d9418c") // caso seja entrada ou pausa, entao esqueceu-se de fechar a tarefa
                            {
                                Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "Last employee moviment is entry task, forgot to close task. Automatic close");
                                // On a match, the last movement's work code is reused so that the
                                // closing movement refers to the same task.
                                string idSpecialWorkCode = lastMovDt.Rows[0]["workCode"].ToString();
                                DateTime dateToInsert = date.AddSeconds(-1);
                                // .. movimento de trabalhador em maquina (saida) no segundo antes de quando for validar entrada de funcionario em maquina
                                if (!IsDuplicatedMoviment(dateToInsert, idEmployees))
                                {
                                    // The same fixed identifiers as the start step are used except
                                    // the first one, together with the open task's work code.
                                    Log.Debug((_logic.DbMethods.ClientId != "" ? _logic.DbMethods.ClientId + " " : "") + "CheckMovementsParameters result addMov: " + _logic.DbMethods.addMoviment(dateToInsert, idEmployees, "414bd01e-d4f4-4873-a2f2-30b748b36440", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb", "Fecho de tarefa automático com movimento de assiduidade", idSpecialWorkCode, latitude, longitude, true, true));
                                }

                            }
                        }
                        // Runs for every time device, whether or not a forgotten task was closed
                        // above. Each returned row is marked done with the time one second before
                        // date.
                        DataTable machinesTmnDT = _logic.DbMethods.GetEmployeesOrMachinesRunningByEmployeeToClose(idEmployees);
                        if (machinesTmnDT != null && machinesTmnDT.Rows.Count > 0)
                        {
                            foreach (DataRow dr in machinesTmnDT.Rows)
                            {
                                _logic.DbMethods.UpdateTaskManagementEmployeesOrMachinesMovementsDone(dr["idTaskManagementEmployeesOrMachinesMovements"].ToString(), idEmployees, date.AddSeconds(-1), false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the method name, client prefix and stack trace and is
                // not rethrown, so the caller sees no error.
                string strmethod = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string msg = ((_logic.DbMethods.ClientId != "") ? _logic.DbMethods.ClientId + " " : "") + "Error on " + strmethod + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
                Log.Error(msg, ex);
            }
        }

        /// <summary>
        /// Per-day state kept on Core. addStatisticsToDB takes parameters with the same names,
        /// which hide these properties inside that method.
        /// </summary>
        public ArrayList Operations { get; set; }
        public DateTime DateToday { get; set; }

        public ArrayList EmployeesIN { get; set; }
        public ArrayList EmployeesLATE { get; set; }
        public ArrayList EmployeesLATEOUT { get; set; }
        public ArrayList EmployeesFAULTS { get; set; }
        public ArrayList EmployeesONBREAK { get; set; }
        public ArrayList EmployeesEXTRAHOURS { get; set; }
        public ArrayList EmployeesOthers { get; set; }
        public ArrayList EmployeesVACANCIES { get; set; }
        public ArrayList EmployeesABCENSES { get; set; }

        #region Day Detail

        /// <summary>
        /// Builds the DaysInformation for date. On a holiday, unless IgnoreHolidays is set, only
        /// Holidays is filled and every other member keeps what the DaysInformation constructor
        /// set. Otherwise, vacations, absences and faults are read for the current user's id,
        /// schedules are built through LoadDateSchedulesInfo, and Employees becomes the combined
        /// employee lists of all schedules.
        /// </summary>
        public DaysInformation LoadDayInformation(DateTime date)
        {
            DaysInformation result = new DaysInformation(date);

            // Guarda os "Feriados"
            DataTable tmp = _logic.Parameters.AllAuxTab.Holidays.Copy();
            // Matches holidays on this day and month that are either for this year or fixed. For
            // day D, month M and year Y the filter reads day = D AND month = M AND (year = Y OR
            // fixed = 1). Select runs on a copy, so the shared AllAuxTab table is not touched.
            result.Holidays = tmp.Select("day = " + date.Day + " AND month = " + date.Month + " AND (year = " + date.Year + " OR fixed = 1)");
            // Só mostra o array dos 'EmployeesOnVacations' se não for um Feriado ou  ParametersDto.IgnoreHolidays for true
            if (result.Holidays.Length == 0 || _logic.Parameters.ParametersDto.IgnoreHolidays)
            {
                // Guarda os 'Trabalhadores de Férias' na "data" fornecida(date)
                DataTable theLogDateOnVacation = _logic.DbMethods.GetEmployeesOnVacationsFromDate(date, _logic.EmployeeDetails.User.IdUsers.ToString());
                // A null table leaves EmployeesOnVacations unset. The first column of each row is
                // taken as the employee id, with no de-duplication.
                if (theLogDateOnVacation != null)
                {
                    ArrayList employeesOnVacationsTmp = new ArrayList();

                    for (int i = 0; i < theLogDateOnVacation.Rows.Count; i++)
                    {
                        employeesOnVacationsTmp.Add(theLogDateOnVacation.Rows[i][0].ToString());
                    }
                    result.EmployeesOnVacations = employeesOnVacationsTmp;
                }

                // Guarda os 'Trabalhadores Ausentes' na "data" (date)
                DataTable theLogDateOnAbsences = _logic.DbMethods.GetEmployeesOnAbsencesFromDate(date, _logic.EmployeeDetails.User.IdUsers.ToString());

                if (theLogDateOnAbsences != null)
                {
                    ArrayList employeesOnAbsencesTmp = new ArrayList();
                    ArrayList employeesInFaultTmp = new ArrayList();
                    // Rows are split by reason: system faults go to EmployeesFault and all others
                    // to EmployeesOnAbsences. Contains keeps each id once per list, but the same
                    // id can appear in both lists.
                    for (int i = 0; i < theLogDateOnAbsences.Rows.Count; i++)
                    {
                        if (!SharedUtils.IsSystemFault(theLogDateOnAbsences.Rows[i]["reason"].ToString()))
                        {
                            if (!employeesOnAbsencesTmp.Contains(theLogDateOnAbsences.Rows[i][0].ToString()))
                            {
                                employeesOnAbsencesTmp.Add(theLogDateOnAbsences.Rows[i][0].ToString());
                            }
                        }
                        else
                        {
                            if (!employeesInFaultTmp.Contains(theLogDateOnAbsences.Rows[i][0].ToString()))
                            {
                                employeesInFaultTmp.Add(theLogDateOnAbsences.Rows[i][0].ToString());

                            }

                        }
                    }
                    result.EmployeesOnAbsences = employeesOnAbsencesTmp;
                    result.EmployeesFault = employeesInFaultTmp;
                }

                // A null result skips schedule building and leaves CoreSchedules as constructed.
                DataTable dld = _logic.DbMethods.GetDateIdSchedules(date);
                if (dld != null)
                {
                    result = LoadDateSchedulesInfo(dld, result, date);
                }

                // .. Guarda a informação dos trabalhadores neste dia..
                result.Employees = LoadAllEmployeesOnSchedules(result.CoreSchedules);
            }

            return result;

        }

        /// <summary>
        /// Concatenates the employee lists of all CoreSchedules in schedule order. AddRange keeps
        /// duplicates, so an employee found in two schedules appears twice.
        /// </summary>
        private ArrayList LoadAllEmployeesOnSchedules(ArrayList coreSchedules)
        {
            ArrayList allEmployees = new ArrayList();
            for (int i = 0; i < coreSchedules.Count; i++)
            {
                CoreSchedules cs = (CoreSchedules)coreSchedules[i];
                allEmployees.AddRange(cs.Employees);
            }
            return allEmployees;
        }

        /// <summary>
        /// Adds to res one CoreSchedules for each schedule row that still has employees after
        /// filtering. A second pass then handles employees whose schedule changed on this day.
        /// Those employees are removed from their current schedule's list and grouped in
        /// employeesAdded by their previous schedule id. Each group is then appended to the
        /// matching CoreSchedules or to a new one built from that previous schedule. The same res
        /// instance is returned.
        /// </summary>
        public DaysInformation LoadDateSchedulesInfo(DataTable dateSchedulesProfiles, DaysInformation res, DateTime data)
        {
            // Keys are previous schedule ids; values are ArrayLists of the employee ids moved back
            // to those schedules.
            Hashtable employeesAdded = new Hashtable();

            for (int i = 0; i < dateSchedulesProfiles.Rows.Count; i++)
            {
                string idSchedule = dateSchedulesProfiles.Rows[i]["idSchedule"].ToString();
                // Rows with this fixed schedule id are skipped entirely, so their profile's
                // employees are not placed in any schedule by this row.
                if (idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af") //ignoramos horario para falta
                {
                    bool isento = false;
                    try
                    {
                        // isento stays false when the column is missing or cannot be converted.
                        isento = Convert.ToBoolean(dateSchedulesProfiles.Rows[i]["isento"]);
                    }
                    catch
                    {
                    }
                    string idProfile = dateSchedulesProfiles.Rows[i]["idProfile"].ToString();
                    DataTable allEmpsDt = _logic.DbMethods.GetAllProfileEmployees(idProfile, _logic.EmployeeDetails.User.IdUsers.ToString(), data); // v6.2.x - caso request seja diferente de utilizador atual, preenchido no metodo DbMethods.GetAllProfileEmployees
                    if (allEmpsDt != null)
                    {
                        // Filtering uses res.Date and the row's isento flag, while the profile
                        // query above uses the data argument.
                        ArrayList employees = RemoveEmployeesOnAbsencesOrOnVacations(allEmpsDt, res.Date, isento);
                        // The loop iterates over a clone because matching employees are removed
                        // from employees inside it.
                        ArrayList employeesTmp = (ArrayList)employees.Clone();
                        // Confirma se os trabalhadores não têm um mudança para um outro turno
                        for (int j = 0; j < employeesTmp.Count; j++)
                        {
                            // Any row returned for this employee and date counts as a schedule
                            // change; only the first row's idScheduleBefore is used.
                            DataTable employeeScheduleHistory = _logic.DbMethods.GetEmployeeScheduleChangeFromDate(employeesTmp[j].ToString(), res.Date);
                            if (employeeScheduleHistory != null && employeeScheduleHistory.Rows.Count > 0)
                            {
                                employees.Remove(employeesTmp[j]);

                                string idScheduleBefore = employeeScheduleHistory.Rows[0]["idScheduleBefore"].ToString();
                                if (employeesAdded[idScheduleBefore] == null)
                                {
                                    ArrayList employeeAdded = new ArrayList { employeesTmp[j].ToString() };
                                    employeesAdded.Add(idScheduleBefore, employeeAdded);
                                }
                                else
                                {
                                    ArrayList employeeAdded = (ArrayList)employeesAdded[idScheduleBefore];
                                    employeeAdded.Add(employeesTmp[j].ToString());
                                    employeesAdded[idScheduleBefore] = employeeAdded;
                                }
                            }
                        }

                        // A schedule whose employees were all filtered out or moved gets no
                        // CoreSchedules.
                        if (employees.Count > 0)
                        {
                            idCoreSchedulesCount++;
                            CoreSchedules cs = new CoreSchedules(idCoreSchedulesCount, res.Date, idSchedule, employees);

                            DataTable sc = _logic.DbMethods.GetSchedule(idSchedule);
                            if (sc != null)
                            {
                                if (sc.Rows.Count > 0)
                                {
                                    cs.Schedule = sc;
                                    cs.Breaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);

                                    ArrayList operations = new ArrayList();
                                    // Exempt schedules get an empty operation list. Others get six
                                    // timed operations in a fixed order: entry, entry window
                                    // start, entry window end, exit, exit window start and exit
                                    // window end.
                                    if (!Convert.ToBoolean(sc.Rows[0]["isento"]))
                                    {
                                        // "sa" entrada - A hora de entrada tem que ser validado com o pedido de validação do dia e acrecentar a ela 
                                        // as horas quer já passaram desde a abertura dessa data (00:00 é o inicio do dia)
                                        DateTime date1tmp = Convert.ToDateTime(sc.Rows[0]["entryHour"]);
                                        // The schedule stores times of day; only their hour,
                                        // minute and second are placed on res.Date.
                                        DateTime date1 = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, date1tmp.Hour, date1tmp.Minute, date1tmp.Second);
                                        CoreOperations op1 = new CoreOperations(date1, 0, idCoreSchedulesCount) { Alarm = true };
                                        operations.Add(op1);
                                        // "sa" inicio da entrada
                                        DateTime date2tmp = Convert.ToDateTime(sc.Rows[0]["startEntryHour"]);
                                        DateTime date2 = date1;
                                        // startEntryHour is subtracted as a duration. For example,
                                        // entry 09:00:00 with startEntryHour 00:30:00 gives
                                        // 08:30:00.
                                        date2 = date2.AddHours(-date2tmp.Hour);
                                        date2 = date2.AddMinutes(-date2tmp.Minute);
                                        date2 = date2.AddSeconds(-date2tmp.Second);
                                        CoreOperations op2 = new CoreOperations(date2, 3, idCoreSchedulesCount);
                                        operations.Add(op2);
                                        // "sa" fim da entrada
                                        DateTime date3tmp = Convert.ToDateTime(sc.Rows[0]["stopEntryHour"]);
                                        DateTime date3 = date1;
                                        // stopEntryHour is added as a duration; for example,
                                        // 09:00:00 plus 00:15:00 gives 09:15:00. Only this
                                        // operation carries the employee list.
                                        date3 = date3.AddHours(date3tmp.Hour);
                                        date3 = date3.AddMinutes(date3tmp.Minute);
                                        date3 = date3.AddSeconds(date3tmp.Second);
                                        CoreOperations op3 = new CoreOperations(date3, 1, idCoreSchedulesCount) { Employees = employees };
                                        operations.Add(op3);
                                        // A hora de entrada tem que ser validado com o pedido de validação do dia e acrecentar a ela 
                                        // as horas quer já passaram desde a abertura dessa data (00:00 é o inicio do dia)
                                        DateTime date4tmp = Convert.ToDateTime(sc.Rows[0]["exitHour"]);
                                        DateTime date4 = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, date4tmp.Hour, date4tmp.Minute, date4tmp.Second);
                                        CoreOperations op4 = new CoreOperations(date4, 0, idCoreSchedulesCount) { Alarm = true };
                                        operations.Add(op4);
                                        // "se" inicio da saida
                                        DateTime date5tmp = Convert.ToDateTime(sc.Rows[0]["startExitHour"]);
                                        DateTime date5 = date4;
                                        // Subtracting before an early exit time can fall into the
                                        // previous day. For example, exit 00:30:00 minus 01:00:00
                                        // gives 23:30:00 on the day before.
                                        date5 = date5.AddHours(-date5tmp.Hour);
                                        date5 = date5.AddMinutes(-date5tmp.Minute);
                                        date5 = date5.AddSeconds(-date5tmp.Second);
                                        CoreOperations op5 = new CoreOperations(date5, 0, idCoreSchedulesCount);
                                        operations.Add(op5);
                                        // "se" fim da saida
                                        DateTime date6tmp = Convert.ToDateTime(sc.Rows[0]["stopExitHour"]);
                                        DateTime date6 = date4;
                                        // Adding can cross midnight. For example, exit 23:00:00
                                        // with stopExitHour 02:00:00 gives 01:00:00 on the next
                                        // day.
                                        date6 = date6.AddHours(date6tmp.Hour);
                                        date6 = date6.AddMinutes(date6tmp.Minute);
                                        date6 = date6.AddSeconds(date6tmp.Second);
                                        CoreOperations op6 = new CoreOperations(date6, 2, idCoreSchedulesCount);
                                        operations.Add(op6);
                                    }

                                    cs.Operations = operations;
                                }
                                else
                                {
                                    Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + "ApplicationCore - schedule(" + idSchedule + ") details are removed.");
                                }
                            }
                            else
                            {
                                Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + "ApplicationCore - Error finding schedule(" + idSchedule + ") details.");
                            }

                            // Added whether or not schedule details were found, so consumers can
                            // receive a CoreSchedules whose Schedule and Operations are unset.
                            res.CoreSchedules.Add(cs);
                        }
                    }
                }
            }
            #region Horários com trabalhadores alterados
            // Second pass for the employees that were moved out because of a schedule change.
            if (employeesAdded.Keys.Count != 0)
            {
                foreach (object k in employeesAdded.Keys)
                {
                    bool exists = false;
                    string strKey = k.ToString();
                    ArrayList list1 = (ArrayList)employeesAdded[k];
                    // The first CoreSchedules with the same schedule id receives the moved
                    // employees. Its operations, already built, are not rebuilt, so its entry
                    // window end keeps its earlier employee list.
                    foreach (CoreSchedules cs in res.CoreSchedules)
                    {
                        if (cs.IdSchedule == strKey)
                        {
                            exists = true;
                            cs.Employees.AddRange(list1);
                            break;
                        }
                    }
                    if (!exists)
                    {
                        // Otherwise a new CoreSchedules is built for the previous schedule with
                        // the same timing rules as the first pass, including an empty operation
                        // list when the schedule is exempt.
                        idCoreSchedulesCount++;
                        CoreSchedules cs = new CoreSchedules(idCoreSchedulesCount, res.Date, strKey, list1);

                        DataTable sc = _logic.DbMethods.GetSchedule(strKey);
                        if (sc != null)
                        {
                            if (sc.Rows.Count > 0)
                            {
                                cs.Schedule = sc;
                                cs.Breaks = _logic.DbMethods.getSchedulesBreaks(strKey);

                                ArrayList operations = new ArrayList();
                                if (!Convert.ToBoolean(sc.Rows[0]["isento"]))
                                {
                                    DateTime date1tmp = Convert.ToDateTime(sc.Rows[0]["entryHour"]);
                                    DateTime date1 = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, date1tmp.Hour, date1tmp.Minute, date1tmp.Second);
                                    CoreOperations op1 = new CoreOperations(date1, 0, idCoreSchedulesCount) { Alarm = true };
                                    operations.Add(op1);

                                    DateTime date2tmp = Convert.ToDateTime(sc.Rows[0]["startEntryHour"]);
                                    DateTime date2 = date1;
                                    date2 = date2.AddHours(-date2tmp.Hour);
                                    date2 = date2.AddMinutes(-date2tmp.Minute);
                                    date2 = date2.AddSeconds(-date2tmp.Second);
                                    CoreOperations op2 = new CoreOperations(date2, 3, idCoreSchedulesCount);
                                    operations.Add(op2);

                                    DateTime date3tmp = Convert.ToDateTime(sc.Rows[0]["stopEntryHour"]);
                                    DateTime date3 = date1;
                                    date3 = date3.AddHours(date3tmp.Hour);
                                    date3 = date3.AddMinutes(date3tmp.Minute);
                                    date3 = date3.AddSeconds(date3tmp.Second);
                                    // Here the entry window end carries the list of moved
                                    // employees.
                                    CoreOperations op3 = new CoreOperations(date3, 1, idCoreSchedulesCount) { Employees = list1 };
                                    operations.Add(op3);

                                    DateTime date4tmp = Convert.ToDateTime(sc.Rows[0]["exitHour"]);
                                    DateTime date4 = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, date4tmp.Hour, date4tmp.Minute, date4tmp.Second);
                                    CoreOperations op4 = new CoreOperations(date4, 0, idCoreSchedulesCount) { Alarm = true };
                                    operations.Add(op4);

                                    DateTime date5tmp = Convert.ToDateTime(sc.Rows[0]["startExitHour"]);
                                    DateTime date5 = date4;
                                    date5 = date5.AddHours(-date5tmp.Hour);
                                    date5 = date5.AddMinutes(-date5tmp.Minute);
                                    date5 = date5.AddSeconds(-date5tmp.Second);
                                    CoreOperations op5 = new CoreOperations(date5, 0, idCoreSchedulesCount);
                                    operations.Add(op5);

                                    DateTime date6tmp = Convert.ToDateTime(sc.Rows[0]["stopExitHour"]);
                                    DateTime date6 = date4;
                                    date6 = date6.AddHours(date6tmp.Hour);
                                    date6 = date6.AddMinutes(date6tmp.Minute);
                                    date6 = date6.AddSeconds(date6tmp.Second);
                                    CoreOperations op6 = new CoreOperations(date6, 2, idCoreSchedulesCount);
                                    operations.Add(op6);
                                }

                                cs.Operations = operations;
                            }
                            else
                            {
                                Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + "ApplicationCore - schedule(" + strKey + ") details are removed.");
                            }
                        }
                        else
                        {
                            Log.Error((_logic.DbMethods.UseCloud ? _logic.DbMethods.ClientId : "") + "ApplicationCore - Error finding schedule(" + strKey + ") details.");
                        }
                        // Added even when schedule details are missing, as in the first pass.
                        res.CoreSchedules.Add(cs);
                    }
                }
            }
            #endregion

            return res;

        }

        /// <summary>
        /// Turns each category list into a string with Utils.putIdEmployessOnString and keeps one
        /// statistics row for the current day. It inserts a row when GetStatisticsFromDate finds
        /// none for DateTime.Now, and otherwise updates the first row found. The parameters hide
        /// the Core properties of the same names, so the arguments are stored, not the properties.
        /// </summary>
        public void addStatisticsToDB(ArrayList EmployeesIN, ArrayList EmployeesLATE, ArrayList EmployeesLATEOUT, ArrayList EmployeesFAULTS, ArrayList EmployeesONBREAK, ArrayList EmployeesVACANCIES, ArrayList EmployeesABCENSES, ArrayList EmployeesEXTRAHOURS, string strConnectedDevices, ArrayList EmployeesOthers)
        {
            string strEmployeesIN = Utils.putIdEmployessOnString(EmployeesIN);
            string strEmployeesLATE = Utils.putIdEmployessOnString(EmployeesLATE);
            string strEmployeesLATEOUT = Utils.putIdEmployessOnString(EmployeesLATEOUT);
            string strEmployeesFAULTS = Utils.putIdEmployessOnString(EmployeesFAULTS);
            string strEmployeesONBREAK = Utils.putIdEmployessOnString(EmployeesONBREAK);
            string strEmployeesVACANCIES = Utils.putIdEmployessOnString(EmployeesVACANCIES);
            string strEmployeesABCENSES = Utils.putIdEmployessOnString(EmployeesABCENSES);
            string strEmployeesEXTRAHOURS = Utils.putIdEmployessOnString(EmployeesEXTRAHOURS);
            string strEmployeesOthers = Utils.putIdEmployessOnString(EmployeesOthers);

            DataTable statisticsForToday = _logic.DbMethods.GetStatisticsFromDate(DateTime.Now);
            if (statisticsForToday == null || statisticsForToday.Rows.Count == 0)
            {
                _logic.DbMethods.addStatistic(DateTime.Now, strEmployeesIN, strEmployeesLATE, strEmployeesLATEOUT, strEmployeesONBREAK, strEmployeesFAULTS, strEmployeesVACANCIES, strEmployeesABCENSES, strEmployeesEXTRAHOURS, strConnectedDevices, strEmployeesOthers);
            }
            else
            {
                // When the lookup returns several rows, only the first one is changed.
                _logic.DbMethods.changeStatistics(statisticsForToday.Rows[0]["idStatistics"].ToString(), DateTime.Now, strEmployeesIN, strEmployeesLATE, strEmployeesLATEOUT, strEmployeesONBREAK, strEmployeesFAULTS, strEmployeesVACANCIES, strEmployeesABCENSES, strEmployeesEXTRAHOURS, strConnectedDevices, strEmployeesOthers);
            }
        }
        #endregion

    }
}
