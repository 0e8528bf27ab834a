/*
 * Table TaskManagementMoviments row with a single Guid key, new per instance and settable
 * afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("TaskManagementMoviments")]
    public class TaskManagementMovimentDto
    {
        [Key]
        public Guid IdTaskManagementMoviments { get; set; } = Guid.NewGuid();
    }
}
