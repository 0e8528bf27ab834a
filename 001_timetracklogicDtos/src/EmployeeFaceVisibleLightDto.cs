/*
 * Links an employee to a visible-light face entry, whose key name IdFaceVisibleLight matches
 * FaceVisibleLightDto. It uses two Guid references that start as Guid.Empty and its own new Guid
 * key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesFaceVisibleLight")]
    public class EmployeeFaceVisibleLightDto
    {
        [Key]
        public Guid IdEmployeesFaceVisibleLight { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public Guid IdFaceVisibleLight { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
