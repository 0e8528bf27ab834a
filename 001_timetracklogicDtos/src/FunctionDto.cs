/*
 * A Functions record tagged for that table, with a Guid key, name, description and audit
 * timestamps, CreatedAt taking local DateTime.Now at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Functions")]
    public class FunctionDto
    {
        [Key]
        public Guid IdFunctions { get; set; }

        public String Name { get; set; }

        public String Description { get; set; }

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
