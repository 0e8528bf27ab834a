/*
 * Exposes each string of the Resx resource as a static property whose getter looks the key up
 * through one shared ResourceManager. The manager is created on first use. Every getter then calls
 * GetString with Culture, so setting Culture once changes the language of all later reads, and
 * leaving it null makes the lookup use the thread's current UI culture. Nothing is cached at this
 * level; the ResourceManager does its own caching of the resource sets it loads.
 */
using System.Globalization;
using System.Resources;

namespace time.track.logic.Resources.Localization
{
    /// <summary>
    /// The project's resource strings (Resx.resx), one property per key, in the current UI culture.
    /// </summary>
    public class Resx
    {
        /// <summary>
        /// Null until the first read of ResourceManager, and not assigned anywhere else in this
        /// class.
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// The base name must equal the manifest name of the embedded resource in this assembly. If
        /// it does not, the first GetString throws MissingManifestResourceException instead of
        /// returning a string.
        /// </summary>
        public static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("time.track.logic.Resources.Localization.Resx", typeof(Resx).Assembly));

        /// <summary>
        /// Null by default, which makes every lookup use CultureInfo.CurrentUICulture of the
        /// calling thread. A culture with no satellite resource falls back along its parent chain
        /// to the neutral resources.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each literal must match the resource key exactly, since GetString is case-sensitive
        /// unless IgnoreCase is set on the manager. A key absent from every culture in the chain
        /// returns null, not an exception.
        /// </summary>
        public static string Absence => ResourceManager.GetString("Absence", Culture);
        public static string Absences => ResourceManager.GetString("Absences", Culture);
        public static string ActiveM => ResourceManager.GetString("ActiveM", Culture);
        public static string AllF => ResourceManager.GetString("AllF", Culture);
        public static string AllM => ResourceManager.GetString("AllM", Culture);
        /// <summary>
        /// Long keys are looked up like short ones. In every property here the name and the literal
        /// are identical, so a search for either finds both.
        /// </summary>
        public static string AnErrorOccurredImportProcessMakeSure => ResourceManager.GetString("AnErrorOccurredImportProcessMakeSure", Culture);
        public static string ApprovalCompletedApprovedF => ResourceManager.GetString("ApprovalCompletedApprovedF", Culture);
        public static string ApprovalCompletedApprovedM => ResourceManager.GetString("ApprovalCompletedApprovedM", Culture);
        public static string Approved => ResourceManager.GetString("Approved", Culture);
        public static string Birthdate => ResourceManager.GetString("Birthdate", Culture);
        /// <summary>
        /// Each read repeats the lookup. A caller that holds on to the returned string keeps the
        /// old language after Culture changes and must read the property again to get the new one.
        /// </summary>
        public static string Cancel => ResourceManager.GetString("Cancel", Culture);
        public static string CannotSelectMoreDaysThanTheDaysYouHaveAvailable => ResourceManager.GetString("CannotSelectMoreDaysThanTheDaysYouHaveAvailable", Culture);
        public static string City => ResourceManager.GetString("City", Culture);
        public static string Code => ResourceManager.GetString("Code", Culture);
        public static string Compensation => ResourceManager.GetString("Compensation", Culture);
        public static string Confirm => ResourceManager.GetString("Confirm", Culture);
        public static string Copy => ResourceManager.GetString("Copy", Culture);
        public static string CostCenter => ResourceManager.GetString("CostCenter", Culture);
        public static string CostCentersSuccessfullyChanged => ResourceManager.GetString("CostCentersSuccessfullyChanged", Culture);
        public static string Data => ResourceManager.GetString("Data", Culture);
        public static string DataSavedSuccessfully => ResourceManager.GetString("DataSavedSuccessfully", Culture);
        public static string Date => ResourceManager.GetString("Date", Culture);
        public static string Day => ResourceManager.GetString("Day", Culture);
        public static string Delete => ResourceManager.GetString("Delete", Culture);
        public static string DeleteQuestion => ResourceManager.GetString("DeleteQuestion", Culture);
        public static string Department => ResourceManager.GetString("Department", Culture);
        public static string DepartmentSuccessfullyAdded => ResourceManager.GetString("DepartmentSuccessfullyAdded", Culture);
        public static string Departments => ResourceManager.GetString("Departments", Culture);
        public static string Description => ResourceManager.GetString("Description", Culture);
        public static string Devices => ResourceManager.GetString("Devices", Culture);
        public static string Disapproved => ResourceManager.GetString("Disapproved", Culture);
        public static string DoesNotHaveNecessaryQuotaToUseAbsence => ResourceManager.GetString("DoesNotHaveNecessaryQuotaToUseAbsence", Culture);
        public static string Edit => ResourceManager.GetString("Edit", Culture);
        public static string EnableDisable => ResourceManager.GetString("EnableDisable", Culture);
        public static string EndDate => ResourceManager.GetString("EndDate", Culture);
        public static string ErpCode => ResourceManager.GetString("ErpCode", Culture);
        public static string ErrorAddingCostCenter => ResourceManager.GetString("ErrorAddingCostCenter", Culture);
        public static string ErrorAddingDepartment => ResourceManager.GetString("ErrorAddingDepartment", Culture);
        public static string ErrorAddingMonthlyPlan => ResourceManager.GetString("ErrorAddingMonthlyPlan", Culture);
        public static string ErrorChangingCostCenter => ResourceManager.GetString("ErrorChangingCostCenter", Culture);
        public static string ErrorChangingDepartment => ResourceManager.GetString("ErrorChangingDepartment", Culture);
        public static string ErrorChangingMonthlyPlan => ResourceManager.GetString("ErrorChangingMonthlyPlan", Culture);
        public static string ErrorDeletingHoliday => ResourceManager.GetString("ErrorDeletingHoliday", Culture);
        public static string ErrorSavingData => ResourceManager.GetString("ErrorSavingData", Culture);
        public static string ExcelFile => ResourceManager.GetString("ExcelFile", Culture);
        public static string ExtraHours => ResourceManager.GetString("ExtraHours", Culture);
        public static string Fundament => ResourceManager.GetString("Fundament", Culture);
        public static string GroupColumns => ResourceManager.GetString("GroupColumns", Culture);
        public static string HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason => ResourceManager.GetString("HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason", Culture);
        public static string HolidaySuccessfullyDeleted => ResourceManager.GetString("HolidaySuccessfullyDeleted", Culture);
        public static string Holidays => ResourceManager.GetString("Holidays", Culture);
        public static string Import => ResourceManager.GetString("Import", Culture);
        public static string InformationSavedDatabase => ResourceManager.GetString("InformationSavedDatabase", Culture);
        public static string IpAdress => ResourceManager.GetString("IpAdress", Culture);
        public static string Justification => ResourceManager.GetString("Justification", Culture);
        public static string LastCommunication => ResourceManager.GetString("LastCommunication", Culture);
        public static string Load => ResourceManager.GetString("Load", Culture);
        /// <summary>
        /// Adding a string takes two steps: a key in Resx.resx and a property here following the
        /// same pattern. A property whose key is missing still compiles but returns null at run
        /// time.
        /// </summary>
        public static string ModuleNotPurchased => ResourceManager.GetString("ModuleNotPurchased", Culture);
        public static string Month => ResourceManager.GetString("Month", Culture);
        public static string MonthlyPlan => ResourceManager.GetString("MonthlyPlan", Culture);
        public static string MonthlyPlanSuccessfullyAdded => ResourceManager.GetString("MonthlyPlanSuccessfullyAdded", Culture);
        public static string MonthlyPlanSuccessfullyChanged => ResourceManager.GetString("MonthlyPlanSuccessfullyChanged", Culture);
        public static string Movement => ResourceManager.GetString("Movement", Culture);
        public static string Movements => ResourceManager.GetString("Movements", Culture);
        public static string Name => ResourceManager.GetString("Name", Culture);
        public static string New => ResourceManager.GetString("New", Culture);
        public static string NewAbsences => ResourceManager.GetString("NewAbsences", Culture);
        public static string NewRegistrationS => ResourceManager.GetString("NewRegistrationS", Culture);
        public static string NewSMovementS => ResourceManager.GetString("NewSMovementS", Culture);
        public static string NewVacationS => ResourceManager.GetString("NewVacationS", Culture);
        public static string Next => ResourceManager.GetString("Next", Culture);
        public static string NoData => ResourceManager.GetString("NoData", Culture);
        public static string NoDataForPages => ResourceManager.GetString("NoDataForPages", Culture);
        public static string NoUsersToImportPlease => ResourceManager.GetString("NoUsersToImportPlease", Culture);
        public static string NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence => ResourceManager.GetString("NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence", Culture);
        public static string Number => ResourceManager.GetString("Number", Culture);
        public static string Observations => ResourceManager.GetString("Observations", Culture);
        public static string PackageHours => ResourceManager.GetString("PackageHours", Culture);
        /// <summary>
        /// Values are returned exactly as the resource stores them; any formatting is left to the
        /// caller.
        /// </summary>
        public static string Page02Records => ResourceManager.GetString("Page02Records", Culture);
        public static string PauseSuccessfullyChanged => ResourceManager.GetString("PauseSuccessfullyChanged", Culture);
        public static string PleaseFillOutTheFieldOfAssignmentName => ResourceManager.GetString("PleaseFillOutTheFieldOfAssignmentName", Culture);
        public static string Previous => ResourceManager.GetString("Previous", Culture);
        public static string ProcessConcludedHaveBeenDeleted => ResourceManager.GetString("ProcessConcludedHaveBeenDeleted", Culture);
        public static string ProcessImportCompleted => ResourceManager.GetString("ProcessImportCompleted", Culture);
        public static string Profiles => ResourceManager.GetString("Profiles", Culture);
        public static string Refresh => ResourceManager.GetString("Refresh", Culture);
        public static string Restart => ResourceManager.GetString("Restart", Culture);
        public static string Return => ResourceManager.GetString("Return", Culture);
        public static string Save => ResourceManager.GetString("Save", Culture);
        public static string SerialNumber => ResourceManager.GetString("SerialNumber", Culture);
        public static string StartDate => ResourceManager.GetString("StartDate", Culture);
        public static string SuccessfullyModifiedDepartment => ResourceManager.GetString("SuccessfullyModifiedDepartment", Culture);
        public static string TheEmployeeHasNoBalanceToUseThisAbsence => ResourceManager.GetString("TheEmployeeHasNoBalanceToUseThisAbsence", Culture);
        public static string TheNameForThisCostCenterAlreadyExists => ResourceManager.GetString("TheNameForThisCostCenterAlreadyExists", Culture);
        public static string ThePause => ResourceManager.GetString("ThePause", Culture);
        public static string ThePauseYouWantToAddIsSuperimposedOnAnExisting => ResourceManager.GetString("ThePauseYouWantToAddIsSuperimposedOnAnExisting", Culture);
        public static string ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval => ResourceManager.GetString("ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval", Culture);
        public static string ThereIsNoDataToSave => ResourceManager.GetString("ThereIsNoDataToSave", Culture);
        public static string To => ResourceManager.GetString("To", Culture);
        public static string TotalInHours => ResourceManager.GetString("TotalInHours", Culture);
        public static string TotalMinutes => ResourceManager.GetString("TotalMinutes", Culture);
        public static string Type => ResourceManager.GetString("Type", Culture);
        public static string Vacations => ResourceManager.GetString("Vacations", Culture);
        /// <summary>
        /// Renaming a property without changing its literal keeps the lookup working. Changing the
        /// literal without changing the resx key makes the property return null.
        /// </summary>
        public static string ValidatedDayItIsNotPossibleToMakeChanges => ResourceManager.GetString("ValidatedDayItIsNotPossibleToMakeChanges", Culture);
        public static string WantApproveSelectedRecords => ResourceManager.GetString("WantApproveSelectedRecords", Culture);
        public static string WantDeleteSelectedRecords => ResourceManager.GetString("WantDeleteSelectedRecords", Culture);
        public static string WasSuccessfullyEliminated => ResourceManager.GetString("WasSuccessfullyEliminated", Culture);
        public static string Year => ResourceManager.GetString("Year", Culture);
        public static string YouAreNotAllowedToAccessThisPage => ResourceManager.GetString("YouAreNotAllowedToAccessThisPage", Culture);
        public static string YouCanOnlySelectOneRecordToUpdate => ResourceManager.GetString("YouCanOnlySelectOneRecordToUpdate", Culture);
        public static string YouHaveToChooseTheDataToApprove => ResourceManager.GetString("YouHaveToChooseTheDataToApprove", Culture);
        public static string YouHaveToChooseTheHolidaysToApprove => ResourceManager.GetString("YouHaveToChooseTheHolidaysToApprove", Culture);
        public static string YouHaveToChooseTheHolidaysToEliminate => ResourceManager.GetString("YouHaveToChooseTheHolidaysToEliminate", Culture);
        public static string YouMustChooseAbsencesToDelete => ResourceManager.GetString("YouMustChooseAbsencesToDelete", Culture);
        public static string YouMustChooseLineToEdit => ResourceManager.GetString("YouMustChooseLineToEdit", Culture);
        public static string YouMustChooseTheAbsencesToApprove => ResourceManager.GetString("YouMustChooseTheAbsencesToApprove", Culture);
        public static string YouMustChooseTheDataToDelete => ResourceManager.GetString("YouMustChooseTheDataToDelete", Culture);
        public static string YouWantToAddADailyScheduleWithoutABreak => ResourceManager.GetString("YouWantToAddADailyScheduleWithoutABreak", Culture);
        /// <summary>
        /// Starts with a lowercase letter, unlike the others. With the default case-sensitive
        /// lookup, the resx key must have the same casing to be found.
        /// </summary>
        public static string availableToAllDepartments => ResourceManager.GetString("availableToAllDepartments", Culture);
    }
}
