using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ConstructionDevices")]
    public class ConstructionDeviceDto
    {

        [Key]
        public Guid IdConstructionDevice { get; set; } = Guid.NewGuid();
        public Guid IdConstruction { get; set; } = Guid.Empty;
        public Guid IdDevice { get; set; } = Guid.Empty;
        public DateTime BeginDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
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
