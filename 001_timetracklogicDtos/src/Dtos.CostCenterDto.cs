using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CostCenter")]
    public class CostCenterDto
    {

        [Key]
        public Guid IdCostCenter { get; set; } = Guid.NewGuid();
        public string Description { get; set; } = string.Empty;
        public Guid IdParent { get; set; } = Guid.Empty;
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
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
