using System;
using System.Data;
using System.Data.SqlClient;

namespace Data
{
    /// <summary>
    /// What every repository shares: its connection string, the send-to-cloud flag and the plain ADO.NET calls.
    /// Parameters come as the properties of an object, each one as @Name.
    /// </summary>
    public abstract class Repository
    {
        protected readonly string connectionString;
        protected bool sendToCloud;

        protected Repository(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void SetSendToCloud(bool sendToCloud)
        {
            this.sendToCloud = sendToCloud;
        }

        protected DataSet QuerySet(string sql, object param = null)
        {
            using (var connection = new SqlConnection(connectionString))
            using (var command = CreateCommand(connection, sql, param))
            using (var adapter = new SqlDataAdapter(command))
            {
                var dataSet = new DataSet();
                adapter.Fill(dataSet);
                return dataSet;
            }
        }

        protected DataTable Query(string sql, object param = null)
        {
            DataSet dataSet = QuerySet(sql, param);
            return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : new DataTable();
        }

        protected int Execute(string sql, object param = null)
        {
            using (var connection = new SqlConnection(connectionString))
            using (var command = CreateCommand(connection, sql, param))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        protected object Scalar(string sql, object param = null)
        {
            using (var connection = new SqlConnection(connectionString))
            using (var command = CreateCommand(connection, sql, param))
            {
                connection.Open();
                object result = command.ExecuteScalar();
                return result == DBNull.Value ? null : result;
            }
        }

        static SqlCommand CreateCommand(SqlConnection connection, string sql, object param)
        {
            var command = new SqlCommand(sql, connection);
            if (param != null)
                foreach (var property in param.GetType().GetProperties())
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(param) ?? DBNull.Value);
            return command;
        }
    }
}
