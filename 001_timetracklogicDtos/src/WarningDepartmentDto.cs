/*
 * Links one warning to one department as a row of WarningsDepartments. Both reference ids start as
 * fresh random Guids, like the key, so they must be set to the intended records.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("WarningsDepartments")]
    public class WarningDepartmentDto
    {

        [Key]
        public Guid IdWarningDepartment { get; set; } = Guid.NewGuid();
        public Guid IdDepartment { get; set; } = Guid.NewGuid();
        public Guid IdWarning { get; set; } = Guid.NewGuid();
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
