using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CompensatoryBreakManualAdjustments")]
    public class CompensatoryBreakManualAdjustmentDto
    {

        [Key]
        public Guid IdCompensatoryBreakManualAdjustments { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public int Balance { get; set; }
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
