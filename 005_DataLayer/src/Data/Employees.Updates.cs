/*
 * Stores and reads employee records and the tables that hang off an employee: documents, pictures,
 * skills, contracts, absences, vacations, contingents, data changes, biometrics, visitors and
 * proof of life. Writes mostly go through InsertRow and UpdateRow, which take an anonymous object
 * whose property names are the column names, so one object can serve both paths, as
 * NewOrUpdateEmployee shows. Employee dates are turned into text by DateText before writing, and
 * reads that ask for it pass through Decrypt, which replaces the columns listed in
 * EncryptedColumns with their decrypted text. Removal is mostly by stamping deletedAt, and most
 * reads skip such rows. The proof-of-life counts are built in memory by CountBy from the report
 * query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Data
{
    public partial class Employees
    {
        // Employees columns that the database may hold encrypted (the EmployeeDto ...Decrypt properties).
        static readonly string[] EncryptedColumns = { "dateBirth", "fiscalNumber", "identityTicket", "identityTicketDate", "passportNumber", "joinDate", "address", "postalCode", "companyMobilePhone", "personalHousePhone", "personalMobilePhone", "personalEmail", "companyPhone", "companyEmail", "emergencyName1", "emergencyPhone1", "emergencyName2", "emergencyPhone2", "bloodType", "notes", "socialSecurity", "nib", "nib2", "nib3", "nib4", "dependenceNumber", "publicFunctionJoinDate", "professionalSituation", "numberProfessionalSituation", "pharmaceuticalAssociationRegistrationNumber", "pharmaceuticalAssociationProfessionalCard", "insuranceType", "insuranceCompany", "insurancePolicy", "insuranceStartDate", "insuranceEndDate", "companyName", "exitDate" };

        /// <summary>
        /// Ends in "AND " so every caller must append a condition. The alias copies the singular
        /// key under a plural name, and the LEFT JOIN adds daysOrHours from the parent contingent,
        /// null when that row is missing.
        /// </summary>
        const string ContingentValuesSql = "SELECT v.*, v.idEmployeeContingentValues AS idEmployeesContingentValues, ec.daysOrHours FROM [EmployeesContingentValues] v LEFT JOIN [EmployeesContingent] ec ON ec.idEmployeesContingent = v.idEmployeeContingent WHERE v.deletedAt IS NULL AND ";

        /// <summary>
        /// Both date bounds are inclusive; callers append DepartmentFilter and their own ORDER BY.
        /// </summary>
        const string ProofOfLifeSql = "SELECT p.*, e.number, e.name, e.idDepartment FROM [EmployeesProofOfLife] p INNER JOIN [Employees] e ON e.idEmployees = p.idEmployees WHERE p.deletedAt IS NULL AND e.deletedAt IS NULL AND p.dateProofOfLife >= @startDate AND p.dateProofOfLife <= @endDate";

        // An insert leaves out updatedAt, an update createdAt.
        int InsertRow(string table, object row) => Insert(table, row, "updatedAt");

        /// <summary>
        /// Every caller puts the key's value into row under the same name as key, e.g.
        /// UpdateRow("Vacations", "idVacations", new { idVacations, ... }).
        /// </summary>
        int UpdateRow(string table, string key, object row) => Update(table, key, row, "createdAt");

        // Employees keeps dates as (possibly encrypted) text.
        static string DateText(DateTime date) => date.DateTimeToString("yyyy-MM-dd HH:mm:ss");

        // The departments as @departments (Ids).
        static string DepartmentFilter(string listDepartments) => string.IsNullOrWhiteSpace(listDepartments) ? "" : " AND e.idDepartment IN @departments";

        /// <summary>
        /// Decrypts in place and returns the same table instance, so a call can wrap Query
        /// directly.
        /// </summary>
        static DataTable Decrypt(DataTable table, bool decrypt)
        {
            // With decrypt false the table is returned as read. Otherwise only the
            // EncryptedColumns the table actually has are touched, so a query selecting just a few
            // of them works; cells that are DBNull or not text are left as they are.
            if (decrypt)
                foreach (DataRow row in table.Rows)
                    foreach (string column in EncryptedColumns.Where(c => table.Columns.Contains(c)))
                        if (row[column] is string value)
                            row[column] = CryptorEngine.Decrypt(value);
            return table;
        }

        /// <summary>
        /// Groups the report rows by key and makes one output row per distinct key, holding the
        /// number of rows and the number whose valid column reads true through SharedUtils.GetBool;
        /// the input must have a valid column.
        /// </summary>
        static DataTable CountBy<T>(DataTable rows, string name, Func<DataRow, T> key)
        {
            var result = new DataTable();
            // The key column takes the type of the key, e.g. DateTime when grouping by day or int
            // when grouping by year.
            result.Columns.Add(name, typeof(T));
            result.Columns.Add("total", typeof(int));
            result.Columns.Add("valid", typeof(int));
            // GroupBy keeps groups in the order their first row appears, so a report sorted by
            // date yields counts in date order. Example: three rows on one day, two of them valid,
            // give one row with total 3 and valid 2.
            foreach (var group in rows.Rows.Cast<DataRow>().GroupBy(key))
                result.Rows.Add(group.Key, group.Count(), group.Count(r => SharedUtils.GetBool(r["valid"])));
            // An empty input gives a table with the three columns and no rows.
            return result;
        }

        #region Employees

        /// <summary>
        /// The number of the live employee with that directory name; -1 is the fallback handed to
        /// SharedUtils.GetInt when none is found.
        /// </summary>
        public int GetEnrollNumber(string activeDirName) => SharedUtils.GetInt(Scalar("SELECT number FROM [Employees] WHERE activeDirName = @activeDirName AND deletedAt IS NULL", new { activeDirName }), -1);

        /// <summary>
        /// MAX runs over every row, soft-deleted ones included, so a number built on it does not
        /// reuse a deleted employee's number; 0 is the fallback when the table is empty.
        /// </summary>
        public int GetLastEmployeeNumber() => SharedUtils.GetInt(Scalar("SELECT MAX(number) FROM [Employees]"), 0);

        /// <summary>
        /// Counts live employees, leaving out number 0.
        /// </summary>
        public int getEmployeesCount() => SharedUtils.GetInt(Scalar("SELECT COUNT(*) FROM [Employees] WHERE deletedAt IS NULL AND number <> 0"), 0);

        /// <summary>
        /// Gives an empty table for an unknown or soft-deleted id.
        /// </summary>
        public DataTable getEmployee(string idEmployee, bool decrypt) => Decrypt(Query("SELECT * FROM [Employees] WHERE idEmployees = @idEmployee AND deletedAt IS NULL", new { idEmployee }), decrypt);

        // A user with department rights sees the employees of those departments; a user with none (admin, service) sees all.
        public DataTable getAllEmployeesDetails(string idUser, bool disable, bool decrypt) => Decrypt(Query(
            "SELECT e.*, e.idEmployees AS id FROM [Employees] e WHERE e.deletedAt IS NULL AND (e.enable = 1 OR @disable = 1) " +
            "AND (e.idDepartment IN (SELECT idDepartment FROM [UsersDepartment] WHERE idUsers = @idUser AND deletedAt IS NULL) OR NOT EXISTS (SELECT 1 FROM [UsersDepartment] WHERE idUsers = @idUser AND deletedAt IS NULL)) ORDER BY e.number",
            new { idUser, disable }), decrypt);

        /// <summary>
        /// No deletedAt or enable filter and no Decrypt, so deleted and disabled employees come
        /// back with their columns as stored; a row counts when it was created or changed at or
        /// after date.
        /// </summary>
        public DataTable getAllEmployeesDetailsByCreateUpdateDate(DateTime date) => Query("SELECT e.*, e.idEmployees AS id FROM [Employees] e WHERE e.createdAt >= @date OR e.updatedAt >= @date ORDER BY e.number", new { date });

        /// <summary>
        /// The ids are taken from an idEmployees column when the table has one, else from its first
        /// column, each turned to text and bound as a list through Ids; the columns come back
        /// undecrypted.
        /// </summary>
        public DataSet getAllEmployeesDetailsToMobile(DataTable idEmployees) =>
            QuerySet("SELECT * FROM [Employees] WHERE deletedAt IS NULL AND idEmployees IN @ids ORDER BY number", new { ids = Ids(idEmployees.Rows.Cast<DataRow>().Select(r => r[idEmployees.Columns.Contains("idEmployees") ? "idEmployees" : idEmployees.Columns[0].ColumnName].ToString())) });

        /// <summary>
        /// Only enabled, live employees match; columns are not decrypted.
        /// </summary>
        public DataSet getEmployeeByPassword(string password) => QuerySet("SELECT * FROM [Employees] WHERE password = @password AND deletedAt IS NULL AND enable = 1", new { password });

        /// <summary>
        /// The number text is parsed with -1 as fallback, so text that is not a number is matched
        /// as -1.
        /// </summary>
        public DataSet getEmployeeByNumberAndPassword(string number, string password) => QuerySet("SELECT * FROM [Employees] WHERE number = @number AND password = @password AND deletedAt IS NULL AND enable = 1", new { number = SharedUtils.GetInt(number, -1), password });

        /// <summary>
        /// Every row, deleted and disabled ones included, with columns as stored, for a pass over
        /// the whole table.
        /// </summary>
        public DataTable GetEmployeesToEncrypt() => Query("SELECT * FROM [Employees]");

        // Employees waiting to be enabled.
        public DataSet getEmployeesToApprove() => QuerySet("SELECT * FROM [Employees] WHERE deletedAt IS NULL AND enable = 0 ORDER BY number");

        /// <summary>
        /// The raw superior links sorted by level, without the contact columns GetEmployeeSuperior
        /// joins in.
        /// </summary>
        public DataTable GetSupIdByEmp(string idEmployee) => Query("SELECT * FROM [EmployeeSuperior] WHERE idEmployee = @idEmployee AND deletedAt IS NULL ORDER BY level", new { idEmployee });

        /// <summary>
        /// True when the employee has at least one live work function whose name starts with "Enf".
        /// </summary>
        public bool isEnf(string idEmployee) => Scalar("SELECT 1 FROM [EmployeesWorkFunctions] ew INNER JOIN [WorkFunctions] w ON w.idWorkFunctions = ew.idWorkFunctions WHERE ew.idEmployees = @idEmployee AND ew.deletedAt IS NULL AND w.deletedAt IS NULL AND w.name LIKE @nurse", new { idEmployee, nurse = "Enf%" }) != null;

        /// <summary>
        /// Inserts when insert is true, with a new key and idEmployee ignored; otherwise updates
        /// the row keyed by idEmployee. Returns that key, or "-1" when nothing was written.
        /// </summary>
        public string NewOrUpdateEmployee(int number, string name, int gender, int deficiency, DateTime dateBirth, string idDepartment, string fiscalNumber, string identityTicket, DateTime identityTicketDate, string identityTicketCity, string passportNumber, string passportCountry, DateTime joinDate, string nationality, string address, string postalCode, string companyMobilePhone, string city, string country, string personalHousePhone, string personalMobilePhone, string personalEmail, string companyPhone, string companyEmail, string password, string photo, string emergencyName1, string emergencyPhone1, string emergencyName2, string emergencyPhone2, string bloodType, bool enable, string notes, string idEmployee, bool insert, string idProfile, string socialSecurity, string idAcademicDegree, string workType, string deviceName, int devicePrivilege, string minWeekHours, string PrimaveraCode, string activeDirName, int hoursPackage, int maritalStat, string vigNumber, string nib, int typeID1, int typeID2, int dependenceNumber, string iniciais, int removeLunchHour, string price, int removeLunchHourWithoutMoviments, string nib2, string nib3, string nib4, string workCity, bool ignoreHolidays, DateTime publicFunctionJoinDate, string professionalSituation, string numberProfessionalSituation, bool ignoreExtraHours, bool taskManagementDifferentValue, int taskManagementIndexType, int taskManagementIndexValue, int typeOfApproval, bool differentPackageHoursConfigurations, bool differentParameters, string deviceNumber, bool allowAllZones, bool allowAllTasks, string companyNumber, string idCostCenter, string pharmaceuticalAssociationRegistrationNumber, string pharmaceuticalAssociationProfessionalCard, string insuranceType, string insuranceCompany, string insurancePolicy, DateTime insuranceStartDate, DateTime insuranceEndDate, DateTime exitDate, DateTime a1, bool differentTypeExtraHours, bool dislocated, string measure, string measureDescription, string humanResourcesArea, string humanResourcesAreaDescription, string humanResourcesSubarea, string humanResourcesSubareaDescription, string employeeGroup, string employeeGroupDescription, string employeeSubgroup, string employeeSubgroupDescription, string processingArea, string processingAreaDescription, string position, string positionDescription, string profession, string professionDescription, bool isPensioner, bool isDeceased, bool needConfirmData, string syncDatabase, bool allowAllDocumentsType, bool fixedCostCenter)
        {
            string idEmployees = insert ? Guid.NewGuid().ToString() : idEmployee;
            // One object serves both paths, since InsertRow drops updatedAt and UpdateRow drops
            // createdAt. Date parameters go through DateText, and several parameters are stored
            // under other column names, such as PrimaveraCode as rhEmployeeNumber, maritalStat as
            // maritalStatus and iniciais as initials; vigNumber is parsed with 0 as fallback and
            // dependenceNumber is stored as text.
            var row = new
            {
                idEmployees, number, name, gender, deficiency, dateBirth = DateText(dateBirth), idDepartment, fiscalNumber, identityTicket, identityTicketDate = DateText(identityTicketDate), identityTicketCity, passportNumber, passportCountry, joinDate = DateText(joinDate),
                nationality, address, postalCode, companyMobilePhone, city, country, personalHousePhone, personalMobilePhone, personalEmail, companyPhone, companyEmail, password, photo, emergencyName1, emergencyPhone1, emergencyName2, emergencyPhone2, bloodType, enable, notes,
                idProfile, socialSecurity, idAcademicDegree, workType, deviceName, devicePrivilege, minWeekHours, rhEmployeeNumber = PrimaveraCode, activeDirName, hoursPackage, maritalStatus = maritalStat, vigilantNumber = SharedUtils.GetInt(vigNumber, 0), nib, typeID1, typeID2,
                dependenceNumber = dependenceNumber.ToString(), initials = iniciais, removeLunchHour, price, removeLunchHourWithoutMoviments, nib2, nib3, nib4, workCity, ignoreHolidays, publicFunctionJoinDate = DateText(publicFunctionJoinDate), professionalSituation, numberProfessionalSituation,
                ignoreExtraHours, taskManagementDifferentValue, taskManagementIndexType, taskManagementIndexValue, typeOfApproval, differentPackageHoursConfigurations, differentParameters, deviceNumber, allowAllZones, allowAllTasks, companyNumber, idCostCenter,
                pharmaceuticalAssociationRegistrationNumber, pharmaceuticalAssociationProfessionalCard, insuranceType, insuranceCompany, insurancePolicy, insuranceStartDate = DateText(insuranceStartDate), insuranceEndDate = DateText(insuranceEndDate), exitDate = DateText(exitDate), a1,
                differentTypeExtraHours, dislocated, measure, measureDescription, humanResourcesArea, humanResourcesAreaDescription, humanResourcesSubarea, humanResourcesSubareaDescription, employeeGroup, employeeGroupDescription, employeeSubgroup, employeeSubgroupDescription,
                processingArea, processingAreaDescription, position, positionDescription, profession, professionDescription, isPensioner, isDeceased, needConfirmData, syncDatabase, allowAllDocumentsType, fixedCostCenter, createdAt = DateTime.Now, updatedAt = DateTime.Now
            };
            // The write count decides the result: above 0 returns the key, otherwise "-1".
            return (insert ? InsertRow("Employees", row) : UpdateRow("Employees", "idEmployees", row)) > 0 ? idEmployees : "-1";
        }

        /// <summary>
        /// Like every UpdateEmployee overload, writes only the columns named in its object and
        /// leaves the other columns of the row as they were.
        /// </summary>
        public int UpdateEmployee(int number, string name, DateTime joinDate, string minWeekHours, string idEmployee) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees = idEmployee, number, name, joinDate = DateText(joinDate), minWeekHours, updatedAt = DateTime.Now });

        /// <summary>
        /// The generic parameter names map to the personal columns: phone to personalHousePhone,
        /// cellphone to personalMobilePhone and email to personalEmail.
        /// </summary>
        public int UpdateEmployee(string idEmployees, int number, string name, string address, string postalCode, string city, string phone, string cellphone, string email, bool enable) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees, number, name, address, postalCode, city, personalHousePhone = phone, personalMobilePhone = cellphone, personalEmail = email, enable, updatedAt = DateTime.Now });

        /// <summary>
        /// Changes number, name and the enable flag only.
        /// </summary>
        public int UpdateEmployee(string idEmployees, int number, string name, bool enable) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees, number, name, enable, updatedAt = DateTime.Now });

        /// <summary>
        /// rhEmployeeNumber is taken here under its column name, while NewOrUpdateEmployee takes it
        /// as PrimaveraCode.
        /// </summary>
        public int UpdateEmployee(string idEmployees, int number, string name, int gender, int maritalStatus, DateTime dateBirth, bool isPensioner, bool isDeceased, string photo, string rhEmployeeNumber, string idDepartment) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees, number, name, gender, maritalStatus, dateBirth = DateText(dateBirth), isPensioner, isDeceased, photo, rhEmployeeNumber, idDepartment, updatedAt = DateTime.Now });

        /// <summary>
        /// Both dates are converted with DateText, as Employees keeps them as text.
        /// </summary>
        public int UpdateEmployee(string idEmployees, string name, string idDepartment, DateTime joinDate, DateTime exitDate) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees, name, idDepartment, joinDate = DateText(joinDate), exitDate = DateText(exitDate), updatedAt = DateTime.Now });

        /// <summary>
        /// Writes the group, its description and the position only.
        /// </summary>
        public int UpdateEmployee(string idEmployees, string employeeGroup, string employeeGroupDescription, string position) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees, employeeGroup, employeeGroupDescription, position, updatedAt = DateTime.Now });

        /// <summary>
        /// birhtDate is written to dateBirth; both dates pass through DateText.
        /// </summary>
        public int UpdateEmployeeRensanex(int number, string name, DateTime joinDate, DateTime birhtDate, string idEmployee) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees = idEmployee, number, name, joinDate = DateText(joinDate), dateBirth = DateText(birhtDate), updatedAt = DateTime.Now });

        /// <summary>
        /// codePrimavera goes to rhEmployeeNumber and idSup to idSuperior; the dates pass through
        /// DateText.
        /// </summary>
        public int UpdateEmployeeWeb(int number, string name, int gender, DateTime dateBirth, string idDepartment, string fiscalNumber, string identityTicket, DateTime identityTicketDate, string identityTicketCity, string passportNumber, string nationality, string address, string postalCode, string city, string personalHousePhone, string personalMobilePhone, string personalEmail, string photo, bool enable, string idEmployee, string idProfile, string socialSecurity, string idAcademicDegree, string workType, string minWeekHours, string codePrimavera, string initials, string idSup, string workCity, int showdata) =>
            UpdateRow("Employees", "idEmployees", new
            {
                idEmployees = idEmployee, number, name, gender, dateBirth = DateText(dateBirth), idDepartment, fiscalNumber, identityTicket, identityTicketDate = DateText(identityTicketDate), identityTicketCity, passportNumber, nationality, address, postalCode, city,
                personalHousePhone, personalMobilePhone, personalEmail, photo, enable, idProfile, socialSecurity, idAcademicDegree, workType, minWeekHours, rhEmployeeNumber = codePrimavera, initials, idSuperior = idSup, workCity, showdata, updatedAt = DateTime.Now
            });

        /// <summary>
        /// Changes the approval type and the enable flag together.
        /// </summary>
        public int UpdateEmployeeTypeOfApproval(string idEmployees, int typeOfApproval, bool enable) =>
            UpdateRow("Employees", "idEmployees", new { idEmployees, typeOfApproval, enable, updatedAt = DateTime.Now });

        // fieldName is a column name chosen by the program, never user text.
        public int updateEmployeesField(string idEmployees, string fieldName, string value) =>
            Execute($"UPDATE [Employees] SET [{fieldName.Replace("]", "")}] = @value, updatedAt = @now WHERE idEmployees = @idEmployees", new { idEmployees, value, now = DateTime.Now });

        /// <summary>
        /// Changes the live parameter with that name; when none matched it adds a new row instead.
        /// Returns the count of whichever statement ran.
        /// </summary>
        public int UpdateEmployeeParameter(string idEmployees, string parameterName, string value)
        {
            int rows = Execute("UPDATE [EmployeesParameters] SET value = @value, updatedAt = @now WHERE idEmployees = @idEmployees AND name = @parameterName AND deletedAt IS NULL", new { idEmployees, parameterName, value, now = DateTime.Now });
            // A zero update count is taken to mean the parameter does not exist yet.
            return rows > 0 ? rows : InsertRow("EmployeesParameters", new { idEmployeesParameters = Guid.NewGuid(), idEmployees, name = parameterName, value, createdAt = DateTime.Now });
        }

        /// <summary>
        /// delete true disables the employee and stamps deletedAt; delete false disables it and
        /// sets deletedAt to NULL, which also brings back an employee deleted before, left
        /// disabled.
        /// </summary>
        public int delEmployee(string idEmp, bool delete) =>
            Execute("UPDATE [Employees] SET enable = 0, deletedAt = @deletedAt, updatedAt = @now WHERE idEmployees = @idEmp", new { idEmp, deletedAt = delete ? DateTime.Now : (DateTime?)null, now = DateTime.Now });

        /// <summary>
        /// Disables only; the employee still shows in queries that filter just on deletedAt, such
        /// as getAllEmployeesDetails with disable true.
        /// </summary>
        public int inactiveEmployee(string idEmployees) => Execute("UPDATE [Employees] SET enable = 0, updatedAt = @now WHERE idEmployees = @idEmployees", new { idEmployees, now = DateTime.Now });

        /// <summary>
        /// Soft delete through the shared helper, keyed by idEmployees.
        /// </summary>
        public int deleteEmployee(string idEmployees) => SoftDelete("Employees", "idEmployees", idEmployees);

        #endregion

        #region Pictures and files

        /// <summary>
        /// Keeps one live picture per employee: the live row is overwritten when there is one, else
        /// a new row is inserted; nothing is returned.
        /// </summary>
        public void savePictureToDatabase(string strFileName, byte[] picture, string idEmployee)
        {
            // A result of 0 means no live picture row exists, including right after
            // deleteEmployeePictureFromDatabase.
            if (Execute("UPDATE [EmployeesPicture] SET imageName = @strFileName, imageBytes = @picture, updatedAt = @now WHERE idEmployee = @idEmployee AND deletedAt IS NULL", new { strFileName, picture, idEmployee, now = DateTime.Now }) == 0)
                InsertRow("EmployeesPicture", new { idEmployeePicture = Guid.NewGuid(), idEmployee, imageName = strFileName, imageBytes = picture, createdAt = DateTime.Now });
        }

        /// <summary>
        /// Both the employee and the image name must match.
        /// </summary>
        public DataTable getPictureFromDatabase(string strFileName, string idEmployee) => Query("SELECT * FROM [EmployeesPicture] WHERE idEmployee = @idEmployee AND imageName = @strFileName AND deletedAt IS NULL", new { strFileName, idEmployee });

        /// <summary>
        /// After this, the next savePictureToDatabase finds no live row and inserts a fresh one.
        /// </summary>
        public void deleteEmployeePictureFromDatabase(string idEmployee) => Execute("UPDATE [EmployeesPicture] SET deletedAt = @now WHERE idEmployee = @idEmployee AND deletedAt IS NULL", new { idEmployee, now = DateTime.Now });

        /// <summary>
        /// Each call adds a new row, so earlier files for the same absence stay; idAbsence is
        /// stored as idAbsences.
        /// </summary>
        public void saveJustificationToDatabase(string fileName, byte[] bytes, string idEmployees, string idAbsence) =>
            InsertRow("AbsencesJustification", new { idAbsencesJustification = Guid.NewGuid(), idEmployees, idAbsences = idAbsence, fileName, fileBytes = bytes, createdAt = DateTime.Now });

        /// <summary>
        /// Each call adds a new document row holding both its path and its bytes.
        /// </summary>
        public int addEmployeeDocuments(string idEmployee, string name, string path, byte[] documentBytes, DateTime expirationDate, string idDocumentsType) =>
            InsertRow("EmployeesDocuments", new { idEmployeesDocuments = Guid.NewGuid(), idEmployee, name, path, documentBytes, expirationDate, idDocumentsType, createdAt = DateTime.Now });

        /// <summary>
        /// Only the expiration date and the type change; name, path and bytes stay.
        /// </summary>
        public int updateEmployeeDocuments(string idDocument, DateTime expirationDate, string idDocumentsType) =>
            UpdateRow("EmployeesDocuments", "idEmployeesDocuments", new { idEmployeesDocuments = idDocument, expirationDate, idDocumentsType, updatedAt = DateTime.Now });

        /// <summary>
        /// The employee's live document type ids, turned into one string by
        /// ConvertDataTableToListString.
        /// </summary>
        public string GetListOfIdsEmployeesDocumentsType(string idEmployees) =>
            Query("SELECT idDocumentsType FROM [EmployeesDocumentsType] WHERE idEmployees = @idEmployees AND deletedAt IS NULL", new { idEmployees }).ConvertDataTableToListString("idDocumentsType");

        #endregion

        #region Skills, career functions, exams, contracts, activations, trainings

        /// <summary>
        /// Live skills sorted by name.
        /// </summary>
        public DataTable getAllSkills() => Query("SELECT * FROM [Skills] WHERE deletedAt IS NULL ORDER BY name");

        /// <summary>
        /// Empty for an unknown or deleted skill.
        /// </summary>
        public DataTable getSkillById(string idSkill) => Query("SELECT * FROM [Skills] WHERE idSkills = @idSkill AND deletedAt IS NULL", new { idSkill });

        /// <summary>
        /// The date given is stored as the skill's end date.
        /// </summary>
        public int addEmployeeSkill(string idEmployee, string idSkill, DateTime dateTime) =>
            InsertRow("EmployeeSkill", new { idEmployeeSkill = Guid.NewGuid(), idEmployee, idSkill, dateEnd = dateTime, createdAt = DateTime.Now });

        /// <summary>
        /// Rewrites employee, skill and end date of the chosen link row.
        /// </summary>
        public int updateEmployeeSkills(string selectedIdEmpSkill, string idEmployee, string idSkill, DateTime dateTime) =>
            UpdateRow("EmployeeSkill", "idEmployeeSkill", new { idEmployeeSkill = selectedIdEmpSkill, idEmployee, idSkill, dateEnd = dateTime, updatedAt = DateTime.Now });

        /// <summary>
        /// Stored in the date column, not dateEnd as for ordinary skills.
        /// </summary>
        public int addEmployeeOperationalSkill(string idEmployee, string idSkill, DateTime dateTime) =>
            InsertRow("EmployeesOperationalSkills", new { idEmployeesOperationalSkills = Guid.NewGuid(), idEmployee, idSkill, date = dateTime, createdAt = DateTime.Now });

        /// <summary>
        /// Rewrites the chosen operational skill row, date included.
        /// </summary>
        public int updateEmployeeOperationalSkills(string selectedIdEmpSkill, string idEmployee, string idSkill, DateTime dateTime) =>
            UpdateRow("EmployeesOperationalSkills", "idEmployeesOperationalSkills", new { idEmployeesOperationalSkills = selectedIdEmpSkill, idEmployee, idSkill, date = dateTime, updatedAt = DateTime.Now });

        /// <summary>
        /// No deletedAt filter on either table; the LEFT JOIN leaves name null when the skill row
        /// is gone.
        /// </summary>
        public DataTable GetScaleServiceSkills(string idScaleServices) => Query("SELECT ss.*, s.name FROM [ScalesServicesSkills] ss LEFT JOIN [Skills] s ON s.idSkills = ss.idSkills WHERE ss.idScalesServices = @idScaleServices", new { idScaleServices });

        /// <summary>
        /// Live career functions sorted by name.
        /// </summary>
        public DataTable getAllCareerFunctions() => Query("SELECT * FROM [CareerFunctions] WHERE deletedAt IS NULL ORDER BY name");

        public DataTable getCareerFunctionsById(string idCareerFunction) => Query("SELECT * FROM [CareerFunctions] WHERE idCareerFunctions = @idCareerFunction AND deletedAt IS NULL", new { idCareerFunction });

        /// <summary>
        /// Exact name match; more than one row may come back.
        /// </summary>
        public DataTable getCareerFunctionsByName(string name) => Query("SELECT * FROM [CareerFunctions] WHERE name = @name AND deletedAt IS NULL", new { name });

        /// <summary>
        /// idCarrF is stored as idCareerFunctions, with the two dates as startDate and endDate.
        /// </summary>
        public int addEmployeeCareerFunction(string idEmployee, string idCarrF, DateTime dateTimeStart, DateTime dateTimeEnd) =>
            InsertRow("EmployeesCareerFunctions", new { idEmployeesCareerFunctions = Guid.NewGuid(), idEmployee, idCareerFunctions = idCarrF, startDate = dateTimeStart, endDate = dateTimeEnd, createdAt = DateTime.Now });

        /// <summary>
        /// Rewrites every field of the chosen career function row.
        /// </summary>
        public int updateEmployeeCareerFunction(string selectedIdEmpFunc, string idEmployee, string idCarrF, DateTime dateTimeStart, DateTime dateTimeEnd) =>
            UpdateRow("EmployeesCareerFunctions", "idEmployeesCareerFunctions", new { idEmployeesCareerFunctions = selectedIdEmpFunc, idEmployee, idCareerFunctions = idCarrF, startDate = dateTimeStart, endDate = dateTimeEnd, updatedAt = DateTime.Now });

        /// <summary>
        /// Live exam types sorted by name.
        /// </summary>
        public DataTable getAllAptitudeExams() => Query("SELECT * FROM [AptitudeExams] WHERE deletedAt IS NULL ORDER BY name");

        public DataTable getAptitudeExamsById(string idAptitudeExams) => Query("SELECT * FROM [AptitudeExams] WHERE idAptitudeExams = @idAptitudeExams AND deletedAt IS NULL", new { idAptitudeExams });

        /// <summary>
        /// The exam name comes through a LEFT JOIN and is null when the exam row is missing; sorted
        /// by exam date.
        /// </summary>
        public DataTable getAllAptitudeExamsEmployee(string idEmployee) =>
            Query("SELECT ea.*, a.name FROM [EmployeesAptitudeExams] ea LEFT JOIN [AptitudeExams] a ON a.idAptitudeExams = ea.idAptitudeExams WHERE ea.idEmployee = @idEmployee AND ea.deletedAt IS NULL ORDER BY ea.examDate", new { idEmployee });

        /// <summary>
        /// dateTime goes to date and exameDate to examDate, two separate columns.
        /// </summary>
        public int addEmployeeAptitudeExams(string idEmployee, string idExam, DateTime dateTime, DateTime exameDate, string description) =>
            InsertRow("EmployeesAptitudeExams", new { idEmployeesAptitudeExams = Guid.NewGuid(), idEmployee, idAptitudeExams = idExam, date = dateTime, examDate = exameDate, description, createdAt = DateTime.Now });

        /// <summary>
        /// Rewrites exam, both dates and description of the chosen row.
        /// </summary>
        public int updateEmployeeExams(string selectedIdEmpExam, string idEmployee, string idExams, DateTime dateTime, DateTime exameDate, string description) =>
            UpdateRow("EmployeesAptitudeExams", "idEmployeesAptitudeExams", new { idEmployeesAptitudeExams = selectedIdEmpExam, idEmployee, idAptitudeExams = idExams, date = dateTime, examDate = exameDate, description, updatedAt = DateTime.Now });

        /// <summary>
        /// Live contract types sorted by name.
        /// </summary>
        public DataTable getAllContracts() => Query("SELECT * FROM [Contracts] WHERE deletedAt IS NULL ORDER BY name");

        public DataTable getContractById(string idContract) => Query("SELECT * FROM [Contracts] WHERE idContract = @idContract AND deletedAt IS NULL", new { idContract });

        /// <summary>
        /// dateInit and dateEnd fill startDate and endDate.
        /// </summary>
        public int addEmployeeContracts(string idEmployee, string idContract, DateTime dateInit, DateTime dateEnd) =>
            InsertRow("EmployeesContracts", new { idEmployeesContracts = Guid.NewGuid(), idEmployee, idContract, startDate = dateInit, endDate = dateEnd, createdAt = DateTime.Now });

        /// <summary>
        /// idContr is stored as idContract.
        /// </summary>
        public int updateEmployeeContracts(string selectedIdEmpContra, string idEmployee, string idContr, DateTime dateTimeStart, DateTime dateTimeEnd) =>
            UpdateRow("EmployeesContracts", "idEmployeesContracts", new { idEmployeesContracts = selectedIdEmpContra, idEmployee, idContract = idContr, startDate = dateTimeStart, endDate = dateTimeEnd, updatedAt = DateTime.Now });

        /// <summary>
        /// The employee's live activations, oldest start first.
        /// </summary>
        public DataTable getAllActivationsEmploy(string idEmployee) => Query("SELECT * FROM [EmployeesActivations] WHERE idEmployee = @idEmployee AND deletedAt IS NULL ORDER BY startDate", new { idEmployee });

        /// <summary>
        /// activ is stored in the activation column.
        /// </summary>
        public int addEmployeeActivation(string idEmployee, string activ, DateTime startDate) =>
            InsertRow("EmployeesActivations", new { idEmployeesActivations = Guid.NewGuid(), idEmployee, activation = activ, startDate, createdAt = DateTime.Now });

        /// <summary>
        /// trainingName, trainingDate and trainingDescription fill name, dateTraining and
        /// description; the other values keep their own names.
        /// </summary>
        public int addTraining(string idEmployee, string trainingName, DateTime trainingDate, string trainingDescription, int numberOfHours, bool presence, bool efficiency, string area, string initiative, string schedule, string entity, string certified, string theme, string entityName, string valueTraining) =>
            InsertRow("Trainings", new { idTraining = Guid.NewGuid(), idEmployee, name = trainingName, dateTraining = trainingDate, description = trainingDescription, numberOfHours, presence, efficiency, area, initiative, schedule, entity, certified, theme, entityName, valueTraining, createdAt = DateTime.Now });

        /// <summary>
        /// Rewrites every training field of the row keyed by idTraining, with the same name mapping
        /// as addTraining.
        /// </summary>
        public int updateTraining(string idTraining, string idEmployee, string trainingName, DateTime trainingDate, string trainingDescription, int numberOfHours, bool presence, bool efficiency, string area, string initiative, string schedule, string entity, string certified, string theme, string entityName, string valueTraining) =>
            UpdateRow("Trainings", "idTraining", new { idTraining, idEmployee, name = trainingName, dateTraining = trainingDate, description = trainingDescription, numberOfHours, presence, efficiency, area, initiative, schedule, entity, certified, theme, entityName, valueTraining, updatedAt = DateTime.Now });

        /// <summary>
        /// Soft delete through the shared helper.
        /// </summary>
        public int delTraining(string idTraining) => SoftDelete("Trainings", "idTraining", idTraining);

        #endregion

        #region Absences and vacations

        public DataSet getEmployeeAbsencesApprovedByListEmployees(string idEmployees) =>
            QuerySet("SELECT * FROM [Absences] WHERE deletedAt IS NULL AND approved = 1 AND approvedBySuperior = 1 AND idEmployees IN @ids ORDER BY idEmployees, startDate", new { ids = Ids(idEmployees) });

        /// <summary>
        /// Rewrites dates, amounts, reason, comments and both approvals; numbDays goes to
        /// numberDays and comm to comments.
        /// </summary>
        public int UpdateAbsences(string idAbsence, DateTime start, DateTime end, int numbDays, string reason, string comm, bool approved, int hours, int minutes, bool approvedBySuperior) =>
            UpdateRow("Absences", "idAbsences", new { idAbsences = idAbsence, startDate = start, endDate = end, numberDays = numbDays, reason, comments = comm, approved, hours, minutes, approvedBySuperior, updatedAt = DateTime.Now });

        // An empty idReasons keeps the reason.
        public int UpdateAbsencesApproved(string idAbsence, bool approved, string observations, string idReasons) =>
            Execute("UPDATE [Absences] SET approved = @approved, justify = @observations, reason = COALESCE(@idReasons, reason), updatedAt = @now WHERE idAbsences = @idAbsence", new { idAbsence, approved, observations, idReasons = string.IsNullOrEmpty(idReasons) ? null : idReasons, now = DateTime.Now });

        /// <summary>
        /// Works as UpdateAbsencesApproved but for the superior level: observations go to justify,
        /// and an empty idReasons becomes NULL so COALESCE keeps the current reason.
        /// </summary>
        public int updateAbsencesApprovedAdmin(string idAbsences, bool approvedBySuperior, string observations, string idReasons) =>
            Execute("UPDATE [Absences] SET approvedBySuperior = @approvedBySuperior, justify = @observations, reason = COALESCE(@idReasons, reason), updatedAt = @now WHERE idAbsences = @idAbsences", new { idAbsences, approvedBySuperior, observations, idReasons = string.IsNullOrEmpty(idReasons) ? null : idReasons, now = DateTime.Now });

        /// <summary>
        /// Changes only the reason.
        /// </summary>
        public int UpdateAbsencesReason(string idAbsence, string idReason) => UpdateRow("Absences", "idAbsences", new { idAbsences = idAbsence, reason = idReason, updatedAt = DateTime.Now });

        /// <summary>
        /// Any vacation overlapping the period counts, ends included: for a period from day 10 to
        /// day 20, a vacation from day 5 to day 12 is returned.
        /// </summary>
        public DataSet getEmployeeVacationsByPeriod(string idEmployee, DateTime start, DateTime stop, List<string> noFilter) =>
            QuerySet("SELECT * FROM [Vacations] WHERE idEmployees = @idEmployee AND deletedAt IS NULL AND startDate <= @stop AND endDate >= @start ORDER BY startDate", new { idEmployee, start, stop });

        /// <summary>
        /// The same overlap test for several employees at once, sorted per employee.
        /// </summary>
        public DataTable getEmployeeVacationsByPeriodAndListEmployees(string listEmployees, DateTime start, DateTime stop) =>
            Query("SELECT * FROM [Vacations] WHERE idEmployees IN @ids AND deletedAt IS NULL AND startDate <= @stop AND endDate >= @start ORDER BY idEmployees, startDate", new { start, stop, ids = Ids(listEmployees) });

        /// <summary>
        /// Pending vacations are those where either approval level is still 0.
        /// </summary>
        public DataSet getEmployeeVacationsByPeriodToApprove(string idEmployee, DateTime start, DateTime stop) =>
            QuerySet("SELECT * FROM [Vacations] WHERE idEmployees = @idEmployee AND deletedAt IS NULL AND (approved = 0 OR approvedBySuperior = 0) AND startDate <= @stop AND endDate >= @start ORDER BY startDate", new { idEmployee, start, stop });

        /// <summary>
        /// Only vacations approved at both levels.
        /// </summary>
        public DataSet getEmployeeVacationsByPeriodToPrimavera(string idEmployee, DateTime start, DateTime stop) =>
            QuerySet("SELECT * FROM [Vacations] WHERE idEmployees = @idEmployee AND deletedAt IS NULL AND approved = 1 AND approvedBySuperior = 1 AND startDate <= @stop AND endDate >= @start ORDER BY startDate", new { idEmployee, start, stop });

        /// <summary>
        /// Pending vacations of the listed employees, with number and name joined in.
        /// </summary>
        public DataTable GetVacationsToApproveAdmin(string idEmployees) =>
            Query("SELECT v.*, e.number, e.name FROM [Vacations] v INNER JOIN [Employees] e ON e.idEmployees = v.idEmployees WHERE v.idEmployees IN @ids AND v.deletedAt IS NULL AND (v.approved = 0 OR v.approvedBySuperior = 0) ORDER BY v.startDate", new { ids = Ids(idEmployees) });

        /// <summary>
        /// Narrowed to vacations that touch the given day, from its midnight to the end given by
        /// GetEndDay.
        /// </summary>
        public DataTable GetVacationsToApproveAdminByDate(string idEmployees, DateTime date) =>
            Query("SELECT v.*, e.number, e.name FROM [Vacations] v INNER JOIN [Employees] e ON e.idEmployees = v.idEmployees WHERE v.idEmployees IN @ids AND v.deletedAt IS NULL AND (v.approved = 0 OR v.approvedBySuperior = 0) AND v.startDate <= @end AND v.endDate >= @start ORDER BY v.startDate", new { start = date.Date, end = date.GetEndDay(), ids = Ids(idEmployees) });

        /// <summary>
        /// Empty unless the vacation is live and approved at both levels.
        /// </summary>
        public DataSet GetVacationsApproved(string idVacations) => QuerySet("SELECT * FROM [Vacations] WHERE idVacations = @idVacations AND deletedAt IS NULL AND approved = 1 AND approvedBySuperior = 1", new { idVacations });

        /// <summary>
        /// No deletedAt filter here, so a deleted vacation still answers.
        /// </summary>
        public DataTable GetVacationsType(string idVacations) => Query("SELECT idVacations, idVacationsType, typeVacation FROM [Vacations] WHERE idVacations = @idVacations", new { idVacations });

        /// <summary>
        /// comm is stored as observations and idTypeVac as idVacationsType; the superior approval
        /// is left as it was.
        /// </summary>
        public int UpdateVacations(string idVacations, DateTime start, DateTime end, double numbDays, string comm, bool approved, string idTypeVac) =>
            UpdateRow("Vacations", "idVacations", new { idVacations, startDate = start, endDate = end, numberDays = numbDays, observations = comm, approved, idVacationsType = idTypeVac, updatedAt = DateTime.Now });

        /// <summary>
        /// Sets the first approval level.
        /// </summary>
        public int UpdateVacationsApproved(string idVacations, string observations, bool approved) => UpdateRow("Vacations", "idVacations", new { idVacations, observations, approved, updatedAt = DateTime.Now });

        /// <summary>
        /// Sets the superior level, in approvedBySuperior.
        /// </summary>
        public int updateVacationsApprovedAdmin(string idVacations, string observations, bool approvedBySuperior) => UpdateRow("Vacations", "idVacations", new { idVacations, observations, approvedBySuperior, updatedAt = DateTime.Now });

        /// <summary>
        /// Touches only updatedAt.
        /// </summary>
        public int updateVacationsUpdatedAt(string idVacations) => UpdateRow("Vacations", "idVacations", new { idVacations, updatedAt = DateTime.Now });

        /// <summary>
        /// Sets approved on the employee's live vacations whose start falls in the year, from 1
        /// January of year up to but not including 1 January of the next, so a vacation crossing
        /// into the next year counts only for the year it starts in.
        /// </summary>
        public int approvVacs(string idEmployee, int year, bool approved) =>
            Execute("UPDATE [Vacations] SET approved = @approved, updatedAt = @now WHERE idEmployees = @idEmployee AND deletedAt IS NULL AND startDate >= @start AND startDate < @end", new { idEmployee, approved, start = new DateTime(year, 1, 1), end = new DateTime(year + 1, 1, 1), now = DateTime.Now });

        /// <summary>
        /// Same year window, also setting approvedByAdmin.
        /// </summary>
        public int approvVacsByAdmin(string idEmployee, int year, bool approved, bool appByAdmin) =>
            Execute("UPDATE [Vacations] SET approved = @approved, approvedByAdmin = @appByAdmin, updatedAt = @now WHERE idEmployees = @idEmployee AND deletedAt IS NULL AND startDate >= @start AND startDate < @end", new { idEmployee, approved, appByAdmin, start = new DateTime(year, 1, 1), end = new DateTime(year + 1, 1, 1), now = DateTime.Now });

        /// <summary>
        /// The key column is idVacationResume, without the s of the parameter.
        /// </summary>
        public int UpdateVacationsResume(string idVacationsResume, string idEmployee, int year, double total, double used, double older, string code, string notes) =>
            UpdateRow("VacationsResume", "idVacationResume", new { idVacationResume = idVacationsResume, idEmployee, year, total, used, older, code, notes, updatedAt = DateTime.Now });

        /// <summary>
        /// Changes only the manual classification flag.
        /// </summary>
        public int UpdateVacationsResumeManualyClassified(string idVacationsResume, bool manualyClassified) =>
            UpdateRow("VacationsResume", "idVacationResume", new { idVacationResume = idVacationsResume, manualyClassified, updatedAt = DateTime.Now });

        /// <summary>
        /// Soft delete keyed by idVacationResume.
        /// </summary>
        public int deleteVacationsResume(string idVacationsResume) => SoftDelete("VacationsResume", "idVacationResume", idVacationsResume);

        #endregion

        #region Contingents

        /// <summary>
        /// Contingent code and name come through a LEFT JOIN and are null when the contingent is
        /// gone; sorted by start.
        /// </summary>
        public DataTable getEmployeeContingent(string idEmployee) =>
            Query("SELECT ec.*, c.code, c.name FROM [EmployeesContingent] ec LEFT JOIN [Contingent] c ON c.idContingent = ec.idContingent WHERE ec.idEmployees = @idEmployee AND ec.deletedAt IS NULL ORDER BY ec.startDate", new { idEmployee });

        /// <summary>
        /// Only contingents whose period contains date, both ends included.
        /// </summary>
        public DataTable getEmployeeContingentByDate(string idEmployee, DateTime date) =>
            Query("SELECT ec.*, c.code, c.name FROM [EmployeesContingent] ec LEFT JOIN [Contingent] c ON c.idContingent = ec.idContingent WHERE ec.idEmployees = @idEmployee AND ec.deletedAt IS NULL AND ec.startDate <= @date AND ec.endDate >= @date ORDER BY ec.startDate", new { idEmployee, date });

        /// <summary>
        /// Returns the new key whatever the insert reports, unlike NewOrUpdateEmployee, which
        /// returns "-1" when nothing is written.
        /// </summary>
        public string addEmployeeContingent(string idEmployees, string idContingent, DateTime startDate, DateTime endDate, int calcValues, double fixedValue, int period, int daysOrHours)
        {
            string id = Guid.NewGuid().ToString();
            InsertRow("EmployeesContingent", new { idEmployeesContingent = id, idEmployees, idContingent, startDate, endDate, calcValues, fixedValue, period, daysOrHours, createdAt = DateTime.Now });
            return id;
        }

        /// <summary>
        /// Rewrites every field of the employee contingent.
        /// </summary>
        public int updateEmployeeContingent(string idEmployeesContingent, string idEmployees, string idContingent, DateTime startDate, DateTime endDate, int calcValues, double fixedValue, int period, int daysOrHours) =>
            UpdateRow("EmployeesContingent", "idEmployeesContingent", new { idEmployeesContingent, idEmployees, idContingent, startDate, endDate, calcValues, fixedValue, period, daysOrHours, updatedAt = DateTime.Now });

        /// <summary>
        /// Soft delete of the contingent only; its values are removed by
        /// deleteEmployeesContingentValuesByIdEmployeesContingent.
        /// </summary>
        public int deleteEmployeeContingent(string idEmployeesContingent) => SoftDelete("EmployeesContingent", "idEmployeesContingent", idEmployeesContingent);

        /// <summary>
        /// The values table names the employee column idEmployee, singular, where
        /// EmployeesContingent uses idEmployees.
        /// </summary>
        public DataTable getEmployeeContingentValues(string idEmployee) => Query(ContingentValuesSql + "v.idEmployee = @idEmployee ORDER BY v.startDate", new { idEmployee });

        /// <summary>
        /// Values whose period contains date, ends included.
        /// </summary>
        public DataTable getEmployeeContingentValuesByDate(string idEmployee, DateTime date) => Query(ContingentValuesSql + "v.idEmployee = @idEmployee AND v.startDate <= @date AND v.endDate >= @date ORDER BY v.startDate", new { idEmployee, date });

        /// <summary>
        /// All live values of one employee contingent, oldest first.
        /// </summary>
        public DataTable getEmployeeContingentValuesByIdEmployeesContingent(string idEmployeesContingent) => Query(ContingentValuesSql + "v.idEmployeeContingent = @idEmployeesContingent ORDER BY v.startDate", new { idEmployeesContingent });

        /// <summary>
        /// Stores idEmployeesContingent as idEmployeeContingent and idEmployees as idEmployee;
        /// returns the key whatever the insert reports.
        /// </summary>
        public string addEmployeeContingentValues(string idEmployeesContingent, string idEmployees, string idContingent, DateTime startDate, DateTime endDate, int balanceDays, double balanceHours, int usedDays, double usedHours, int manual)
        {
            string id = Guid.NewGuid().ToString();
            InsertRow("EmployeesContingentValues", new { idEmployeeContingentValues = id, idEmployeeContingent = idEmployeesContingent, idEmployee = idEmployees, idContingent, startDate, endDate, balanceDays, balanceHours, usedDays, usedHours, manual, createdAt = DateTime.Now });
            return id;
        }

        // value is the used amount: days or hours, as the employee contingent counts.
        public int updateEmployeeContingentValues(string idEmployeesContingentValues, double value) =>
            Execute("UPDATE [EmployeesContingentValues] SET usedDays = CASE WHEN (SELECT daysOrHours FROM [EmployeesContingent] WHERE idEmployeesContingent = [EmployeesContingentValues].idEmployeeContingent) = 1 THEN @value ELSE usedDays END, " +
                "usedHours = CASE WHEN (SELECT daysOrHours FROM [EmployeesContingent] WHERE idEmployeesContingent = [EmployeesContingentValues].idEmployeeContingent) = 1 THEN usedHours ELSE @value END, updatedAt = @now WHERE idEmployeeContingentValues = @idEmployeesContingentValues",
                new { idEmployeesContingentValues, value, now = DateTime.Now });

        /// <summary>
        /// Writes the same number into balanceDays and balanceHours, whatever unit the contingent
        /// counts in, unlike updateEmployeeContingentValues, which picks one column from
        /// daysOrHours.
        /// </summary>
        public int updateEmployeeContingentValuesBalance(string idEmployeesContingentValues, double balance) =>
            UpdateRow("EmployeesContingentValues", "idEmployeeContingentValues", new { idEmployeeContingentValues = idEmployeesContingentValues, balanceDays = balance, balanceHours = balance, updatedAt = DateTime.Now });

        /// <summary>
        /// Soft delete of one value row.
        /// </summary>
        public int deleteEmployeesContingentValues(string idEmployeesContingentValues) => SoftDelete("EmployeesContingentValues", "idEmployeeContingentValues", idEmployeesContingentValues);

        /// <summary>
        /// Soft-deletes every live value of that contingent for that employee in one statement.
        /// </summary>
        public int deleteEmployeesContingentValuesByIdEmployeesContingent(string idEmployeesContingent, string idEmployees) =>
            Execute("UPDATE [EmployeesContingentValues] SET deletedAt = @now WHERE idEmployeeContingent = @idEmployeesContingent AND idEmployee = @idEmployees AND deletedAt IS NULL", new { idEmployeesContingent, idEmployees, now = DateTime.Now });

        #endregion

        #region Data changes, complaints, task management index, approvals, cost center allocation

        // With the employee's current values of the fields a change may leave out (ProcessSapWS sends them whole).
        public DataSet getEmployeesDataChanged(bool approved, bool deleted, string order)
        {
            // deleted is compared with 1 when deletedAt is set and 0 otherwise, so true lists
            // withdrawn changes. Only an order of "DESC", trimmed and in any case, adds DESC, and
            // it applies to the last sort key alone: employees stay ascending by number and only
            // the changes within each reverse. The employee's name is aliased employeeName because
            // d.* carries its own name column.
            DataSet changes = QuerySet("SELECT d.*, e.number, e.name AS employeeName, e.address, e.city, e.postalCode, e.personalMobilePhone, e.personalHousePhone, e.maritalStatus, e.dependenceNumber, e.vigilantNumber, e.identityTicket, e.identityTicketDate, e.identityTicketCity FROM [EmployeesDataChanged] d INNER JOIN [Employees] e ON e.idEmployees = d.idEmployees WHERE d.approved = @approved AND CASE WHEN d.deletedAt IS NULL THEN 0 ELSE 1 END = @deleted ORDER BY e.number, d.createdAt" +
                ((order ?? "").Trim().Equals("DESC", StringComparison.OrdinalIgnoreCase) ? " DESC" : ""), new { approved, deleted });
            // Of the joined columns, those in EncryptedColumns, such as address, postalCode and
            // identityTicket, are decrypted before return.
            Decrypt(changes.Tables[0], true);
            return changes;
        }

        /// <summary>
        /// Live changes of one field for one employee, oldest first.
        /// </summary>
        public DataSet getEmployeesDataChangedByName(string name, string idEmployees) =>
            QuerySet("SELECT * FROM [EmployeesDataChanged] WHERE name = @name AND idEmployees = @idEmployees AND deletedAt IS NULL ORDER BY createdAt", new { name, idEmployees });

        /// <summary>
        /// Returns the key whatever the insert reports.
        /// </summary>
        public string addEmployeesDataChanged(string idEmployees, string name, string value, bool approved, string oldValue, string idUsers)
        {
            string id = Guid.NewGuid().ToString();
            InsertRow("EmployeesDataChanged", new { idEmployeesDataChanged = id, idEmployees, name, value, approved, oldValue, idUsers, createdAt = DateTime.Now });
            return id;
        }

        /// <summary>
        /// Changes only the approved flag.
        /// </summary>
        public int updateEmployeesDataChanged(string idEmployeesDataChanged, bool approved) => UpdateRow("EmployeesDataChanged", "idEmployeesDataChanged", new { idEmployeesDataChanged, approved, updatedAt = DateTime.Now });

        public int deleteEmployeesDataChanged(string idEmployeesDataChanged) => SoftDelete("EmployeesDataChanged", "idEmployeesDataChanged", idEmployeesDataChanged);

        /// <summary>
        /// Withdraws every live change of that field for the employee at once.
        /// </summary>
        public int deleteEmployeesDataChangedByName(string name, string idEmployees) =>
            Execute("UPDATE [EmployeesDataChanged] SET deletedAt = @now WHERE name = @name AND idEmployees = @idEmployees AND deletedAt IS NULL", new { name, idEmployees, now = DateTime.Now });

        /// <summary>
        /// Returns the key whatever the insert reports.
        /// </summary>
        public string addEmployeesComplaints(string idEmployees, DateTime date, double value)
        {
            string id = Guid.NewGuid().ToString();
            InsertRow("EmployeesComplaints", new { idEmployeesComplaints = id, idEmployees, date, value, createdAt = DateTime.Now });
            return id;
        }

        /// <summary>
        /// The employee's live complaints in date order.
        /// </summary>
        public DataTable getEmployeesComplaints(string idEmployee) => Query("SELECT * FROM [EmployeesComplaints] WHERE idEmployees = @idEmployee AND deletedAt IS NULL ORDER BY date", new { idEmployee });

        public int deleteEmployeesComplaints(string idEmployeesComplaints) => SoftDelete("EmployeesComplaints", "idEmployeesComplaints", idEmployeesComplaints);

        public DataTable getEmployeesTaskManagementIndex(string idEmployee) => Query("SELECT * FROM [EmployeesTaskManagementIndex] WHERE idEmployees = @idEmployee AND deletedAt IS NULL", new { idEmployee });

        /// <summary>
        /// The employee's live index rows for one task.
        /// </summary>
        public DataTable getEmployeesTaskManagementIndexByTaskManagement(string idEmployee, string idTaskManagement) =>
            Query("SELECT * FROM [EmployeesTaskManagementIndex] WHERE idEmployees = @idEmployee AND idTaskManagement = @idTaskManagement AND deletedAt IS NULL", new { idEmployee, idTaskManagement });

        /// <summary>
        /// Returns the key whatever the insert reports.
        /// </summary>
        public string addEmployeesTaskManagementIndex(string idEmployees, string idTaskManagement, int taskManagementIndexType, double taskManagementIndexValue)
        {
            string id = Guid.NewGuid().ToString();
            InsertRow("EmployeesTaskManagementIndex", new { idEmployeesTaskManagementIndex = id, idEmployees, idTaskManagement, taskManagementIndexType, taskManagementIndexValue, createdAt = DateTime.Now });
            return id;
        }

        /// <summary>
        /// Rewrites task, index type and index value of the row.
        /// </summary>
        public int updateEmployeesTaskManagementIndex(string idEmployeesTaskManagementIndex, string idEmployees, string idTaskManagement, int taskManagementIndexType, double taskManagementIndexValue) =>
            UpdateRow("EmployeesTaskManagementIndex", "idEmployeesTaskManagementIndex", new { idEmployeesTaskManagementIndex, idEmployees, idTaskManagement, taskManagementIndexType, taskManagementIndexValue, updatedAt = DateTime.Now });

        public int deleteEmployeesTaskManagementIndex(string idEmployeesTaskManagementIndex) => SoftDelete("EmployeesTaskManagementIndex", "idEmployeesTaskManagementIndex", idEmployeesTaskManagementIndex);

        // Employees working on the task (code = idTaskManagement) at some time that day.
        public DataTable getEmployeesDoingTaskManagementsInDate(string code, DateTime date) =>
            Query("SELECT DISTINCT e.idEmployees, e.number, e.name FROM [TaskManagementEmployeesOrMachinesMovements] t INNER JOIN [Employees] e ON e.idEmployees = t.idEmployees " +
                "WHERE t.idTaskManagement = @code AND t.deletedAt IS NULL AND e.deletedAt IS NULL AND t.startDate <= @end AND (t.endDate IS NULL OR t.endDate >= @start) ORDER BY e.number", new { code, start = date.Date, end = date.GetEndDay() });

        /// <summary>
        /// Rewrites who approved, the count and level of approvals, and the approved flag of one
        /// approval row.
        /// </summary>
        public int UpdateApprovals(string idApprovals, string idEmployeesWhoApproved, int numberOfApprovals, int levelOfApproval, bool approved) =>
            UpdateRow("Approvals", "idApprovals", new { idApprovals, idEmployeesWhoApproved, numberOfApprovals, levelOfApproval, approved, updatedAt = DateTime.Now });

        /// <summary>
        /// The key column here is just id; every field of the allocation is rewritten.
        /// </summary>
        public int UpdateEmployeesCostCenterAllocation(string id, string idEmployees, string idCostCenter, DateTime startDate, DateTime endDate, int percentage, bool manualChange, bool approved) =>
            UpdateRow("EmployeesCostCenterAllocation", "id", new { id, idEmployees, idCostCenter, startDate, endDate, percentage, manualChange, approved, updatedAt = DateTime.Now });

        #endregion

        #region Automatic ins and outs

        /// <summary>
        /// Sets lastRun on insert; the update below leaves it out.
        /// </summary>
        public int InsertEmployeesAutomaticInsOuts(string idEmployee, int accordingToSchedule, string movimentType, string time, DateTime beginDate, DateTime endDate, int active, int repeat, string daysToRepeat, DateTime lastRun, bool onlyAddIfHaveMovements, DateTime randomTime, bool addBreakMovements, bool addEntryExitMovements) =>
            InsertRow("EmployeesAutomaticInsOuts", new { idEmployeesAutomaticInsOuts = Guid.NewGuid(), idEmployee, accordingToSchedule, movimentType, time, beginDate, endDate, active, repeat, daysToRepeat, lastRun, onlyAddIfHaveMovements, randomTime, addBreakMovements, addEntryExitMovements, createdAt = DateTime.Now });

        /// <summary>
        /// lastRun is not written, so editing the rule keeps its run history.
        /// </summary>
        public int UpdateEmployeesAutomaticInsOuts(string idEmployeesAutomaticInsOuts, string idEmployee, int accordingToSchedule, string movimentType, string time, DateTime beginDate, DateTime endDate, int active, int repeat, string daysToRepeat, bool onlyAddIfHaveMovements, DateTime randomTime, bool addBreakMovements, bool addEntryExitMovements) =>
            UpdateRow("EmployeesAutomaticInsOuts", "idEmployeesAutomaticInsOuts", new { idEmployeesAutomaticInsOuts, idEmployee, accordingToSchedule, movimentType, time, beginDate, endDate, active, repeat, daysToRepeat, onlyAddIfHaveMovements, randomTime, addBreakMovements, addEntryExitMovements, updatedAt = DateTime.Now });

        /// <summary>
        /// Only lastRun and updatedAt change.
        /// </summary>
        public int UpdateEmployeesAutomaticInsOutsLastRun(string idEmployeesAutomaticInsOuts, DateTime lastRun) =>
            UpdateRow("EmployeesAutomaticInsOuts", "idEmployeesAutomaticInsOuts", new { idEmployeesAutomaticInsOuts, lastRun, updatedAt = DateTime.Now });

        #endregion

        #region Biometrics, cards and terminals

        public DataSet GetFingerPrint(string idFingerPrint) => QuerySet("SELECT * FROM [FingerPrint] WHERE idFingerPrint = @idFingerPrint AND deletedAt IS NULL", new { idFingerPrint });

        /// <summary>
        /// Writes the template both as text and as bytes.
        /// </summary>
        public int UpdateFingerPrint(string idFingerPrint, int index, string template, bool active, int password, byte[] templateBytes) =>
            UpdateRow("FingerPrint", "idFingerPrint", new { idFingerPrint, index, template, active, password, templateBytes, updatedAt = DateTime.Now });

        /// <summary>
        /// Like UpdateFingerPrint, writes the template as text and as bytes.
        /// </summary>
        public int UpdateFace(string idFace, int index, string template, bool active, byte[] templateBytes) =>
            UpdateRow("Face", "idFace", new { idFace, index, template, active, templateBytes, updatedAt = DateTime.Now });

        /// <summary>
        /// This link table is keyed on idEmployees, while the face links below use idEmployee.
        /// </summary>
        public DataSet GetRelationShipEmployeesFingerprints(string idEmployee) => QuerySet("SELECT * FROM [EmployeesFingerPrint] WHERE idEmployees = @idEmployee AND deletedAt IS NULL", new { idEmployee });

        public DataSet GetRelationShipEmployeesFaces(string idEmployee) => QuerySet("SELECT * FROM [EmployeesFace] WHERE idEmployee = @idEmployee AND deletedAt IS NULL", new { idEmployee });

        public DataSet GetRfidCard(string idRfidCard) => QuerySet("SELECT * FROM [RfidCards] WHERE idRfidCards = @idRfidCard AND deletedAt IS NULL", new { idRfidCard });

        /// <summary>
        /// The card number and customID are stored as given.
        /// </summary>
        public int UpdateRfidCard(string idRfidCard, string number, bool active, string customID) =>
            UpdateRow("RfidCards", "idRfidCards", new { idRfidCards = idRfidCard, number, active, customID, updatedAt = DateTime.Now });

        /// <summary>
        /// The number of the employee's live, active card, or "" when none; with several such
        /// cards, no ORDER BY fixes which comes back.
        /// </summary>
        public string getEmployeeCardNumberString(string idEmployee) =>
            Scalar("SELECT r.number FROM [RfidCards] r INNER JOIN [EmployeesRfidCards] er ON er.idRfidCards = r.idRfidCards WHERE er.idEmployees = @idEmployee AND er.deletedAt IS NULL AND r.deletedAt IS NULL AND r.active = 1", new { idEmployee })?.ToString() ?? "";

        // Queues the push-protocol command for the terminal (as AuxTables.AddCommand) and returns the command id.
        string AddDeviceCommand(string command, string serialNumber, string idDevice, string idUser)
        {
            // The key is made first so it can be returned.
            string id = Guid.NewGuid().ToString();
            // An empty idDevice or idUser is stored as NULL rather than ''.
            InsertRow("Commands", new { idCommands = id, command, serialNumber, idDevice = string.IsNullOrEmpty(idDevice) ? null : idDevice, idUser = string.IsNullOrEmpty(idUser) ? null : idUser, createdAt = DateTime.Now });
            return id;
        }

        /// <summary>
        /// Builds a tab-separated USERINFO line; the Card field takes cardNumber when it is not
        /// empty, else Card: with cardNumber "" and Card "123" the line reads Card=123.
        /// </summary>
        public string addUserToDevice(string PIN, string Name, string Pri, string Password, string Card, string Grp, string Tz, string serialNumber, string cardNumber, string idDevice, string idUser) =>
            AddDeviceCommand($"DATA UPDATE USERINFO PIN={PIN}\tName={Name}\tPri={Pri}\tPasswd={Password}\tCard={(string.IsNullOrEmpty(cardNumber) ? Card : cardNumber)}\tGrp={Grp}\tTZ={Tz}", serialNumber, idDevice, idUser);

        /// <summary>
        /// Size is the template's character count, so a template of 8 characters gives Size=8.
        /// </summary>
        public string addUserFPToDevice(string PIN, string FPID, string Valid, string TMP, string serialNumber, string idDevice, string idUser) =>
            AddDeviceCommand($"DATA UPDATE FINGERTMP PIN={PIN}\tFID={FPID}\tSize={TMP.Length}\tValid={Valid}\tTMP={TMP}", serialNumber, idDevice, idUser);

        #endregion

        #region Visitors

        public DataSet getVisitor(string idVisitors) => QuerySet("SELECT * FROM [Visitors] WHERE idVisitors = @idVisitors AND deletedAt IS NULL", new { idVisitors });

        /// <summary>
        /// A visitor's movements are the Moviments rows whose idEmployees holds the visitor's id,
        /// both dates inclusive.
        /// </summary>
        public DataSet getVisitorMoviments(string idVisitors, DateTime startDate, DateTime stopDate) =>
            QuerySet("SELECT * FROM [Moviments] WHERE idEmployees = @idVisitors AND deletedAt IS NULL AND date >= @startDate AND date <= @stopDate ORDER BY date", new { idVisitors, startDate, stopDate });

        /// <summary>
        /// All visitor rows, deleted ones included, as stored.
        /// </summary>
        public DataTable GetVisitorsToEncrypt() => Query("SELECT * FROM [Visitors]");

        /// <summary>
        /// Visitors created at or after date, oldest first.
        /// </summary>
        public DataTable GetVisitorsByCreatedAt(DateTime date) => Query("SELECT * FROM [Visitors] WHERE createdAt >= @date ORDER BY createdAt", new { date });

        /// <summary>
        /// Same insert-or-update pattern as NewOrUpdateEmployee, returning the key or "-1"; dates
        /// are stored as DateTime, not through DateText.
        /// </summary>
        public string UpdateVisitor(int number, string name, string company, string observations, string idDocuments, string docNumber, string password, string template, bool allowAcess, bool insert, string idUsers, bool active, int gender, string idVisitors, string idCardProfile, int master, DateTime dateBirth, string profession, string address, string fiscalNumber, string maritalStatus, string phone, string cellphone, string email, string protocol, string package, string family, DateTime dateRegistration, string healthObservations, string emergencyName, string emergencyPhone, string weight, string goals, string preferences, string personalTrainerName, string personalTrainerSchedule, DateTime lastPayment, DateTime annuity, DateTime monthlyPayment, bool allowNegativeBalance)
        {
            string id = insert ? Guid.NewGuid().ToString() : idVisitors;
            // Both timestamps are set, since InsertRow drops updatedAt and UpdateRow drops
            // createdAt.
            var row = new
            {
                idVisitors = id, number, name, company, observations, idDocuments, docNumber, password, template, allowAcess, idUsers, active, gender, idCardProfile, master, dateBirth, profession, address, fiscalNumber, maritalStatus, phone, cellphone, email, protocol, package, family,
                dateRegistration, healthObservations, emergencyName, emergencyPhone, weight, goals, preferences, personalTrainerName, personalTrainerSchedule, lastPayment, annuity, monthlyPayment, allowNegativeBalance, createdAt = DateTime.Now, updatedAt = DateTime.Now
            };
            return (insert ? InsertRow("Visitors", row) : UpdateRow("Visitors", "idVisitors", row)) > 0 ? id : "-1";
        }

        #endregion

        #region Proof of life

        /// <summary>
        /// The key column is id; every field of the proof is rewritten.
        /// </summary>
        public int UpdateEmployeesProofOfLife(string id, DateTime dateProofOfLife, DateTime dateNextProofOfLife, DateTime dateRealProofOfLife, string notes, bool valid) =>
            UpdateRow("EmployeesProofOfLife", "id", new { id, dateProofOfLife, dateNextProofOfLife, dateRealProofOfLife, notes, valid, updatedAt = DateTime.Now });

        // The employee's latest proof of life when its next date is due by dateNextProofOfLife.
        public DataTable GetEmployeesProofOfLifeApprochingDate(DateTime dateNextProofOfLife, string idEmployees) =>
            Query("SELECT p.* FROM [EmployeesProofOfLife] p WHERE p.idEmployees = @idEmployees AND p.deletedAt IS NULL AND p.dateNextProofOfLife <= @dateNextProofOfLife " +
                "AND NOT EXISTS (SELECT 1 FROM [EmployeesProofOfLife] p2 WHERE p2.idEmployees = p.idEmployees AND p2.deletedAt IS NULL AND p2.dateProofOfLife > p.dateProofOfLife)", new { dateNextProofOfLife, idEmployees });

        /// <summary>
        /// Rows in the range sorted by proof date, then employee number; an empty listDepartments
        /// adds no department condition.
        /// </summary>
        public DataTable GetProofOfLifeReport(DateTime startDate, DateTime endDate, string listDepartments) =>
            Query(ProofOfLifeSql + DepartmentFilter(listDepartments) + " ORDER BY p.dateProofOfLife, e.number", new { startDate, endDate, departments = Ids(listDepartments) });

        /// <summary>
        /// Grouped on the date part of dateProofOfLife, so proofs at different hours of one day
        /// count together.
        /// </summary>
        public DataTable GetEmployeesProofOfLifeTotalByDay(DateTime startDate, DateTime endDate, string listDepartments) =>
            CountBy(GetProofOfLifeReport(startDate, endDate, listDepartments), "day", r => Convert.ToDateTime(r["dateProofOfLife"]).Date);

        /// <summary>
        /// The wide fixed range makes the report cover every proof date, which is then counted per
        /// calendar year.
        /// </summary>
        public DataTable GetEmployeesProofOfLifeByYear(string listDepartments) =>
            CountBy(GetProofOfLifeReport(new DateTime(1900, 1, 1), new DateTime(9999, 12, 31), listDepartments), "year", r => Convert.ToDateTime(r["dateProofOfLife"]).Year);

        /// <summary>
        /// With groupByDay false every row is keyed to startDate's date, giving a single row with
        /// the period's totals, still in the column named day; an empty report gives no rows.
        /// </summary>
        public DataTable GetProofOfLifeReportStatistics(DateTime startDate, DateTime endDate, string listDepartments, bool groupByDay) =>
            CountBy(GetProofOfLifeReport(startDate, endDate, listDepartments), "day", r => groupByDay ? Convert.ToDateTime(r["dateProofOfLife"]).Date : startDate.Date);

        // status: 0 all, 1 valid, 2 not valid; showNotDone adds the employees with no proof in the period.
        public DataTable GetProofOfLifeReportEmployees(DateTime startDate, DateTime endDate, int status, string listDepartments, bool showNotDone) =>
            Query("SELECT e.idEmployees, e.number, e.name, e.idDepartment, p.id, p.dateProofOfLife, p.dateNextProofOfLife, p.dateRealProofOfLife, p.notes, p.valid FROM [Employees] e " +
                "LEFT JOIN [EmployeesProofOfLife] p ON p.idEmployees = e.idEmployees AND p.deletedAt IS NULL AND p.dateProofOfLife >= @startDate AND p.dateProofOfLife <= @endDate WHERE e.deletedAt IS NULL AND e.enable = 1" + DepartmentFilter(listDepartments) +
                " AND ((p.id IS NULL AND @showNotDone = 1) OR (p.id IS NOT NULL AND (@status = 0 OR (@status = 1 AND p.valid = 1) OR (@status = 2 AND COALESCE(p.valid, 0) = 0)))) ORDER BY e.number, p.dateProofOfLife",
                new { startDate, endDate, status, showNotDone, departments = Ids(listDepartments) });

        #endregion
    }
}
