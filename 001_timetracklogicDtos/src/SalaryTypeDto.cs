/*
 * Record for table SalaryType holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("SalaryType")]
    public class SalaryTypeDto
    {
        [Key]
        public Guid IdSalaryType { get; set; } = Guid.NewGuid();
    }
}
