/*
 * Record for table MovimentsReasons holding only a Guid key, new per constructed instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MovimentsReasons")]
    public class MovimentReasonDto
    {
        [Key]
        public Guid IdMovimentsReasons { get; set; } = Guid.NewGuid();
    }
}
