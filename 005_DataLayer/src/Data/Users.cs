/*
 * Looks up user rows that are not soft-deleted: by username, returning only the id column, or by
 * employee id, returning every column.
 */
using System.Data;

namespace Data
{
    public class Users : Repository
    {
        public Users(string connectionString) : base(connectionString) { }

        public DataTable GetIdUser(string username) => Query("SELECT idUsers FROM [Users] WHERE username = @username AND deletedAt IS NULL", new { username });

        public DataTable GetUserDataByIdEmployee(string idEmployee) => Query("SELECT * FROM [Users] WHERE idEmployees = @idEmployee AND deletedAt IS NULL", new { idEmployee });
    }
}
