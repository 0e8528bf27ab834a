/*
 * Holds one employee record: plain columns, fixed-GUID defaults for reference keys, and stored
 * strings for personal data, which are read back through paired "...Decrypt" properties marked
 * [NotMapped]. Those companions have no setters and call CryptorEngine.Decrypt on every read. The
 * date ones then pass the result through SharedUtils.GetDateTime, and DependenceNumber's passes it
 * through SharedUtils.GetInt. Writes must therefore go to the stored property, and the readable
 * form is never cached. Defaults come from property initializers, so most properties already hold
 * a value after the parameterless constructor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    /// <summary>
    /// TableName here is the project's own attribute from time.track.Attributes, given "Employees";
    /// the [Key] and [NotMapped] attributes below come from DataAnnotations.
    /// </summary>
    [TableName("Employees")]
    public class EmployeeDto
    {
        /// <summary>
        /// Default GUIDs for reference columns, turned into Guid values by Guid.Parse in each
        /// initializer that uses them, so a malformed constant would throw on every construction.
        /// Several are reused: the city constant also seeds City and WorkCity, and the
        /// passport-country constant also seeds Country.
        /// </summary>
        private const string DefaultEmployeeDepartment = "623e6c22-5f51-469d-851e-818b95d5bf33";
        private const string DefaultEmployeeProfile = "88ef540a-3a00-4187-9cd8-89bd5877e692";
        private const string DefaultEmployeeIdentityTicketCity = "34e64f4f-07a3-4723-a660-27a1eef32f0d";
        private const string DefaultEmployeeAcademicDegree = "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c";
        private const string DefaultEmployeePassportCounty = "45eebe60-f844-40e1-92d5-c1cc1527b450";
        private const string DefaultEmployeeNationality = "56a231af-85fe-4511-aca6-8a823a0ee22a";

        /// <summary>
        /// The body is empty; every default comes from the property initializers, which run before
        /// it.
        /// </summary>
        public EmployeeDto() { }

        /// <summary>
        /// [Key] marks IdEmployees as the primary key. Its default is a fixed literal, the same one
        /// used for IdEmployeePreferences and IdSuperior, so every new instance starts with
        /// identical values in these three until a caller assigns them.
        /// </summary>
        [Key]
        public Guid IdEmployees { get; set; } = Guid.Parse("2f890c23-f934-4b95-ad6d-8a7cbda52b22");

        public Int32 Number { get; set; }

        public String Name { get; set; } = string.Empty;

        /// <summary>
        /// The birth date is kept as a string: DateBirthDecrypt decrypts it and hands the text to
        /// SharedUtils.GetDateTime with false. The same chain serves IdentityTicketDate, JoinDate,
        /// PublicFunctionJoinDate, InsuranceStartDate, InsuranceEndDate and ExitDate.
        /// </summary>
        public String DateBirth { get; set; } = string.Empty;

        /// <summary>
        /// [NotMapped] excludes each computed companion from the data mapping, so only the stored
        /// string is persisted.
        /// </summary>
        [NotMapped]
        public DateTime DateBirthDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(DateBirth), false);

        public Int32 Gender { get; set; }

        /// <summary>
        /// Department and profile references start at their named constants rather than Guid.Empty,
        /// so an unassigned instance never carries an empty reference here.
        /// </summary>
        public Guid IdDepartment { get; set; } = Guid.Parse(DefaultEmployeeDepartment);

        public Guid IdProfile { get; set; } = Guid.Parse(DefaultEmployeeProfile);

        public String FiscalNumber { get; set; } = string.Empty;

        [NotMapped]
        public String FiscalNumberDecrypt => CryptorEngine.Decrypt(FiscalNumber);

        /// <summary>
        /// IdentityTicket, PassportNumber, Address, PostalCode and the phone, email and
        /// emergency-contact strings follow the same pattern: stored text plus a read-only
        /// companion returning CryptorEngine.Decrypt of it.
        /// </summary>
        public String IdentityTicket { get; set; } = string.Empty;

        [NotMapped]
        public String IdentityTicketDecrypt => CryptorEngine.Decrypt(IdentityTicket);

        public String IdentityTicketDate { get; set; } = string.Empty;

        [NotMapped]
        public DateTime IdentityTicketDateDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(IdentityTicketDate), false);

        /// <summary>
        /// Shares DefaultEmployeeIdentityTicketCity with City and WorkCity, so changing that
        /// constant moves all three defaults at once.
        /// </summary>
        public Guid IdentityTicketCity { get; set; } = Guid.Parse(DefaultEmployeeIdentityTicketCity);

        public String PassportNumber { get; set; } = string.Empty;

        [NotMapped]
        public String PassportNumberDecrypt => CryptorEngine.Decrypt(PassportNumber);

        /// <summary>
        /// Shares DefaultEmployeePassportCounty with Country.
        /// </summary>
        public Guid PassportCountry { get; set; } = Guid.Parse(DefaultEmployeePassportCounty);

        public String JoinDate { get; set; } = string.Empty;

        [NotMapped]
        public DateTime JoinDateDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(JoinDate), false);

        public Guid Nationality { get; set; }  = Guid.Parse(DefaultEmployeeNationality);

        public String Address { get; set; } = string.Empty;

        [NotMapped]
        public String AddressDecrypt => CryptorEngine.Decrypt(Address);

        public String PostalCode { get; set; } = string.Empty;

        [NotMapped]
        public String PostalCodeDecrypt => CryptorEngine.Decrypt(PostalCode);

        public String CompanyMobilePhone { get; set; } = string.Empty;

        [NotMapped]
        public String CompanyMobilePhoneDecrypt => CryptorEngine.Decrypt(CompanyMobilePhone);

        public Guid City { get; set; } = Guid.Parse(DefaultEmployeeIdentityTicketCity);

        public Guid Country { get; set; } = Guid.Parse(DefaultEmployeePassportCounty);

        public String PersonalHousePhone { get; set; } = string.Empty;

        [NotMapped]
        public String PersonalHousePhoneDecrypt => CryptorEngine.Decrypt(PersonalHousePhone);

        public String PersonalMobilePhone { get; set; } = string.Empty;

        [NotMapped]
        public String PersonalMobilePhoneDecrypt => CryptorEngine.Decrypt(PersonalMobilePhone);

        public String PersonalEmail { get; set; } = string.Empty;

        [NotMapped]
        public String PersonalEmailDecrypt => CryptorEngine.Decrypt(PersonalEmail);

        public String CompanyPhone { get; set; } = string.Empty;

        [NotMapped]
        public String CompanyPhoneDecrypt => CryptorEngine.Decrypt(CompanyPhone);

        public String CompanyEmail { get; set; } = string.Empty;

        [NotMapped]
        public String CompanyEmailDecrypt => CryptorEngine.Decrypt(CompanyEmail);

        /// <summary>
        /// Unlike most personal strings, Name, Password and Photo have no Decrypt companion in this
        /// class, so nothing here converts them.
        /// </summary>
        public String Password { get; set; } = string.Empty;

        public String Photo { get; set; } = string.Empty;

        public String EmergencyName1 { get; set; } = string.Empty;

        [NotMapped]
        public String EmergencyName1Decrypt => CryptorEngine.Decrypt(EmergencyName1);

        public String EmergencyPhone1 { get; set; } = string.Empty;

        [NotMapped]
        public String EmergencyPhone1Decrypt => CryptorEngine.Decrypt(EmergencyPhone1);

        public String EmergencyName2 { get; set; } = string.Empty;

        [NotMapped]
        public String EmergencyName2Decrypt => CryptorEngine.Decrypt(EmergencyName2);

        public String EmergencyPhone2 { get; set; } = string.Empty;

        [NotMapped]
        public String EmergencyPhone2Decrypt => CryptorEngine.Decrypt(EmergencyPhone2);

        public String BloodType { get; set; } = string.Empty;

        [NotMapped]
        public String BloodTypeDecrypt => CryptorEngine.Decrypt(BloodType);

        public Boolean Enable { get; set; } = true;

        public bool OldEmployee { get; set; } = false;

        public String Notes { get; set; } = string.Empty;

        [NotMapped]
        public String NotesDecrypt => CryptorEngine.Decrypt(Notes);

        public String SocialSecurity { get; set; } = string.Empty;

        [NotMapped]
        public String SocialSecurityDecrypt => CryptorEngine.Decrypt(SocialSecurity);

        public Guid IdAcademicDegree { get; set; } = Guid.Parse(DefaultEmployeeAcademicDegree);

        public String WorkType { get; set; } = "Full-Time";

        public String DeviceName { get; set; } = string.Empty;

        public Int32 DevicePrivilege { get; set; } = 0;

        /// <summary>
        /// MinWeekHours, Price and Auxiliar hold numbers as strings ("0", "1", "-1"), while
        /// HoursPackage next to Price is an Int32; arithmetic on the string ones needs parsing
        /// first.
        /// </summary>
        public String MinWeekHours { get; set; } = "0";

        public String RhEmployeeNumber { get; set; } = string.Empty;

        public Int32 Imported { get; set; } = 0;

        /// <summary>
        /// Initials defaults to a single space rather than an empty string, so string.IsNullOrEmpty
        /// treats a new instance as having initials while string.IsNullOrWhiteSpace does not.
        /// </summary>
        public String Initials { get; set; } = " ";

        public Int32 Showdata { get; set; }

        public Int32 MaritalStatus { get; set; } = 0;

        public Int32 VigilantNumber { get; set; } = 0;

        public Guid IdScalesServices { get; set; } = Guid.Parse("34ecb278-a5de-463c-b623-f35231f15a07");

        public Guid IdEmployeePreferences { get; set; } = Guid.Parse("2f890c23-f934-4b95-ad6d-8a7cbda52b22");

        /// <summary>
        /// Nib starts with a literal digit-group text, while Nib2, Nib3 and Nib4 start empty; all
        /// four are read through CryptorEngine.Decrypt by their companions.
        /// </summary>
        public String Nib { get; set; } = "0000 0000 0000 0000 0000 0";

        [NotMapped]
        public String NibDecrypt => CryptorEngine.Decrypt(Nib);

        public Int32 TypeID1 { get; set; } = 0;

        public Int32 TypeID2 { get; set; } = 0;

        /// <summary>
        /// DependenceNumber is the only string property here without an initializer, so a new
        /// instance holds null in it.
        /// </summary>
        public String DependenceNumber { get; set; }

        [NotMapped]
        public Int32 DependenceNumberDecrypt
        {
            get => SharedUtils.GetInt(CryptorEngine.Decrypt(DependenceNumber), 0);

        }


        public Guid IdSuperior { get; set; } = Guid.Parse("2f890c23-f934-4b95-ad6d-8a7cbda52b22");

        public Int32 RemoveLunchHour { get; set; } = 0;

        public Int32 YearVacationDays { get; set; } = 0;

        public String ActiveDirName { get; set; } = string.Empty;

        /// <summary>
        /// RecicleDate is a plain DateTime column rather than a stored string, seeded from
        /// SharedUtils.GetMinimunDate().
        /// </summary>
        public DateTime RecicleDate { get; set; } = SharedUtils.GetMinimunDate();

        public Guid IdGrupoProfissional { get; set; }

        public String DescGrupoProfissional { get; set; } = string.Empty;

        public Boolean Quadro { get; set; } = true;

        /// <summary>
        /// Deleted is a separate flag from the nullable DeletedAt timestamp below, and nothing in
        /// this class keeps the two consistent.
        /// </summary>
        public Boolean Deleted { get; set; }

        public Guid WorkCity { get; set; } = Guid.Parse(DefaultEmployeeIdentityTicketCity);

        public Boolean HasAccess { get; set; } = true;

        public Int32 Deficiency { get; set; }

        public Int32 RemoveLunchHourWithoutMoviments { get; set; }

        public String Price { get; set; } = "1";

        public Int32 HoursPackage { get; set; } = 1;

        public String Nib2 { get; set; } = string.Empty;

        [NotMapped]
        public String Nib2Decrypt => CryptorEngine.Decrypt(Nib2);

        public String Nib3 { get; set; } = string.Empty;

        [NotMapped]
        public String Nib3Decrypt => CryptorEngine.Decrypt(Nib3);

        public String Nib4 { get; set; } = string.Empty;

        [NotMapped]
        public String Nib4Decrypt => CryptorEngine.Decrypt(Nib4);

        public bool IgnoreHolidays { get; set; }

        public String PublicFunctionJoinDate { get; set; } = string.Empty;

        [NotMapped]
        public DateTime PublicFunctionJoinDateDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(PublicFunctionJoinDate), false);

        public String ProfessionalSituation { get; set; } = string.Empty;

        [NotMapped]
        public String ProfessionalSituationDecrypt => CryptorEngine.Decrypt(ProfessionalSituation);

        public String NumberProfessionalSituation { get; set; } = string.Empty;

        [NotMapped]
        public String NumberProfessionalSituationDecrypt => CryptorEngine.Decrypt(NumberProfessionalSituation);

        /// <summary>
        /// CreatedAt takes local DateTime.Now when the instance is constructed, not when it is
        /// saved; UpdatedAt and DeletedAt start null.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }

        public String PaymentDate { get; set; } = string.Empty;

        public String Auxiliar { get; set; } = "-1";

        public String DeviceNumber { get; set; } = string.Empty;

        public Boolean IgnoreExtraHours { get; set; }

        public Int32 TaskManagementDifferentValue { get; set; }

        public Int32 TaskManagementIndexType { get; set; }

        /// <summary>
        /// TaskManagementIndexValue is a Single, the only floating-point property in the class.
        /// </summary>
        public Single TaskManagementIndexValue { get; set; }

        public Int32 TypeOfApproval { get; set; }

        public Int32 LunchAllowed { get; set; }

        public Int32 LunchEntryAllowed { get; set; }

        public Int32 DifferentPackageHoursConfigurations { get; set; }

        public Int32 DifferentParameters { get; set; }

        /// <summary>
        /// AllowAllZones and AllowAllTasks are Int32 values defaulting to 1, whereas
        /// AllowAllDocumentsType below is a Boolean defaulting to true.
        /// </summary>
        public Int32 AllowAllZones { get; set; } = 1;

        public Int32 AllowAllTasks { get; set; } = 1;

        public String CompanyNumber { get; set; } = string.Empty;

        /// <summary>
        /// IdCostCenter uses an inline literal rather than one of the named constants above.
        /// </summary>
        public Guid IdCostCenter { get; set; } = Guid.Parse("623e6c22-5f51-469d-851e-818b95d5bf32");

        public String PharmaceuticalAssociationRegistrationNumber { get; set; } = string.Empty;

        [NotMapped]
        public String PharmaceuticalAssociationRegistrationNumberDecrypt => CryptorEngine.Decrypt(PharmaceuticalAssociationRegistrationNumber);

        public String PharmaceuticalAssociationProfessionalCard { get; set; } = string.Empty;

        [NotMapped]
        public String PharmaceuticalAssociationProfessionalCardDecrypt => CryptorEngine.Decrypt(PharmaceuticalAssociationProfessionalCard);

        public String InsuranceType { get; set; } = string.Empty;

        [NotMapped]
        public String InsuranceTypeDecrypt => CryptorEngine.Decrypt(InsuranceType);

        public String InsuranceCompany { get; set; } = string.Empty;

        [NotMapped]
        public String InsuranceCompanyDecrypt => CryptorEngine.Decrypt(InsuranceCompany);

        public String InsurancePolicy { get; set; } = string.Empty;

        [NotMapped]
        public String InsurancePolicyDecrypt => CryptorEngine.Decrypt(InsurancePolicy);

        public String InsuranceStartDate { get; set; } = string.Empty;

        [NotMapped]
        public DateTime InsuranceStartDateDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(InsuranceStartDate), false);

        public String InsuranceEndDate { get; set; } = string.Empty;

        [NotMapped]
        public DateTime InsuranceEndDateDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(InsuranceEndDate), false);

        public String CompanyName { get; set; } = string.Empty;

        [NotMapped]
        public String CompanyNameDecrypt => CryptorEngine.Decrypt(CompanyName);

        public String ExitDate { get; set; } = string.Empty;

        [NotMapped]
        public DateTime ExitDateDecrypt => SharedUtils.GetDateTime(CryptorEngine.Decrypt(ExitDate), false);

        public Boolean DifferentTypeExtraHours { get; set; }

        /// <summary>
        /// A1 is produced by DateTime.Parse from a fixed string on every construction.
        /// </summary>
        public DateTime A1 { get; set; } = DateTime.Parse("2100-01-01");

        public Boolean Dislocated { get; set; } = false;

        public Boolean IsPensioner { get; set; } = false;

        public Boolean IsDeceased { get; set; } = false;

        /// <summary>
        /// Measure through ProfessionDescription pair a code with its description as plain strings
        /// with no Decrypt companion.
        /// </summary>
        public String Measure { get; set; } = string.Empty;

        public String MeasureDescription { get; set; } = string.Empty;

        public String HumanResourcesArea { get; set; } = string.Empty;

        public String HumanResourcesAreaDescription { get; set; } = string.Empty;

        public String HumanResourcesSubarea { get; set; } = string.Empty;

        public String HumanResourcesSubareaDescription { get; set; } = string.Empty;

        public String EmployeeGroup { get; set; } = string.Empty;

        public String EmployeeGroupDescription { get; set; } = string.Empty;

        public String EmployeeSubgroup { get; set; } = string.Empty;

        public String EmployeeSubgroupDescription { get; set; } = string.Empty;

        public String ProcessingArea { get; set; } = string.Empty;

        public String ProcessingAreaDescription { get; set; } = string.Empty;

        public String Position { get; set; } = string.Empty;

        public String PositionDescription { get; set; } = string.Empty;

        public String Profession { get; set; } = string.Empty;

        public String ProfessionDescription { get; set; } = string.Empty;

        public Boolean AllowAllDocumentsType { get; set; } = true;

        public Boolean FixedCostCenter { get; set; } = true;
    }
}
