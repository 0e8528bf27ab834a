/*
 * Record for table EmployeesBioPhoto holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesBioPhoto")]
    public class EmployeeBioPhotoDto
    {
        [Key]
        public Guid IdEmployeesBioPhoto { get; set; } = Guid.NewGuid();
    }
}
