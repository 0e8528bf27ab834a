using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// The global parameters (rows name/value of the Parameters table) and the auxiliary tables kept in memory.
    /// </summary>
    public class Parameters
    {
        private readonly Logic _logic;

        public ParametersDto ParametersDto { get; set; } = new ParametersDto();
        public DataLayer.AllAuxTables AllAuxTab { get; set; } = new DataLayer.AllAuxTables();
        /// <summary>Terminal connections of the service (filled by its LoadDevices).</summary>
        public ArrayList AllDevices { get; set; }
        /// <summary>Anviz serial number → idDevices (filled by the service).</summary>
        public Dictionary<string, string> AnvizSerialRelations { get; set; }

        /// <summary>The month names of the current UI culture; [month - 1].</summary>
        public ArrayList Months => new ArrayList(CultureInfo.CurrentUICulture.DateTimeFormat.MonthNames.Take(12).ToArray());
        /// <summary>Ten years back and ten ahead; index 10 is the current year.</summary>
        public ArrayList Years => new ArrayList(Enumerable.Range(DateTime.Now.Year - 10, 21).ToArray());

        public Parameters(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>Sets each ParametersDto member named by a row's name (any case) to the row's value.</summary>
        public Parameters LoadParameters(Parameters parameters, DataTable dtParameters)
        {
            foreach (DataRow row in dtParameters.Rows)
            {
                SetProperty(parameters.ParametersDto, row["name"].ToString(), row["value"]);
            }
            return parameters;
        }

        /// <summary>Loads the auxiliary tables that the logic and the service read without loading them.</summary>
        public void LoadConfigurationParametro(string picturesLocation)
        {
            AllAuxTab.Holidays = _logic.DbMethods.getAllHolidays();
            AllAuxTab.Reasons = _logic.DbMethods.getAllReasons();
            AllAuxTab.SystemAuditType = _logic.DbMethods.getAllSystemAuditType();
            AllAuxTab.Devices = _logic.DbMethods.getAllDevices();
            AllAuxTab.Profiles = _logic.DbMethods.getAllProfiles("");
            AllAuxTab.Departments = _logic.DbMethods.getAllDepartments(Guid.Empty.ToString());
        }

        /// <summary>Sets the public member of that name (any case) to value converted to the member's type; null or DBNull leaves it.</summary>
        internal static void SetProperty(object dto, string name, object value)
        {
            PropertyInfo property = dto.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite || value == null || value == DBNull.Value)
            {
                return;
            }
            Type type = property.PropertyType;
            if (type == typeof(bool))
                property.SetValue(dto, value.GetBool());
            else if (type == typeof(int))
                property.SetValue(dto, SharedUtils.GetInt(value));
            else if (type == typeof(double))
                property.SetValue(dto, SharedUtils.GetDouble(value));
            else if (type == typeof(DateTime))
                property.SetValue(dto, value.GetDateTime());
            else if (type == typeof(string))
                property.SetValue(dto, value.ToString());
        }
    }
}
