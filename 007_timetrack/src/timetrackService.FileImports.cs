/*
 * Pulls employee and organisational data into the time-tracking database from several outside
 * sources and pushes SGM tasks out through SgmApi. The sources are an SGM SQL Server database,
 * dated or fixed-name SAP text files in a folder, and Rensanex Excel sheets. Each Check* method
 * reads its own service settings and does nothing when they are empty, so a caller can run all of
 * them on every cycle. SGM employee imports and Rensanex inserts create employees through
 * DbMethods.AddOrUpdateEmployee with a fixed set of defaults. SAP and Rensanex files are deleted
 * once handled, so each file is imported only once. DeleteFromSAP removes employees missing from a
 * given table and clears their enrolment on connected devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data;
using System.IO;
using System.Collections;

using time.track.logic;
using DeviceConnections;
using System.Windows.Forms;
using System.ServiceProcess;
using UNCAccessWithCredentials;
using Shared = time.track.utils.Shared;
using ClosedXML.Excel;
using ExcelDataReader;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace time.track
{
    partial class timetrackService
    {
        /// <summary>
        /// Runs two independent SGM jobs in order: a task export through SgmApi, then a throttled
        /// employee sync straight from the SGM database. There is no try/catch here, so a failed
        /// query or update propagates to the caller and skips everything after it.
        /// </summary>
        private void CheckExportTaksSGM()
        {
            Shared.Log.Debug(string.Format("{0} URLSgmApi: {1} ",(UseCloud ? ClientId : ""), URLSgmApi));
            // The export needs a configured API URL and only starts after a fixed cutoff date
            // compiled into the code.
            if (!string.IsNullOrEmpty(URLSgmApi) && DateTime.Now > new DateTime(2023,6,1))
            {
                Shared.Log.Debug(string.Format("{0} Start export SGM tasks {1}", (UseCloud ? ClientId : ""), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                SgmApi api = new SgmApi(Logic, URLSgmApi);
                // Asks for tasks from lastSgmSend up to the current time. This method only reads
                // lastSgmSend and never moves it forward.
                DataTable tasks = api.GetTasksToExport(null, lastSgmSend, DateTime.Now, true, true);

                // A null or empty table means there is nothing to send, so ExportTasks is never
                // called with no rows.
                if (tasks != null && tasks.Rows.Count > 0)
	            {
                    api.ExportTasks(tasks);
	            }

                Shared.Log.Debug(string.Format("{0} Finish export SGM tasks {1}", (UseCloud ? ClientId : ""), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            }


            // The employee sync needs all four connection settings, and it runs at most once per
            // 120 minutes after the last start. For example, a last run at 08:00 lets the next one
            // run only after 10:00.
            if (!string.IsNullOrEmpty(HydraSgmServer) && !string.IsNullOrEmpty(HydraSgmDatabase) && !string.IsNullOrEmpty(HydraSgmLogin) && !string.IsNullOrEmpty(HydraSgmPassword) && lastSgmImportEmployees.AddMinutes(120) < DateTime.Now)
            {
                Shared.Log.Debug(string.Format("{0} Start import SGM employees {1}", (UseCloud ? ClientId : ""), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                // The timestamp is set before any database work, so a run that throws still waits
                // the full 120 minutes before it tries again.
                lastSgmImportEmployees = DateTime.Now;

                string conString = string.Format(@"Data Source= {0};Initial Catalog= {1};User ID= {2};Password= {3}", HydraSgmServer, HydraSgmDatabase, HydraSgmLogin, HydraSgmPassword);
                // SET DATEFORMAT ymd fixes how the server reads date literals for this batch, and
                // ORDER BY code makes rows arrive in code order.
                string script = "SET DATEFORMAT ymd SELECT * FROM Employee ORDER BY code;";


                using (SqlConnection sqlCon = new SqlConnection(conString))
                {
                    // Only the first result table is used. A missing or empty table skips the
                    // whole sync but still logs the finish line.
                    DataSet ds = SqlHelper.ExecuteDataset(sqlCon, CommandType.Text, script);

                    if (ds != null && ds.Tables.Count > 0)
                    {
                        DataTable emps = ds.Tables[0];

                        if (emps.Rows.Count > 0)
                        {
                            // The local employee list is loaded once before the loop. Employees
                            // inserted during this run are not in it, so two source rows with the
                            // same code both take the insert branch.
                            DataTable empsAdd = Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", true, false);

                            for (int i = 0; i < emps.Rows.Count; i++)
                            {
                                int number;
                                // Rows whose Code is not a whole number are skipped without
                                // logging.
                                if (Int32.TryParse(emps.Rows[i]["Code"].ToString(), out number))
                                {
                                    Shared.Log.Debug(string.Format("{0} Number to proccess {1}",(UseCloud ? ClientId : ""), number.ToString()));

                                    bool active = Utils.GetBoolFromString(emps.Rows[i]["Active"].ToString(), true);
                                    string name = string.Format("{0} {1}", emps.Rows[i]["FirstName"], emps.Rows[i]["LastName"]);
                                    // Strips every digit and hyphen, then trims the ends. For
                                    // example, "12 Ana" and "Silva-" join to "12 Ana Silva-",
                                    // become " Ana Silva" and then "Ana Silva". Spaces inside the
                                    // name are kept.
                                    name = Regex.Replace(name, @"[\d-]", string.Empty).Trim();


                                    // Matches on the number column as a quoted string. A match
                                    // updates only the first row found, with the cleaned name and
                                    // the active flag.
                                    DataRow[] empsIn = empsAdd.Select(string.Format("number = '{0}'", number));
                                    if (empsIn != null && empsIn.Length > 0)
                                    {
                                        Logic.DbMethods.UpdateEmployee(empsIn[0]["idEmployees"].ToString(), number, name, active);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug(string.Format("{0} Insert number {1}", (UseCloud ? ClientId : ""), number.ToString()));
                                        // New employees are created with the import defaults. The
                                        // result is either an id string or one of the negative
                                        // codes checked below.
                                        string idEmployee = AddImportedEmployee(number, name, active);

                                        Guid employeeId;

                                        // Codes "-1" to "-5" mean failure, and anything that does
                                        // not parse as a Guid is also treated as failure. Only a
                                        // real id goes on to the vacation setup.
                                        if (idEmployee != "-1" && idEmployee != "-2" && idEmployee != "-3" && idEmployee != "-4" && idEmployee != "-5" && Guid.TryParse(idEmployee, out employeeId))
                                        {
                                            DataTable vrT = Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, DateTime.Now.Year);
                                            // A vacation summary for the current year is only
                                            // built when none exists yet. It is computed first and
                                            // then read back.
                                            if (vrT == null || vrT.Rows.Count == 0)
                                            {
                                                Logic.Core.CalcVacationsResume(idEmployee, DateTime.Now.Year);
                                                vrT = Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, DateTime.Now.Year);
                                                if (vrT != null && vrT.Rows.Count > 0)
                                                {
                                                    // Overwrites the computed yearly allowance with the
                                                    // VacationsDays parameter and writes the used,
                                                    // older, code and notes values back exactly as they
                                                    // were read.
                                                    Logic.DbMethods.UpdateVacationsResume(vrT.Rows[0]["idVacationsResume"].ToString(), idEmployee, DateTime.Now.Year, (double)Logic.Parameters.ParametersDto.VacationsDays, Convert.ToDouble(vrT.Rows[0]["used"]), Convert.ToDouble(vrT.Rows[0]["older"]), vrT.Rows[0]["code"].ToString(), vrT.Rows[0]["notes"].ToString());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                Shared.Log.Debug(string.Format("{0} Finish import SGM employees {1}", (UseCloud ? ClientId : ""), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            }
        }

        // Adds an employee that an import names (SGM, PHC, Talentia, GIAF), with an import's defaults; answers its id or a negative code.
        private string AddImportedEmployee(int number, string name, bool active) => Logic.DbMethods.AddOrUpdateEmployee(number, name, 0, 0, new DateTime(2000, 1, 1), "623e6c22-5f51-469d-851e-818b95d5bf33", "", "", DateTime.Now, "34e64f4f-07a3-4723-a660-27a1eef32f0d", "0", "45eebe60-f844-40e1-92d5-c1cc1527b450", DateTime.Now, "56a231af-85fe-4511-aca6-8a823a0ee22a", "", "", String.Empty, "34e64f4f-07a3-4723-a660-27a1eef32f0d", "45eebe60-f844-40e1-92d5-c1cc1527b450", "", "", "", String.Empty, String.Empty, "0", "defaultMen.gif", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, active, string.Empty, "0", true, "88ef540a-3a00-4187-9cd8-89bd5877e692", "", "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c", "Full-Time", name, 1, String.Empty, number.ToString(), String.Empty, Convert.ToInt32(Logic.Parameters.ParametersDto.UseHourPackage), 0, "0", "", 0, 4, 0, string.Empty, 0, "1", 0, "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", Logic.Parameters.ParametersDto.IgnoreHolidays, new DateTime(1900, 1, 1), "", "", Logic.Parameters.ParametersDto.IgnoreExtraHours, false, 0, 0, 0, false, false, "", true, true, "", "623e6c22-5f51-469d-851e-818b95d5bf32", string.Empty, "", "", "", "", new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(2100, 12, 31), new DateTime(2100, 12, 31), false, false, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", false, false, true, "", true, true);

        /// <summary>
        /// Processes every file in the SAP input folder, connecting to the share with the
        /// configured credentials first when NeedNetworkCredentials is set. If the credentialed
        /// connection fails, nothing is processed and nothing is logged. Any exception stops the
        /// remaining files of this pass. The failing file is not deleted, because its deletion is
        /// the last step of ProcessInFiles, so it is picked up again on the next pass.
        /// </summary>
        private void CheckFolderSAP()
        {
            try
            {
                if (FolderSAPIn != "")
                {
                    Shared.Log.Debug((UseCloud ? ClientId : "") + " folder sap in");
                    if (NeedNetworkCredentials)
                    {
                        using (var networkConnection = new UNCAccessWithCredentials.UNCAccessWithCredentials())
                        {
                            // The files are listed and processed inside the using block, so the
                            // connection stays open until all of them are done.
                            if (networkConnection.NetUseWithCredentials(FolderSAPIn, NetworkCredentialsLogin, NetworkCredentialsDomain, NetworkCredentialsPassword))
                            {
                                string[] fileEntries = Directory.GetFiles(FolderSAPIn);
                                foreach (string fileName in fileEntries)
                                    ProcessInFiles(fileName);
                            }
                        }
                    }
                    else
                    {
                        string[] fileEntries = Directory.GetFiles(FolderSAPIn);
                        foreach (string fileName in fileEntries)
                            ProcessInFiles(fileName);
                    }
                }
            }
            catch (Exception e)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error process IN files from SAP", e);
            }
        }

        /// <summary>
        /// Chooses an SAP importer by lower-cased file name, so matching ignores case. Each
        /// importer reads the file into a DataTable, writes that table to the database and logs the
        /// count it returns. The file is then deleted whether or not its name was recognised.
        /// </summary>
        private void ProcessInFiles(string fileName)
        {
            Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess file: " + fileName);

            DataTable dt;
            int imports;

            // The two AO files carry the current local month and day as four digits (MMdd), for
            // example month 3 and day 5 give funcionarios0305.txt. A file stamped with another day
            // does not match, falls to the switch as unrecognised and is deleted.
            if (Path.GetFileName(fileName).ToLower().Equals(String.Format("funcionarios{0:MMdd}.txt", DateTime.Now)))
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess Employees");
                dt = sap.importFileEmployeesAO(fileName);
                imports = sap.importDataTableEmployeesAO(dt);
                Shared.Log.Debug((UseCloud ? ClientId : "") + " End process Employees. total number of imports: " + imports.ToString());
            }
            else if (Path.GetFileName(fileName).ToLower().Equals(String.Format("hierarquias{0:MMdd}.txt", DateTime.Now)))
            {
                Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess Hierarquias");
                dt = sap.importFileHierarchiesAO(fileName);
                imports = sap.importDataTableHierarchiesAO(dt);
                Shared.Log.Debug((UseCloud ? ClientId : "") + " End process Hierarquias. total number of imports: " + imports.ToString());
            }
            else
            {
                // Names without a date stamp are matched exactly against the fixed names below.
                switch (Path.GetFileName(fileName).ToLower())
                {
                    // The cost center, employee cost center and company files are only logged and
                    // then deleted, with no data imported.
                    case "centros_custo.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess cost center");
                        break;
                    case "colaboradores.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess Employees");
                        dt = sap.importFileEmployees(fileName);
                        // The employees file is imported with false as the second argument of
                        // importDataTableEmployees.
                        imports = sap.importDataTableEmployees(dt, false);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process Employees. total number of imports: " + imports.ToString());
                        break;
                    case "colaboradordepartamentos.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess Employees Departments");
                        dt = sap.importFileEmployeesDepartment(fileName);
                        imports = sap.importDataTableEmployeesDepartment(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process Employees Departments. total number of imports: " + imports.ToString());
                        break;
                    case "colaboradorregrapht.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess employees scales");
                        dt = sap.importFileEmployeesScales(fileName);
                        imports = sap.importDataTableEmployeesScales(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process employees scales. total number of imports: " + imports.ToString());
                        break;
                    case "departamentos.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess departments");
                        dt = sap.importFileDepartments(fileName);
                        imports = sap.importDataTableDepartments(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process departments. total number of imports: " + imports.ToString());
                        break;
                    case "empreg_centro_custo.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess employees cost center");
                        break;
                    case "empresas.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess companies");
                        break;
                    case "planhortrabdiario.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess schedules");
                        dt = sap.importFileSchedules(fileName);
                        imports = sap.importDataTableSchedules(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process schedules. total number of imports: " + imports.ToString());
                        break;
                    case "regrasplanhortrab.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess scales");
                        dt = sap.importFileScales(fileName);
                        imports = sap.importDataTableScales(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process scales. total number of imports: " + imports.ToString());
                        break;
                    case "dadosorganizacionais.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess sapOrganizationalData ");
                        dt = sap.importFileOrganizationalData(fileName);
                        imports = sap.importDataTableOrganizationalData(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process sapOrganizationalData . total number of imports: " + imports.ToString());
                        break;
                    case "estruturaorganizacional.txt":
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess sapOrganizationalData ");
                        dt = sap.importFileOrganizationalStructure(fileName);
                        imports = sap.importDataTableOrganizationalStructure(dt);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " End process sapOrganizationalData . total number of imports: " + imports.ToString());
                        break;
                    default:
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " File does not recognized");
                        break;
                }

            }

            // This runs for every file that gets here, including names that were only logged or
            // not recognised, so the folder is emptied of everything handled without an exception.
            File.Delete(fileName);
        }

        /// <summary>
        /// Deletes every employee in the LoadHashtableEmployeesTime map whose number key does not
        /// appear in the number column of res. It then clears that employee's enrolment on each
        /// enabled, connected device. A row that fails is logged and skipped, and any other
        /// exception ends the whole removal.
        /// </summary>
        private void DeleteFromSAP(DataTable res)
        {
            try
            {
                Hashtable employeesTime = LoadHashtableEmployeesTime();
                foreach (DataRow emp in res.Rows)
                {
                    try
                    {
                        string number = emp["number"].ToString();
                        // Keys are compared as strings from emp["number"].ToString(). Removing the
                        // keys found in res leaves only the employees to delete.
                        if (employeesTime.ContainsKey(number))
                        {
                            employeesTime.Remove(number);
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Error: " + ex.Message, ex);
                    }
                }

                // Each remaining entry's Value is passed to delEmployee and getEmployee as the
                // employee id.
                foreach (DictionaryEntry item in employeesTime)
                {
                    Shared.Log.Debug(string.Format("{0} Remove employee with number: {1}, and id: {2}", (UseCloud ? ClientId : ""), item.Value, item.Key));
                    string id = item.Value.ToString();

                    // The delete result in res_del is not checked, and the device cleanup runs
                    // either way.
                    int res_del = Logic.DbMethods.delEmployee(id, true);
                    int dev = 0;

                    // A device that throws is logged with its id and name. Because dev++ comes
                    // after the catch, the loop still moves on to the next device.
                    while (dev < Logic.Parameters.AllDevices.Count)
                    {
                        try
                        {
                            DeviceConnection dc = ((DeviceConnection)Logic.Parameters.AllDevices[dev]);
                            if (dc.Enable && dc.Connected)
                            {
                                // The employee is read again by id for each device, after the
                                // delete call. The device step only runs when a row comes back.
                                DataTable employeeDataT = Logic.DbMethods.getEmployee(id, true);
                                if (employeeDataT != null && employeeDataT.Rows.Count > 0)
                                {
                                    // A number of -1 skips the device.
                                    int number = Convert.ToInt32(employeeDataT.Rows[0]["number"]);
                                    if (number != -1)
                                    {
                                        // Only when deleting this number's enrolment data succeeds
                                        // are the data for number 0 also deleted and the device
                                        // refreshed. Both deletes pass 12 as the second argument.
                                        if (dc.DeleteEnrollData(number, 12))
                                        {
                                            dc.DeleteEnrollData(0, 12);
                                            dc.RefreshData();
                                        }                                            
                                    }
                                                                    
                                }
                            }
                        }
                        catch (Exception exc1)
                        {
                            Shared.Log.Error((UseCloud ? ClientId : "") + " Error trying to verify new movs in device id " + ((DeviceConnection)Logic.Parameters.AllDevices[dev]).IdDevice + " name : " + ((DeviceConnection)Logic.Parameters.AllDevices[dev]).Name, exc1);
                        }
                        dev++;
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error removing employee from SAP", ex);
            }
        }

        /// <summary>
        /// Processes every file in the ExcelLocation folder when it is set. An exception from one
        /// file stops the rest of the pass, and that file stays in place for the next pass.
        /// </summary>
        private void CheckRensanexExcel()
        {
            try
            {
                if (ExcelLocation != "")
                {
                    string[] fileEntries = Directory.GetFiles(ExcelLocation);
                    foreach (string fileName in fileEntries)
                        ProcessRensanexExcelFile(fileName);
                }
            }
            catch (Exception e)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error process RENSANEX files: " + e.Message, e);
            }
        }

        /// <summary>
        /// Reads the first sheet of an Excel file and inserts or updates one employee per row whose
        /// first cell is a whole number. The file is deleted afterwards.
        /// </summary>
        private void ProcessRensanexExcelFile(string fileName)
        {
            Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess file: " + fileName);
            // The name test is a substring check, so ".xlsx" names and names with ".xls" anywhere
            // in them also pass. Files that fail it are still deleted below without being read.
            if (fileName.Contains(".xls"))
            {
                //Abre o ficheiro
                using (var stream = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (var reader = ExcelReaderFactory.CreateReader(stream))
                    {
                        // AsDataSet has no header handling here, so title or header rows come
                        // through as data and are dropped by the number check below.
                        var ds = reader.AsDataSet();
                        if (ds.Tables.Count > 0)
                        {
                            Shared.Log.Debug((UseCloud ? ClientId : "") + " Proccess excel file");
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                //Verifica se começa por um número
                                int number;

                                // Column 0 is the employee number, column 1 the name, column 2 the
                                // admission date and column 3 the end date.
                                if (int.TryParse(ds.Tables[0].Rows[i][0].ToString(), out number))
                                {
                                    Shared.Log.Debug((UseCloud ? ClientId : "") + " Process number: " + number.ToString());
                                    string name = ds.Tables[0].Rows[i][1].ToString();

                                    // An empty admission cell defaults to one year before now, and
                                    // an empty end cell defaults to now. Non-empty cells go
                                    // through Convert.ToDateTime, which throws on text it cannot
                                    // read and aborts this file and the rest of the folder.
                                    DateTime admission = DateTime.Now.AddYears(-1);
                                    DateTime end = DateTime.Now;

                                    if (ds.Tables[0].Rows[i][2].ToString() != "")
                                    {
                                        admission = Convert.ToDateTime(ds.Tables[0].Rows[i][2]);
                                    }

                                    if (ds.Tables[0].Rows[i][3].ToString() != "")
                                    {
                                        end = Convert.ToDateTime(ds.Tables[0].Rows[i][3]);
                                    }

                                    //Verifica se existe employee com esse número
                                    DataTable emp = Logic.DbMethods.GetEmployeeFromNumber(number, false, false);
                                    // An existing number gets its name, dates and first matched
                                    // employee id passed to UpdateEmployeeRensanex, and nothing
                                    // else changes.
                                    if (emp != null && emp.Rows.Count > 0)
                                    {
                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Number exists, Update employee");
                                        Logic.DbMethods.UpdateEmployeeRensanex(number, name, end, admission, emp.Rows[0]["idEmployees"].ToString());
                                    }
                                    else
                                    {
                                        //Insere employee
                                        string card1 = name;
                                        // The name is cut to its first 10 characters for a later
                                        // argument of the insert. For example, "Abcdefghijkl"
                                        // becomes "Abcdefghij".
                                        if (card1.Length > 10)
                                        {
                                            card1 = card1.Substring(0, 10);
                                        }

                                        Shared.Log.Debug((UseCloud ? ClientId : "") + " Number does not exists, insert employee");
                                        // The insert passes the full name, the admission and end
                                        // dates from the row and the 10-character card1, and keeps
                                        // the other values fixed.
                                        Logic.DbMethods.AddOrUpdateEmployee(number, name, 0, 0, admission, "623e6c22-5f51-469d-851e-818b95d5bf33", "", "", DateTime.Now, "34e64f4f-07a3-4723-a660-27a1eef32f0d", "", "45eebe60-f844-40e1-92d5-c1cc1527b450", end, "56a231af-85fe-4511-aca6-8a823a0ee22a", "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", "45eebe60-f844-40e1-92d5-c1cc1527b450", "", "", "", "", "", "", "", "", "", "", "", "", true, "", "-1", true, "88ef540a-3a00-4187-9cd8-89bd5877e692", "", "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c", "", card1, 0, "", number.ToString(), "", 0, 0, "", "", 0, 0, 0, "", 0, "0", 0, "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", Logic.Parameters.ParametersDto.IgnoreHolidays, new DateTime(1900, 1, 1), "", "", Logic.Parameters.ParametersDto.IgnoreExtraHours, false, 0, 0, 0, false, false, "", true, true, "", "623e6c22-5f51-469d-851e-818b95d5bf32", string.Empty, "", "", "", "", new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(2100, 12, 31), new DateTime(2100, 12, 31), false, false, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", false, false, true, "", true, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The using blocks have already closed the stream by this point, so the file is no
            // longer held open when it is deleted.
            File.Delete(fileName);
        }

        /// <summary>
        /// Calls ProcessSapWS only when NeedToProcessSAPWS is set. Otherwise it does nothing.
        /// </summary>
        private void CheckSapWS()
        {
            if (NeedToProcessSAPWS)
            {
                ProcessSapWS();
            }
        }
    }
}
