/*
 * Runs SQL text the program builds and reads the canteen plate types, plates, profile departments
 * and cloud-service employees. The queries pass values as parameters to the shared Query helper,
 * and they skip rows whose deletedAt is set. ExecuteQueries opens its own connection and goes
 * through Run, so a failure is logged and returned as -1 instead of being thrown.
 */
using System.Data;
using System.Data.SqlClient;

namespace Data
{
    public partial class AuxTables
    {
        // Runs the batch the program built, in one transaction when useTransaction; rows affected, or -1 (logged) on failure.
        public int ExecuteQueries(string sql, bool useTransaction) => Run(() =>
        {
            // The connection is opened only for this call and closed when the using block ends.
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                // When useTransaction is false the transaction is null and the command runs
                // without one; when it is true and ExecuteNonQuery throws, Commit is never reached
                // and disposing the open transaction rolls the batch back.
                using (SqlTransaction transaction = useTransaction ? connection.BeginTransaction() : null)
                using (var command = new SqlCommand(sql, connection, transaction))
                {
                    int rows = command.ExecuteNonQuery();
                    // Commit runs only after the whole batch has succeeded.
                    transaction?.Commit();
                    return rows;
                }
            }
        });

        /// <summary>
        /// A null filter becomes "", so every type is returned; "soup" gives the pattern %soup%.
        /// </summary>
        public DataTable GetCanteenPlatesType(string filter) => Query("SELECT * FROM [CanteenPlatesType] WHERE deletedAt IS NULL AND (@filter = '' OR [name] LIKE @like) ORDER BY [name]", new { filter = filter ?? "", like = "%" + filter + "%" });

        /// <summary>
        /// An empty type id drops the type condition, so plates of all types are listed.
        /// </summary>
        public DataTable GetCanteenPlates(string idCanteenPlatesType, string filter) =>
            Query("SELECT * FROM [CanteenPlates] WHERE deletedAt IS NULL" + (string.IsNullOrEmpty(idCanteenPlatesType) ? "" : " AND idCanteenPlatesType = @idCanteenPlatesType") + " AND (@filter = '' OR [name] LIKE @like) ORDER BY [name]",
                new { idCanteenPlatesType, filter = filter ?? "", like = "%" + filter + "%" });

        public DataTable GetProfileDepartments(string idProfile) => Query("SELECT * FROM [ProfileDepartments] WHERE idProfile = @idProfile AND deletedAt IS NULL", new { idProfile });

        // The employees the cloud service runs for.
        public DataTable GetCloudServiceEmployees(string idCloudService) => Query(
            "SELECT e.* FROM [Employees] e INNER JOIN [CloudServiceEmployees] c ON c.idEmployees = e.idEmployees WHERE c.idCloudService = @idCloudService AND e.deletedAt IS NULL ORDER BY e.number", new { idCloudService });
    }
}
