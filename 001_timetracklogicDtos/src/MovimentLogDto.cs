/*
 * Record for table MovimentsLogs holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MovimentsLogs")]
    public class MovimentLogDto
    {
        [Key]
        public Guid IdMovimentsLogs { get; set; } = Guid.NewGuid();
    }
}
