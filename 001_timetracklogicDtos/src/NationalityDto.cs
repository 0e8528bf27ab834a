/*
 * Record for table Nationality holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Nationality")]
    public class NationalityDto
    {
        [Key]
        public Guid IdNationality { get; set; } = Guid.NewGuid();
    }
}
