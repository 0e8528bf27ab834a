/*
 * Groups record types into composite objects so related data can be passed together: a schedule
 * with its breaks, an absence with its reason, the full set of lookup tables, an employee's
 * per-day schedule ids, and an employee bundled with department, parameters and schedules. None of
 * these types carries a TableName or Key attribute, and only EmployeeProfileSchedulesDto
 * initializes a collection. Every other list or nested object is null until the producer assigns
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    public class ScheduleWithBreaksDto
    {
        public ScheduleDto Schedule { get; set; }
        public List<BreakDto> ListBreaks { get; set; }
    }

    public class AbsenceWithReasonDto
    {
        public AbsenceDto Absence { get; set; }
        public ReasonDto Reason { get; set; }
    }

    /// <summary>
    /// Holds thirty lists plus one ParametersDto, which is a single object rather than a list; a
    /// consumer must null-check each member it reads.
    /// </summary>
    public class AuxiliarTablesDto
    {
        public List<AcademicDegreeDto> AcademicDegree { get; set; }
        public List<AptitudeExamDto> AptitudeExams { get; set; }
        public List<BreakDto> Breaks { get; set; }
        public List<BreakTypeDto> BreakType { get; set; }
        public List<CareerFunctionDto> CareerFunctions { get; set; }
        public List<CityDto> Cities { get; set; }
        public List<ConstructionDto> Constructions { get; set; }
        public List<ContingentDto> Contingents { get; set; }
        public List<ContractDto> Contracts { get; set; }
        public List<CostCenterDto> CostCenters { get; set; }
        public List<CountryDto> Countries { get; set; }
        public List<DepartmentDto> Departments { get; set; }
        public List<DeviceDto> Devices { get; set; }
        public List<DeviceTypeDto> DevicesType { get; set; }
        public List<EmployeeDto> Employees { get; set; }
        public List<FunctionDto> Functions { get; set; }
        public List<HolidayDto> Holidays { get; set; }
        public List<MovimentReasonDto> MovimentsReasons { get; set; }
        public List<MovimentTypeDto> MovimentsType { get; set; }
        public List<NationalityDto> Nationalities { get; set; }
        public List<OperationalRequirementDto> OperationalRequirements { get; set; }
        public ParametersDto Parameters { get; set; }
        public List<ProfileDto> Profiles { get; set; }
        public List<ScheduleDto> Schedules { get; set; }
        public List<ReasonDto> Reasons { get; set; }
        public List<RoleDto> Roles { get; set; }
        public List<SkillDto> Skills { get; set; }
        public List<SystemAuditTypeDto> SystemAuditType { get; set; }
        public List<TaskManagementProfileDto> TaskManagementProfiles { get; set; }
        public List<TaskManagementUnitDto> TaskManagementUnits { get; set; }
        public List<TypeExtraHourDto> TypeExtraHours { get; set; }
    }

    public class EmployeeProfileSchedulesDto
    {
        public Guid IdEmployees { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Has no initializer, so it is null, unlike the empty strings the table records start
        /// with.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Keyed by DateTime, so lookups match the full value including time of day: a midnight key
        /// and the same day at 08:00 are different keys. Adding the same key twice with Add throws,
        /// while the indexer replaces the existing value.
        /// </summary>
        public Dictionary<DateTime, Guid> Schedule { get; set; } = new Dictionary<DateTime, Guid>();
    }

    public class EmployeeRecalcDto
    {
        public EmployeeDto Employee { get; set; }
        public DepartmentDto Department { get; set; }
        public EmployeeParametersDto EmployeeParameters { get; set; }
        public List<ScheduleDto> ScheduleList { get; set; }

    }
}
