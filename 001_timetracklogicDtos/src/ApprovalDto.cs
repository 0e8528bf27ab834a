/*
 * Record for table Approvals with a single Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Approvals")]
    public class ApprovalDto
    {
        [Key]
        public Guid IdApprovals { get; set; } = Guid.NewGuid();
    }
}
