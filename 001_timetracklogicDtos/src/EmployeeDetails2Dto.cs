/*
 * Declares DepartmentDto, a department row that can reference a parent through IdFather, and
 * EmployeeDetailsDto, an aggregate that gathers an employee's related records, lookup lists and
 * tree lists into one object. The aggregate only holds references. Every list and nested object in
 * it starts null except DtUserDepartment, which each instance creates empty. Consumers must assign
 * or null-check the lists before iterating.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
using System.Collections.Generic;
using System.Data;

namespace time.track.logic.Dtos
{
  [TableName("Department")]

  public class DepartmentDto
  {

    /// <summary>
    /// Each new department gets its own freshly generated key at construction.
    /// </summary>
    [Key] public Guid IdDepartment { get; set; } = Guid.NewGuid();
    /// <summary>
    /// Unlike the key, this defaults to Guid.Empty rather than a new Guid.
    /// </summary>
    public Guid IdFather { get; set; } = Guid.Empty;
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
    public string Css { get; set; } = string.Empty;
    /// <summary>
    /// Starts at zero; the class applies no range check to it.
    /// </summary>
    public int MaxEmployeesInVacations { get; set; } = 0;
    public DateTime? CreatedAt { get; set; } = DateTime.Now;
    public DateTime? UpdatedAt { get; set; }
    public DateTime? DeletedAt { get; set; }
  }

  /// <summary>
  /// Has neither a TableName attribute nor a Key, so it is a composite object rather than a single
  /// table row.
  /// </summary>
  public class EmployeeDetailsDto
  {
    public EmployeeDto Employee { get; set; }
    public DepartmentDto Department { get; set; }
    public UserDto User { get; set; }
    public EmployeeParametersDto EmployeeParameters { get; set; }
    public ParametersDto Parameters { get; set; }
    public RoleDto Role { get; set; }
    public List<ScheduleDto> ScheduleList { get; set; }
    public List<FunctionDto> FunctionList { get; set; }
    public string HeaderName { get; set; }
    public string HomeUrl { get; set; }
    public string CompanyCSS { get; set; }
    public DateTime StartDateFilters { get; set; }
    public DateTime EndDateFilters { get; set; }

    public List<DepartmentDto> DepartmentList { get; set; }
    public List<TreeDto> ListTreeDepartments { get; set; }
    public List<TreeDto> ListTreeDepartmentsEmployees { get; set; }
    public List<TreeDto> ListTreeCostCenter { get; set; }
    public List<TreeDto> ListTreeCostCenterTasks { get; set; }
    public List<TreeDto> ListTreeCanteenPlatesType { get; set; }
    public List<TreeDto> ListTreeEmployeesSectorsAddMovements { get; set; }
    public List<TreeDto> ListTreeEmployeesSelected { get; set; }
    public List<TreeDto> ListTreeDepartmentsEmployeesAll { get; set; }
    public List<TreeDto> ListTreeDepartmentsEmployeesOfTheDepartment { get; set; }
    public List<TreeDto> ListTreeSectorsMovements { get; set; }
    public List<TreeDto> ListTreeCanteenPlates { get; set; }
    public List<TreeDto> ListTreeCustomEmployeesSelected { get; set; }
    public TreeDto TreeDepartmentFocused { get; set; }
    public TreeDto TreeEmployeeSelected { get; set; }
    /// <summary>
    /// The only member initialised here, so it is never null on a fresh instance, though its
    /// columns and rows start empty. Each instance gets its own table.
    /// </summary>
    public DataTable DtUserDepartment { get; set; } = new DataTable();
  }

}
