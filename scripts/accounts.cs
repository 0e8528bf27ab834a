// Cloud mode's accounts database for scripts/run-service.sh and run-portal.sh: creates the database "accounts" on the
// SQL Server given, with the shipped Scripts/Accounts.sql, and adds each account named that it doesn't hold yet: active,
// TIMETRACK_CLOUD with the service module, 50 users, expiring in a year, on its own site database timetrack_ACCOUNT.
// Usage: mono accounts.exe "Server=127.0.0.1,PORT;User Id=sa;Password=sa;" SCRIPTS_FOLDER ACCOUNT...
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

static class Accounts
{
    static void Main(string[] args)
    {
        if (Convert.ToInt32(Run(args[0] + "Database=master;", "SELECT COUNT(*) FROM sys.databases WHERE name = @p0", "accounts")) == 0)
        {
            Run(args[0] + "Database=master;", "CREATE DATABASE [accounts]");
            Run(args[0] + "Database=accounts;", File.ReadAllText(Path.Combine(args[1], "Accounts.sql")));
        }
        foreach (string account in args.Skip(2))
            Run(args[0] + "Database=accounts;", "IF NOT EXISTS (SELECT 1 FROM [Accounts] WHERE [Account_id] = @p0) INSERT INTO [Accounts] ([Account_id], [AccountType_id], [state], [ConnectionString], [NumberOfUsers], [ExpirationDate], [ModuleService]) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                account, "TIMETRACK_CLOUD", 1, args[0] + "Database=timetrack_" + account + ";", 50, DateTime.Today.AddYears(1), true);
    }

    static object Run(string connectionString, string sql, params object[] values)
    {
        using (var connection = new SqlConnection(connectionString))
        using (var command = new SqlCommand(sql, connection))
        {
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            connection.Open();
            return command.ExecuteScalar();
        }
    }
}
