/*
 * Record for table EmployeesContracts with one Guid key, freshly generated for each new instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesContracts")]
    public class EmployeeContractDto
    {
        [Key]
        public Guid IdEmployeesContracts { get; set; } = Guid.NewGuid();
    }
}
