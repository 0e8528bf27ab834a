CREATE TABLE [Absences] (
    [IdAbsences] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [Reason] uniqueidentifier NULL,
    [NumberDays] int NULL,
    [Hours] int NULL,
    [Minutes] int NULL,
    [Comments] nvarchar(max) NULL,
    [Approved] bit NULL,
    [SetBySoftware] bit NULL,
    [Justify] nvarchar(max) NULL,
    [IdAbsencesImport] uniqueidentifier NULL,
    [ApprovedBySuperior] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [AbsencesJustification] (
    [IdAbsencesJustification] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idAbsences] uniqueidentifier NULL,
    [fileName] nvarchar(500) NULL,
    [fileBytes] varbinary(max) NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [AcademicDegree] (
    [IdAcademicDegree] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [AccessSchedules] (
    [IdAccessSchedules] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [AccessZones] (
    [IdAccessZones] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [AccessZonesDevices] (
    [idAccessZonesDevices] uniqueidentifier NOT NULL PRIMARY KEY,
    [idAccessZones] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Alarm] (
    [idAlarm] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [time] nvarchar(20) NULL,
    [date] datetime NULL,
    [active] int NULL,
    [repeat] int NULL,
    [daysToRepeat] nvarchar(100) NULL,
    [secondsToPlay] int NULL,
    [allDevices] bit NULL,
    [devicesIds] nvarchar(max) NULL,
    [relay] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Alerts] (
    [IdAlerts] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [AlertsEmail] (
    [idAlertsEmail] uniqueidentifier NOT NULL PRIMARY KEY,
    [email] nvarchar(max) NULL,
    [subject] nvarchar(max) NULL,
    [body] nvarchar(max) NULL,
    [attachment] nvarchar(max) NULL,
    [sent] bit NULL,
    [error] bit NULL,
    [mergeEmailsIntoOne] bit NULL,
    [idEmployeesAlerts] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [AlertsEmailTemplates] (
    [IdAlertsEmailTemplates] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [AlertsSMS] (
    [IdAlertsSMS] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployeesAlerts] uniqueidentifier NULL,
    [phone] nvarchar(100) NULL,
    [message] nvarchar(max) NULL,
    [sent] bit NULL,
    [createdAt] datetime NULL
);

CREATE TABLE [AlertsType] (
    [IdAlertsType] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [Approvals] (
    [IdApprovals] uniqueidentifier NOT NULL PRIMARY KEY,
    [typeOfApproval] nvarchar(100) NULL,
    [idGeneral] uniqueidentifier NULL,
    [idEmployeesWhoApproved] nvarchar(max) NULL,
    [numberOfApprovals] int NULL,
    [levelOfApproval] int NULL,
    [approved] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [AptitudeExams] (
    [IdAptitudeExams] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [BioPhoto] (
    [IdBioPhoto] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [Breaks] (
    [IdBreaks] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdSchedules] uniqueidentifier NULL,
    [BreakType] uniqueidentifier NULL,
    [Duration] datetime NULL,
    [EntryHour] datetime NULL,
    [ExitHour] datetime NULL,
    [StartEntryHour] datetime NULL,
    [StopEntryHour] datetime NULL,
    [StartExitHour] datetime NULL,
    [StopExitHour] datetime NULL,
    [CountToRemoveLunchHour] bit NULL,
    [ProccessTimeAndMovs] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [BreakType] (
    [IdBreakType] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [DefaultDuration] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CanteenMenu] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [StartTime] datetime NULL,
    [EndTime] datetime NULL,
    [OnlyOnePlateType] bit NULL,
    [AllowSelectIndividualPlates] bit NULL,
    [ReservationsNeedToBeInWeekBefore] bit NULL,
    [DayOfWeekUntilAllowReservation] int NULL,
    [MinNumberDaysToMakeReservation] int NULL,
    [MinNumberOfDaysToCancel] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CanteenMenuPlates] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdCanteenMenu] uniqueidentifier NULL,
    [IdCanteenPlates] uniqueidentifier NULL,
    [Date] datetime NULL,
    [SubmenuNumber] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CanteenMenuReservations] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdCanteenMenuPlates] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [DateReservation] datetime NULL,
    [Canceled] bit NULL,
    [DateCancel] datetime NULL,
    [CheckIn] bit NULL,
    [DateCheckIn] datetime NULL,
    [SendPhc] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CanteenMovements] (
    [IdCanteenMovements] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [Date] datetime NULL,
    [TypeMovement] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CanteenPlates] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdCanteenPlatesType] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CanteenPlatesType] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdFather] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CareerFunctions] (
    [IdCareerFunctions] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [City] (
    [IdCity] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CloudService] (
    [IdCloudService] uniqueidentifier NOT NULL PRIMARY KEY,
    [idCloudServiceType] uniqueidentifier NULL,
    [time] nvarchar(50) NULL,
    [date] datetime NULL,
    [active] bit NULL,
    [repeat] bit NULL,
    [daysToRepeat] nvarchar(100) NULL,
    [numberDaysBack] int NULL,
    [repeatTime] bit NULL,
    [timeToRepeat] nvarchar(50) NULL,
    [repeatDuration] nvarchar(50) NULL,
    [allEmployees] bit NULL,
    [companyCode] nvarchar(100) NULL,
    [onlyFromLastExport] bit NULL,
    [fileName] nvarchar(500) NULL,
    [sqlInstance] nvarchar(200) NULL,
    [sqlDatabase] nvarchar(200) NULL,
    [sqlLogin] nvarchar(200) NULL,
    [sqlPass] nvarchar(200) NULL,
    [apiUrl] nvarchar(500) NULL,
    [oneTimePerMonth] bit NULL,
    [dayOfMonth] int NULL,
    [nextRun] datetime NULL,
    [lastRun] datetime NULL,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [CloudServiceEmployees] (
    [IdCloudServiceEmployees] uniqueidentifier NOT NULL PRIMARY KEY,
    [idCloudService] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL
);

CREATE TABLE [CloudServiceTask] (
    [idCloudServiceTask] uniqueidentifier NOT NULL PRIMARY KEY,
    [idCloudService] uniqueidentifier NULL,
    [delete] bit NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [CloudServiceType] (
    [IdCloudServiceType] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Commands] (
    [idCommands] uniqueidentifier NOT NULL PRIMARY KEY,
    [command] nvarchar(max) NULL,
    [serialNumber] nvarchar(100) NULL,
    [idDevice] uniqueidentifier NULL,
    [idUser] uniqueidentifier NULL,
    [createdAt] datetime NULL
);

CREATE TABLE [CommandsDevices] (
    [IdCommandsDevices] uniqueidentifier NOT NULL PRIMARY KEY,
    [idDevices] uniqueidentifier NULL,
    [idCommandsDevicesType] uniqueidentifier NULL,
    [parameters] nvarchar(max) NULL,
    [idUsers] uniqueidentifier NULL,
    [description] nvarchar(max) NULL,
    [createdAt] datetime NULL
);

CREATE TABLE [CommandsDevicesType] (
    [IdCommandsDevicesType] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [CompensatoryBreakManualAdjustments] (
    [IdCompensatoryBreakManualAdjustments] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [Date] datetime NULL,
    [Balance] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ConstructionCostCenter] (
    [IdConstructionCostCenter] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdConstruction] uniqueidentifier NULL,
    [IdCostCenter] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ConstructionDevices] (
    [IdConstructionDevice] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdConstruction] uniqueidentifier NULL,
    [IdDevice] uniqueidentifier NULL,
    [BeginDate] datetime NULL,
    [EndDate] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ConstructionEmployees] (
    [IdConstructionEmployee] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdConstruction] uniqueidentifier NULL,
    [IdEmployee] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Constructions] (
    [IdConstructions] uniqueidentifier NOT NULL PRIMARY KEY,
    [Number] int NULL,
    [Name] nvarchar(255) NULL,
    [Place] nvarchar(max) NULL,
    [BeginDate] datetime NULL,
    [EndDate] datetime NULL,
    [IdCostCenter] uniqueidentifier NULL,
    [Active] bit NULL,
    [IdDepartment] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Contingent] (
    [IdContingent] uniqueidentifier NOT NULL PRIMARY KEY,
    [Code] nvarchar(255) NULL,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [CalcValues] int NULL,
    [FixedValue] float NULL,
    [Period] int NULL,
    [DaysOrHours] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Contracts] (
    [IdContract] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CostCenter] (
    [IdCostCenter] uniqueidentifier NOT NULL PRIMARY KEY,
    [Description] nvarchar(max) NULL,
    [IdParent] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [Code] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [CountPeopleRegister] (
    [idCountPeopleRegister] uniqueidentifier NOT NULL PRIMARY KEY,
    [idDevices] uniqueidentifier NULL,
    [date] datetime NULL,
    [total] int NULL
);

CREATE TABLE [Country] (
    [IdCountry] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [DatabaseEncrypted] (
    [idDatabaseEncrypted] uniqueidentifier NOT NULL PRIMARY KEY,
    [date] datetime NULL
);

CREATE TABLE [DatabaseVersion] (
    [version] nvarchar(50) NULL
);

CREATE TABLE [Department] (
    [IdDepartment] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdFather] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [Code] nvarchar(255) NULL,
    [Css] nvarchar(max) NULL,
    [MaxEmployeesInVacations] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Devices] (
    [IdDevices] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Location] nvarchar(max) NULL,
    [IpAddress] nvarchar(max) NULL,
    [Type] uniqueidentifier NULL,
    [Ethernet] bit NULL,
    [Password] int NULL,
    [Port] int NULL,
    [PortNumber] int NULL,
    [Number] int NULL,
    [BaundRate] int NULL,
    [GprsPort] int NULL,
    [TimerInterval] int NULL,
    [Enable] bit NULL,
    [SerialNumber] nvarchar(max) NULL,
    [Code] nvarchar(255) NULL,
    [IsGPRS] bit NULL,
    [VersionFingerPrint] int NULL,
    [DeviceTimeZone] int NULL,
    [CommunicationLogin] nvarchar(max) NULL,
    [CommunicationPassword] nvarchar(max) NULL,
    [ImportFingerPrints] bit NULL,
    [ImportFaces] bit NULL,
    [BufferMode] bit NULL,
    [ReleaseTime] int NULL,
    [Button] bit NULL,
    [Adress] nvarchar(max) NULL,
    [Interval] int NULL,
    [Attenuator] int NULL,
    [EnrollNumber] int NULL,
    [ControlParkingLot] bit NULL,
    [ManualClosing] bit NULL,
    [AnvizMode] int NULL,
    [SupremaMode] int NULL,
    [IdCardType] uniqueidentifier NULL,
    [ProcessMoviment] bit NULL,
    [TimeOpen] int NULL,
    [AppId] int NULL,
    [NodeId] int NULL,
    [IsAdms] bit NULL,
    [IsTimeDevice] bit NULL,
    [IsAccessDevice] bit NULL,
    [EntryValue] real NULL,
    [LastCommunication] datetime NULL,
    [ImportPalm] bit NULL,
    [DeleteMovimentsAfterImport] bit NULL,
    [Antipassback] int NULL,
    [InbioEventTrigger] int NULL,
    [IdCostCenter] uniqueidentifier NULL,
    [IntegrationDevice] uniqueidentifier NULL,
    [LastEmailSend] datetime NULL,
    [IsIntegrated] bit NULL,
    [PushVersion] nvarchar(max) NULL,
    [IdDevicesTypeModel] uniqueidentifier NULL,
    [IdDevicesTypeBrand] uniqueidentifier NULL,
    [UseGroups] bit NULL,
    [IdMovimentsDirection] uniqueidentifier NULL,
    [MultiBioData] nvarchar(max) NULL,
    [MultiBioPhoto] nvarchar(max) NULL,
    [MultiBioVersion] nvarchar(max) NULL,
    [NeedCardConversion] bit NULL,
    [NeedSentTwoCards] bit NULL,
    [NumberToAddTwoCards] int NULL,
    [AllMovsTimeAndAccess] bit NULL,
    [AddHoursInDaylightSavings] int NULL,
    [LedPanelWindows] int NULL,
    [LedPanelWidth] int NULL,
    [LedPanelHeight] int NULL,
    [DefaultTimeZones] uniqueidentifier NULL,
    [SupremaDoorName] nvarchar(255) NULL,
    [SupremaDoorOpenTime] int NULL,
    [SupremaAuthTimeout] int NULL,
    [SupremaAuthMode] nvarchar(max) NULL,
    [SupremaDoorRelay] int NULL,
    [SupremaUseFullAccess] bit NULL,
    [SupremaUseServerMatching] bit NULL,
    [ValueAddInSummerTime] int NULL,
    [TimezonePushDevices] int NULL,
    [OnlyOperationsNotCompleted] bit NULL,
    [NumberLinesPerPageTemplateDynamic] int NULL,
    [SecondsLinesSwitchTemplateDynamic] int NULL,
    [TimeAndAccessMovementDefinedInDevice] bit NULL,
    [ExclusiveTaskDevice] bit NULL,
    [TemplateStatic] nvarchar(max) NULL,
    [TemplateDynamic] nvarchar(max) NULL,
    [SecondsToIgnoreMovementsFromIntegrationDevice] int NULL,
    [UseHttps] bit NULL,
    [LedPanelTextColor] nvarchar(max) NULL,
    [LedPanelFont] int NULL,
    [SupremaExitButtonPort] int NULL,
    [SupremaExitButtonSwitchType] int NULL,
    [DescriptionOfHtml] nvarchar(max) NULL,
    [FleetActive] bit NULL,
    [FleetURL] nvarchar(max) NULL,
    [FleetUsername] nvarchar(max) NULL,
    [FleetPassword] nvarchar(max) NULL,
    [FleetImei] nvarchar(max) NULL,
    [SupremaTimezone] int NULL,
    [SupremaUserEx] bit NULL,
    [SupremaSyncTime] bit NULL,
    [IdCostCenterAffectation] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [DevicesType] (
    [IdDevicesType] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [DevicesTypeBrand] (
    [IdDevicesTypeBrand] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [DevicesTypeModel] (
    [IdDevicesTypeModel] uniqueidentifier NOT NULL PRIMARY KEY,
    [idDevicesTypeBrand] uniqueidentifier NULL,
    [type] nvarchar(50) NULL,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Documents] (
    [IdDocuments] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [DocumentsType] (
    [IdDocumentsType] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeeProfile] (
    [idEmployeeProfile] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdProfile] uniqueidentifier NULL,
    [DataInit] datetime NULL,
    [DataEnd] datetime NULL,
    [DeletedAt] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL
);

CREATE TABLE [Employees] (
    [IdEmployees] uniqueidentifier NOT NULL PRIMARY KEY,
    [Number] int NULL,
    [Name] nvarchar(255) NULL,
    [DateBirth] nvarchar(max) NULL,
    [Gender] int NULL,
    [IdDepartment] uniqueidentifier NULL,
    [IdProfile] uniqueidentifier NULL,
    [FiscalNumber] nvarchar(max) NULL,
    [IdentityTicket] nvarchar(max) NULL,
    [IdentityTicketDate] nvarchar(max) NULL,
    [IdentityTicketCity] uniqueidentifier NULL,
    [PassportNumber] nvarchar(max) NULL,
    [PassportCountry] uniqueidentifier NULL,
    [JoinDate] nvarchar(max) NULL,
    [Nationality] uniqueidentifier NULL,
    [Address] nvarchar(max) NULL,
    [PostalCode] nvarchar(max) NULL,
    [CompanyMobilePhone] nvarchar(max) NULL,
    [City] uniqueidentifier NULL,
    [Country] uniqueidentifier NULL,
    [PersonalHousePhone] nvarchar(max) NULL,
    [PersonalMobilePhone] nvarchar(max) NULL,
    [PersonalEmail] nvarchar(max) NULL,
    [CompanyPhone] nvarchar(max) NULL,
    [CompanyEmail] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [Photo] nvarchar(max) NULL,
    [EmergencyName1] nvarchar(max) NULL,
    [EmergencyPhone1] nvarchar(max) NULL,
    [EmergencyName2] nvarchar(max) NULL,
    [EmergencyPhone2] nvarchar(max) NULL,
    [BloodType] nvarchar(max) NULL,
    [Enable] bit NULL,
    [OldEmployee] bit NULL,
    [Notes] nvarchar(max) NULL,
    [SocialSecurity] nvarchar(max) NULL,
    [IdAcademicDegree] uniqueidentifier NULL,
    [WorkType] nvarchar(max) NULL,
    [DeviceName] nvarchar(255) NULL,
    [DevicePrivilege] int NULL,
    [MinWeekHours] nvarchar(max) NULL,
    [RhEmployeeNumber] nvarchar(max) NULL,
    [Imported] int NULL,
    [Initials] nvarchar(max) NULL,
    [Showdata] int NULL,
    [MaritalStatus] int NULL,
    [VigilantNumber] int NULL,
    [IdScalesServices] uniqueidentifier NULL,
    [IdEmployeePreferences] uniqueidentifier NULL,
    [Nib] nvarchar(max) NULL,
    [TypeID1] int NULL,
    [TypeID2] int NULL,
    [DependenceNumber] nvarchar(max) NULL,
    [IdSuperior] uniqueidentifier NULL,
    [RemoveLunchHour] int NULL,
    [YearVacationDays] int NULL,
    [ActiveDirName] nvarchar(255) NULL,
    [RecicleDate] datetime NULL,
    [IdGrupoProfissional] uniqueidentifier NULL,
    [DescGrupoProfissional] nvarchar(max) NULL,
    [Quadro] bit NULL,
    [Deleted] bit NULL,
    [WorkCity] uniqueidentifier NULL,
    [HasAccess] bit NULL,
    [Deficiency] int NULL,
    [RemoveLunchHourWithoutMoviments] int NULL,
    [Price] nvarchar(max) NULL,
    [HoursPackage] int NULL,
    [Nib2] nvarchar(max) NULL,
    [Nib3] nvarchar(max) NULL,
    [Nib4] nvarchar(max) NULL,
    [IgnoreHolidays] bit NULL,
    [PublicFunctionJoinDate] nvarchar(max) NULL,
    [ProfessionalSituation] nvarchar(max) NULL,
    [NumberProfessionalSituation] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [PaymentDate] nvarchar(max) NULL,
    [Auxiliar] nvarchar(max) NULL,
    [DeviceNumber] nvarchar(max) NULL,
    [IgnoreExtraHours] bit NULL,
    [TaskManagementDifferentValue] int NULL,
    [TaskManagementIndexType] int NULL,
    [TaskManagementIndexValue] real NULL,
    [TypeOfApproval] int NULL,
    [LunchAllowed] int NULL,
    [LunchEntryAllowed] int NULL,
    [DifferentPackageHoursConfigurations] int NULL,
    [DifferentParameters] int NULL,
    [AllowAllZones] int NULL,
    [AllowAllTasks] int NULL,
    [CompanyNumber] nvarchar(max) NULL,
    [IdCostCenter] uniqueidentifier NULL,
    [PharmaceuticalAssociationRegistrationNumber] nvarchar(max) NULL,
    [PharmaceuticalAssociationProfessionalCard] nvarchar(max) NULL,
    [InsuranceType] nvarchar(max) NULL,
    [InsuranceCompany] nvarchar(max) NULL,
    [InsurancePolicy] nvarchar(max) NULL,
    [InsuranceStartDate] nvarchar(max) NULL,
    [InsuranceEndDate] nvarchar(max) NULL,
    [CompanyName] nvarchar(max) NULL,
    [ExitDate] nvarchar(max) NULL,
    [DifferentTypeExtraHours] bit NULL,
    [A1] datetime NULL,
    [Dislocated] bit NULL,
    [IsPensioner] bit NULL,
    [IsDeceased] bit NULL,
    [Measure] nvarchar(max) NULL,
    [MeasureDescription] nvarchar(max) NULL,
    [HumanResourcesArea] nvarchar(max) NULL,
    [HumanResourcesAreaDescription] nvarchar(max) NULL,
    [HumanResourcesSubarea] nvarchar(max) NULL,
    [HumanResourcesSubareaDescription] nvarchar(max) NULL,
    [EmployeeGroup] nvarchar(max) NULL,
    [EmployeeGroupDescription] nvarchar(max) NULL,
    [EmployeeSubgroup] nvarchar(max) NULL,
    [EmployeeSubgroupDescription] nvarchar(max) NULL,
    [ProcessingArea] nvarchar(max) NULL,
    [ProcessingAreaDescription] nvarchar(max) NULL,
    [Position] nvarchar(max) NULL,
    [PositionDescription] nvarchar(max) NULL,
    [Profession] nvarchar(max) NULL,
    [ProfessionDescription] nvarchar(max) NULL,
    [AllowAllDocumentsType] bit NULL,
    [FixedCostCenter] bit NULL,
    [needConfirmData] bit NULL,
    [syncDatabase] nvarchar(max) NULL
);

CREATE TABLE [EmployeesActivations] (
    [idEmployeesActivations] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [activation] nvarchar(200) NULL,
    [startDate] datetime NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesAlerts] (
    [IdEmployeesAlerts] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idAlertType] uniqueidentifier NULL,
    [lastProcess] datetime NULL,
    [sendToEmployees] bit NULL,
    [sendToEmployeesSMS] bit NULL,
    [employeesSubjectTemplate] nvarchar(max) NULL,
    [employeesBodyTemplate] nvarchar(max) NULL,
    [sendToSuperior] bit NULL,
    [sendToSuperiorSMS] bit NULL,
    [superiorSubjectTemplate] nvarchar(max) NULL,
    [superiorBodyTemplate] nvarchar(max) NULL,
    [sendToSpecificEmail] nvarchar(max) NULL,
    [sendToSpecificSMS] nvarchar(max) NULL,
    [mergeEmailsIntoOne] bit NULL,
    [properties] nvarchar(max) NULL,
    [onlySendIfEmployeeHasFingerPrint] bit NULL
);

CREATE TABLE [EmployeesAptitudeExams] (
    [IdEmployeesAptitudeExams] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [idAptitudeExams] uniqueidentifier NULL,
    [date] datetime NULL,
    [examDate] datetime NULL,
    [description] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesAutomaticInsOuts] (
    [IdEmployeesAutomaticInsOuts] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [accordingToSchedule] int NULL,
    [movimentType] nvarchar(100) NULL,
    [time] nvarchar(50) NULL,
    [beginDate] datetime NULL,
    [endDate] datetime NULL,
    [active] int NULL,
    [repeat] int NULL,
    [daysToRepeat] nvarchar(100) NULL,
    [lastRun] datetime NULL,
    [onlyAddIfHaveMovements] bit NULL,
    [randomTime] datetime NULL,
    [addBreakMovements] bit NULL,
    [addEntryExitMovements] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesBioPhoto] (
    [IdEmployeesBioPhoto] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [EmployeesCareerFunctions] (
    [IdEmployeesCareerFunctions] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [idCareerFunctions] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesComplaints] (
    [idEmployeesComplaints] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [date] datetime NULL,
    [value] float NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesContingent] (
    [IdEmployeesContingent] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idContingent] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [calcValues] int NULL,
    [fixedValue] float NULL,
    [period] int NULL,
    [daysOrHours] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesContingentValues] (
    [IdEmployeeContingentValues] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployeeContingent] uniqueidentifier NULL,
    [IdEmployee] uniqueidentifier NULL,
    [IdContingent] uniqueidentifier NULL,
    [BalanceDays] real NULL,
    [BalanceHours] real NULL,
    [UsedDays] real NULL,
    [UsedHours] real NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [Manual] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesContracts] (
    [IdEmployeesContracts] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [idContract] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesCostCenter] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdCostCenter] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesCostCenterAllocation] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdCostCenter] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [Percentage] int NULL,
    [ManualChange] bit NULL,
    [Approved] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesDataChanged] (
    [IdEmployeesDataChanged] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [OldValue] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    [Approved] bit NULL,
    [IdUsers] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesDocuments] (
    [idEmployeesDocuments] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [name] nvarchar(500) NULL,
    [path] nvarchar(1000) NULL,
    [documentBytes] varbinary(max) NULL,
    [expirationDate] datetime NULL,
    [idDocumentsType] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesDocumentsType] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdDocumentsType] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesFace] (
    [IdEmployeeFace] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdFace] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesFaceVisibleLight] (
    [IdEmployeesFaceVisibleLight] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [IdFaceVisibleLight] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesFingerPrint] (
    [IdEmployeesFingerPrint] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [IdFingerPrint] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesInGPRS] (
    [idEmployeesInGPRS] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL
);

CREATE TABLE [EmployeesInMobile] (
    [idEmployeesInMobile] uniqueidentifier NOT NULL PRIMARY KEY,
    [idDevices] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL
);

CREATE TABLE [EmployeeSkill] (
    [IdEmployeeSkill] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdSkill] uniqueidentifier NULL,
    [DateEnd] datetime NULL,
    [RecicleDate] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesMonthBalance] (
    [IdEmployeesMonthBalance] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [Balance] int NULL,
    [Month] int NULL,
    [Year] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesNotAllowVacations] (
    [IdEmployeesNotAllowVacations] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesOperationalSkills] (
    [IdEmployeesOperationalSkills] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [idSkill] uniqueidentifier NULL,
    [date] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesParameters] (
    [idEmployeesParameters] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [name] nvarchar(200) NULL,
    [value] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesPicture] (
    [IdEmployeePicture] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [ImageName] nvarchar(255) NULL,
    [ImageBytes] varbinary(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesProofOfLife] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [DateProofOfLife] datetime NULL,
    [DateNextProofOfLife] datetime NULL,
    [DateRealProofOfLife] datetime NULL,
    [Readed] bit NULL,
    [Coordinates] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [notes] nvarchar(max) NULL,
    [valid] bit NULL
);

CREATE TABLE [EmployeesRfidCards] (
    [IdEmployeesRfidCards] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [IdRfidCards] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesSalary] (
    [IdEmployeesSalary] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdSalaryType] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [Date] datetime NULL,
    [Value] real NULL,
    [DocumentName] nvarchar(255) NULL,
    [DocumentBytes] varbinary(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesScalesServices] (
    [IdEmployeeScaleService] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdScaleService] uniqueidentifier NULL,
    [Percentage] int NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesTaskManagement] (
    [IdEmployeesTaskManagement] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdTaskManagement] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesTaskManagementIndex] (
    [idEmployeesTaskManagementIndex] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idTaskManagement] uniqueidentifier NULL,
    [taskManagementIndexType] int NULL,
    [taskManagementIndexValue] float NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesTimeZones] (
    [idEmployeesTimeZones] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesTypeExtraHours] (
    [IdEmployeesTypeExtraHours] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdTypeExtraHours] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [Code] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [Factor] decimal(18,4) NULL,
    [NumberHours] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeeSuperior] (
    [IdEmployeeSuperior] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdEmployeesSuperior] uniqueidentifier NULL,
    [TypeOfLevel] nvarchar(max) NULL,
    [Level] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeesWorkFunctions] (
    [idEmployeesWorkFunctions] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idWorkFunctions] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [EmployeesZones] (
    [IdEmployeesZones] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdZones] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [EmployeeWarnings] (
    [IdEmployeeWarning] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdWarning] uniqueidentifier NULL,
    [Readed] bit NULL,
    [Active] int NULL,
    [DateReaded] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Exceptions] (
    [IdException] uniqueidentifier NOT NULL PRIMARY KEY,
    [Date] datetime NULL,
    [Day] int NULL,
    [Month] int NULL,
    [Year] int NULL,
    [IdEmployee] uniqueidentifier NULL,
    [IdMoviment] uniqueidentifier NULL,
    [ExceptionType] uniqueidentifier NULL,
    [Priority] int NULL,
    [Trated] bit NULL,
    [Ignored] bit NULL,
    [Comments] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ExceptionType] (
    [IdExceptionType] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ExtraHours] (
    [IdExtraHour] uniqueidentifier NOT NULL PRIMARY KEY,
    [Date] datetime NULL,
    [Quantity] decimal(18,4) NULL,
    [DateOfProccess] datetime NULL,
    [IdTypeExtraHour] uniqueidentifier NULL,
    [IdEmployee] uniqueidentifier NULL,
    [IdTypeExtraHourByCountry] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Face] (
    [IdFace] uniqueidentifier NOT NULL PRIMARY KEY,
    [Index] int NULL,
    [Active] bit NULL,
    [TemplateBytes] varbinary(max) NULL,
    [NumOfTemplate] int NULL,
    [Flag] int NULL,
    [ImageLen] int NULL,
    [Template] nvarchar(max) NULL,
    [ImageData] varbinary(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [FaceVisibleLight] (
    [IdFaceVisibleLight] uniqueidentifier NOT NULL PRIMARY KEY,
    [Index] int NULL,
    [Active] bit NULL,
    [Template] nvarchar(max) NULL,
    [TemplateBytes] varbinary(max) NULL,
    [MajorVer] int NULL,
    [MinorVer] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [FingerPrint] (
    [IdFingerPrint] uniqueidentifier NOT NULL PRIMARY KEY,
    [Index] int NULL,
    [Active] bit NULL,
    [Template] nvarchar(max) NULL,
    [IdFingerPrintType] uniqueidentifier NULL,
    [Password] int NULL,
    [TemplateBytes] varbinary(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [FingerPrintType] (
    [IdFingerPrintType] uniqueidentifier NOT NULL PRIMARY KEY,
    [FingerTypeName] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Functions] (
    [IdFunctions] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [FunctionsRoles] (
    [IdFunctionRole] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdFunction] uniqueidentifier NULL,
    [IdRole] uniqueidentifier NULL,
    [System] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [idFunctions] uniqueidentifier NULL,
    [idRoles] uniqueidentifier NULL
);

CREATE TABLE [GprsMoviments] (
    [idGprsMoviments] uniqueidentifier NOT NULL PRIMARY KEY,
    [userID] nvarchar(50) NULL,
    [checktime] datetime NULL,
    [checktype] nvarchar(50) NULL,
    [verifycode] nvarchar(50) NULL,
    [sensorID] nvarchar(100) NULL,
    [memoInfo] nvarchar(max) NULL,
    [workCode] nvarchar(50) NULL,
    [machine] nvarchar(50) NULL,
    [trated] bit NULL,
    [ignored] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Groups] (
    [IdGroup] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Code] nvarchar(255) NULL,
    [IdResp] uniqueidentifier NULL,
    [Base] nvarchar(max) NULL,
    [Enable] bit NULL,
    [Description] nvarchar(max) NULL,
    [DailyEntries] int NULL,
    [WeekEntries] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Holidays] (
    [IdHolidays] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [Day] int NULL,
    [Month] int NULL,
    [Year] int NULL,
    [Fixed] bit NULL,
    [HalfDay] bit NULL,
    [HolidayCity] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [HoursPackage] (
    [IdHoursPackage] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [Date] datetime NULL,
    [Month] int NULL,
    [Year] int NULL,
    [Balance] real NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [HoursPackageManualAdjustments] (
    [idHoursPackageManualAdjustments] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [month] int NULL,
    [year] int NULL,
    [balance] int NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [HoursPackageRealTime] (
    [idHoursPackageRealTime] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [idTypeHourPackageReal] uniqueidentifier NULL,
    [date] datetime NULL,
    [nMinutes] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [HoursPackageRealTimeResume] (
    [idHoursPackageRealTimeResume] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [idTypeHourPackageReal] uniqueidentifier NULL,
    [nMinutes] int NULL,
    [date] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [HoursPackageReasonsConfigurations] (
    [IdHoursPackageReasonsConfigurations] uniqueidentifier NOT NULL PRIMARY KEY,
    [idReasons] uniqueidentifier NULL,
    [numberMinutes] int NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [HoursPackageResume] (
    [idHoursPackageResume] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployee] uniqueidentifier NULL,
    [date] datetime NULL,
    [total] int NULL,
    [totalManual] int NULL,
    [approved] bit NULL,
    [idTypeHourPackageReal] uniqueidentifier NULL,
    [justificationByEmployee] bit NULL,
    [notesByEmployee] nvarchar(max) NULL,
    [locked] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Machines] (
    [idMachines] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL
);

CREATE TABLE [MailBox] (
    [IdMailBox] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [idAlertsType] nvarchar(100) NULL,
    [date] datetime NULL,
    [message] nvarchar(max) NULL,
    [forSuperiors] bit NULL,
    [createdAt] datetime NULL
);

CREATE TABLE [MaterialRequestFiles] (
    [IdMaterialRequestFiles] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [MaterialRequestMessages] (
    [IdMaterialRequestMessages] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [MaterialRequestOptions] (
    [IdMaterialRequestOptions] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [enable] bit NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [MaterialRequests] (
    [IdMaterialRequests] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [MonthSchedules] (
    [idMonthSchedules] uniqueidentifier NOT NULL PRIMARY KEY,
    [Day1] uniqueidentifier NULL,
    [Day2] uniqueidentifier NULL,
    [Day3] uniqueidentifier NULL,
    [Day4] uniqueidentifier NULL,
    [Day5] uniqueidentifier NULL,
    [Day6] uniqueidentifier NULL,
    [Day7] uniqueidentifier NULL,
    [Day8] uniqueidentifier NULL,
    [Day9] uniqueidentifier NULL,
    [Day10] uniqueidentifier NULL,
    [Day11] uniqueidentifier NULL,
    [Day12] uniqueidentifier NULL,
    [Day13] uniqueidentifier NULL,
    [Day14] uniqueidentifier NULL,
    [Day15] uniqueidentifier NULL,
    [Day16] uniqueidentifier NULL,
    [Day17] uniqueidentifier NULL,
    [Day18] uniqueidentifier NULL,
    [Day19] uniqueidentifier NULL,
    [Day20] uniqueidentifier NULL,
    [Day21] uniqueidentifier NULL,
    [Day22] uniqueidentifier NULL,
    [Day23] uniqueidentifier NULL,
    [Day24] uniqueidentifier NULL,
    [Day25] uniqueidentifier NULL,
    [Day26] uniqueidentifier NULL,
    [Day27] uniqueidentifier NULL,
    [Day28] uniqueidentifier NULL,
    [Day29] uniqueidentifier NULL,
    [Day30] uniqueidentifier NULL,
    [Day31] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Moviments] (
    [IdMoviments] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [Date] datetime NULL,
    [Day] int NULL,
    [Month] int NULL,
    [Year] int NULL,
    [MovimentType] uniqueidentifier NULL,
    [Device] uniqueidentifier NULL,
    [Photo] nvarchar(max) NULL,
    [Justification] nvarchar(max) NULL,
    [IdUser] uniqueidentifier NULL,
    [WorkCode] nvarchar(255) NULL,
    [AprovmentLevel] int NULL,
    [Ignored] bit NULL,
    [JustificationObs] nvarchar(max) NULL,
    [DateAdd] datetime NULL,
    [InsertType] int NULL,
    [Latitude] float NULL,
    [Longitude] float NULL,
    [AutomaticInOut] int NULL,
    [Approved] bit NULL,
    [InfoString] nvarchar(max) NULL,
    [IdDoor] uniqueidentifier NULL,
    [IdMovimentsDirection] uniqueidentifier NULL,
    [DoorID] int NULL,
    [IsTimeMoviment] bit NULL,
    [IsAccessMoviment] bit NULL,
    [ApprovedBySuperior] bit NULL,
    [EventType] int NULL,
    [DescriptionA] nvarchar(max) NULL,
    [DescriptionB] nvarchar(max) NULL,
    [DescriptionC] nvarchar(max) NULL,
    [DescriptionD] nvarchar(max) NULL,
    [DescriptionE] nvarchar(max) NULL,
    [IgnoreToBreakTime] bit NULL,
    [ManuallyClassified] bit NULL,
    [IdUserJust] uniqueidentifier NULL,
    [StreetName] nvarchar(255) NULL,
    [IdZones] uniqueidentifier NULL,
    [SentToEticadata] bit NULL,
    [DriveMovement] bit NULL,
    [idTaskManagement] uniqueidentifier NULL,
    [Exported] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [idEmployees] uniqueidentifier NULL,
    [trated] bit NULL,
    [fromMobile] bit NULL
);

CREATE TABLE [MovimentsFromDevice] (
    [IdMovimentsFromDevice] uniqueidentifier NOT NULL DEFAULT NEWID() PRIMARY KEY,
    [IdDevices] uniqueidentifier NULL,
    [DwEnrollNumber] nvarchar(max) NULL,
    [DwVerifyMode] int NULL,
    [DwInOUTMode] int NULL,
    [DwWorkCode] nvarchar(255) NULL,
    [DwDate] datetime NULL,
    [DoorID] nvarchar(max) NULL,
    [TnaEvent] nvarchar(max) NULL,
    [EventType] nvarchar(max) NULL,
    [Imported] bit NULL,
    [Description] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL
);

CREATE TABLE [MovimentsLogs] (
    [idMovimentsLogs] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [date] datetime NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [accessMethod] int NULL,
    [idDevice] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [MovimentsReasons] (
    [IdMovimentsReasons] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [MovimentsSuggested] (
    [idMovimentsSuggested] uniqueidentifier NOT NULL PRIMARY KEY,
    [date] datetime NULL,
    [idEmployees] uniqueidentifier NULL,
    [movimentType] uniqueidentifier NULL,
    [idException] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [MovimentsType] (
    [idMovimentsType] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Nationality] (
    [IdNationality] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [News] (
    [IdNews] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [description] nvarchar(max) NULL,
    [idNewsType] uniqueidentifier NULL,
    [start] datetime NULL,
    [stop] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [NewsType] (
    [IdNewsType] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [OperationalRequirements] (
    [IdOperationalRequirements] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [OperationalRequirementsService] (
    [idOperationalRequirementsService] uniqueidentifier NOT NULL PRIMARY KEY,
    [idOperationalRequirements] uniqueidentifier NULL,
    [idService] uniqueidentifier NULL
);

CREATE TABLE [Palm] (
    [IdPalm] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [Parameters] (
    [IdParameters] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [value] nvarchar(max) NULL,
    [defaultValue] nvarchar(max) NULL
);

CREATE TABLE [PcMovementsTemp] (
    [idPcMovementsTemp] uniqueidentifier NOT NULL PRIMARY KEY,
    [hora] datetime NULL,
    [movementType] int NULL,
    [idDevice] uniqueidentifier NULL,
    [enrollNumber] int NULL,
    [obs] nvarchar(max) NULL,
    [activeDirName] nvarchar(200) NULL,
    [imported] bit NULL
);

CREATE TABLE [Profile] (
    [IdProfile] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [description] nvarchar(500) NULL,
    [workType] nvarchar(50) NULL,
    [code] nvarchar(50) NULL,
    [availableToAllDepartments] bit NULL,
    [enabled] bit NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [ProfileDepartments] (
    [IdProfileDepartments] uniqueidentifier NOT NULL DEFAULT NEWID() PRIMARY KEY,
    [IdProfile] uniqueidentifier NULL,
    [IdDepartment] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ProfileMonthSchedules] (
    [idProfileMonthSchedules] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdProfile] uniqueidentifier NULL,
    [Year] int NULL,
    [Month] int NULL,
    [IdMonthSchedules] uniqueidentifier NULL,
    [DeletedAt] datetime NULL,
    [createdAt] datetime NULL
);

CREATE TABLE [Reasons] (
    [IdReasons] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Abbreviation] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Code] nvarchar(255) NULL,
    [BackColor] nvarchar(max) NULL,
    [TextColor] nvarchar(max) NULL,
    [WorkDays] int NULL,
    [MinDuration] int NULL,
    [MaxDuration] int NULL,
    [CalendarDays] int NULL,
    [NeedContingent] int NULL,
    [CountAbsenteeism] int NULL,
    [DiscountFromExpectedHours] int NULL,
    [AdjustFixedPeriod] int NULL,
    [SeparateFixedPeriod] int NULL,
    [DiscountFromPackageHours] int NULL,
    [DiscountFromVacations] int NULL,
    [CountAsPresence] int NULL,
    [CountToMealAllowance] int NULL,
    [DiscountFromSalary] bit NULL,
    [JustifiedAbsences] bit NULL,
    [DiscountMealAllowance] bit NULL,
    [CountBalanceReport] bit NULL,
    [DiscountBalanceReport] bit NULL,
    [DiscountFromCompensatoryBreak] bit NULL,
    [DiscountFromVacationsNextYear] int NULL,
    [ShowInVacations] int NULL,
    [BackColorYellowExportGerhup] int NULL,
    [DifferentColorsWhenMovements] int NULL,
    [AlertsWhenMovements] int NULL,
    [AllowEditHours] bit NULL,
    [AddToEffectiveHours] int NULL,
    [CountToEffectiveHours] bit NULL,
    [IsExported] bit NULL,
    [BackColorWhenMovements] nvarchar(max) NULL,
    [TextColorWhenMovements] nvarchar(max) NULL,
    [StandardReason] bit NULL,
    [NumberOfApprovalsRequired] int NULL,
    [AllSuperiorLevels] bit NULL,
    [CustomApprovalLevels] nvarchar(max) NULL,
    [MinDurationMinutes] int NULL,
    [MaxDurationMinutes] int NULL,
    [GroupOnExport] bit NULL,
    [ExportedInDays] bit NULL,
    [DeleteVacationDay] bit NULL,
    [MandatoryAddJustificationDocument] bit NULL,
    [AbsenceTimeIsAddedToTheEffectiveHoursColumn] bit NULL,
    [AddAbsencesOnHolidaysIfHaveSchedule] bit NULL,
    [CountAsDayOff] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [ReasonsContingent] (
    [IdReasonsContingent] uniqueidentifier NOT NULL PRIMARY KEY,
    [idReasons] uniqueidentifier NULL,
    [idContingent] uniqueidentifier NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [RfidCards] (
    [IdRfidCards] uniqueidentifier NOT NULL PRIMARY KEY,
    [number] nvarchar(100) NULL,
    [active] bit NULL,
    [customID] nvarchar(100) NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Roles] (
    [IdRoles] uniqueidentifier NOT NULL PRIMARY KEY,
    [OnlyIsData] int NULL,
    [DeletedAt] datetime NULL,
    [name] nvarchar(200) NULL,
    [description] nvarchar(500) NULL,
    [timeRole] bit NULL,
    [accessRole] bit NULL
);

CREATE TABLE [SalaryType] (
    [IdSalaryType] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [Scale] (
    [idScale] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [Date] datetime NULL,
    [IdSchedules] uniqueidentifier NULL,
    [DeletedAt] datetime NULL,
    [idScalesServices] uniqueidentifier NULL,
    [createdAt] datetime NULL
);

CREATE TABLE [ScalesRules] (
    [IdScalesRules] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [ScalesServices] (
    [idScalesServices] uniqueidentifier NOT NULL PRIMARY KEY,
    [idFather] uniqueidentifier NULL,
    [name] nvarchar(200) NULL,
    [unitary] int NULL,
    [description] nvarchar(max) NULL,
    [minEmp] int NULL,
    [maxEmp] int NULL,
    [switchTimeLim] int NULL,
    [prefTimeLim] int NULL,
    [code] nvarchar(100) NULL,
    [abbre] nvarchar(100) NULL,
    [xmlRules] nvarchar(max) NULL,
    [idDepartment] uniqueidentifier NULL,
    [otherText] nvarchar(max) NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [clientName] nvarchar(200) NULL,
    [clientPhone] nvarchar(100) NULL,
    [clientMail] nvarchar(200) NULL,
    [servicePeriod] int NULL,
    [servType] nvarchar(100) NULL,
    [financeData] nvarchar(max) NULL,
    [contactPerson] nvarchar(200) NULL,
    [inspPeriod] nvarchar(100) NULL,
    [serviceLocal] nvarchar(500) NULL,
    [serviceResp] nvarchar(200) NULL,
    [characterizationPhysicalSpace] nvarchar(max) NULL,
    [deliverReport] nvarchar(200) NULL,
    [reportFrequency] nvarchar(200) NULL,
    [numberOfHoursPerWorkingDay] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [ScalesServicesRules] (
    [IdScalesServicesRules] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [ScalesServicesSchedules] (
    [idScalesServicesSchedules] uniqueidentifier NOT NULL PRIMARY KEY,
    [seg] bit NULL,
    [ter] bit NULL,
    [qua] bit NULL,
    [qui] bit NULL,
    [sex] bit NULL,
    [sab] bit NULL,
    [dom] bit NULL,
    [vFer] bit NULL,
    [fer] bit NULL,
    [aFer] bit NULL,
    [numberOfEmpl] int NULL,
    [numberOfHoursCompensation] int NULL,
    [idScalesServices] uniqueidentifier NULL,
    [idSchedules] uniqueidentifier NULL
);

CREATE TABLE [ScalesServicesSkills] (
    [idScalesServicesSkills] uniqueidentifier NOT NULL PRIMARY KEY,
    [idScalesServices] uniqueidentifier NULL,
    [idSkills] uniqueidentifier NULL
);

CREATE TABLE [Schedules] (
    [IdSchedules] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [MinWorkHours] datetime NULL,
    [EntryHour] datetime NULL,
    [ExitHour] datetime NULL,
    [StartEntryHour] datetime NULL,
    [StopEntryHour] datetime NULL,
    [StartExitHour] datetime NULL,
    [StopExitHour] datetime NULL,
    [Color] nvarchar(max) NULL,
    [MinEmpQuant] int NULL,
    [MaxEmpQuant] int NULL,
    [Abbreviation] nvarchar(max) NULL,
    [TextColor] nvarchar(max) NULL,
    [Isento] bit NULL,
    [ScaleSchedule] bit NULL,
    [IgnoreBreakHours] bit NULL,
    [WeekSchedule] bit NULL,
    [MinWeekWorkHours] datetime NULL,
    [HourToChangeDay] datetime NULL,
    [ScheduleOrder] int NULL,
    [Code] nvarchar(255) NULL,
    [StartPreviousDay] bit NULL,
    [Fixed1] bit NULL,
    [IsentoBreakTime] datetime NULL,
    [FixedStart1] datetime NULL,
    [FixedStop1] datetime NULL,
    [Fixed2] bit NULL,
    [FixedStart2] datetime NULL,
    [FixedStop2] datetime NULL,
    [NotDiscountBreakIfWorkLessThan] datetime NULL,
    [WeeklyComplementaryBreak] bit NULL,
    [WeeklyRequiredBreak] bit NULL,
    [AvailableToAllDepartments] bit NULL,
    [Enabled] bit NULL,
    [ToleranceWeekIsento] datetime NULL,
    [MinMonthWorkHours] datetime NULL,
    [ToleranceMonthIsento] datetime NULL,
    [MonthIsento] bit NULL,
    [CountAsNightHours] bit NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [SchedulesBreaks] (
    [IdSchedulesBreaks] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [SchedulesChanges] (
    [idSchedulesChanges] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [Date] datetime NULL,
    [IdScheduleAfter] uniqueidentifier NULL,
    [DeletedAt] datetime NULL,
    [idScheduleBefore] uniqueidentifier NULL,
    [comments] nvarchar(max) NULL,
    [status] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL
);

CREATE TABLE [SchedulesChangesRequest] (
    [idSchedulesChangesRequest] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployeesRequest] uniqueidentifier NULL,
    [idEmployeesTarget1] uniqueidentifier NULL,
    [idEmployeesTarget2] uniqueidentifier NULL,
    [idSchedulesEmployee1] uniqueidentifier NULL,
    [idSchedulesEmployee2] uniqueidentifier NULL,
    [date] datetime NULL,
    [status] int NULL,
    [statusSuperior] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SchedulesDepartments] (
    [IdSchedulesDepartments] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [ScheduleSequence] (
    [idScheduleSequence] uniqueidentifier NOT NULL PRIMARY KEY,
    [code] nvarchar(50) NULL,
    [name] nvarchar(200) NULL,
    [numberDays] int NULL,
    [enable] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SchedulingTasks] (
    [idSchedulingTasks] uniqueidentifier NOT NULL PRIMARY KEY,
    [idDevices] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [mondayTasks] nvarchar(max) NULL,
    [tuesdayTasks] nvarchar(max) NULL,
    [wednesdayTasks] nvarchar(max) NULL,
    [thursdayTasks] nvarchar(max) NULL,
    [fridayTasks] nvarchar(max) NULL,
    [saturdayTasks] nvarchar(max) NULL,
    [sundayTasks] nvarchar(max) NULL,
    [lastRun] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SchoolSchedules] (
    [IdSchoolSchedules] uniqueidentifier NOT NULL PRIMARY KEY,
    [idCostCenter] uniqueidentifier NULL,
    [number] nvarchar(50) NULL,
    [name] nvarchar(200) NULL,
    [courseNumber] nvarchar(50) NULL,
    [academicGroup] nvarchar(200) NULL,
    [matter] nvarchar(200) NULL,
    [startTime] datetime NULL,
    [endTime] datetime NULL,
    [classSection] nvarchar(200) NULL,
    [model] nvarchar(200) NULL,
    [course] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SchoolSchedulesScales] (
    [IdSchoolSchedulesScales] uniqueidentifier NOT NULL PRIMARY KEY,
    [idEmployees] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [mondaySchoolSchedules] nvarchar(max) NULL,
    [tuesdaySchoolSchedules] nvarchar(max) NULL,
    [wednesdaySchoolSchedules] nvarchar(max) NULL,
    [thursdaySchoolSchedules] nvarchar(max) NULL,
    [fridaySchoolSchedules] nvarchar(max) NULL,
    [saturdaySchoolSchedules] nvarchar(max) NULL,
    [sundaySchoolSchedules] nvarchar(max) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Sectors] (
    [idSectors] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SectorsDependents] (
    [IdSectorsDependents] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [SectorsMachines] (
    [IdSectorsMachines] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [Skills] (
    [IdSkills] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SSElement] (
    [idSSElement] uniqueidentifier NOT NULL PRIMARY KEY,
    [idScheduleSequence] uniqueidentifier NULL,
    [number] int NULL,
    [idSchedule] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Statistics] (
    [IdStatistics] uniqueidentifier NOT NULL PRIMARY KEY,
    [date] datetime NULL,
    [employeesIn] nvarchar(max) NULL,
    [employeesLate] nvarchar(max) NULL,
    [employeesLateOut] nvarchar(max) NULL,
    [employeesOnBreak] nvarchar(max) NULL,
    [employeesFault] nvarchar(max) NULL,
    [employeesVacation] nvarchar(max) NULL,
    [employeesAbsences] nvarchar(max) NULL,
    [employeesExtraHours] nvarchar(max) NULL,
    [connectedDevices] nvarchar(max) NULL,
    [employeesOthers] nvarchar(max) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SystemAudit] (
    [IdSystemAudit] uniqueidentifier NOT NULL PRIMARY KEY,
    [idUsers] uniqueidentifier NULL,
    [idSystemAuditType] uniqueidentifier NULL,
    [date] datetime NULL,
    [descriptionPT] nvarchar(max) NULL,
    [descriptionEN] nvarchar(max) NULL,
    [descriptionFR] nvarchar(max) NULL,
    [descriptionES] nvarchar(max) NULL,
    [app] nvarchar(100) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [SystemAuditType] (
    [IdSystemAuditType] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [resources] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagement] (
    [idTaskManagement] uniqueidentifier NOT NULL PRIMARY KEY,
    [code] nvarchar(100) NULL,
    [idFather] uniqueidentifier NULL,
    [barcodeNumber] nvarchar(100) NULL,
    [description] nvarchar(max) NULL,
    [observations] nvarchar(max) NULL,
    [taskManagementIndexType] int NULL,
    [plannedMinutes] int NULL,
    [priority] int NULL,
    [taskManagementIndexValue] float NULL,
    [idCostCenter] uniqueidentifier NULL,
    [orderNumber] nvarchar(100) NULL,
    [client] nvarchar(200) NULL,
    [startDate] datetime NULL,
    [location] nvarchar(200) NULL,
    [contact] nvarchar(200) NULL,
    [customField1] nvarchar(max) NULL,
    [customField2] nvarchar(max) NULL,
    [customField3] nvarchar(max) NULL,
    [customField4] nvarchar(max) NULL,
    [customField5] nvarchar(max) NULL,
    [customField6] nvarchar(max) NULL,
    [customField7] nvarchar(max) NULL,
    [customField8] nvarchar(max) NULL,
    [customField9] nvarchar(max) NULL,
    [customField10] nvarchar(max) NULL,
    [closedOnSgm] bit NULL,
    [name] nvarchar(200) NULL,
    [idEmployees] uniqueidentifier NULL,
    [nameDevice] nvarchar(200) NULL,
    [active] bit NULL,
    [ignoreToSgm] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagementEmployeesOrMachinesMovements] (
    [idTaskManagementEmployeesOrMachinesMovements] uniqueidentifier NOT NULL PRIMARY KEY,
    [idTaskManagement] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [idMachines] uniqueidentifier NULL,
    [idSectors] uniqueidentifier NULL,
    [idEmployeesThatStarted] uniqueidentifier NULL,
    [idEmployeesThatFinished] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [done] nvarchar(100) NULL,
    [onBreak] bit NULL,
    [approved] bit NULL,
    [normalHours] datetime NULL,
    [extraHours] datetime NULL,
    [breakHours] datetime NULL,
    [driveHours] datetime NULL,
    [observations] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagementMoviments] (
    [IdTaskManagementMoviments] uniqueidentifier NOT NULL PRIMARY KEY,
    [cardNumber] nvarchar(100) NULL,
    [taskNumber] nvarchar(100) NULL,
    [date] datetime NULL,
    [ip] nvarchar(100) NULL,
    [state] int NULL,
    [updatedAt] datetime NULL
);

CREATE TABLE [TaskManagementProduction] (
    [idTaskManagementProduction] uniqueidentifier NOT NULL PRIMARY KEY,
    [idTaskManagement] uniqueidentifier NULL,
    [idTaskManagementUnits] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [quantity] float NULL,
    [average] float NULL,
    [numberMinutes] float NULL,
    [indexProduction] float NULL,
    [packageHours] float NULL,
    [waste] float NULL,
    [countToPackageHours] bit NULL,
    [observations] nvarchar(max) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagementProductionUnfinished] (
    [idTaskManagementProductionUnfinished] uniqueidentifier NOT NULL PRIMARY KEY,
    [idTaskManagement] uniqueidentifier NULL,
    [idTaskManagementUnits] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [quantity] float NULL,
    [startDate] nvarchar(50) NULL,
    [endDate] nvarchar(50) NULL,
    [units] nvarchar(100) NULL,
    [taskManagementName] nvarchar(200) NULL,
    [name] nvarchar(200) NULL,
    [number] nvarchar(50) NULL,
    [parent] nvarchar(200) NULL,
    [pause] int NULL,
    [waste] float NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagementProductionUnfinishedTime] (
    [idTaskManagementProductionUnfinishedTime] uniqueidentifier NOT NULL PRIMARY KEY,
    [idTaskManagementProductionUnfinished] uniqueidentifier NULL,
    [startDate] nvarchar(50) NULL,
    [endDate] nvarchar(50) NULL,
    [finished] nvarchar(50) NULL
);

CREATE TABLE [TaskManagementProfile] (
    [IdTaskManagementProfile] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagementSectors] (
    [idTaskManagementSectors] uniqueidentifier NOT NULL PRIMARY KEY,
    [idTaskManagement] uniqueidentifier NULL,
    [idSectors] uniqueidentifier NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TaskManagementUnits] (
    [IdTaskManagementUnits] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [TeleworkPictures] (
    [IdTeleworkPictures] uniqueidentifier NOT NULL PRIMARY KEY
);

CREATE TABLE [TrackingRequests] (
    [IdTrackingRequest] uniqueidentifier NOT NULL PRIMARY KEY,
    [TypeOfTracking] nvarchar(max) NULL,
    [IdGeneral] uniqueidentifier NULL,
    [IdEmployeeRequest] uniqueidentifier NULL,
    [IdEmployeeWhoMadeTheRequest] uniqueidentifier NULL,
    [DateRequest] datetime NULL,
    [ApprovedRejected] nvarchar(max) NULL,
    [IdEmployeeApprovedRejected] nvarchar(max) NULL,
    [DateApprovedRejected] datetime NULL,
    [Deleted] nvarchar(max) NULL,
    [IdEmployeeDeleted] nvarchar(max) NULL,
    [DateDeleted] datetime NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Trainings] (
    [IdTraining] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [IdEmployee] uniqueidentifier NULL,
    [Area] nvarchar(max) NULL,
    [Initiative] nvarchar(max) NULL,
    [Schedule] nvarchar(max) NULL,
    [Entity] nvarchar(max) NULL,
    [DateTraining] datetime NULL,
    [NumberOfHours] int NULL,
    [Presence] bit NULL,
    [Efficiency] int NULL,
    [Certified] nvarchar(max) NULL,
    [Theme] nvarchar(max) NULL,
    [EntityName] nvarchar(255) NULL,
    [ValueTraining] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [TypeExtraHours] (
    [IdTypeExtraHours] uniqueidentifier NOT NULL PRIMARY KEY,
    [Code] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [Factor] decimal(18,4) NULL,
    [NumberHours] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [TypeExtraHoursByCountry] (
    [IdTypeExtraHoursByCountry] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdTypeExtraHours] uniqueidentifier NULL,
    [IdCountry] uniqueidentifier NULL,
    [Code] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [Factor] decimal(18,4) NULL,
    [NumberHours] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [TypeHoursPackageReal] (
    [IdTypeHourPackageReal] uniqueidentifier NOT NULL PRIMARY KEY,
    [Code] int NULL,
    [Description] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Users] (
    [IdUsers] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Email] nvarchar(max) NULL,
    [Username] nvarchar(max) NULL,
    [UsernameAD] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [Active] bit NULL,
    [Phone] nvarchar(max) NULL,
    [IdEmployees] uniqueidentifier NULL,
    [AutomaticApproval] bit NULL,
    [ChangePasswordNextLogin] bit NULL,
    [AdminApproval] int NULL,
    [Need2FA] bit NULL,
    [AllReasonsAvailable] bit NULL,
    [AllScalesAvailable] bit NULL,
    [AllSectorsAvailable] bit NULL,
    [AllowCloseTasks] bit NULL,
    [ShowAllTasks] bit NULL,
    [ShowAllSectorOnSectorsAddMovements] bit NULL,
    [NotAppearOnSectorsAddMovements] bit NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [UsersCostCenter] (
    [IdUsersCostCenter] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUsers] uniqueidentifier NULL,
    [IdCostCenter] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersDepartment] (
    [IdUsersDepartment] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUsers] uniqueidentifier NULL,
    [IdDepartment] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersDevices] (
    [IdUsersDevice] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUser] uniqueidentifier NULL,
    [IdDevice] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersFunctions] (
    [IdUserFunction] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUser] uniqueidentifier NULL,
    [IdFunction] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersInDevice] (
    [IdUsersInDevice] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdDevice] uniqueidentifier NULL,
    [IdEmployee] uniqueidentifier NULL,
    [DoorsInBio] int NULL,
    [Privilege] int NULL,
    [HasPassword] int NULL,
    [HasCard] int NULL,
    [HasFingerPrint] int NULL,
    [HasFace] int NULL,
    [HasPalm] int NULL,
    [Enable] int NULL,
    [Number] int NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersReasons] (
    [IdUsersReasons] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUsers] uniqueidentifier NULL,
    [IdReasons] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersRoles] (
    [IdUserRole] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUser] uniqueidentifier NULL,
    [IdRole] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [idUsers] uniqueidentifier NULL,
    [idRoles] uniqueidentifier NULL
);

CREATE TABLE [UsersScales] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUsers] uniqueidentifier NULL,
    [IdScalesServices] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersSectors] (
    [IdUsersSectors] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUsers] uniqueidentifier NULL,
    [IdSectors] uniqueidentifier NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [UsersVerificationCode] (
    [IdUsersVerificationCode] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdUsers] uniqueidentifier NULL,
    [Code] nvarchar(255) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [Vacations] (
    [IdVacations] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [Observations] nvarchar(max) NULL,
    [NumberDays] float NULL,
    [Approved] bit NULL,
    [TypeVacation] uniqueidentifier NULL,
    [IdVacationsImport] uniqueidentifier NULL,
    [IdVacationsType] uniqueidentifier NULL,
    [ApprovedByAdmin] bit NULL,
    [ApprovedBySuperior] bit NULL,
    [Old] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL
);

CREATE TABLE [VacationsConfiguration] (
    [IdVacationsConfiguration] uniqueidentifier NOT NULL PRIMARY KEY,
    [FirstYear] int NULL,
    [LastYear] int NULL,
    [NumberDaysToAdd] int NULL,
    [TwoDayForEachMonthOfWork] bit NULL,
    [OneDayForEachMonthOfWork] bit NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [VacationsResume] (
    [IdVacationResume] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [Year] int NULL,
    [Total] real NULL,
    [Used] real NULL,
    [Older] real NULL,
    [Code] nvarchar(255) NULL,
    [Notes] nvarchar(max) NULL,
    [OlderFixed] bit NULL,
    [ManualyClassified] bit NULL,
    [OlderApproved] bit NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [Visitors] (
    [idVisitors] uniqueidentifier NOT NULL PRIMARY KEY,
    [number] int NULL,
    [name] nvarchar(200) NULL,
    [company] nvarchar(200) NULL,
    [observations] nvarchar(max) NULL,
    [idDocuments] uniqueidentifier NULL,
    [docNumber] nvarchar(100) NULL,
    [password] nvarchar(100) NULL,
    [template] nvarchar(max) NULL,
    [allowAcess] bit NULL,
    [idUsers] uniqueidentifier NULL,
    [active] bit NULL,
    [gender] int NULL,
    [idCardProfile] uniqueidentifier NULL,
    [master] int NULL,
    [dateBirth] datetime NULL,
    [profession] nvarchar(200) NULL,
    [address] nvarchar(500) NULL,
    [fiscalNumber] nvarchar(100) NULL,
    [maritalStatus] nvarchar(100) NULL,
    [phone] nvarchar(100) NULL,
    [cellphone] nvarchar(100) NULL,
    [email] nvarchar(200) NULL,
    [protocol] nvarchar(200) NULL,
    [package] nvarchar(200) NULL,
    [family] nvarchar(200) NULL,
    [dateRegistration] datetime NULL,
    [healthObservations] nvarchar(max) NULL,
    [emergencyName] nvarchar(200) NULL,
    [emergencyPhone] nvarchar(100) NULL,
    [weight] nvarchar(50) NULL,
    [goals] nvarchar(max) NULL,
    [preferences] nvarchar(max) NULL,
    [personalTrainerName] nvarchar(200) NULL,
    [personalTrainerSchedule] nvarchar(200) NULL,
    [lastPayment] datetime NULL,
    [annuity] datetime NULL,
    [monthlyPayment] datetime NULL,
    [allowNegativeBalance] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [Warnings] (
    [IdWarning] uniqueidentifier NOT NULL PRIMARY KEY,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [PublishDate] datetime NULL,
    [EntryDate] datetime NULL,
    [IdEmployee] uniqueidentifier NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [WarningsDepartments] (
    [IdWarningDepartment] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdDepartment] uniqueidentifier NULL,
    [IdWarning] uniqueidentifier NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [WarningsDocuments] (
    [IdWarningsDocuments] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdWarnings] uniqueidentifier NULL,
    [DocumentName] nvarchar(255) NULL,
    [DocumentBytes] varbinary(max) NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [WarningsDocumentsEmployees] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdWarningsDocuments] uniqueidentifier NULL,
    [IdEmployees] uniqueidentifier NULL,
    [Download] bit NULL,
    [DateDownload] datetime NULL,
    [Readed] bit NULL,
    [DateReaded] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [WorkFunctions] (
    [idWorkFunctions] uniqueidentifier NOT NULL PRIMARY KEY,
    [name] nvarchar(200) NULL,
    [deletedAt] datetime NULL
);

CREATE TABLE [WorkInformation] (
    [IdWorkInformation] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [WorkResume] (
    [IdWorkResume] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployee] uniqueidentifier NULL,
    [IdWorkInformation] uniqueidentifier NULL,
    [IdSchedule] uniqueidentifier NULL,
    [Day] int NULL,
    [Month] int NULL,
    [Year] int NULL,
    [MinWorkHours] datetime NULL,
    [EfectiveWorkHours] datetime NULL,
    [ExtraHours] datetime NULL,
    [Comments] nvarchar(max) NULL,
    [IsOnVacancies] bit NULL,
    [IsOnAbsences] bit NULL,
    [ChangedSchedule] bit NULL,
    [Date] datetime NULL,
    [Isento] bit NULL,
    [LateTime] datetime NULL,
    [Late] bit NULL,
    [Fault] bit NULL,
    [NotTratedExceptions] bit NULL,
    [AbsenceHours] int NULL,
    [AbsenceMinutes] int NULL,
    [ExpectedBreakHours] datetime NULL,
    [BreakHours] datetime NULL,
    [RemoveBreakHour] bit NULL,
    [AppLevel] int NULL,
    [ScaleDayHasErrors] int NULL,
    [Closed] bit NULL,
    [ValidationObs] nvarchar(max) NULL,
    [Compensation] nvarchar(max) NULL,
    [Fundament] nvarchar(max) NULL,
    [ExtraHoursAproved] bit NULL,
    [CompensatoryBreakSeconds] int NULL,
    [FullEfectiveWorkHours] datetime NULL,
    [Meal] int NULL,
    [IsPackageHoursDay] int NULL,
    [HasExceptions] int NULL,
    [HoursPackage] datetime NULL,
    [M1] datetime NULL,
    [M2] datetime NULL,
    [M3] datetime NULL,
    [M4] datetime NULL,
    [M5] datetime NULL,
    [M6] datetime NULL,
    [M7] datetime NULL,
    [M8] datetime NULL,
    [M9] datetime NULL,
    [M10] datetime NULL,
    [ExtraDiurnal] datetime NULL,
    [ExtraStart] datetime NULL,
    [ExtraEnd] datetime NULL,
    [ExtraNight] datetime NULL,
    [ExtraNightStart] datetime NULL,
    [ExtraNightEnd] datetime NULL,
    [WeeklyComplementaryBreakUntil8h] datetime NULL,
    [WeeklyComplementaryBreakAfter8h] datetime NULL,
    [HolidayUntil8h] datetime NULL,
    [HolidayAfter8h] datetime NULL,
    [CompensatoryBreak] datetime NULL,
    [WeeklyRequiredBreakUntil8h] datetime NULL,
    [WeeklyRequiredBreakAfter8h] datetime NULL,
    [ExtraHoursToDisplay] nvarchar(max) NULL,
    [TextColor] nvarchar(max) NULL,
    [BackColor] nvarchar(max) NULL,
    [AbsenceDescription] nvarchar(max) NULL,
    [AbsenceDescriptionDetails] nvarchar(max) NULL,
    [AbsenceDescriptionCode] nvarchar(255) NULL,
    [AbsenceDescriptionOnlyName] nvarchar(255) NULL,
    [ExtraHoursManual] bit NULL,
    [HasMovementsToApprove] bit NULL,
    [HasAbsencesToApprove] bit NULL,
    [HasVacationsToApprove] bit NULL,
    [HasHoursPackageToApprove] bit NULL,
    [IsHoliday] bit NULL,
    [EfectiveWorkHoursManual] bit NULL,
    [DriveHour] bit NULL,
    [ValidatedForExport] bit NULL,
    [ClosedToEmployees] bit NULL,
    [StartOfDay] datetime NULL,
    [EndOfDay] datetime NULL,
    [NightWork] datetime NULL,
    [ExtraHoursOriginalValue] datetime NULL,
    [ExtraHoursManualValue] datetime NULL,
    [EfectiveWorkHoursManualValue] datetime NULL,
    [Observations] nvarchar(max) NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL,
    [absencesInfo] nvarchar(max) NULL,
    [absencesInfoApproved] nvarchar(max) NULL,
    [absencesInfoPending] nvarchar(max) NULL,
    [absencesInfoRejected] nvarchar(max) NULL,
    [resumeInfo] nvarchar(max) NULL
);

CREATE TABLE [WorkResumeExtraHours] (
    [IdWorkResumeExtraHours] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdWorkResume] uniqueidentifier NULL,
    [ExtraStart] datetime NULL,
    [ExtraEnd] datetime NULL,
    [ExtraHours] datetime NULL,
    [ExtraHoursApproved] bit NULL,
    [ValidationObs] nvarchar(max) NULL,
    [Compensation] nvarchar(max) NULL,
    [Fundament] nvarchar(max) NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [Zones] (
    [IdZones] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdEmployees] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [StartHour] datetime NULL,
    [EndHour] datetime NULL,
    [Radius] nvarchar(max) NULL,
    [Coordinates] nvarchar(max) NULL,
    [Active] bit NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [ZonesGeofences] (
    [Id] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdPolygons] uniqueidentifier NULL,
    [IdZones] uniqueidentifier NULL,
    [Type] nvarchar(max) NULL,
    [Radius] nvarchar(max) NULL,
    [Coordinates] nvarchar(max) NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);

CREATE TABLE [ZonesTaskManagement] (
    [IdZonesTaskManagement] uniqueidentifier NOT NULL PRIMARY KEY,
    [IdZones] uniqueidentifier NULL,
    [IdTaskManagement] uniqueidentifier NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    [CreatedAt] datetime NULL
);
