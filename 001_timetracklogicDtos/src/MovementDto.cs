/*
 * Represents one recorded movement for an employee, tagged for the "Moviments" table. Unlike
 * EmployeeDto, its key gets a fresh Guid.NewGuid() per instance. Most reference fields start at
 * fixed GUID literals, and flags and numbers at preset values, so a new instance is mostly
 * populated before any assignment.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Moviments")]
    public class MovementDto
    {
        [Key]
        public Guid IdMoviments { get; set; } = Guid.NewGuid();

        /// <summary>
        /// IdEmployee defaults to the same literal as EmployeeDto.IdEmployees, so a new movement
        /// matches a freshly constructed employee until either is assigned.
        /// </summary>
        public Guid IdEmployee { get; set; } = Guid.Parse("2f890c23-f934-4b95-ad6d-8a7cbda52b22");

        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();

        /// <summary>
        /// Day, Month and Year are separate Int32 columns left at 0; nothing here derives them from
        /// Date, so they stay in step only when a caller sets all four.
        /// </summary>
        public Int32 Day { get; set; }

        public Int32 Month { get; set; }

        public Int32 Year { get; set; }

        public Guid MovimentType { get; set; } = Guid.Parse("47dbbf47-5a16-4c7b-85eb-f85f88e83cce");

        public Guid Device { get; set; } = Guid.Parse("1b427d1e-48e0-43b4-b960-30020af78eaa");

        public String Photo { get; set; } = string.Empty;

        public String Justification { get; set; } = string.Empty;

        public Guid? IdUser { get; set; } = Guid.Parse("4a4ba34f-3395-4544-843c-db227dd9c1fb");

        public String WorkCode { get; set; } = "0";

        public Int32 AprovmentLevel { get; set; } = 1;

        public Boolean Ignored { get; set; } = false;

        public String JustificationObs { get; set; } = string.Empty;

        /// <summary>
        /// DateAdd and CreatedAt each read DateTime.Now separately during construction, so they can
        /// differ by a few ticks.
        /// </summary>
        public DateTime DateAdd { get; set; } = DateTime.Now;

        public Int32? InsertType { get; set; } = 0;

        public Double? Latitude { get; set; } = 0.0;

        public Double? Longitude { get; set; } = 0.0;

        public Int32? AutomaticInOut { get; set; } = 0;

        public Boolean? Approved { get; set; } = true;

        public String InfoString { get; set; } = string.Empty;

        public Guid? IdDoor { get; set; } = Guid.Parse("f1bf845e-6b3b-4dfc-a383-1c2ed984b8fb");

        public Guid? IdMovimentsDirection { get; set; } = Guid.Parse("6140760b-0c4b-46d3-9cf9-4b00e8ffb793");

        /// <summary>
        /// DoorID and EventType default to -1 while IdDoor holds a fixed GUID; most nullable
        /// properties here start non-null, so null appears in them only when assigned.
        /// </summary>
        public Int32? DoorID { get; set; } = -1;

        public Boolean? IsTimeMoviment { get; set; } = true;

        public Boolean? IsAccessMoviment { get; set; } = true;

        public Boolean? ApprovedBySuperior { get; set; } = true;

        public Int32? EventType { get; set; } = -1;

        public String DescriptionA { get; set; } = String.Empty;

        public String DescriptionB { get; set; } = String.Empty;

        public String DescriptionC { get; set; } = String.Empty;

        public String DescriptionD { get; set; } = String.Empty;

        public String DescriptionE { get; set; } = String.Empty;

        public Boolean? IgnoreToBreakTime { get; set; } = false;

        public Boolean ManuallyClassified { get; set; }

        /// <summary>
        /// IdUserJust, IdZones and idTaskManagement have no initializer and start null.
        /// </summary>
        public Guid? IdUserJust { get; set; }

        public String StreetName { get; set; } = String.Empty;

        public Guid? IdZones { get; set; }

        public Boolean? SentToEticadata { get; set; } = false;

        public Boolean? DriveMovement { get; set; } = false;

        public Guid? idTaskManagement { get; set; }

        public Boolean? Exported

        { get; set; } = false;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
