using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// What RecalcData needs of one employee over the recalculated period (built by Core.BuildEmployeesDataToWorkResume).
    /// </summary>
    public class EmployeesWorkResumeInformation
    {
        public EmployeeDto Employee { get; set; }
        public EmployeeParametersDto EmployeeParameters { get; set; }
        public List<AbsenceWithReasonDto> ListAbsences { get; set; }
        public Dictionary<DateTime, ScheduleDto> Schedules { get; set; }
        public DataTable DtMovements { get; set; }
        public DataTable DtVacations { get; set; }
        public DataTable DtWorkResumes { get; set; }
    }
}
