/*
 * Table Skills row holding only its Guid key, which starts as a new Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Skills")]
    public class SkillDto
    {
        [Key]
        public Guid IdSkills { get; set; } = Guid.NewGuid();
    }
}
