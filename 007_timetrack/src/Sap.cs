/*
 * Moves SAP export files into the database in two steps: an importFile method reads a file into a
 * DataTable of strings, and the matching importDataTable method writes those rows through the data
 * layer. Most tables go through Upsert, which loads the existing records once, maps each column to
 * a DTO property of the same name, converts the text with Value, and adds or updates records by
 * the given key properties. Value resolves non-Guid text in Guid properties through Ids, and the
 * lookup tables are cached for one Upsert call. Scales are handled separately, by code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using time.track.logic.Dtos;
using Shared = time.track.utils.Shared;

namespace time.track
{
    // The SAP drop-folder importer behind the field `sap`. Every SAP file is ';'-separated text whose header row names
    // the columns it fills; a uniqueidentifier column may give the employee number, or the department, schedule or
    // scale code, of the row it points to instead of its id.
    class SapImport
    {
        private readonly DataLayer.DataLayer db;

        public SapImport(DataLayer.DataLayer db)
        {
            this.db = db;
        }

        public DataTable getExtraHours(string idEmployee, DateTime start, DateTime end) => db.GetEmployeeDatePeriodExtraHours(idEmployee, start, end);

        /// <summary>
        /// All ten readers are the same Read call; the kind of file matters only to the
        /// importDataTable method chosen afterwards.
        /// </summary>
        public DataTable importFileEmployeesAO(string file) => Read(file);
        public DataTable importFileHierarchiesAO(string file) => Read(file);
        public DataTable importFileEmployees(string file) => Read(file);
        public DataTable importFileEmployeesDepartment(string file) => Read(file);
        public DataTable importFileEmployeesScales(string file) => Read(file);
        public DataTable importFileDepartments(string file) => Read(file);
        public DataTable importFileSchedules(string file) => Read(file);
        public DataTable importFileScales(string file) => Read(file);
        public DataTable importFileOrganizationalData(string file) => Read(file);
        public DataTable importFileOrganizationalStructure(string file) => Read(file);

        // Employees by Number (Number;Name;Enable;IdDepartment...); onlyUpdate leaves out numbers not in the database.
        public int importDataTableEmployees(DataTable dt, bool onlyUpdate) => Upsert(dt, "Number", db.GetAllEmployeeDto, db.AddEmployeeDto, db.UpdateEmployeeDto, !onlyUpdate);
        /// <summary>
        /// AO files may create employees; department and organizational-data files, on the next two
        /// lines, only update employees whose number already exists.
        /// </summary>
        public int importDataTableEmployeesAO(DataTable dt) => importDataTableEmployees(dt, false);
        public int importDataTableEmployeesDepartment(DataTable dt) => importDataTableEmployees(dt, true);
        public int importDataTableOrganizationalData(DataTable dt) => importDataTableEmployees(dt, true);
        // EmployeeSuperior by IdEmployee (IdEmployee;IdEmployeesSuperior;Level;TypeOfLevel).
        public int importDataTableHierarchiesAO(DataTable dt) => Upsert(dt, "IdEmployee", db.GetAllEmployeeSuperiorDto, db.AddEmployeeSuperiorDto, db.UpdateEmployeeSuperiorDto);
        // Department by Code (Code;Name;Description;IdFather).
        public int importDataTableDepartments(DataTable dt) => Upsert(dt, "Code", db.GetAllDepartmentDto, db.AddDepartmentDto, db.UpdateDepartmentDto);
        public int importDataTableOrganizationalStructure(DataTable dt) => importDataTableDepartments(dt);
        // Daily work schedules by Code (Code;Name;EntryHour;ExitHour;MinWorkHours..., times as HH:mm).
        public int importDataTableSchedules(DataTable dt) => Upsert(dt, "Code", db.GetAllScheduleDto, db.AddScheduleDto, db.UpdateScheduleDto);
        // An employee's work schedule rules (IdEmployee;IdScaleService;StartDate;EndDate).
        public int importDataTableEmployeesScales(DataTable dt) => Upsert(dt, "IdEmployee,IdScaleService", db.GetAllEmployeeScaleServiceDto, db.AddEmployeeScaleServiceDto, db.UpdateEmployeeScaleServiceDto);

        // Work schedule rules as ScalesServices by code (code;name;description).
        public int importDataTableScales(DataTable dt)
        {
            int count = 0;
            foreach (DataRow row in dt.Rows)
            {
                string code = row["code"].ToString();
                // Reloads the whole scale table for every row and takes the first row whose code
                // equals this one exactly.
                string id = db.GetAllscalesServices().Select().Where(r => r["code"].ToString() == code).Select(r => r["idScalesServices"].ToString()).FirstOrDefault();
                if (id == null)
                {
                    // Unknown code: an empty ScaleServiceDto is added first and its
                    // IdScalesServices is read afterwards for the update below.
                    ScaleServiceDto scale = new ScaleServiceDto();
                    db.AddScaleServiceDto(scale);
                    id = scale.IdScalesServices.ToString();
                }
                // Counts 1 when the update returns more than zero. Description falls back to ""
                // when the column is absent. Unlike Upsert there is no try/catch, so a missing
                // code or name column or a failing call ends the whole import with an exception.
                count += db.UpdateScalesServices(id, null, row["name"].ToString(), 1, dt.Columns.Contains("description") ? row["description"].ToString() : "", 1, 1, 0, 0, code, code, "", null, "",
                    SharedUtils.GetMinimunDate(), new DateTime(2100, 12, 31), "", "", "", 0, "", "", "", "", "", "", "", "", "", 0) > 0 ? 1 : 0;
            }
            return count;
        }

        private static DataTable Read(string file)
        {
            DataTable dt = new DataTable();
            // Blank and whitespace-only lines are dropped first, so the header is the first
            // non-blank line; an all-blank file gives a table with no columns and no rows.
            string[] lines = File.ReadAllLines(file).Where(l => l.Trim() != "").ToArray();
            foreach (string column in lines.Take(1).SelectMany(l => l.Split(';')))
                dt.Columns.Add(column.Trim());
            foreach (string line in lines.Skip(1))
                dt.Rows.Add(line.Split(';').Take(dt.Columns.Count).Select(v => (object)v.Trim()).ToArray());
            return dt;
        }

        private int Upsert<T>(DataTable dt, string key, Func<List<T>> all, Func<T, bool> add, Func<T, bool> update, bool addNew = true) where T : class, new()
        {
            // Loaded once, and new items are appended, so a later row with the same key updates
            // the item an earlier row created instead of adding it twice.
            List<T> items = all();
            string[] keys = key.Split(',');
            var ids = new Dictionary<string, Dictionary<string, Guid>>();
            int count = 0;
            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    var values = new Dictionary<PropertyInfo, object>();
                    foreach (DataColumn column in dt.Columns)
                    {
                        // Headers match properties without regard to case; columns with no
                        // writable property are ignored.
                        PropertyInfo p = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        // Empty cells are skipped, so they never overwrite a stored value.
                        if (p != null && p.CanWrite && row[column].ToString() != "")
                            values[p] = Value(p, row[column].ToString(), ids);
                    }
                    // Key names are compared with the property's declared name, exactly as spelled
                    // in key.
                    var match = values.Where(v => keys.Contains(v.Key.Name)).ToList();
                    T item = items.FirstOrDefault(i => match.All(v => Equals(v.Key.GetValue(i), v.Value)));
                    // Skips rows with a missing or empty key cell: with key
                    // IdEmployee,IdScaleService, a row giving only IdEmployee has one match
                    // against two keys.
                    if (match.Count < keys.Length || (item == null && !addNew))
                        continue;
                    bool isNew = item == null;
                    if (isNew)
                    {
                        item = new T();
                        // Only employees get a fresh id here; other new DTOs keep whatever id
                        // their constructor leaves.
                        if (item is EmployeeDto employee)
                            employee.IdEmployees = Guid.NewGuid();
                        items.Add(item);
                    }
                    foreach (var v in values)
                        v.Key.SetValue(item, v.Value);
                    // The item stays in items even when add returns false.
                    if (isNew ? add(item) : update(item))
                        count++;
                }
                catch (Exception e)
                {
                    // Any failure, such as an unresolvable code or a malformed number, logs the
                    // raw row and moves on to the next one.
                    Shared.Log.Error("SAP import of " + typeof(T).Name + ": row " + string.Join(";", row.ItemArray) + " not imported", e);
                }
            }
            return count;
        }

        private object Value(PropertyInfo p, string text, Dictionary<string, Dictionary<string, Guid>> ids)
        {
            // Nullable properties are converted as their underlying type, so int? is handled as
            // int.
            Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (type == typeof(Guid))
            {
                if (Guid.TryParse(text, out Guid id))
                    return id;
                // The cached map is rebuilt from the database whenever the text is missing from
                // it; if the text is still absent, map[text] throws and Upsert logs the row.
                if (!ids.TryGetValue(p.Name, out var map) || !map.ContainsKey(text))
                    ids[p.Name] = map = Ids(p.Name);
                return map[text];
            }
            if (type == typeof(bool))
                return SharedUtils.GetBool(text);
            // Text such as 08:30 that fits hh:mm becomes that time on the shared minimum date;
            // anything else is parsed as a full date with the invariant culture.
            if (type == typeof(DateTime))
                return TimeSpan.TryParseExact(text, @"hh\:mm", CultureInfo.InvariantCulture, out TimeSpan time) ? SharedUtils.GetMinimunDate().Add(time) : DateTime.Parse(text, CultureInfo.InvariantCulture);
            // Invariant culture, so decimal values need '.' as the separator.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // Ids by employee number, or by department / schedule / scale code, for the column named.
        private Dictionary<string, Guid> Ids(string column)
        {
            var ids = new Dictionary<string, Guid>();
            // The tests run in order, so any name containing Employee, IdEmployeesSuperior
            // included, resolves by employee number before Scale is checked, and any other column,
            // such as IdDepartment or IdFather, falls back to department code. A null Code is
            // keyed as "", and a duplicate number or code keeps the last record read.
            if (column.Contains("Employee") || column == "IdSuperior")
                db.GetAllEmployeeDto().ForEach(e => ids[e.Number.ToString()] = e.IdEmployees);
            else if (column == "IdSchedules")
                db.GetAllScheduleDto().ForEach(s => ids[s.Code ?? ""] = s.IdSchedules);
            else if (column.Contains("Scale"))
                foreach (DataRow r in db.GetAllscalesServices().Rows)
                    ids[r["code"].ToString()] = Guid.Parse(r["idScalesServices"].ToString());
            else
                db.GetAllDepartmentDto().ForEach(d => ids[d.Code ?? ""] = d.IdDepartment);
            return ids;
        }
    }
}
