/*
 * Record for table MovimentsSuggested with one Guid key, freshly generated for each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MovimentsSuggested")]
    public class MovimentSuggestedDto
    {
        [Key]
        public Guid IdMovimentsSuggested { get; set; } = Guid.NewGuid();
    }
}
