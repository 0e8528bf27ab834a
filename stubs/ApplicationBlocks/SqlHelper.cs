// Stands in for the Microsoft.ApplicationBlocks.Data package, which is not served here: only the call the tree makes.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    /// <summary>
    /// The real SqlHelper skips null entries and gives null input values DBNull.Value; this stub
    /// does neither.
    /// </summary>
    public static class SqlHelper
    {
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var command = new SqlCommand(commandText, connection) { CommandType = commandType })
            using (var adapter = new SqlDataAdapter(command))
            {
                if (commandParameters != null)
                {
                    foreach (SqlParameter parameter in commandParameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                }
                var dataSet = new DataSet();
                adapter.Fill(dataSet);
                command.Parameters.Clear();
                return dataSet;
            }
        }
    }
}
