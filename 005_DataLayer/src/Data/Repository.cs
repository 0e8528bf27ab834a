using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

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

        // Column names are the property names of row, less those left out; an update's key column is one of them.
        protected int Insert(string table, object row, params string[] leftOut)
        {
            var names = Names(row, leftOut);
            return Execute($"INSERT INTO [{table}] ([{string.Join("], [", names)}]) VALUES (@{string.Join(", @", names)})", row);
        }

        protected int Update(string table, string key, object row, params string[] leftOut) =>
            Execute($"UPDATE [{table}] SET {string.Join(", ", Names(row, leftOut.Concat(new[] { key })).Select(n => $"[{n}] = @{n}"))} WHERE [{key}] = @{key}", row);

        // The key column is row's first property.
        protected int Update(string table, object row) => Update(table, Names(row, new string[0])[0], row);

        protected int SoftDelete(string table, string key, string id) => Execute($"UPDATE [{table}] SET deletedAt = @now WHERE [{key}] = @id AND deletedAt IS NULL", new { now = DateTime.Now, id });

        static List<string> Names(object row, IEnumerable<string> leftOut) => row.GetType().GetProperties().Select(p => p.Name).Except(leftOut).ToList();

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

        // A caller-given id list ("'id1','id2'", or the ids) as a parameter value: see CreateCommand.
        protected static List<string> Ids(string list) => Ids((list ?? "").Split(','));

        protected static List<string> Ids(IEnumerable<string> list) => (list ?? Enumerable.Empty<string>()).Select(id => id.Trim().Trim('\'')).Where(id => id != "").ToList();

        // A list value (Ids) turns "IN @name" into "IN (@name0, @name1, ...)", one parameter per item; "IN (NULL)" when empty.
        static SqlCommand CreateCommand(SqlConnection connection, string sql, object param)
        {
            var command = new SqlCommand(sql, connection);
            if (param != null)
                foreach (var property in param.GetType().GetProperties())
                {
                    object value = property.GetValue(param);
                    if (value is List<string> list)
                    {
                        command.CommandText = Regex.Replace(command.CommandText, "@" + property.Name + @"\b", "(" + (list.Count == 0 ? "NULL" : string.Join(", ", list.Select((id, i) => "@" + property.Name + i))) + ")");
                        for (int i = 0; i < list.Count; i++)
                            command.Parameters.AddWithValue("@" + property.Name + i, list[i]);
                    }
                    else
                        command.Parameters.AddWithValue("@" + property.Name, value ?? DBNull.Value);
                }
            return command;
        }
    }
}
