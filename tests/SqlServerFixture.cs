/*
 * Starts the stubs/SqlServer program as a child process on a free loopback port with a new
 * temporary data folder, then waits until it accepts TCP connections. Tests get a connection
 * string for any database name and run parameterised SQL through Scalar. Accounts uses Scalar to
 * build an accounts database from Scripts/Accounts.sql plus given rows. Dispose stops the process.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) on a free port of 127.0.0.1 with its own data folder.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        readonly Process process;
        public int Port { get; }
        public static string RepositoryRoot { get; } = FindRoot();

        public SqlServerFixture()
        {
            Port = FreePort();
            string folder = Path.Combine(Path.GetTempPath(), "tt-sql-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string dll = Path.Combine(RepositoryRoot, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {Port} \"{folder}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Redirected stdout is drained in the background, so a full pipe cannot block the
            // child.
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            // Up to 100 attempts at 100 ms intervals, about 10 s; the first successful connection
            // ends the wait.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("The SQL Server stand-in did not start: " + dll);
        }

        public static int FreePort()
        {
            // Port 0 lets the operating system pick an unused port, which is read back and
            // released.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string ConnectionString(string database)
        {
            // SqlClient separates host and port with a comma.
            return $"Server=127.0.0.1,{Port};Database={database};User Id=sa;Password=sa;";
        }

        /// <summary>Runs the SQL on the database, the values as @p0, @p1, ...; answers the first column of the first row.</summary>
        public object Scalar(string database, string sql, params object[] values)
        {
            using (var connection = new SqlConnection(ConnectionString(database)))
            using (var command = new SqlCommand(sql, connection))
            {
                // values[0] binds to @p0, values[1] to @p1, and so on; AddWithValue infers each
                // type from the value.
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>A new accounts database of cloud mode, made by the shipped Scripts/Accounts.sql, holding the TIMETRACK_CLOUD accounts given; answers its connection string.</summary>
        public string Accounts(params (string id, int state, string site, int users, DateTime expiration)[] accounts)
        {
            string name = "acc" + Guid.NewGuid().ToString("N");
            // CREATE DATABASE runs on master; its null result is ignored.
            Scalar("master", $"CREATE DATABASE [{name}]");
            // The whole script is sent as one command against the new database.
            Scalar(name, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripts", "Accounts.sql")));
            // Each tuple becomes one TIMETRACK_CLOUD row with ModuleService 1.
            foreach (var account in accounts)
                Scalar(name, "INSERT INTO [Accounts] ([Account_id], [AccountType_id], [state], [ConnectionString], [NumberOfUsers], [ExpirationDate], [ModuleService]) VALUES (@p0, 'TIMETRACK_CLOUD', @p1, @p2, @p3, @p4, 1)",
                    account.id, account.state, account.site, account.users, account.expiration);
            return ConnectionString(name);
        }

        public void Dispose()
        {
            // Checked first so Kill is only called on a process that is still running.
            if (!process.HasExited)
                process.Kill();
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder to the first folder that holds timetrack.slnx;
            // reaching the root throws DirectoryNotFoundException.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "timetrack.slnx")))
                dir = dir.Parent;
            return dir?.FullName ?? throw new DirectoryNotFoundException("timetrack.slnx");
        }
    }
}
