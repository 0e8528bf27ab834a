/*
 * Record for table MovimentsType holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MovimentsType")]
    public class MovimentTypeDto
    {
        [Key]
        public Guid IdMovimentsType { get; set; } = Guid.NewGuid();
    }
}
