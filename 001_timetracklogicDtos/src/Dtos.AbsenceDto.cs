/*
 * Holds one absence row for the Absences table, keyed by IdAbsences. A new instance already
 * carries a fresh key, employee and reason ids from Oids, and all three approval flags set to
 * true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Absences")]
    public class AbsenceDto
    {
        /// <summary>
        /// Guid.NewGuid() runs for each instance, so code updating an existing absence must assign
        /// its stored key.
        /// </summary>
        [Key]
        public Guid IdAbsences { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Oids.idEmployee;
        public System.DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public System.DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public Guid Reason { get; set; } = Oids.idReasonsFaultJustify;
        /// <summary>
        /// These counts are plain fields: nothing here derives them from StartDate and EndDate.
        /// </summary>
        public int NumberDays { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public string Comments { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to true, as does ApprovedBySuperior, so an absence built without setting either
        /// counts as approved on both levels.
        /// </summary>
        public bool Approved { get; set; } = true;
        public bool SetBySoftware { get; set; } = true;
        public string Justify { get; set; } = string.Empty;
        public Guid IdAbsencesImport { get; set; } = Guid.Empty;
        public bool ApprovedBySuperior { get; set; } = true;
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
