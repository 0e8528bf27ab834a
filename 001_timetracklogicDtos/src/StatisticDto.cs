/*
 * Table Statistics row with only a Guid key, newly generated whenever an instance is created.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Statistics")]
    public class StatisticDto
    {
        [Key]
        public Guid IdStatistics { get; set; } = Guid.NewGuid();
    }
}
