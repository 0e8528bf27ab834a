/*
 * Holds the full configuration of one device row for the Devices table: network and serial
 * settings, brand-specific options, LED panel layout, fleet login and status timestamps. The class
 * has no logic; its behaviour lies in its initializers, which give a new device a fresh key, fixed
 * Guid literals for card type, cost centers, integration device and movement direction, -1 for
 * several numeric settings, and true for the time, access and processing flags. Code comparing a
 * field with its unset state must use these defaults rather than 0 or empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Devices")]
    public class DeviceDto
    {

        [Key]
        public Guid IdDevices { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Location { get; set; } = string.Empty;
        public string IpAddress { get; set; } = string.Empty;
        public Guid Type { get; set; } = Guid.Empty;
        public bool Ethernet { get; set; }
        public int Password { get; set; }
        public int Port { get; set; }
        public int PortNumber { get; set; }
        /// <summary>
        /// Starts at -1 rather than 0, as do TimerInterval, Interval, Attenuator and
        /// InbioEventTrigger, so a 0 set by a caller can be told apart from a value never set.
        /// </summary>
        public int Number { get; set; } = -1;
        public int BaundRate { get; set; }
        /// <summary>
        /// Starts at a fixed nonzero value, unlike Port and PortNumber, which start at 0.
        /// </summary>
        public int GprsPort { get; set; } = 4368;
        public int TimerInterval { get; set; } = -1;
        public bool Enable { get; set; }
        public string SerialNumber { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to a single space, not empty: string.IsNullOrEmpty returns false on it while
        /// string.IsNullOrWhiteSpace returns true, so a check for a missing code must use the
        /// latter.
        /// </summary>
        public string Code { get; set; } = " ";
        public bool IsGPRS { get; set; }
        public int VersionFingerPrint { get; set; } = 9;
        public int DeviceTimeZone { get; set; } = 99;
        public string CommunicationLogin { get; set; } = string.Empty;
        public string CommunicationPassword { get; set; } = string.Empty;
        public bool ImportFingerPrints { get; set; }
        public bool ImportFaces { get; set; }
        public bool BufferMode { get; set; }
        public int ReleaseTime { get; set; }
        public bool Button { get; set; }
        public string Adress { get; set; } = string.Empty;
        public int Interval { get; set; } = -1;
        public int Attenuator { get; set; } = -1;
        public int EnrollNumber { get; set; }
        public bool ControlParkingLot { get; set; }
        public bool ManualClosing { get; set; }
        public int AnvizMode { get; set; }
        public int SupremaMode { get; set; }
        /// <summary>
        /// Fixed Guid literal default; a new device refers to this id without any lookup.
        /// </summary>
        public Guid IdCardType { get; set; } = new Guid("86a42c4c-6c88-4048-abb6-3cf5bcec09c9");
        public bool ProcessMoviment { get; set; } = true;
        public int TimeOpen { get; set; } = 3900;
        public int AppId { get; set; } = 14;
        public int NodeId { get; set; } = 1;
        public bool IsAdms { get; set; }
        /// <summary>
        /// Both default to true, so a new device counts as both a time and an access device until
        /// one is turned off.
        /// </summary>
        public bool IsTimeDevice { get; set; } = true;
        public bool IsAccessDevice { get; set; } = true;
        public float EntryValue { get; set; }
        /// <summary>
        /// Starts at SharedUtils.GetMinimunDate(), as does LastEmailSend, rather than at the
        /// creation time.
        /// </summary>
        public DateTime LastCommunication { get; set; } = SharedUtils.GetMinimunDate();
        public bool ImportPalm { get; set; }
        public bool DeleteMovimentsAfterImport { get; set; }
        public int Antipassback { get; set; }
        public int InbioEventTrigger { get; set; } = -1;
        /// <summary>
        /// Uses the same Guid literal as IdCostCenterAffectation, so both point to one cost center
        /// until either is changed.
        /// </summary>
        public Guid IdCostCenter { get; set; } = new Guid("623e6c22-5f51-469d-851e-818b95d5bf32");
        public Guid IntegrationDevice { get; set; } = new Guid("1b427d1e-48e0-43b4-b960-30020af78eaa");
        public DateTime LastEmailSend { get; set; } = SharedUtils.GetMinimunDate();
        public bool IsIntegrated { get; set; }
        public string PushVersion { get; set; } = string.Empty;
        /// <summary>
        /// Model and brand start as Guid.Empty, as does Type; none of the three is checked against
        /// the others here.
        /// </summary>
        public Guid IdDevicesTypeModel { get; set; } = Guid.Empty;
        public Guid IdDevicesTypeBrand { get; set; } = Guid.Empty;
        public bool UseGroups { get; set; } = true;
        public Guid IdMovimentsDirection { get; set; } = new Guid("6140760b-0c4b-46d3-9cf9-4b00e8ffb793");
        public string MultiBioData { get; set; } = string.Empty;
        public string MultiBioPhoto { get; set; } = string.Empty;
        public string MultiBioVersion { get; set; } = string.Empty;
        public bool NeedCardConversion { get; set; }
        public bool NeedSentTwoCards { get; set; }
        public int NumberToAddTwoCards { get; set; }
        public bool AllMovsTimeAndAccess { get; set; }
        public int AddHoursInDaylightSavings { get; set; }
        public int LedPanelWindows { get; set; }
        public int LedPanelWidth { get; set; }
        public int LedPanelHeight { get; set; }
        public Guid DefaultTimeZones { get; set; } = Guid.Empty;
        public string SupremaDoorName { get; set; } = string.Empty;
        /// <summary>
        /// The Suprema door and authentication timeout settings start at small fixed values, while
        /// the relay, exit button and timezone fields start at 0.
        /// </summary>
        public int SupremaDoorOpenTime { get; set; } = 3;
        public int SupremaAuthTimeout { get; set; } = 10;
        public string SupremaAuthMode { get; set; } = string.Empty;
        public int SupremaDoorRelay { get; set; }
        public bool SupremaUseFullAccess { get; set; }
        public bool SupremaUseServerMatching { get; set; }
        public int ValueAddInSummerTime { get; set; }
        public int TimezonePushDevices { get; set; }
        public bool OnlyOperationsNotCompleted { get; set; }
        public int NumberLinesPerPageTemplateDynamic { get; set; }
        public int SecondsLinesSwitchTemplateDynamic { get; set; }
        public bool TimeAndAccessMovementDefinedInDevice { get; set; }
        public bool ExclusiveTaskDevice { get; set; }
        public string TemplateStatic { get; set; } = string.Empty;
        public string TemplateDynamic { get; set; } = string.Empty;
        public int SecondsToIgnoreMovementsFromIntegrationDevice { get; set; }
        public bool UseHttps { get; set; }
        /// <summary>
        /// A color name string and a font number; nothing here validates either.
        /// </summary>
        public string LedPanelTextColor { get; set; } = "White";
        public int LedPanelFont { get; set; } = 12;
        public int SupremaExitButtonPort { get; set; }
        public int SupremaExitButtonSwitchType { get; set; }
        public string DescriptionOfHtml { get; set; } = string.Empty;
        public bool FleetActive { get; set; }
        public string FleetURL { get; set; } = string.Empty;
        public string FleetUsername { get; set; } = string.Empty;
        public string FleetPassword { get; set; } = string.Empty;
        public string FleetImei { get; set; } = string.Empty;
        public int SupremaTimezone { get; set; }
        public bool SupremaUserEx { get; set; }
        /// <summary>
        /// Defaults to true, unlike the other Suprema flags, which start false.
        /// </summary>
        public bool SupremaSyncTime { get; set; } = true;
        public Guid IdCostCenterAffectation { get; set; } = new Guid("623e6c22-5f51-469d-851e-818b95d5bf32");
        /// <summary>
        /// Data da Criação do registo
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        /// <summary>
        /// Data de alteração do registo
        /// </summary>
        public DateTime? UpdatedAt { get; set; }
        /// <summary>
        /// Data de eliminação do registo
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
