/*
 * Holds one construction row for the Constructions table, with its number, place, date range and
 * links to a cost center and a department. A new instance is inactive, its Guid links are
 * Guid.Empty, and both dates are the SharedUtils minimum date until a caller sets them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Constructions")]
    public class ConstructionDto
    {

        [Key]
        public Guid IdConstructions { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Place { get; set; } = string.Empty;
        public DateTime BeginDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public Guid IdCostCenter { get; set; } = Guid.Empty;
        /// <summary>
        /// False by default, so a construction must be activated explicitly.
        /// </summary>
        public bool Active { get; set; }
        public Guid IdDepartment { get; set; } = Guid.Empty;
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
