using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Contingent")]
    public class ContingentDto
    {

        [Key]
        public Guid IdContingent { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public int CalcValues { get; set; }
        public double FixedValue { get; set; }
        public int Period { get; set; }
        public int DaysOrHours { get; set; }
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
