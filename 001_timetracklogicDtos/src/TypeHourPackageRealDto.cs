/*
 * Stores a type entry as an int Code and a description, with a fresh key and audit timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TypeHoursPackageReal")]
    public class TypeHourPackageRealDto
    {
        [Key] public Guid IdTypeHourPackageReal { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Code is an int here, unlike the string codes in the other type tables, and it starts at
        /// 0.
        /// </summary>
        public int Code { get; set; }
        public string Description { get; set; } = "";
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
