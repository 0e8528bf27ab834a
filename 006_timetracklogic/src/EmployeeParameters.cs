/*
 * Builds one employee's effective parameters in three layers, each overriding the last: the global
 * name/value rows, then the employee's values of the same name, then the employee's own database
 * rows. Both public overloads feed Load and differ only in where the employee values come from.
 * The third layer is read only when a caller flag and its matching switch are both set.
 */
using System;
using System.Data;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// The parameters that apply to one employee: the global parameter rows, the employee's own columns of the same name,
    /// then the employee's name/value rows (GetEmployeesParameters) when the employee has different parameters.
    /// </summary>
    public class EmployeeParameters
    {
        private readonly Logic _logic;

        public EmployeeParametersDto EmployeeParametersDto { get; set; } = new EmployeeParametersDto();

        public EmployeeParameters(Logic logic)
        {
            _logic = logic;
        }

        public void GetEmployeeParameters(EmployeeDto employee)
        {
            // Values come from EmployeeDto properties matched by exact, case-sensitive name. A DTO
            // member with no such property yields null, so its earlier value stays.
            Load(employee.IdEmployees.ToString(), name => typeof(EmployeeDto).GetProperty(name)?.GetValue(employee), true, true);
        }

        /// <summary>withParameters / withPackageHours: apply the employee's general / hours-package overrides.</summary>
        public void GetEmployeeParameters(DataTable dtEmployee, string idEmployee, bool withParameters = true, bool withPackageHours = true)
        {
            // Only the first row is read. A null or empty table, or a missing column, yields null,
            // so the global value stays.
            Load(idEmployee, name => dtEmployee != null && dtEmployee.Rows.Count > 0 && dtEmployee.Columns.Contains(name) ? dtEmployee.Rows[0][name] : null, withParameters, withPackageHours);
        }

        private void Load(string idEmployee, Func<string, object> employeeValue, bool withParameters, bool withPackageHours)
        {
            EmployeeParametersDto dto = new EmployeeParametersDto();
            if (_logic.Parameters.AllAuxTab.Parameters != null)
            {
                foreach (DataRow row in _logic.Parameters.AllAuxTab.Parameters.Rows)
                {
                    Parameters.SetProperty(dto, row["name"].ToString(), row["value"]);
                }
            }
            foreach (var property in typeof(EmployeeParametersDto).GetProperties())
            {
                Parameters.SetProperty(dto, property.Name, employeeValue(property.Name));
            }
            // The switches are read after the first two layers, so the employee's own column can
            // turn them on or off.
            bool parameters = withParameters && dto.DifferentParameters;
            bool packageHours = withPackageHours && dto.DifferentPackageHoursConfigurations;
            DataTable dtParameters = parameters || packageHours ? _logic.DbMethods.GetEmployeesParameters(idEmployee) : null;
            if (dtParameters != null)
            {
                foreach (DataRow row in dtParameters.Rows)
                {
                    string name = row["name"].ToString();
                    // A row whose name contains "package" in any case applies only with
                    // packageHours, and every other row only with parameters. For example,
                    // withPackageHours false skips every such row.
                    if (name.IndexOf("package", StringComparison.OrdinalIgnoreCase) >= 0 ? packageHours : parameters)
                    {
                        Parameters.SetProperty(dto, name, row["value"]);
                    }
                }
            }
            EmployeeParametersDto = dto;
        }
    }
}
