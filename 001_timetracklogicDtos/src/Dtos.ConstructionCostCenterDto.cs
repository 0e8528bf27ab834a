using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ConstructionCostCenter")]
    public class ConstructionCostCenterDto
    {

        [Key]
        public Guid IdConstructionCostCenter { get; set; } = Guid.NewGuid();
        public Guid IdConstruction { get; set; } = Guid.Empty;
        public Guid IdCostCenter { get; set; } = Guid.Empty;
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
