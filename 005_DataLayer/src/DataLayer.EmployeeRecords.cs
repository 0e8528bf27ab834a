/*
 * Passes employee-record operations (contracts, skills, career functions, aptitude exams,
 * activations, documents, training) to the db* helper objects of the DataLayer partial class,
 * along with operational requirements, movements, cost centers, construction sites, devices, hours
 * packages, alarms, automatic ins/outs, raw command text, warnings and vacations. Each public
 * method makes one helper call and hands back its result. Several of them instead receive a
 * DataSet and return only its first table through ?.Tables[0]. This code keeps no state of its own
 * apart from those helper references, and it needs no particular call order. Two private methods
 * convert between byte arrays and Bitmap objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        #region contratos, funcoes, tipos trabalhador, competencias, efeitos laborais,exames medicos, das pessoas

        // Simple Tables- AuxTables 
        #region Contracts

        public int delContracts(string idContract)
        {
            // Returns the count that dbAuxTables.delContracts reports. No check is made here, so a
            // null or empty id reaches the helper unchanged.
            return dbAuxTables.delContracts(idContract);
        }
        #endregion

        #region N:M Relations - Employees

        #region Employee Contracts

        /// <summary>
        /// The helper's table is returned directly, with no null guard at this layer, so a null
        /// result from dbEmployees reaches the caller as null.
        /// </summary>
        public DataTable GetEmployeeContracts(string idEmployee)
        {
            return dbEmployees.GetEmployeeContracts(idEmployee);
        }
        /// <summary>
        /// Both dates are forwarded as given. Nothing here checks that dateInit comes before
        /// dateEnd, so any ordering rule lives in the helper or the caller.
        /// </summary>
        public int addEmployeeContracts(string idEmployee, string idContract, DateTime dateInit, DateTime dateEnd)
        {
            return dbEmployees.addEmployeeContracts(idEmployee, idContract, dateInit, dateEnd);
        }

        /// <summary>
        /// The first argument is a key separate from idEmployee and idContr. The helper therefore
        /// receives both which link row to change and the new employee, contract and period values
        /// for it.
        /// </summary>
        public int updateEmployeeContracts(string selectedIdEmpContra, string idEmployee, string idContr, DateTime dateTimeStart, DateTime dateTimeEnd)
        {
            return dbEmployees.updateEmployeeContracts(selectedIdEmpContra, idEmployee, idContr, dateTimeStart, dateTimeEnd);
        }

        /// <summary>
        /// Takes the same row key that updateEmployeeContracts takes, not an employee id.
        /// </summary>
        public int DelEmployeeContracts(string selectedIdEmpContract)
        {
            return dbEmployees.DelEmployeeContracts(selectedIdEmpContract);
        }

        #endregion

        #region Skills
        /// <summary>
        /// Skill catalogue reads go through dbEmployees, while addSkills, changeSkills and
        /// delSkills write through dbAuxTables. A change to how skills are stored must be checked
        /// in both helpers.
        /// </summary>
        public DataTable getAllSkills()
        {
            return dbEmployees.getAllSkills();
        }
        public DataTable getSkillById(string idSkill)
        {
            return dbEmployees.getSkillById(idSkill);
        }
        /// <summary>
        /// Returns an int from dbAuxTables.addSkills, whereas addCareerFunctions returns a string
        /// from its helper, so callers must handle the two results differently.
        /// </summary>
        public int addSkills(string name)
        {
            return dbAuxTables.addSkills(name);
        }

        public int changeSkills(string idSkills, string name)
        {
            return dbAuxTables.changeSkills(idSkills, name);
        }

        public int delSkills(string idSkills)
        {
            return dbAuxTables.delSkills(idSkills);
        }

        /// <summary>
        /// Employee skills come in two parallel families, plain and operational. Each family has
        /// its own get, add, update and delete helper methods, and the two must not be mixed when
        /// passing a row key.
        /// </summary>
        public DataTable GetEmployeeSkills(string idEmployee)
        {
            return dbEmployees.GetEmployeeSkills(idEmployee);
        }
        public DataTable GetEmployeeOperationalSkills(string idEmployee)
        {
            return dbEmployees.GetEmployeeOperationalSkills(idEmployee);
        }
        /// <summary>
        /// The date is forwarded unchanged, with no range or default applied at this layer.
        /// </summary>
        public int addEmployeeSkill(string idEmployee, string idSkill, DateTime dateTime)
        {
            return dbEmployees.addEmployeeSkill(idEmployee, idSkill, dateTime);
        }
        public int addEmployeeOperationalSkill(string idEmployee, string idSkill, DateTime dateTime)
        {
            return dbEmployees.addEmployeeOperationalSkill(idEmployee, idSkill, dateTime);
        }
        /// <summary>
        /// Follows the same pattern as the contract update: the link row key first, then the
        /// employee, skill and date values the row should take.
        /// </summary>
        public int updateEmployeeSkills(string selectedIdEmpSkill, string idEmployee, string idSkill, DateTime dateTime)
        {
            return dbEmployees.updateEmployeeSkills(selectedIdEmpSkill, idEmployee, idSkill, dateTime);
        }
        public int updateEmployeeOperationalSkills(string selectedIdEmpSkill, string idEmployee, string idSkill, DateTime dateTime)
        {
            return dbEmployees.updateEmployeeOperationalSkills(selectedIdEmpSkill, idEmployee, idSkill, dateTime);
        }
        /// <summary>
        /// Deletes by the plain-skill row key. Keys from the operational family go to
        /// DelEmployeeOperationalSkill instead.
        /// </summary>
        public int DelEmployeeSkill(string selectedIdEmpSkill)
        {
            return dbEmployees.DelEmployeeSkill(selectedIdEmpSkill);
        }
        public int DelEmployeeOperationalSkill(string selectedIdEmpSkill)
        {
            return dbEmployees.DelEmployeeOperationalSkill(selectedIdEmpSkill);
        }
        #endregion

        #region Career Functions

        public DataTable getAllCareerFunctions()
        {
            return dbEmployees.getAllCareerFunctions();
        }
        public DataTable getCareerFunctionsById(string idCareerFunction)
        {
            return dbEmployees.getCareerFunctionsById(idCareerFunction);
        }
        /// <summary>
        /// The lookup is by name rather than id and returns a DataTable, so a caller gets rows
        /// rather than one value and must handle an empty table.
        /// </summary>
        public DataTable getCareerFunctionsByName(string name)
        {
            return dbEmployees.getCareerFunctionsByName(name);
        }

        /// <summary>
        /// Sends an empty string as the second argument of dbAuxTables.addCareerFunctions, so every
        /// career function created through this layer gets that fixed value. The helper's string
        /// result is returned as is.
        /// </summary>
        public string addCareerFunctions(string name)
        {
            return dbAuxTables.addCareerFunctions(name, "");
        }

        public int changeCareerFunctions(string idCareerFunctions, string name)
        {
            return dbAuxTables.changeCareerFunctions(idCareerFunctions, name);
        }

        public int delCareerFunctions(string idCareerFunctions)
        {
            return dbAuxTables.delCareerFunctions(idCareerFunctions);
        }

        public DataTable GetEmployeeCareerFunction(string idEmployee)
        {
            return dbEmployees.GetEmployeeCareerFunction(idEmployee);
        }

        /// <summary>
        /// The id is forwarded under the helper's own parameter name, with no conversion or check
        /// here.
        /// </summary>
        public int DelEmployeeCareerFunction(string idEmployees)
        {
            return dbEmployees.DelEmployeeCareerFunction(idEmployees);
        }

        /// <summary>
        /// Career functions carry a start and an end date, like contracts. The link row key comes
        /// first, followed by the employee, function and period values.
        /// </summary>
        public int updateEmployeeCareerFunction(string selectedIdEmpFunc, string idEmployee, string idCarrF, DateTime dateTimeStart, DateTime dateTimeEnd)
        {
            return dbEmployees.updateEmployeeCareerFunction(selectedIdEmpFunc, idEmployee, idCarrF, dateTimeStart, dateTimeEnd);
        }
        public int addEmployeeCareerFunction(string idEmployee, string idCarrF, DateTime dateTimeStart, DateTime dateTimeEnd)
        {
            return dbEmployees.addEmployeeCareerFunction(idEmployee, idCarrF, dateTimeStart, dateTimeEnd);
        }

        #endregion;

        #region Aptitude Exams

        /// <summary>
        /// Aptitude exams split the same way as skills: catalogue reads go through dbEmployees and
        /// catalogue writes go through dbAuxTables.
        /// </summary>
        public DataTable getAllAptitudeExams()
        {
            return dbEmployees.getAllAptitudeExams();
        }
        public DataTable getAptitudeExamsById(string idAptitudeExams)
        {
            return dbEmployees.getAptitudeExamsById(idAptitudeExams);
        }
        public int addAptitudeExams(string name)
        {
            return dbAuxTables.addAptitudeExams(name);
        }

        public int changeAptitudeExams(string idAptitudeExams, string name)
        {
            return dbAuxTables.changeAptitudeExams(idAptitudeExams, name);
        }

        public int delAptitudeExams(string idAptitudeExams)
        {
            return dbAuxTables.delAptitudeExams(idAptitudeExams);
        }

        public DataTable getAllAptitudeExamsEmployee(string idEmployee)
        {
            return dbEmployees.getAllAptitudeExamsEmployee(idEmployee);
        }

        public int DelEmployeeAptitudeExam(string selectedIdAptitudeExamsEmployee)
        {
            return dbEmployees.DelEmployeeAptitudeExam(selectedIdAptitudeExamsEmployee);
        }
        /// <summary>
        /// Two dates are forwarded separately, dateTime and exameDate, together with free-text
        /// description. Their order must match the helper's signature because both have the same
        /// type.
        /// </summary>
        public int addEmployeeAptitudeExams(string idEmployee, string idExam, DateTime dateTime, DateTime exameDate, string description)
        {
            return dbEmployees.addEmployeeAptitudeExams(idEmployee, idExam, dateTime, exameDate, description);

        }
        /// <summary>
        /// The link row key comes first, then the same values that addEmployeeAptitudeExams takes,
        /// in the same order.
        /// </summary>
        public int updateEmployeeExams(string selectedIdEmpExam, string idEmployee, string idExams, DateTime dateTime, DateTime exameDate, string description)
        {
            return dbEmployees.updateEmployeeExams(selectedIdEmpExam, idEmployee, idExams, dateTime, exameDate, description);
        }

        #endregion

        #region Activations

        public DataTable getAllActivationsEmploy(string idEmployee)
        {

            return dbEmployees.getAllActivationsEmploy(idEmployee);
        }

        public int DelEmployeeActivation(string selectedIdActiv)
        {
            return dbEmployees.DelEmployeeActivation(selectedIdActiv);
        }
        /// <summary>
        /// The activation value is passed as a string with only a start date. Unlike contracts and
        /// career functions, no end date parameter exists.
        /// </summary>
        public int addEmployeeActivation(string idEmployee, string activ, DateTime startDate)
        {
            return dbEmployees.addEmployeeActivation(idEmployee, activ, startDate);
        }

        #endregion

        #region Documents

        /// <summary>
        /// When a caller omits listIdDocumentsType, an empty string is forwarded. How an empty list
        /// is read is up to dbEmployees.
        /// </summary>
        public DataTable GetEmployeeDocuments(string idEmployee, string listIdDocumentsType = "")
        {
            return dbEmployees.GetEmployeeDocuments(idEmployee, listIdDocumentsType);
        }
        public DataTable GetEmployeeDocumentsById(string idDocuments)
        {
            return dbEmployees.GetEmployeeDocumentsById(idDocuments);
        }

        /// <summary>
        /// The public addDocuments maps to addEmployeeAddDocuments' helper counterpart,
        /// addEmployeeDocuments, which receives the file path and the document bytes together.
        /// </summary>
        public int addDocuments(string idEmployee, string name, string path, byte[] documentBytes, DateTime expirationDate, string idDocumentsType)
        {
            return dbEmployees.addEmployeeDocuments(idEmployee, name, path, documentBytes, expirationDate, idDocumentsType);
        }

        /// <summary>
        /// Only the expiration date and the document type can change here. Name, path and stored
        /// bytes are not parameters, so replacing a file's content through this layer takes a
        /// delete and a new add.
        /// </summary>
        public int changeDocuments(string idDocument, DateTime expirationDate, string idDocumentsType)
        {

            return dbEmployees.updateEmployeeDocuments(idDocument, expirationDate, idDocumentsType);
        }
        public int delDocuments(string idDocument)
        {
            return dbEmployees.DelEmployeeDocuments(idDocument);
        }
        #endregion

        #region Training
        public DataTable getAllTraining(string idEmployee)
        {

            return dbEmployees.GetAllTraining(idEmployee);
        }

        /// <summary>
        /// Fifteen values are forwarded by position, and many are strings (area, initiative,
        /// schedule, entity, certified, theme, entityName, valueTraining). Swapping two string
        /// arguments still compiles and stores each value in the other's place.
        /// </summary>
        public int addTraining(string idEmployee, string trainingName,
            DateTime trainingDate, string trainingDescription, int numberOfHours,
            bool presence, bool efficiency, string area, string initiative, string schedule, string entity, string certified, string theme, string entityName, string valueTraining)
        {
            return dbEmployees.addTraining(idEmployee, trainingName, trainingDate,
                trainingDescription, numberOfHours, presence, efficiency, area, initiative, schedule, entity, certified, theme, entityName, valueTraining);
        }

        /// <summary>
        /// Takes the same list as addTraining preceded by idTraining, in the same order, so any new
        /// training field must be added to both signatures and to both helper calls.
        /// </summary>
        public int updateTraining(string idTraining, string idEmployee, string trainingName,
            DateTime trainingDate, string trainingDescription, int numberOfHours,
            bool presence, bool efficiency, string area, string initiative, string schedule, string entity, string certified, string theme, string entityName, string valueTraining)
        {
            return dbEmployees.updateTraining(idTraining, idEmployee,
                trainingName, trainingDate, trainingDescription, numberOfHours,
                presence, efficiency, area, initiative, schedule, entity, certified, theme, entityName, valueTraining);
        }

        public int delTraining(string idTraining)
        {
            return dbEmployees.delTraining(idTraining);
        }
        #endregion

        #region Requisitos Operacionais

        // Requisitos Operacionais
        public DataTable getAllOperationalRequirements()
        {
            // Unlike skills and aptitude exams, operational requirements use dbAuxTables for both
            // reads and writes.
            return dbAuxTables.GetAllOperationalRequirements();
        }
        public DataTable getOperationalRequirementsById(string idOperationalRequirements)
        {
            return dbAuxTables.GetOperationalRequirementsById(idOperationalRequirements);
        }
        public int addOperationalRequirements(string name)
        {
            return dbAuxTables.addOperationalRequirements(name);
        }

        public int changeOperationalRequirements(string idOperationalRequirements, string name)
        {
            return dbAuxTables.changeOperationalRequirements(idOperationalRequirements, name);
        }

        public int delOperationalRequirements(string idOperationalRequirements)
        {
            return dbAuxTables.delOperationalRequirements(idOperationalRequirements);
        }


        #region N:M Relations - ScalesServices


        // Requisitos Operacionais
        public DataTable getAllOperatRequirementsService(string idService)
        {
            // Links between operational requirements and services go through dbScalesServices
            // rather than the auxiliary-table helper used for the catalogue above.
            return dbScalesServices.getAllOperatRequirementsService(idService);
        }

        public int DelOperatRequirementsService(string selectedIdService)
        {
            return dbScalesServices.DelOperatRequirementsService(selectedIdService);
        }

        /// <summary>
        /// The argument order is requirement first, then service. updateOperatRequirementsService
        /// keeps the same order after its row key.
        /// </summary>
        public int addOperatRequirementsService(string idOperationalRequirements, string idService)
        {
            return dbScalesServices.addOperatRequirementsService(idOperationalRequirements, idService);
        }
        public int updateOperatRequirementsService(string selectIdOperatRequirementsService, string idOperationalRequirements, string idService)
        {
            return dbScalesServices.updateOperatRequirementsService(selectIdOperatRequirementsService, idOperationalRequirements, idService);
        }
        #endregion
        #endregion




        #endregion
        #endregion

        #region Moviments


        /// <summary>
        /// Returns the helper's string result unchanged.
        /// </summary>
        public string addMovimentSuggested(DateTime date, string idEmp, string movimentType, string idExc)
        {
            return dbMoviments.addMovimentSuggested(date, idEmp, movimentType, idExc);
        }

        /// <summary>
        /// If the helper returns a null DataSet, ?. yields null. A DataSet with no tables throws
        /// IndexOutOfRangeException on Tables[0], and any tables after the first are ignored.
        /// </summary>
        public DataTable GetExceptionSuggestedMovs(string idExc)
        {
            return dbMoviments.GetExceptionSuggestedMovs(idExc)?.Tables[0];
        }

        /// <summary>
        /// Same first-table unwrapping as GetExceptionSuggestedMovs, so the caller gets null, a
        /// table or an exception.
        /// </summary>
        public DataTable GetGprsMovimentNotTrated()
        {
            return dbMoviments.GetGprsMovimentNotTrated()?.Tables[0];
        }

        public int setGPRSMovimentIgnored(string idGPRSMov)
        {
            return dbMoviments.setGPRSMovimentIgnored(idGPRSMov);
        }
        /// <summary>
        /// Forwards the numeric check values and the trated flag exactly as received, with no
        /// conversion at this layer.
        /// </summary>
        public int AddGprsMoviment(int userID, DateTime checktime, int checktype, int verifycode, string sensorID, string memoInfo, int workCode, int machine, bool trated)
        {
            return dbMoviments.AddGprsMoviment(userID, checktime, checktype, verifycode, sensorID, memoInfo, workCode, machine, trated);
        }

        /// <summary>
        /// Every value arrives as a string, including pin and time, and this method does no
        /// parsing. Any format checks happen in dbMoviments.AddGprsMovimentNew.
        /// </summary>
        public int AddGprsMovimentNew(string pin, string time, string status, string verify, string id)
        {
            return dbMoviments.AddGprsMovimentNew(pin, time, status, verify, id);
        }
        #endregion

        #region Images


        /// <summary>
        /// A Bitmap built from a stream keeps reading that stream for its whole lifetime, so the
        /// MemoryStream is left open here. Null bytes make the MemoryStream constructor throw, and
        /// bytes that are not an image make the Bitmap constructor throw ArgumentException.
        /// </summary>
        private Bitmap Bytes2Bitmap(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            return new Bitmap(ms);
        }

        private byte[] Bitmap2Bytes(Bitmap bmp)
        {
            MemoryStream ms = new MemoryStream();
            // Saves in BMP format, which is uncompressed, so the array is much larger than a PNG
            // or JPEG of the same image.
            bmp.Save(ms, ImageFormat.Bmp);
            // ToArray copies everything written to the stream regardless of the current position,
            // so no rewind is needed after Save.
            return ms.ToArray();
        }

        #endregion

        #region Cost Center

        /// <summary>
        /// The result is the helper's string, not a bool, so callers compare the returned text
        /// themselves.
        /// </summary>
        public string HasConstruction(string idCostCenter)
        {
            return dbCostCenter.HasConstruction(idCostCenter);
        }

        public string GetCentroCustoName(string idCostCenter)
        {
            return dbCostCenter.GetCentroCustoName(idCostCenter);
        }

        /// <summary>
        /// The public Portuguese name maps to dbCostCenter.DeleteCostCenter. ChangeCentrosCusto and
        /// AddCentrosCusto map to ChangeCostCenter and AddCostCenter in the same way.
        /// </summary>
        public int DelCentrosCusto(string idCostCenter)
        {
            return dbCostCenter.DeleteCostCenter(idCostCenter);
        }
        /// <summary>
        /// Passes idFather with the other fields. No check is made here against setting a center as
        /// its own parent.
        /// </summary>
        public int ChangeCentrosCusto(string idCostCenter, string idFather, string name, string description,
            string code)
        {
            return dbCostCenter.ChangeCostCenter(idCostCenter, idFather, name, description, code);
        }

        /// <summary>
        /// Returns the helper's string result, unlike the delete and change methods, which return
        /// int.
        /// </summary>
        public string AddCentrosCusto(string idFather, string name, string description, string code)
        {
            return dbCostCenter.AddCostCenter(idFather, name, description, code);
        }


        /// <summary>
        /// Takes idUser, so two users can get different center lists for the same data, depending
        /// on the helper.
        /// </summary>
        public DataTable GetAllCentrosCusto(string idUser)
        {
            return dbCostCenter.GetAllCostCenter(idUser);
        }

        /// <summary>
        /// The single argument is named name but is forwarded to a helper method whose name says
        /// by-ID. It is passed unchanged.
        /// </summary>
        public DataTable GetAllCostCenterByID(string name)
        {
            return dbCostCenter.GetAllCostCenterByID(name);
        }

        #endregion

        #region Construction Employees
        public int AddConstructionsEmployees(string idConstruction, string idEmployees)
        {
            return dbConstructions.AddConstructionsEmployees(idConstruction, idEmployees);
        }

        /// <summary>
        /// Keyed by construction only, so the call covers that construction's employee links rather
        /// than one employee.
        /// </summary>
        public int DelConstructionsEmployees(string idConstruction)
        {
            return dbConstructions.DelConstructionsEmployees(idConstruction);
        }

        /// <summary>
        /// Unwraps the first table of the helper's DataSet, giving null for a null DataSet.
        /// </summary>
        public DataTable GetConstructionsEmployeesByIdConstructions(string idConstruction)
        {
            return dbConstructions.GetConstructionsEmployeesByIdConstructions(idConstruction)?.Tables[0];
        }

        /// <summary>
        /// Returns a string from GetDeviceByName, while getDevicesById returns a DataTable.
        /// </summary>
        public string getDevicesByName(string name)
        {
            return dbDevices.GetDeviceByName(name);
        }

        public DataTable getDevicesById(string idDevices)
        {
            return dbDevices.GetDeviceById(idDevices);
        }
        #endregion


        #region Construction Device
        /// <summary>
        /// Like DelConstructionsEmployees, it is keyed by construction id alone.
        /// </summary>
        public int DelConstructionsDevices(string idConstruction)
        {
            return dbConstructions.DelConstructionsDevices(idConstruction);
        }
        public int AddConstructionsDevices(string idConstruction, string idDevices, DateTime beginDate, DateTime endDate)
        {
            return dbConstructions.AddConstructionsDevices(idConstruction, idDevices, beginDate, endDate);
        }
        /// <summary>
        /// Calls the two-argument overload of GetConstructionsEmployeesByIdConstructions, passing
        /// the device id as the second argument, and keeps only the first table.
        /// </summary>
        public DataTable getConstructionDevicesByIdConstructionsAndIdDevices(string idConstructions, string idDevices)
        {
            return dbConstructions.GetConstructionsEmployeesByIdConstructions(idConstructions, idDevices)?.Tables[0];
        }


        /// <summary>
        /// Forwards two date pairs, bDate/eDate and beginDate/endDate, by position to
        /// GetConstructionsEmployeesByDate. All four are DateTime, so swapping pairs compiles and
        /// silently changes which range the helper gets.
        /// </summary>
        public DataTable getConstructionDevicesByDate(DateTime bDate, DateTime eDate, DateTime beginDate, DateTime endDate, string idDevices)
        {
            return dbConstructions.GetConstructionsEmployeesByDate(bDate, eDate, beginDate, endDate, idDevices)?.Tables[0];
        }

        public DataTable getConstructionDevicesByIdDevices(string idDevices)
        {
            return dbConstructions.getConstructionDevicesByIdDevices(idDevices)?.Tables[0];
        }

        public DataTable getConstructionDevicesByIdConstruction(string idConstructions)
        {
            return dbConstructions.getConstructionDevicesByIdConstructions(idConstructions)?.Tables[0];
        }

        public DataTable getEmployeesInMobileDevice(string idDevices)
        {
            return dbDevices.GetEmployeesInMobileDevice(idDevices);
        }

        /// <summary>
        /// Takes a DataTable of employee ids rather than a string or list and returns the first
        /// table of the helper's DataSet.
        /// </summary>
        public DataTable getAllEmployeesDetailsToMobile(DataTable idEmployees)
        {
            return dbEmployees.getAllEmployeesDetailsToMobile(idEmployees)?.Tables[0];
        }

        /// <summary>
        /// The argument order is device first, then employees. AddEmployeesInGPRS uses the opposite
        /// order, so the two are easy to confuse.
        /// </summary>
        public int AddEmployeesInMobile(string idDevices, string idEmployees)
        {
            return dbDevices.AddEmployeesInMobile(idDevices, idEmployees);
        }

        /// <summary>
        /// Takes only employee ids and no device id, so the call is not tied to one device.
        /// </summary>
        public int DelEmployeesInMobile(string idEmployees)
        {
            return dbDevices.delEmployeesInMobile(idEmployees);
        }

        public DataTable GetMovimentsFromMobile()
        {
            return dbMoviments.GetMovimentsFromMobile();
        }

        public DataTable GetVacationsType(string idVacations)
        {
            return dbEmployees.GetVacationsType(idVacations);
        }

        /// <summary>
        /// Employees first, then devices, the reverse of AddEmployeesInMobile.
        /// </summary>
        public int AddEmployeesInGPRS(string idEmployees, string idDevices)
        {
            return dbDevices.AddEmployeesInGPRS(idEmployees, idDevices);
        }

        /// <summary>
        /// Forwards to dbDevices.DelEmployeesInGRPS, whose spelling differs from this method's
        /// name.
        /// </summary>
        public int DelEmployeesInGPRS(string idEmployees, string idDevices)
        {
            return dbDevices.DelEmployeesInGRPS(idEmployees, idDevices);
        }

        /// <summary>
        /// Calls the same helper as getAllEmployeesDetailsToMobile, so both methods return the same
        /// table for the same input.
        /// </summary>
        public DataTable getAllEmployeesDetailsToGPRS(DataTable idEmployees)
        {
            return dbEmployees.getAllEmployeesDetailsToMobile(idEmployees)?.Tables[0];
        }

        public int GetVersionFingerPrint(string idDevices)
        {
            return dbDevices.GetVersionFingerPrint(idDevices);
        }
        public DataTable GetEmployeesInGPRS(string idDevices)
        {
            return dbDevices.GetEmployeesInGPRS(idDevices);
        }

        /// <summary>
        /// total is an int, and the helper returns a string.
        /// </summary>
        public string InsertHoursPackageResume(string idEmployee, int total, DateTime date, bool approved, string idTypeHourPackageReal, bool justificationByEmployee)
        {
            return dbHoursPackage.InsertHoursPackageResume(idEmployee, total, date, approved, idTypeHourPackageReal, justificationByEmployee);
        }

        public int DeleteHoursPackageResumeById(string idHoursPackageResume)
        {
            return dbHoursPackage.DeleteHoursPackageResumeById(idHoursPackageResume);
        }

        /// <summary>
        /// Deletes by employee and date rather than by the resume row key, which
        /// DeleteHoursPackageResumeById uses.
        /// </summary>
        public int DeleteHoursPackageResume(string idEmployee, DateTime date)
        {
            return dbHoursPackage.DeleteHoursPackageResume(idEmployee, date);
        }

        /// <summary>
        /// Changes only the total of the row selected by idHoursPackageResume.
        /// </summary>
        public int UpdateHoursPackageResume(string idHoursPackageResume, int total)
        {
            return dbHoursPackage.UpdateHoursPackageResume(idHoursPackageResume, total);
        }
        public int UpdateHoursPackageResumeTypeAndLocked(string idHoursPackageResume, string idTypeHourPackageReal, bool locked)
        {
            return dbHoursPackage.UpdateHoursPackageResumeTypeAndLocked(idHoursPackageResume, idTypeHourPackageReal, locked);
        }
        /// <summary>
        /// The helper receives idHoursPackageResume, approved and idTypeHourPackageReal. The row
        /// changed is the one selected by idHoursPackageResume.
        /// </summary>
        public int UpdateHoursPackageResumeApproved(string idHoursPackageResume, string idEmployee, DateTime date, bool approved, string idTypeHourPackageReal)
        {
            return dbHoursPackage.UpdateHoursPackageResumeApproved(idHoursPackageResume, approved, idTypeHourPackageReal);
        }


        public int UpdateHoursPackageResumeJustificationAndNotesByEmployee(string idHoursPackageResume, bool justificationByEmployee, string notesByEmployee)
        {
            return dbHoursPackage.UpdateHoursPackageResumeJustificationAndNotesByEmployee(idHoursPackageResume, justificationByEmployee, notesByEmployee);
        }

        /// <summary>
        /// Hours packages are keyed by employee and date, and insert, update and delete take that
        /// same pair. balance is an int.
        /// </summary>
        public int InsertHoursPackage(string idEmployee, DateTime date, int balance)
        {
            return dbHoursPackage.InsertHoursPackage(idEmployee, date, balance);
        }

        public int UpdateHoursPackage(string idEmployee, DateTime date, int balance)
        {
            return dbHoursPackage.UpdateHoursPackage(idEmployee, date, balance);
        }
        public int DeleteHoursPackage(string idEmployee, DateTime date)
        {
            return dbHoursPackage.DeleteHoursPackage(idEmployee, date);
        }
        /// <summary>
        /// Both flags are forwarded as given. Swapping onlyPackageHours and all compiles, because
        /// both are bool.
        /// </summary>
        public DataTable GetHoursPackageResume(string idEmployee, DateTime startDate, DateTime endDate, bool onlyPackageHours, bool all)
        {
            return dbHoursPackage.GetHoursPackageResume(idEmployee, startDate, endDate, onlyPackageHours, all);
        }

        public DataTable GetHoursPackageToApprove(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbHoursPackage.GetHoursPackageToApprove(idEmployee, startDate, endDate);
        }

        public DataTable GetHoursPackageToJustificationByEmployee(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return dbHoursPackage.GetHoursPackageToJustificationByEmployee(idEmployee, startDate, endDate);
        }

        public DataTable GetHoursPackageResumeDay(string idEmployee, DateTime date)
        {
            return dbHoursPackage.GetHoursPackageResumeDay(idEmployee, date);
        }
        /// <summary>
        /// Month and year are not range-checked here, so a value such as month 13 reaches the
        /// helper unchanged.
        /// </summary>
        public DataTable GetHoursPackageManualFromMonthOfEmployee(string idEmployee, int month, int year)
        {
            return dbHoursPackage.GetHoursPackageManualFromMonthOfEmployee(idEmployee, month, year);
        }

        /// <summary>
        /// When day is omitted, -1 is forwarded.
        /// </summary>
        public DataTable GetTotalHoursPackageFromMonthOfEmployee(string idEmployee, int month, int year, int day = -1)
        {
            return dbHoursPackage.GetTotalHoursPackageFromMonthOfEmployee(idEmployee, month, year, day);
        }

        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndDate(string idEmployee, int month, int year)
        {
            return dbHoursPackage.GetAllHoursPackageFiltrerByIdEmployeeAndDate(idEmployee, month, year);
        }
        public DataTable GetAllHoursPackageFiltrerByIdEmployee(string idEmployee)
        {
            return dbHoursPackage.GetAllHoursPackageFiltrerByIdEmployee(idEmployee);
        }
        /// <summary>
        /// Takes the employee ids as one string, plus a date range, rather than a single employee.
        /// </summary>
        public DataTable GetAllHoursPackageFiltrerByAllEmployeesMonth(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return dbHoursPackage.GetAllHoursPackageFiltrerByAllEmployeesMonth(idEmployees, startDate, endDate);
        }

        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(string idEmployee, DateTime date)
        {
            return dbHoursPackage.GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(idEmployee, date);
        }

        public DataTable GetTotalHoursPackageFromEmployee(string idEmployee)
        {
            return dbHoursPackage.GetTotalHoursPackageFromEmployee(idEmployee);
        }

        #endregion

        #region Alarm


        /// <summary>
        /// One entry point both creates and updates alarms through newOrUpdateAlarm, and returns
        /// its string. active and repeat are ints, while allDevices is a bool passed alongside the
        /// devicesIds string.
        /// </summary>
        public string AddOrUpdateAlarm(string oidAlarm, string name, string time, DateTime date, int active, int repeat,
            string daysToRepeat, int secondsToPlay, bool allDevices, string devicesIds, int relay)
        {
                return dbAlarm.newOrUpdateAlarm(oidAlarm, name, time, date, active, repeat, daysToRepeat, secondsToPlay, allDevices, devicesIds, relay);
        }

        /// <summary>
        /// includeDisable is forwarded to getAllAlarm.
        /// </summary>
        public DataTable getAllAlarms(bool includeDisable)
        {
            return dbAlarm.getAllAlarm(includeDisable);

        }
        public DataTable getAlarmByID(string oidAlarm)
        {
            return dbAlarm.getAlarmById(oidAlarm);
        }

        public DataTable getAlarmByName(string name)
        {
            return dbAlarm.getAlarmByName(name);
        }

        public int deleteAlarm(string oidAlarm)
        {
            return dbAlarm.deleteAlarm(oidAlarm);
        }
        #endregion

        #region Auto In Out

        public DataTable GetAllEmployeesAutomaticInsOuts()
        {
            return dbEmployees.GetAllEmployeesAutomaticInsOuts();
        }
        public DataTable GetEmployeesAutomaticInsOutsGroup()
        {
            return dbEmployees.GetEmployeesAutomaticInsOutsGroup();
        }

        public DataTable GetEmployeesAutomaticInsOutsGroupWithDate()
        {
            return dbEmployees.GetEmployeesAutomaticInsOutsGroupWithDate();
        }

        public DataTable GetEmployeesAutomaticInsOuts(string idEmployee)
        {
            return dbEmployees.GetEmployeesAutomaticInsOuts(idEmployee);
        }

        public DataTable GetEmployeesAutomaticInsOutsToProcess(string idEmployee)
        {
            return dbEmployees.GetEmployeesAutomaticInsOutsToProcess(idEmployee);
        }

        /// <summary>
        /// Insert takes lastRun. The update below does not, so after creation lastRun changes only
        /// through UpdateEmployeesAutomaticInsOutsLastRun in this layer.
        /// </summary>
        public int InsertEmployeesAutomaticInsOuts(string idEmployee, int accordingToSchedule, string movimentType, string time, DateTime beginDate, DateTime endDate, int active, int repeat, string daysToRepeat, DateTime lastRun, bool onlyAddIfHaveMovements, DateTime randomTime, bool addBreakMovements, bool addEntryExitMovements)
        {
            return dbEmployees.InsertEmployeesAutomaticInsOuts(idEmployee, accordingToSchedule, movimentType, time, beginDate, endDate, active, repeat, daysToRepeat, lastRun, onlyAddIfHaveMovements, randomTime, addBreakMovements, addEntryExitMovements);
        }
        /// <summary>
        /// Editing a rule through this method leaves its last-run value as the helper stores it,
        /// because no lastRun is passed.
        /// </summary>
        public int UpdateEmployeesAutomaticInsOuts(string idEmployeesAutomaticInsOuts, string idEmployee, int accordingToSchedule, string movimentType, string time, DateTime beginDate, DateTime endDate, int active, int repeat, string daysToRepeat, bool onlyAddIfHaveMovements, DateTime randomTime, bool addBreakMovements, bool addEntryExitMovements)
        {
            return dbEmployees.UpdateEmployeesAutomaticInsOuts(idEmployeesAutomaticInsOuts, idEmployee, accordingToSchedule, movimentType, time, beginDate, endDate, active, repeat, daysToRepeat, onlyAddIfHaveMovements, randomTime, addBreakMovements, addEntryExitMovements);
        }
        /// <summary>
        /// The only method here that sets lastRun on an existing rule, keyed by the rule's own id.
        /// </summary>
        public int UpdateEmployeesAutomaticInsOutsLastRun(string idEmployeesAutomaticInsOuts, DateTime lastRun)
        {
            return dbEmployees.UpdateEmployeesAutomaticInsOutsLastRun(idEmployeesAutomaticInsOuts, lastRun);
        }
        public int DeleteEmployeesAutomaticInsOuts(string idEmployeesAutomaticInsOuts)
        {
            return dbEmployees.DeleteEmployeesAutomaticInsOuts(idEmployeesAutomaticInsOuts);
        }

        #endregion

        #region Queries


        /// <summary>
        /// Unlike the other methods, these four take complete command text instead of values, so
        /// any values must already be written into cmdText before the call.
        /// </summary>
        public DataTable SelectQuery(string cmdText)
        {
            return dbAuxTables.SelectQuery(cmdText);
        }

        public int InsertQuery(string cmdText)
        {
            return dbAuxTables.InsertQuery(cmdText);
        }
        /// <summary>
        /// Forwards to dbAuxTables.UpateQuery under the same spelling.
        /// </summary>
        public int UpateQuery(string cmdText)
        {
            return dbAuxTables.UpateQuery(cmdText);
        }

        public int DeleteQuery(string cmdText)
        {
            return dbAuxTables.DeleteQuery(cmdText);
        }




        #endregion

        #region Skills

        /// <summary>
        /// Returns a Dictionary rather than a DataTable.
        /// </summary>
        public Dictionary<string, string> GetSkillsDictByService(string idService)
        {
            return dbSkills.GetSkillsDictByService(idService);
        }

        public DataTable GetWorkFunctionsByIdEmployee(string idEmployee)
        {
            return dbWorkFunctions.GetWorkFunctionsByIdEmployee(idEmployee);
        }

        public DataTable GetSupIdByEmp(string idEmployee)
        {
            return dbEmployees.GetSupIdByEmp(idEmployee);
        }

        public DataTable GetEmployeeScalesServicesByEmployee(string idEmployee)
        {
            return dbScalesServices.GetEmployeeScalesServicesByEmployee(idEmployee);
        }

        public DataTable GetSkillByEmployee(string idEmployee)
        {

            return dbSkills.GetSkillByEmployee(idEmployee);
        }
        public DataTable GetUserDataByIdEmployee(string idEmployee)
        {
            return dbUsers.GetUserDataByIdEmployee(idEmployee);
        }

        public DataTable GetIdUser(string username)
        {
            return dbUsers.GetIdUser(username);

        }

        public DataTable GetAllWorkFunctions()
        {
            return dbWorkFunctions.GetAllWorkFunctions();
        }

        /// <summary>
        /// Thirty values are forwarded by position, and most are strings. Swapping two of them,
        /// such as postalCode and city, compiles and stores each in the other field, so the order
        /// must match dbEmployees.UpdateEmployeeWeb exactly.
        /// </summary>
        public int UpdateEmployeeWeb(int number, string name, int gender, DateTime dateBirth, string idDepartment, string fiscalNumber, string identityTicket,
            DateTime identityTicketDate, string identityTicketCity, string passportNumber, string nationality, string address, string postalCode, string city, string personalHousePhone, string personalMobilePhone, string personalEmail, string photo, bool enable, string idEmployee, string idProfile, string socialSecurity, string idAcademicDegree, string workType, string minWeekHours, string codePrimavera, string initials, string idSup, string workCity, int showdata)
        {
            return dbEmployees.UpdateEmployeeWeb(number, name, gender, dateBirth, idDepartment, fiscalNumber, identityTicket,
            identityTicketDate, identityTicketCity, passportNumber, nationality, address, postalCode, city,
            personalHousePhone, personalMobilePhone, personalEmail, photo, enable, idEmployee, idProfile, socialSecurity, idAcademicDegree, workType, minWeekHours, codePrimavera, initials, idSup, workCity, showdata);
        }




        /// <summary>
        /// The argument order is work functions first, then employees. AddEmpWorkFunctions takes
        /// the employee first.
        /// </summary>
        public int UpdateEmpWorkFunctions(string idWorkFunctions, string idEmployees)
        {
            return dbWorkFunctions.UpdateEmpWorkFunctions(
                idWorkFunctions,
                idEmployees);
        }

        public int DeleleEmployeesScalesServices(string idEmployee)
        {
            return dbScalesServices.DeleleEmployeesScalesServices(idEmployee);
        }

        /// <summary>
        /// The ArrayList is untyped, so element types are not checked by the compiler at this call.
        /// </summary>
        public int InsertEmployeesScalesServices(string idEmployee, ArrayList arrayList)
        {
            return dbScalesServices.InsertEmployeesScalesServices(idEmployee, arrayList);
        }

        /// <summary>
        /// Skill ids and dates travel as two separate lists, and nothing here checks that their
        /// counts match.
        /// </summary>
        public int UpdateEmpSkill(string idEmp, List<string> idSkills, List<DateTime> dates)
        {
            return dbSkills.UpdateEmpSkill(idEmp, idSkills, dates);
        }

        public int AddEmpWorkFunctions(string idEmployee, string idWorkFunctions)
        {
            return dbWorkFunctions.AddEmpWorkFunctions(idEmployee, idWorkFunctions);
        }

        public DataTable GetScalesServicesByDepTree(string idDepartment)
        {
            return dbScalesServices.GetScalesServicesByDepTree(idDepartment);
        }

        public DataTable GetScalesServicesByID(string idScalesServices)
        {
            return dbScalesServices.GetScalesServicesByID(idScalesServices);
        }

        public bool isEnf(string idEmployee)
        {
            return dbEmployees.isEnf(idEmployee);
        }

        public int UpdateServSkill(string idServ, List<string> idSkills)
        {
            return dbSkills.UpdateServSkill(idServ, idSkills);
        }

        public int UpdateScalesServicesSchedules(string idServ, List<string> idSchedules)
        {
            return dbScalesServices.UpdateScalesServicesSchedules(idServ, idSchedules);
        }

        /// <summary>
        /// GetEmployeesByDepArrayList, GetEmployeesByDepList, GetEmployeesByDepartments and
        /// GetEmployeesByDep differ in how the departments are passed: ArrayList, List, one string
        /// and one string unwrapped from a DataSet.
        /// </summary>
        public DataTable GetEmployeesByDepArrayList(ArrayList idsDepartments)
        {
            return dbEmployees.GetEmployeesByDepArrayList(idsDepartments);
        }

        /// <summary>
        /// When decrypt is omitted, false is forwarded.
        /// </summary>
        public DataTable GetEmployeesByDepList(List<string> idsDepartments, bool decrypt = false)
        {
            return dbEmployees.GetEmployeesByDepList(idsDepartments, decrypt);
        }

        public DataTable GetEmployeesByDepartments(string listDepartaments)
        {
            return dbEmployees.GetEmployeesByDepartments(listDepartaments);
            
        }
        /// <summary>
        /// Unwraps the first table of the helper's DataSet, giving null for a null DataSet.
        /// </summary>
        public DataTable GetEmployeesByDep(string idsDepartment)
        {
            return dbEmployees.GetEmployeesByDep(idsDepartment)?.Tables[0];
            
        }

        public DataTable GetEmployeeAllVacationsYear(string idEmployee, int year)
        {
            return dbEmployees.GetEmployeeAllVacationsYear(idEmployee, year);
            
        }
        /// <summary>
        /// Adds an updatedAt value to the year query of GetEmployeeAllVacationsYear and forwards it
        /// unchanged.
        /// </summary>
        public DataTable GetEmployeeAllVacationsYearByUpdatedAt(string idEmployee, int year, DateTime updatedAt)
        {
            return dbEmployees.GetEmployeeAllVacationsYearByUpdatedAt(idEmployee, year, updatedAt);
        }

        public int approvVacs(string idEmployee, int year, bool approved)
        {
            return dbEmployees.approvVacs(idEmployee, year, approved);
        }
        /// <summary>
        /// Like approvVacs, with an extra appByAdmin flag. Both bools are positional, so their
        /// order must be kept.
        /// </summary>
        public int approvVacsByAdmin(string idEmployee, int year, bool approved, bool appByAdmin)
        {
            return dbEmployees.approvVacsByAdmin(idEmployee, year, approved, appByAdmin);
        }
        public DataTable GetEmployeeWarnings(string idEmployees)
        {
            return dbWarnings.GetEmployeeWarnings(idEmployees);
        }

        public DataTable GetEmployeesByWarning(string idWarning)
        {
            return dbWarnings.GetEmployeesByWarning(idWarning);
        }
        /// <summary>
        /// Takes both the employee and the warning id, so it targets one employee's link to a
        /// warning. MarkWarning takes the same pair.
        /// </summary>
        public int DeactivateWarning(string idEmployee, string idWarning)
        {
            return dbWarnings.DeactivateWarning(idEmployee, idWarning);
        }
        public int MarkWarning(string idEmployee, string idWarning)
        {
            return dbWarnings.MarkWarning(idEmployee, idWarning);
        }

        public DataTable GetMovimentByID(string idMov)
        {
            return dbMoviments.GetMovimentByID(idMov);
        }

        #endregion
    }
}
