/*
 * Holds the fixed row ids as static readonly Guid fields, since C# allows no Guid constant, plus
 * one string constant. Each Guid is parsed from its literal once, when the class is first used,
 * and is compared with == against Guid values. Text ids must go through Guid.TryParse first, as
 * IsSystemFault(string) in SharedUtils does. Changing a literal here changes what every such
 * comparison matches.
 */
using System;

namespace time.track.logic
{
    /// <summary>
    /// Fixed ids of rows that the program relies on; the database scripts insert the same ids.
    /// </summary>
    public static class Oids
    {
        public static readonly Guid idEmployee = new Guid("60b2c737-44ad-44d2-adeb-797a69213ab0");
        /// <summary>
        /// IsSystemFault always matches this id and the next three: FaultFixedSchedule, Late and
        /// EarlyExit.
        /// </summary>
        public static readonly Guid idReasonsFault = new Guid("1a0b6c22-fe48-4997-8532-4454cb918a6b");
        public static readonly Guid idReasonsFaultFixedSchedule = new Guid("d93450df-d8f5-45c1-a4c9-2eedd76211a0");
        public static readonly Guid idReasonsLate = new Guid("43caaab6-a41d-4f10-b05a-ed73bf32b5b2");
        public static readonly Guid idReasonsEarlyExit = new Guid("8443da48-2237-4185-87ff-be7c057c1ba4");
        /// <summary>
        /// Not in IsSystemFault's set, so that method returns false for it even with
        /// includeJustify.
        /// </summary>
        public static readonly Guid idReasonsHoursBalance = new Guid("7c253d16-fb14-4293-b2a6-0a889eff9161");
        /// <summary>
        /// IsSystemFault matches this id only when includeJustify is true.
        /// </summary>
        public static readonly Guid idReasonsFaultJustify = new Guid("ca6ec325-0c6a-4ab0-a81c-631de8e8e453");
        public static readonly Guid idVacationsDay = new Guid("23bbee68-828f-43ab-85e9-605cb4cae51b");
        public static readonly Guid idSchedules = new Guid("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af");
        public static readonly Guid idCountry = new Guid("44addb10-9efb-41e9-9299-f6aebbb82099");
        public static readonly Guid idRolesAdmin = new Guid("a654b5a3-ff08-4eec-bb27-f4f748607f2a");
        public static readonly Guid idRolesEmployee = new Guid("55f12758-fb79-4987-b413-5d8801f2e930");
        public static readonly Guid idRolesEmployeeMarketing = new Guid("96dcf6c2-2755-44fc-9eca-b8f670978880");
        public static readonly Guid idDepartment = new Guid("623e6c22-5f51-469d-851e-818b95d5bf33");
        public static readonly Guid idCanteenPlatesType = new Guid("f218c7c4-a0dc-44e6-9b59-e14d0fc546f0");
        public static readonly Guid idFunctionstimetrackPortalAbsencesRead = new Guid("251f5dce-f1e7-43be-bca9-519c38ddd3a5");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterCreate = new Guid("2cb387cc-2bed-44d7-bed9-03e01fe2f3d5");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterUpdate = new Guid("d3cc4bc7-c70e-4e7e-b493-698538bd9174");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsChangePassword = new Guid("bf8ed0a7-be12-44f0-9209-04885cb20241");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsDepartmentsCreate = new Guid("b23f1e19-4ac4-438e-bed4-056bfed68bbd");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsDepartmentsUpdate = new Guid("8db3e78a-49c6-412d-a530-4a077a500986");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsDevicesCreate = new Guid("d9da2a0b-5016-452f-9a0a-0d1b1db18e6c");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsDevicesRead = new Guid("5e5fc65c-2202-4982-a723-1adc2f16e47b");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsDevicesUpdate = new Guid("1e6df4ed-5ee3-4d83-abeb-cf3af24af09d");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsHolidaysCreate = new Guid("bb8796ba-1918-4add-8c75-99259abcd010");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsHolidaysDelete = new Guid("fe4f0ada-676e-479a-8834-17b5fb2b46c6");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsHolidaysRead = new Guid("37bcef6f-3993-4f56-83c5-cc0561f3df97");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsHolidaysUpdate = new Guid("18dbe75b-27af-4a8c-828c-1e9188a68ed7");
        public static readonly Guid idFunctionstimetrackPortalDashboard = new Guid("8d1277c2-5640-4362-af41-4195dd591cd4");
        public static readonly Guid idFunctionstimetrackPortalDayResume = new Guid("8045c245-5ecf-4cfe-b9e2-169a9b4cc637");
        public static readonly Guid idFunctionstimetrackPortalMaterialRequisition = new Guid("68b7c8ee-6294-4a1e-b529-a4d1d67df942");
        public static readonly Guid idFunctionstimetrackPortalMonthResume = new Guid("04bc17cb-7d64-4ffd-a2a6-9a138f3b4164");
        public static readonly Guid idFunctionstimetrackPortalMovimentsRead = new Guid("9dd5304e-e648-4722-a747-db9d99a1ec8b");
        public static readonly Guid idFunctionstimetrackPortalMovimentsUpdate = new Guid("817ac8d5-439c-4e69-8df9-11a6e3973844");
        public static readonly Guid idFunctionstimetrackPortalScalesCreate = new Guid("33c723b9-59e7-4949-8494-4a260b08c48f");
        public static readonly Guid idFunctionstimetrackPortalScalesRead = new Guid("a9e92dbb-197f-437f-92bf-f7a4d2708ff8");
        public static readonly Guid idFunctionstimetrackPortalScalesUpdate = new Guid("c528c6ca-9def-435d-a995-6ba73f16d9fd");
        public static readonly Guid idFunctionstimetrackPortalTrackingRequests = new Guid("205f69ea-c028-4c40-a70d-b6e6539c967c");
        public static readonly Guid idFunctionstimetrackPortalVacationsRead = new Guid("d60b6b12-c4fc-444d-ae3f-7219328434a8");
        /// <summary>
        /// Kept as a lowercase string, not a Guid, so it compares directly with text ids; string ==
        /// is case-sensitive, so an upper-case id won't match unless lowercased first.
        /// </summary>
        public const string oidMovimentsTypeTaskStart = "84d060d0-e5a8-45f9-b867-5f3553d9418c";
    }
}
