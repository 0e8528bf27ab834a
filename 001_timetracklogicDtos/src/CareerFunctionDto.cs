/*
 * Record for table CareerFunctions holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CareerFunctions")]
    public class CareerFunctionDto
    {
        [Key]
        public Guid IdCareerFunctions { get; set; } = Guid.NewGuid();
    }
}
