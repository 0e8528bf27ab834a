/*
 * Builds single-table SQL from a per-type column map and runs it, along with caller-written
 * queries, through Dapper on a new SqlConnection for each call. Map<T> reflects a DTO type once
 * and caches its table, key, columns and optional soft-delete column in a static dictionary that
 * all instances share. GetAll, Get, Insert, Update and Delete turn that map into bracketed SQL
 * whose @parameters Dapper binds from the DTO or an anonymous object. When a type has a DeletedAt
 * property, reads skip stamped rows and Delete stamps the row instead of removing it.
 */
using Dapper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using time.track.Attributes;

namespace DataLayer.Repositories
{
    /// <summary>
    /// CRUD over the DTOs marked [TableName]/[Key] (column = property name) and custom queries, through Dapper.
    /// </summary>
    public class GenericRepository
    {
        /// <summary>
        /// Column layout taken from a DTO type by reflection; it is built once per type and only
        /// read after that.
        /// </summary>
        private class TableMap
        {
            public string Table;
            public string Key;
            public string[] Columns;
            public string DeletedAt; // the soft-delete column, where the table has one
        }

        /// <summary>
        /// The dictionary is static and keyed by type, so all repositories share it and reflection
        /// for a type is cached after its first use.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, TableMap> Maps = new ConcurrentDictionary<Type, TableMap>();
        private readonly string connectionString;

        public GenericRepository(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public IEnumerable<T> GetAll<T>()
        {
            TableMap map = Map<T>();
            // Stamped rows are left out only when the type has a DeletedAt column; otherwise every
            // row is returned.
            return QueryCustom<T>($"SELECT * FROM [{map.Table}]" + (map.DeletedAt == null ? "" : $" WHERE [{map.DeletedAt}] IS NULL"));
        }

        public T Get<T>(Guid id)
        {
            TableMap map = Map<T>();
            // Returns default(T), which is null for classes, when no live row has this key.
            return QueryCustom<T>($"SELECT * FROM [{map.Table}] WHERE [{map.Key}] = @id" + (map.DeletedAt == null ? "" : $" AND [{map.DeletedAt}] IS NULL"), new { id }).FirstOrDefault();
        }

        public bool Insert<T>(T dto)
        {
            TableMap map = Map<T>();
            // Every mapped column is inserted, the key included; for example, properties Id and
            // Name give INSERT INTO [T] ([Id], [Name]) VALUES (@Id, @Name), bound from the DTO.
            return Execute($"INSERT INTO [{map.Table}] ({string.Join(", ", map.Columns.Select(c => $"[{c}]"))}) VALUES ({string.Join(", ", map.Columns.Select(c => "@" + c))})", dto);
        }

        public bool Update<T>(T dto)
        {
            TableMap map = Map<T>();
            // The key is left out of SET and used in WHERE, so a DTO whose key matches no row
            // changes nothing and returns false.
            string set = string.Join(", ", map.Columns.Where(c => c != map.Key).Select(c => $"[{c}] = @{c}"));
            return Execute($"UPDATE [{map.Table}] SET {set} WHERE [{map.Key}] = @{map.Key}", dto);
        }

        public bool Delete<T>(Guid id)
        {
            TableMap map = Map<T>();
            // The soft-delete branch only touches rows that have no stamp yet, so deleting twice
            // returns false the second time; the stamp is local time.
            return map.DeletedAt == null ? Execute($"DELETE FROM [{map.Table}] WHERE [{map.Key}] = @id", new { id })
                : Execute($"UPDATE [{map.Table}] SET [{map.DeletedAt}] = @now WHERE [{map.Key}] = @id AND [{map.DeletedAt}] IS NULL", new { id, now = DateTime.Now });
        }

        public IEnumerable<T> QueryCustom<T>(string sql, object param = null)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // Dapper buffers results by default, so the rows are read before the connection is
                // disposed.
                return connection.Query<T>(sql, param);
            }
        }

        public IEnumerable<T> QueryMultipleObjects<T>(string sql, Type[] types, Func<object[], T> map, object param, string splitOn)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                return connection.Query(sql, types, map, param, splitOn: splitOn);
            }
        }

        private bool Execute(string sql, object param)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // True when at least one row was affected.
                return connection.Execute(sql, param) > 0;
            }
        }

        private static TableMap Map<T>()
        {
            return Maps.GetOrAdd(typeof(T), type =>
            {
                // Only public instance properties that can be both read and written and lack
                // [NotMapped] become columns, named exactly like the property.
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.GetCustomAttribute<NotMappedAttribute>() == null).ToArray();
                return new TableMap
                {
                    Table = type.GetCustomAttribute<TableNameAttribute>().Name,
                    Key = properties.First(p => p.GetCustomAttribute<KeyAttribute>() != null).Name,
                    Columns = properties.Select(p => p.Name).ToArray(),
                    DeletedAt = properties.Select(p => p.Name).FirstOrDefault(n => n.Equals("DeletedAt", StringComparison.OrdinalIgnoreCase))
                };
            });
        }
    }
}
