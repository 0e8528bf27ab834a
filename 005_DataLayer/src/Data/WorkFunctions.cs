/*
 * Lists work functions and links employees to them through the EmployeesWorkFunctions table,
 * skipping soft-deleted rows on reads.
 */
using System;
using System.Data;

namespace Data
{
    public class WorkFunctions : Repository
    {
        public WorkFunctions(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Each call inserts a new link row with a fresh Guid, so calling it twice for the same
        /// pair gives two links.
        /// </summary>
        public int AddEmpWorkFunctions(string idEmployee, string idWorkFunctions) =>
            Execute("INSERT INTO [EmployeesWorkFunctions] (idEmployeesWorkFunctions, idEmployees, idWorkFunctions, createdAt) VALUES (@id, @idEmployee, @idWorkFunctions, @now)", new { id = Guid.NewGuid(), idEmployee, idWorkFunctions, now = DateTime.Now });

        public DataTable GetAllWorkFunctions() => Query("SELECT * FROM [WorkFunctions] WHERE deletedAt IS NULL ORDER BY name");

        public DataTable GetWorkFunctionsByIdEmployee(string idEmployee) =>
            Query("SELECT w.*, ew.idEmployeesWorkFunctions FROM [EmployeesWorkFunctions] ew INNER JOIN [WorkFunctions] w ON w.idWorkFunctions = ew.idWorkFunctions WHERE ew.idEmployees = @idEmployee AND ew.deletedAt IS NULL AND w.deletedAt IS NULL", new { idEmployee });

        /// <summary>
        /// Rewrites every live link row of the employee to the given function, so an employee with
        /// several links ends with all of them pointing to one function.
        /// </summary>
        public int UpdateEmpWorkFunctions(string idWorkFunctions, string idEmployees) =>
            Execute("UPDATE [EmployeesWorkFunctions] SET idWorkFunctions = @idWorkFunctions, updatedAt = @now WHERE idEmployees = @idEmployees AND deletedAt IS NULL", new { idWorkFunctions, idEmployees, now = DateTime.Now });
    }
}
