/*
 * Links an employee to a face record through two Guids, and IdFace has the same name as the
 * FaceDto key. Both start as Guid.Empty, and the link has its own new key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesFace")]
    public class EmployeeFaceDto
    {
        [Key]
        public Guid IdEmployeeFace { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; } = Guid.Empty;
        public Guid IdFace { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
