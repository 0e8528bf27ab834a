using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// One schedule: by id, or the dated schedule of an employee on a day.
    /// </summary>
    public class Schedules
    {
        private const string NoSchedule = "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
        private readonly Logic _logic;

        public ScheduleDto SchedulesDto { get; set; }

        public Schedules(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>The schedule with this id, not dated; LoadScheduleBreaks dates its breaks.</summary>
        public Schedules(Logic logic, string idSchedule) : this(logic)
        {
            SchedulesDto = _logic.Core.GetSchedule(Guid.TryParse(idSchedule, out Guid id) ? id : Guid.Empty) ?? new ScheduleDto { IdSchedules = Guid.Parse(NoSchedule) };
            SchedulesDto.EmployeeHasSchedule = SchedulesDto.IdSchedules.ToString() != NoSchedule;
        }

        /// <summary>
        /// The employee's schedule on date's day exactly as RecalcData builds it (profile, schedule changes, scales,
        /// start and end of day, dated entry/exit, tolerances and breaks). The flags do not change the result.
        /// </summary>
        public Schedules(Logic logic, string idEmployees, DateTime date, bool getChanges = false, bool getExceptions = false, bool encontrarDatas = false, bool addHours = false, bool isento = false) : this(logic)
        {
            SchedulesDto = Build(idEmployees, date);
        }

        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable dtSchedule, out bool changedSchedule, out bool schoolSchedule)
        {
            SchedulesDto = Build(idEmployee, date);
            changedSchedule = SchedulesDto.ChangedSchedule;
            schoolSchedule = SchedulesDto.SchoolSchedule;
            dtSchedule = SchedulesDto.EmployeeHasSchedule ? _logic.DbMethods.GetSchedule(SchedulesDto.IdSchedules.ToString()) : null;
            if (dtSchedule == null || dtSchedule.Rows.Count == 0)
            {
                return false;
            }
            dtSchedule.Columns.Add("endOfDay", typeof(DateTime));
            dtSchedule.Rows[0]["endOfDay"] = SchedulesDto.EndOfDay;
            return true;
        }

        /// <summary>Dates the schedule's breaks inside [startOfDay, endOfDay] (the *Date members of BreaksList).</summary>
        public void LoadScheduleBreaks(DateTime startOfDay, DateTime endOfDay)
        {
            SchedulesDto.StartOfDay = startOfDay;
            SchedulesDto.EndOfDay = endOfDay;
            SchedulesDto.BreaksList = SharedUtils.DeepClone(_logic.Core.GetScheduleBreaks(SchedulesDto));
        }

        private ScheduleDto Build(string idEmployee, DateTime date)
        {
            EmployeesWorkResumeInformation info = _logic.Core.BuildEmployeesDataToWorkResume(idEmployee.CheckGuidStartAndEndChars(), date.Date, date.Date, false).FirstOrDefault();
            if (info != null && info.Schedules.TryGetValue(date.Date, out ScheduleDto schedule))
            {
                return schedule;
            }
            return new ScheduleDto { IdSchedules = Guid.Parse(NoSchedule), Date = date.Date, StartOfDay = date.Date, EndOfDay = date.Date.GetEndDay(), IsEmpty = true, BreaksList = new List<BreakDto>() };
        }
    }
}
