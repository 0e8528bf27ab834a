/*
 * Record for table RfidCards with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("RfidCards")]
    public class RfidCardDto
    {
        [Key]
        public Guid IdRfidCards { get; set; } = Guid.NewGuid();
    }
}
