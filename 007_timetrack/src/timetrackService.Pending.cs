// Members that 007 calls and that belong to the worker-jobs issue (7) or the remaining-scheduled-tasks issue (8).
using System;
using System.Data;
using System.Runtime.CompilerServices;
using time.track.logic;
using Shared = time.track.utils.Shared;

namespace time.track
{
    partial class timetrackService
    {
        // Worker steps: each catches its own error, as CheckFolderSAP and CheckSapWS do, so ExecuteTasks goes on.
        private void CheckAlerts() => Pending();
        private void CheckEmails() => Pending();
        private void CheckSMS() => Pending();
        private void CheckEmployeesDeleted() => Pending("issue 8");
        private void CheckNotTratedMovements() => Pending("issue 8");
        private void CheckRocaExcel() => Pending("issue 8");
        private void CheckAutomaticInsOuts() => Pending("issue 8");
        private void CheckNotTratedTaskMovements() => Pending("issue 8");
        private void CheckAutomaticalyAppovedTaskMovements() => Pending("issue 8");
        private void CheckImportEticadata() => Pending("issue 8");

        private void Pending(string issue = "issue 7", [CallerMemberName] string step = "")
        {
            try
            {
                throw new NotImplementedException(issue);
            }
            catch (NotImplementedException ex)
            {
                Shared.Log.Warn((UseCloud ? ClientId : "") + " " + step + " not available yet (" + ex.Message + ")");
            }
        }

        private void NeedToSendEmails(DataRow alert, DateTime occurrence, string movimentFailure = "", string alertLimit = "", string hoursTotal = "", string daysTotal = "",
            string s7 = "", bool b8 = false, bool b9 = false, string documentType = "", bool noAttachment = false, string devices = "") => throw new NotImplementedException("issue 7");
        private bool AlertCanBeProcessed(string idEmployees, DateTime day, out Schedules sch, DateTime now) => throw new NotImplementedException("issue 7");
        private bool NeedFingerPrintToSendAlert(bool onlySendIfEmployeeHasFingerPrint, string idEmployees) => throw new NotImplementedException("issue 7");
        private bool AlertsToCheckExecution(string idAlertType) => throw new NotImplementedException("issue 7");
        private bool NeedToExecute(DataRow alert, DateTime now) => throw new NotImplementedException("issue 7");
        private (int days, string documentClass) ParseProperties(string properties) => throw new NotImplementedException("issue 7");
        private void CheckAndSendAlertsDocumentsEnding(DataRow alert, string idEmployees, string documentClass, DateTime until) => throw new NotImplementedException("issue 7");

        // Scheduled tasks; ExecuteServiceTask catches their errors.
        private void SyncDevicesTime() => throw new NotImplementedException("issue 8");
        private void BackupDatabase() => throw new NotImplementedException("issue 8");
        private void SendTasksToDevices() => throw new NotImplementedException("issue 8");
        private void DeleteDeviceMovements() => throw new NotImplementedException("issue 8");
        private void ProcessExportFiles(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ImportPhcTasks(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ExportTasksSgm(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ImportPhcCanteen(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ExportPhcCanteen(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ImportPhcEmployeesCanteen(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ImportPhcMachines(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ExportMovementsCSV(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ImportEmployeesTalentia(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ImportEmployeesGiaf(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void ExportAbsencesExtraHoursGiaf(DataRow serviceRow) => throw new NotImplementedException("issue 8");
        private void TalentiaExportMovements(string url, string login, string password, DataTable employees) => throw new NotImplementedException("issue 8");
    }

    // The SAP drop-folder importer behind the field `sap` (issue 7).
    class SapImport
    {
        public DataTable getExtraHours(string idEmployee, DateTime start, DateTime end) => throw new NotImplementedException("issue 7");
        public DataTable importFileEmployeesAO(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableEmployeesAO(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileHierarchiesAO(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableHierarchiesAO(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileEmployees(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableEmployees(DataTable dt, bool flag) => throw new NotImplementedException("issue 7");
        public DataTable importFileEmployeesDepartment(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableEmployeesDepartment(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileEmployeesScales(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableEmployeesScales(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileDepartments(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableDepartments(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileSchedules(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableSchedules(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileScales(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableScales(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileOrganizationalData(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableOrganizationalData(DataTable dt) => throw new NotImplementedException("issue 7");
        public DataTable importFileOrganizationalStructure(string file) => throw new NotImplementedException("issue 7");
        public int importDataTableOrganizationalStructure(DataTable dt) => throw new NotImplementedException("issue 7");
    }
}

namespace UNCAccessWithCredentials
{
    // Windows "net use" helper for FolderSAPIn (issue 7).
    class UNCAccessWithCredentials : IDisposable
    {
        public UNCAccessWithCredentials() => throw new NotImplementedException("issue 7");
        public bool NetUseWithCredentials(string unc, string user, string domain, string password) => throw new NotImplementedException("issue 7");
        public void Dispose() => throw new NotImplementedException("issue 7");
    }
}

namespace timetrackService.TalrirelSAP
{
    // The SAP HR SOAP proxy of ProcessSapWS (issue 7).
    class ZWS_HR_EMPLOYEE : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public ZhrFmUpdateAddressDataResponse ZhrFmUpdateAddressData(ZhrFmUpdateAddressData request) => throw new NotImplementedException("issue 7");
        public ZhrFmUpdateBankDataResponse ZhrFmUpdateBankData(ZhrFmUpdateBankData request) => throw new NotImplementedException("issue 7");
        public ZhrFmUpdateFiscalDataResponse ZhrFmUpdateFiscalData(ZhrFmUpdateFiscalData request) => throw new NotImplementedException("issue 7");
        public ZhrFmUpdatePersonalDataResponse ZhrFmUpdatePersonalData(ZhrFmUpdatePersonalData request) => throw new NotImplementedException("issue 7");
        public ZhrFmUpdateCommDataResponse ZhrFmUpdateCommData(ZhrFmUpdateCommData request) => throw new NotImplementedException("issue 7");
        public ZhrFmUpdateDocumentResponse ZhrFmUpdateDocument(ZhrFmUpdateDocument request) => throw new NotImplementedException("issue 7");
    }
    class AddressReturn { public string Id, Message, MessageV1, MessageV2, MessageV3, MessageV4; }
    class Return { public string ID, MESSAGE, MESSAGE_V1, MESSAGE_V2, MESSAGE_V3, MESSAGE_V4; }
    class ZhrFmUpdateAddressData { public string PPernr, PBegda, PEndda, PName2, PStras, PLocat, PPstlz, PLand1, PTelnr, PCom01, PNum01, PCom02, PNum02, PCom03, PNum03; }
    class ZhrFmUpdateAddressDataResponse { public AddressReturn ObjReturn; }
    class ZhrFmUpdateBankData { public string PBankl, PBankn, PBanks, PBegda, PBkont, PBnksa, PEmftx, PEndda, PIban, PPernr, PWaers, PZlsch, PZweck; }
    class ZhrFmUpdateBankDataResponse { public Return ObjReturn; }
    class ZhrFmUpdateFiscalData { public string PBegda, PCodrf, PEndda, PFname, PHspse, PIncat, PMstat, PNdeph, PNrdep, PPernr, PResid, PWspse; }
    class ZhrFmUpdateFiscalDataResponse { public Return ObjReturn; }
    class ZhrFmUpdatePersonalData { public string PBegda, PEndda, PMaritalStatus, PPernr; public decimal PChildNr; public bool PChildNrSpecified; }
    class ZhrFmUpdatePersonalDataResponse { public Return ObjReturn; }
    class ZhrFmUpdateCommData { public string PBegda, PEndda, PPernr, PUsrid, PUsridLong, PUsrty; }
    class ZhrFmUpdateCommDataResponse { public Return ObjReturn; }
    class ZhrFmUpdateDocument { public string PAuth1, PBegda, PEndda, PExpid, PFpdat, PIcnum, PIctyp, PIscot, PPernr; }
    class ZhrFmUpdateDocumentResponse { public Return ObjReturn; }
}
