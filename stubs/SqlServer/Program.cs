// Stand-in for SQL Server, used by the tests and for local runs: it speaks TDS 7.4 on 127.0.0.1
// (what System.Data.SqlClient sends, without encryption) and stores each database in a SQLite file
// <dataFolder>/<name>.db, handing the SQL to SQLite after a light T-SQL translation.
// Usage: dotnet SqlServer.dll <port> <dataFolder>   (prints "listening on 127.0.0.1:<port>" when ready)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;
using SQLitePCL;

static class Program
{
    static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args[1]);
        Directory.CreateDirectory(folder);
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", data in " + folder);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, folder).Run()) { IsBackground = true }.Start();
        }
    }
}

class TdsError : Exception
{
    public readonly int Number;
    public TdsError(int number, string message) : base(message) { Number = number; }
}

class Session
{
    const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    const RegexOptions I = RegexOptions.IgnoreCase;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

    readonly TcpClient client;
    readonly Stream net;
    readonly string folder;
    readonly MemoryStream outMs = new MemoryStream();
    readonly BinaryWriter w;
    SqliteConnection conn;
    string dbName, loginDb;
    int packetSize = 4096;
    long txCount;
    byte[] txId = new byte[0];

    public Session(TcpClient c, string dataFolder)
    {
        client = c;
        net = c.GetStream();
        folder = dataFolder;
        w = new BinaryWriter(outMs, Encoding.Unicode);
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                byte type = 0, status = 0;
                var msg = new MemoryStream();
                var head = new byte[8];
                do
                {
                    ReadFull(head);
                    type = head[0];
                    status |= head[1];
                    var body = new byte[(head[2] << 8 | head[3]) - 8];
                    ReadFull(body);
                    msg.Write(body);
                } while ((head[1] & 1) == 0);
                byte[] d = msg.ToArray();
                // A reset-connection flag only rolls back an open transaction and goes back to the
                // login database. SQL Server also drops temporary tables and resets session
                // settings.
                if ((status & 0x18) != 0 && conn != null)
                {
                    if (raw.sqlite3_get_autocommit(conn.Handle) == 0) Exec("ROLLBACK");
                    if (dbName != loginDb) Open(loginDb);
                }
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(d); break;
                    case 0x01: Batch(Encoding.Unicode.GetString(d, AllHeaders(d), d.Length - AllHeaders(d)), null, false); break;
                    case 0x03: Rpc(d); break;
                    case 0x0E: TransactionRequest(d); break;
                    case 0x06: Done(0xFD, 0x20, 0); break;
                }
                Flush();
            }
        }
        catch (EndOfStreamException) { }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            conn?.Dispose();
            client.Dispose();
        }
    }

    void ReadFull(byte[] buf)
    {
        for (int n = 0, r; n < buf.Length; n += r)
            if ((r = net.Read(buf, n, buf.Length - n)) == 0) throw new EndOfStreamException();
    }

    void Flush()
    {
        byte[] all = outMs.ToArray();
        outMs.SetLength(0);
        int chunk = packetSize - 8, id = 1;
        for (int off = 0; off == 0 || off < all.Length; off += chunk)
        {
            int len = Math.Min(chunk, all.Length - off);
            bool last = off + len >= all.Length;
            net.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, (byte)id++, 0 });
            net.Write(all, off, len);
        }
        net.Flush();
    }

    static int AllHeaders(byte[] d) => BitConverter.ToInt32(d, 0);

    // ---- tokens ----

    void Token(byte token, Action body)
    {
        w.Write(token);
        long at = outMs.Position;
        w.Write((ushort)0);
        body();
        long end = outMs.Position;
        outMs.Position = at;
        w.Write((ushort)(end - at - 2));
        outMs.Position = end;
    }

    void BVar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void UsVar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    void Done(byte token, ushort status, long count, ushort command = 0xC1)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    void EnvChange(byte type, string now, string old) => Token(0xE3, () => { w.Write(type); BVar(now); BVar(old); });

    void EnvBytes(byte type, byte[] now, byte[] old) => Token(0xE3, () =>
    {
        w.Write(type);
        w.Write((byte)now.Length); w.Write(now);
        w.Write((byte)old.Length); w.Write(old);
    });

    void Error(int number, string message, byte severity = 16) => Token(0xAA, () =>
    {
        w.Write(number); w.Write((byte)1); w.Write(severity);
        UsVar(message); BVar("SqlServerStandIn"); BVar(""); w.Write(1);
    });

    // ---- login ----

    void PreLogin()
    {
        // options: VERSION (6 bytes), ENCRYPTION = NOT_SUP, INSTOPT = 0, MARS = 0
        w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF });
        w.Write(new byte[] { 16, 0, 0, 0, 0, 0, 2, 0, 0 });
    }

    void Login(byte[] d)
    {
        // Only the database field of the login packet is read; the user name and password are
        // never checked, so any credentials log in where SQL Server would answer 18456.
        string db = Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, 68), BitConverter.ToUInt16(d, 70) * 2);
        if (db == "") db = "master";
        if (!Open(db))
        {
            Error(4060, "Cannot open database \"" + db + "\" requested by the login. The login failed.", 11);
            Error(18456, "Login failed for user.", 14);
            Done(0xFD, 2, 0);
            return;
        }
        loginDb = dbName;
        EnvChange(1, dbName, "master");
        Token(0xE3, () => { w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0); });
        // The packet size the client asks for is ignored: 4096 is always reported and used, where
        // SQL Server takes the requested size.
        EnvChange(4, packetSize.ToString(), packetSize.ToString());
        Token(0xAD, () =>
        {
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0, 0, 4 });
            BVar("Microsoft SQL Server");
            w.Write(new byte[] { 16, 0, 0, 0 });
        });
        Done(0xFD, 0, 0);
    }

    string FindDb(string name) => Directory.EnumerateFiles(folder, "*.db")
        .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));

    bool Open(string name)
    {
        string file = FindDb(name) ?? (name.Equals("master", StringComparison.OrdinalIgnoreCase) ? Path.Combine(folder, "master.db") : null);
        if (file == null) return false;
        conn?.Dispose();
        var c = conn = new SqliteConnection("Pooling=False;Data Source=" + file);
        c.Open();
        raw.sqlite3_busy_timeout(c.Handle, 30000);
        Exec("PRAGMA journal_mode=WAL; ATTACH DATABASE ':memory:' AS sys; CREATE TABLE sys.databases(name TEXT COLLATE NOCASE, database_id INT, dbid INT)");
        c.CreateFunction("getdate", () => DateTime.Now.ToString(DateFormat, Inv));
        c.CreateFunction("getutcdate", () => DateTime.UtcNow.ToString(DateFormat, Inv));
        c.CreateFunction("newid", () => Guid.NewGuid().ToString());
        c.CreateFunction("len", (string s) => s?.TrimEnd(' ').Length);
        // db_id numbers the databases by sorted file path, so ids shift as files are added, and
        // master is not necessarily 1 as it is on SQL Server.
        c.CreateFunction("db_id", (string n) => DbNames().IndexOf(FindDb(n)) is int i && i >= 0 ? i + 1 : (int?)null);
        c.CreateFunction("tsql_cast", (object v, string t) => Cast(v is DBNull ? null : v, t));
        dbName = Path.GetFileNameWithoutExtension(file);
        return true;
    }

    List<string> DbNames() => Directory.EnumerateFiles(folder, "*.db").OrderBy(f => f).ToList();

    void Exec(string sql)
    {
        if (raw.sqlite3_exec(conn.Handle, sql) != raw.SQLITE_OK) throw Fail();
    }

    SqliteException Fail() => new SqliteException(raw.sqlite3_errmsg(conn.Handle).utf8_to_string(), raw.sqlite3_extended_errcode(conn.Handle));

    // ---- requests ----

    void TransactionRequest(byte[] d)
    {
        int kind = BitConverter.ToUInt16(d, AllHeaders(d));
        try
        {
            if (kind == 5)
            {
                Exec("BEGIN IMMEDIATE"); // the writer lock up front: a second writer waits (busy timeout), as on SQL Server
                txId = BitConverter.GetBytes(++txCount);
                EnvBytes(8, txId, new byte[0]);
            }
            else if (kind == 7 || kind == 8)
            {
                if (raw.sqlite3_get_autocommit(conn.Handle) == 0) Exec(kind == 7 ? "COMMIT" : "ROLLBACK");
                EnvBytes((byte)(kind == 7 ? 9 : 10), new byte[0], txId);
            }
            Done(0xFD, 0, 0);
        }
        catch (SqliteException e)
        {
            Error(50000, e.Message);
            Done(0xFD, 2, 0);
        }
    }

    void Rpc(byte[] d)
    {
        int p = AllHeaders(d);
        int nameLen = BitConverter.ToUInt16(d, p);
        string proc = nameLen == 0xFFFF ? (BitConverter.ToUInt16(d, p + 2) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(d, p + 2))
            : Encoding.Unicode.GetString(d, p + 2, nameLen * 2);
        p += nameLen == 0xFFFF ? 6 : 4 + nameLen * 2;
        var values = new List<object>();
        var ps = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        try
        {
            while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF)
            {
                string name = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                p += 1 + d[p] * 2 + 1;
                object v = ReadParam(d, ref p);
                values.Add(v);
                if (values.Count > 2) ps[name] = v;
            }
            // Only sp_executesql runs; any other procedure, system ones included, gets 2812. Its
            // first two parameters, the statement and the declaration list, are never bound, so
            // declared types play no part.
            if (!Regex.IsMatch(proc, @"^(sys\.)?sp_executesql$", I)) throw new TdsError(2812, "Could not find stored procedure '" + proc + "'.");
        }
        catch (Exception e)
        {
            Error(e is TdsError t ? t.Number : 8016, e.Message);
            Done(0xFE, 2, 0);
            return;
        }
        Batch((string)values[0], ps, true);
    }

    object ReadParam(byte[] d, ref int p)
    {
        byte t = d[p++];
        int len, scale = 0;
        switch (t)
        {
            case 0x1F: return null;
            case 0x30: case 0x32: len = 1; break;
            case 0x34: len = 2; break;
            case 0x38: case 0x3A: case 0x3B: case 0x7A: len = 4; break;
            case 0x3C: case 0x3D: case 0x3E: case 0x7F: len = 8; break;
            case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: p++; len = d[p++]; break;
            case 0x6A: case 0x6C: scale = d[p + 2]; p += 3; len = d[p++]; break;
            case 0x28: len = d[p++]; break;
            case 0x2A: scale = d[p++]; len = d[p++]; break;
            case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF:
            {
                int max = BitConverter.ToUInt16(d, p);
                p += t == 0xA5 || t == 0xAD ? 2 : 7;
                byte[] bytes;
                if (max == 0xFFFF)
                {
                    if (BitConverter.ToUInt64(d, p) == ulong.MaxValue) { p += 8; return null; }
                    var ms = new MemoryStream();
                    for (p += 8; (len = BitConverter.ToInt32(d, p)) != 0; p += 4 + len) ms.Write(d, p + 4, len);
                    p += 4;
                    bytes = ms.ToArray();
                }
                else
                {
                    len = BitConverter.ToUInt16(d, p);
                    p += 2;
                    if (len == 0xFFFF) return null;
                    bytes = d[p..(p + len)];
                    p += len;
                }
                return Text(t, bytes);
            }
            case 0x22: case 0x23: case 0x63:
            {
                p += t == 0x22 ? 4 : 9;
                len = BitConverter.ToInt32(d, p);
                p += 4;
                if (len < 0) return null;
                p += len;
                return Text(t, d[(p - len)..p]);
            }
            default: throw new TdsError(8016, "Parameter type 0x" + t.ToString("X2") + " is not supported by the stand-in.");
        }
        p += len;
        if (len == 0) return null;
        var v = new ReadOnlySpan<byte>(d, p - len, len);
        switch (t)
        {
            case 0x32: case 0x68: return v[0] != 0 ? 1L : 0L;
            case 0x3B: case 0x3E: case 0x6D: return len == 4 ? (double)BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
            case 0x3C: case 0x7A: case 0x6E:
                return (len == 4 ? BitConverter.ToInt32(v) : (long)BitConverter.ToInt32(v) << 32 | BitConverter.ToUInt32(v[4..])) / 10000.0;
            case 0x3A: case 0x3D: case 0x6F:
                return (len == 4 ? Base1900.AddDays(BitConverter.ToUInt16(v)).AddMinutes(BitConverter.ToUInt16(v[2..]))
                    : Base1900.AddDays(BitConverter.ToInt32(v)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v[4..]) * 10 / 3.0))).ToString(DateFormat, Inv);
            case 0x24: return new Guid(v).ToString();
            case 0x6A: case 0x6C:
            {
                var m = new byte[12];
                v[1..Math.Min(len, 13)].CopyTo(m);
                // Decimal, numeric and money parameters reach SQLite as double, so values with
                // more than about 15 significant digits lose precision, unlike SQL Server's exact
                // types.
                return (double)new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), v[0] == 0, (byte)scale);
            }
            case 0x28: return DateTime.MinValue.AddDays(Int3(v)).ToString(DateFormat, Inv);
            case 0x2A:
            {
                int n = len - 3;
                var tb = new byte[8];
                v[..n].CopyTo(tb);
                // datetime2 parameters are kept as text with milliseconds, so finer digits are
                // dropped, where SQL Server keeps 100-nanosecond precision.
                return DateTime.MinValue.AddDays(Int3(v[n..])).AddTicks(BitConverter.ToInt64(tb) * (long)Math.Pow(10, 7 - scale)).ToString(DateFormat, Inv);
            }
            default: return len == 1 ? v[0] : len == 2 ? BitConverter.ToInt16(v) : len == 4 ? BitConverter.ToInt32(v) : BitConverter.ToInt64(v);
        }
    }

    static int Int3(ReadOnlySpan<byte> b) => b[0] | b[1] << 8 | b[2] << 16;

    static object Text(byte t, byte[] b) => t == 0xA5 || t == 0xAD || t == 0x22 ? b
        : (t == 0xE7 || t == 0xEF || t == 0x63 ? Encoding.Unicode : Encoding.Latin1).GetString(b);

    // ---- batches ----

    void Batch(string sql, Dictionary<string, object> ps, bool inProc)
    {
        byte done = (byte)(inProc ? 0xFF : 0xFD);
        var lits = new List<string>();
        // GO lines become statement separators here; SQL Server itself rejects GO, which only
        // client tools treat as a batch separator.
        string m = Regex.Replace(Mask(sql, lits), @"^\s*GO\s*$", ";", RegexOptions.Multiline | I);
        int pos = 0;
        long mark = 0;
        bool skip = false;
        try
        {
            while (true)
            {
                mark = outMs.Position;
                while (pos < m.Length && (char.IsWhiteSpace(m[pos]) || m[pos] == ';')) pos++;
                if (pos >= m.Length) break;
                string rest = m.Substring(pos);
                // IF [NOT] EXISTS (...) followed by one statement or one BEGIN...END block is the
                // only control flow handled. ELSE, WHILE and other IF conditions go to SQLite,
                // which has no such statements.
                Match x = Regex.Match(rest, @"^IF\s+(NOT\s+)?EXISTS\s*\(", I);
                if (x.Success)
                {
                    int close = Close(rest, x.Length);
                    bool cond = Convert.ToInt64(Run("SELECT EXISTS(" + rest.Substring(x.Length, close - x.Length) + ")", lits, ps, null)[0][0]) != 0;
                    pos += close + 1;
                    skip = cond == x.Groups[1].Success;
                    Match b = Regex.Match(m.Substring(pos), @"^\s*BEGIN\b(?!\s+TRAN)", I);
                    if (b.Success)
                    {
                        int end = pos + b.Length, depth = 1;
                        for (Match k = Regex.Match(m.Substring(end), @"\b(BEGIN|CASE|END)\b", I); depth > 0; k = k.NextMatch())
                        {
                            if (!k.Success) throw new TdsError(102, "Incorrect syntax: BEGIN without END.");
                            depth += k.Value.Equals("END", StringComparison.OrdinalIgnoreCase) ? -1 : 1;
                            if (depth == 0) end += k.Index;
                        }
                        m = skip ? m.Substring(0, pos) + m.Substring(end + 3) : m.Substring(0, pos) + m.Substring(pos + b.Length, end - pos - b.Length) + ";" + m.Substring(end + 3);
                        skip = false;
                    }
                    continue;
                }
                x = Regex.Match(rest, @"^SET\s+(TRANSACTION\s+ISOLATION\s+LEVEL\s+(READ\s+\w+|REPEATABLE\s+READ|\w+)|\w+\s+[\w-]+)", I);
                int stop = x.Success ? x.Length : rest.IndexOf(';') is int semi && semi >= 0 ? semi : rest.Length;
                pos += stop;
                // SET options, isolation levels and NOCOUNT included, are skipped without effect,
                // so DONE tokens still carry row counts after SET NOCOUNT ON.
                if (skip || x.Success) { skip = false; continue; }
                Statement(rest.Substring(0, stop).Trim(), lits, ps, done);
            }
            if (inProc) { w.Write((byte)0x79); w.Write(0); }
            Done((byte)(inProc ? 0xFE : 0xFD), 0, 0);
        }
        catch (Exception e)
        {
            // Any error ends the whole batch: the failing statement's output is dropped and later
            // statements never run. SQL Server carries on after many statement-level errors, such
            // as constraint violations.
            outMs.SetLength(mark);
            int number = e is TdsError t ? t.Number : e is SqliteException s && s.SqliteErrorCode == 19 ? (e.Message.Contains("UNIQUE") ? 2627 : 547) : 50000;
            Error(number, e.Message);
            Done((byte)(inProc ? 0xFE : 0xFD), 2, 0);
        }
    }

    void Statement(string s, List<string> lits, Dictionary<string, object> ps, byte done)
    {
        Match x = Regex.Match(s, @"^USE\s+\[?([^\]\s]+)\]?$", I);
        if (x.Success)
        {
            string old = dbName;
            if (!Open(x.Groups[1].Value)) throw new TdsError(911, "Database '" + x.Groups[1].Value + "' does not exist. Make sure that the name is entered correctly.");
            EnvChange(1, dbName, old);
            Done(done, 1, 0);
            return;
        }
        x = Regex.Match(s, @"^CREATE\s+DATABASE\s+\[?([^\]\s]+)\]?$", I);
        if (x.Success)
        {
            string name = x.Groups[1].Value;
            if (FindDb(name) != null) throw new TdsError(1801, "Database '" + name + "' already exists. Choose a different database name.");
            using (var c = new SqliteConnection("Pooling=False;Data Source=" + Path.Combine(folder, name + ".db")))
            {
                c.Open();
                raw.sqlite3_exec(c.Handle, "PRAGMA journal_mode=WAL");
            }
            Done(done, 1, 0);
            return;
        }
        x = Regex.Match(s, @"^SELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?", I);
        if (x.Success) s = "SELECT " + x.Groups[1].Value + s.Substring(x.Length) + " LIMIT " + x.Groups[2].Value;
        if (Regex.IsMatch(s, @"^(CREATE|ALTER)\s+TABLE\b", I))
        {
            s = Regex.Replace(s, @"\bCOLLATE\s+\w+|\(\s*max\s*\)|\b(NON)?CLUSTERED\b|\bWITH\s*\([^)]*\)|\b(TEXTIMAGE_)?ON\s+\[?PRIMARY\]?", "", I);
            // IDENTITY columns become SQLite AUTOINCREMENT primary keys, and the seed and
            // increment are dropped. Numbering in an empty table therefore starts at 1 and steps
            // by 1, whatever IDENTITY(seed, increment) says.
            string id = Regex.Replace(s, @"\[?\b(big)?int\]?\s+IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            if (id != s) s = Regex.Replace(id, @",\s*(CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\([^)]*\)", "", I);
            // Text columns get NOCASE, which folds only ASCII letters, so accented letters compare
            // case-sensitively, unlike SQL_Latin1_General_CP1_CI_AS.
            s = Regex.Replace(s, @"\[?\b(n?varchar|n?char|n?text|uniqueidentifier|sysname)\b\]?(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", I);
        }
        var cols = new List<(string name, string decl)>();
        var rows = Run(s, lits, ps, cols);
        if (cols.Count == 0)
        {
            bool dml = Regex.IsMatch(s, @"^(INSERT|UPDATE|DELETE|REPLACE|MERGE|WITH)\b", I);
            Done(done, (ushort)(dml ? 0x11 : 1), dml ? raw.sqlite3_changes(conn.Handle) : 0, 0xC5);
            return;
        }
        var kinds = cols.Select((c, i) => Kind(c.decl, rows.Select(r => r[i]).Where(v => v != null).ToList())).ToArray();
        // Decimal columns are always described with precision 38 and the largest scale found in
        // the returned rows, not the declared precision and scale SQL Server reports.
        var scales = kinds.Select((k, i) => k != 'm' ? 0 : rows.Select(r => r[i] == null ? 0 : (decimal.GetBits(ToDec(r[i]))[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max()).ToArray();
        w.Write((byte)0x81);
        w.Write((ushort)cols.Count);
        for (int i = 0; i < cols.Count; i++)
        {
            w.Write(0);
            w.Write((ushort)1);
            switch (kinds[i])
            {
                // Text columns of any declared length go out as nvarchar(max) and binary ones as
                // varbinary(max), so clients see max lengths instead of the declared ones.
                case 'n': w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
                case 'v': w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
                case 'm': w.Write(new byte[] { 0x6A, 17, 38, (byte)scales[i] }); break;
                case 'D': w.Write(new byte[] { 0x2A, 7 }); break;
                default: w.Write(TypeByte(kinds[i])); w.Write(Size(kinds[i])); break;
            }
            BVar(cols[i].name);
        }
        foreach (var r in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < r.Length; i++) Value(kinds[i], r[i], scales[i]);
        }
        Done(done, 0x11, rows.Count);
    }

    List<object[]> Run(string masked, List<string> lits, Dictionary<string, object> ps, List<(string, string)> cols)
    {
        if (lits.Any(IsBoolText))
        {
            // SQL Server converts 'True'/'False' compared with or set into a bit column; SQLite does not.
            var bits = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT DISTINCT p.name FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND lower(p.type) = 'bit'";
                using (var rd = cmd.ExecuteReader()) while (rd.Read()) bits.Add(rd.GetString(0));
            }
            masked = Regex.Replace(masked, @"(\w+)(\]?\s*(=|<>|!=)\s*)\x01(\d+)\x01", k => bits.Contains(k.Groups[1].Value) && IsBoolText(lits[int.Parse(k.Groups[4].Value)])
                ? k.Groups[1].Value + k.Groups[2].Value + (lits[int.Parse(k.Groups[4].Value)].IndexOf("true", StringComparison.OrdinalIgnoreCase) >= 0 ? "1" : "0") : k.Value);
        }
        string sql = Regex.Replace(Translate(masked), "\x01(\\d+)\x01", k => lits[int.Parse(k.Groups[1].Value)]);
        if (sql.Contains("sys.databases", StringComparison.OrdinalIgnoreCase))
            Exec("DELETE FROM sys.databases;" + string.Concat(DbNames().Select((f, i) =>
                "INSERT INTO sys.databases VALUES('" + Path.GetFileNameWithoutExtension(f).Replace("'", "''") + "'," + (i + 1) + "," + (i + 1) + ");")));
        if (raw.sqlite3_prepare_v2(conn.Handle, sql, out sqlite3_stmt st) != raw.SQLITE_OK) throw Fail();
        try
        {
            for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
            {
                if (ps == null || !ps.TryGetValue(raw.sqlite3_bind_parameter_name(st, i).utf8_to_string() ?? "", out object v)) continue;
                if (v is long l) raw.sqlite3_bind_int64(st, i, l);
                else if (v is int n) raw.sqlite3_bind_int64(st, i, n);
                else if (v is short || v is byte) raw.sqlite3_bind_int64(st, i, Convert.ToInt64(v));
                else if (v is double f) raw.sqlite3_bind_double(st, i, f);
                else if (v is string t) raw.sqlite3_bind_text(st, i, t);
                else if (v is byte[] b) raw.sqlite3_bind_blob(st, i, b);
            }
            int count = raw.sqlite3_column_count(st);
            string head = Regex.Split(masked, @"\bFROM\b", I)[0]; // SQL Server names a column as the select list writes it, SQLite as the table declares it
            for (int i = 0; i < count; i++)
            {
                string name = raw.sqlite3_column_name(st, i).utf8_to_string();
                Match written = Regex.Match(head, @"(?<![\w@])" + Regex.Escape(name) + @"(?!\w)", I);
                cols?.Add((written.Success ? written.Value : name, raw.sqlite3_column_decltype(st, i).utf8_to_string()));
            }
            var rows = new List<object[]>();
            int rc;
            while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
            {
                var r = new object[count];
                for (int i = 0; i < count; i++)
                    r[i] = raw.sqlite3_column_type(st, i) switch
                    {
                        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                        raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                        raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                        _ => null,
                    };
                rows.Add(r);
            }
            if (rc != raw.SQLITE_DONE) throw Fail();
            return rows;
        }
        finally
        {
            raw.sqlite3_finalize(st);
        }
    }

    // ---- T-SQL to SQLite ----

    // string literals become \x01n\x01 (N prefix dropped), comments are removed
    static string Mask(string sql, List<string> lits)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i], next = i + 1 < sql.Length ? sql[i + 1] : '\0';
            if (c == '\'')
            {
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == '\'' && (j + 1 >= sql.Length || sql[j + 1] != '\''))) j += sql[j] == '\'' ? 2 : 1;
                j = Math.Min(j, sql.Length - 1);
                if (sb.Length > 0 && (sb[^1] == 'N' || sb[^1] == 'n') && (sb.Length == 1 || !(char.IsLetterOrDigit(sb[^2]) || sb[^2] == '_' || sb[^2] == '@'))) sb.Length--;
                sb.Append('\x01').Append(lits.Count).Append('\x01');
                lits.Add(sql.Substring(i, j - i + 1));
                i = j;
            }
            else if (c == '-' && next == '-')
            {
                i = sql.IndexOf('\n', i);
                if (i < 0) break;
                sb.Append('\n');
            }
            else if (c == '/' && next == '*')
            {
                i = sql.IndexOf("*/", i + 2);
                if (i < 0) break;
                i++;
                sb.Append(' ');
            }
            else sb.Append(c);
        }
        return sb.ToString();
    }

    static bool IsBoolText(string literal) => Regex.IsMatch(literal, "^N?'(true|false)'$", I);

    static string Translate(string s)
    {
        // changes() counts only rows written by the last INSERT, UPDATE or DELETE, whereas
        // @@ROWCOUNT also counts the rows a SELECT returned.
        s = Regex.Replace(s, @"@@ROWCOUNT", "changes()", I);
        s = Regex.Replace(s, @"\bBACKUP\s+DATABASE\s+\S+\s+TO\s+DISK\s*=", "VACUUM INTO", I); // the file as a copy of the database
        s = Regex.Replace(s, @"\bDEFAULT\s+(\w+\s*\(\s*\))", "DEFAULT ($1)", I);
        s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
        s = Regex.Replace(s, @"@@IDENTITY|\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", I);
        s = Regex.Replace(s, @"(\[?master\]?\s*\.\s*(\[?(dbo|sys)\]?)?\s*\.\s*)?\[?\bsysdatabases\]?|(\[?master\]?\s*\.\s*)?\[?\bsys\]?\s*\.\s*\[?databases\b\]?", "sys.databases", I);
        s = Regex.Replace(s, @"(?<![\w\].])\[?\bdbo\]?\s*\.\s*(?=[\[\w])", "", I);
        // CAST(x AS type) and CONVERT(type, x[, style]) -> tsql_cast(x, 'type'), innermost first
        for (Match m; (m = Regex.Match(s, @"\b(CAST|CONVERT)\s*\(", I | RegexOptions.RightToLeft)).Success;)
        {
            int start = m.Index + m.Length, close = Close(s, start);
            string inner = s.Substring(start, close - start), expr, type;
            int at = m.Groups[1].Value.Equals("CAST", StringComparison.OrdinalIgnoreCase) ? TopLevel(inner, @"\bAS\b", true) : TopLevel(inner, ",", false);
            if (at < 0) throw new TdsError(102, "Incorrect syntax near '" + m.Value + "'.");
            if (inner[at] == ',')
            {
                type = inner.Substring(0, at);
                expr = inner.Substring(at + 1);
                int style = TopLevel(expr, ",", false);
                if (style >= 0) expr = expr.Substring(0, style);
            }
            else
            {
                expr = inner.Substring(0, at);
                type = inner.Substring(at + 2);
            }
            s = s.Substring(0, m.Index) + "tsql_cast(" + expr + ", '" + type.Trim().Replace("[", "").Replace("]", "") + "')" + s.Substring(close + 1);
        }
        return s;
    }

    static int Close(string s, int from)
    {
        for (int i = from, depth = 1; i < s.Length; i++)
            if (s[i] == '(') depth++;
            else if (s[i] == ')' && --depth == 0) return i;
        throw new TdsError(102, "Incorrect syntax: missing ')'.");
    }

    static int TopLevel(string s, string pattern, bool last)
    {
        int found = -1;
        foreach (Match m in Regex.Matches(s, pattern, I))
            if (s.Take(m.Index).Count(c => c == '(') == s.Take(m.Index).Count(c => c == ')'))
            {
                found = m.Index;
                if (!last) break;
            }
        return found;
    }

    static object Cast(object v, string type)
    {
        string t = type.ToLowerInvariant();
        if (v == null) return null;
        if (t.StartsWith("date") || t.StartsWith("smalldatetime"))
        {
            DateTime d = v is string s ? DateTime.Parse(s, Inv) : Base1900.AddDays(Convert.ToDouble(v, Inv));
            return (t == "date" ? d.Date : d).ToString(DateFormat, Inv);
        }
        if (t == "uniqueidentifier") return Guid.Parse(Str(v)).ToString();
        if (t == "bit") return ToDec(v) != 0 ? 1L : 0L;
        if (t.Contains("int")) return (long)ToDec(v);
        if (Regex.IsMatch(t, "^(float|real|decimal|numeric|money|smallmoney)")) return Convert.ToDouble(v, Inv);
        if (t.Contains("binary")) return v as byte[] ?? Encoding.UTF8.GetBytes(Str(v));
        return Str(v);
    }

    // ---- result values ----

    static char Kind(string decl, List<object> values)
    {
        string d = Regex.Replace((decl ?? "").ToLowerInvariant().Replace("[", "").Replace("]", ""), @"\(.*", "").Trim();
        switch (d)
        {
            case "uniqueidentifier": return 'g';
            case "bit": return 'b';
            case "int": return 'i';
            case "bigint": return 'l';
            case "smallint": return 's';
            case "tinyint": return 't';
            case "float": case "double": case "double precision": return 'f';
            case "real": return 'r';
            case "decimal": case "numeric": case "money": case "smallmoney": return 'm';
            // date and smalldatetime columns are both described as datetime, so a date comes back
            // as datetime with midnight as its time rather than as SQL Server's date type.
            case "datetime": case "smalldatetime": case "date": return 'd';
            case "datetime2": return 'D';
            case "": case "integer": break;
            default: return d.Contains("binary") || d == "image" || d == "blob" ? 'v' : 'n';
        }
        // A column with no declared type, such as an expression, gets a type guessed from the
        // values in this result. The same query can therefore change type as its data changes.
        if (values.Count == 0) return d == "" ? 'n' : 'i';
        if (values.All(v => v is long)) return values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? 'i' : 'l';
        if (values.All(v => v is long || v is double)) return 'f';
        if (values.All(v => v is byte[])) return 'v';
        if (values.All(v => v is string s && DateText.IsMatch(s))) return 'd';
        if (values.All(v => v is string s && s.Length == 36 && Guid.TryParse(s, out _))) return 'g';
        return 'n';
    }

    static byte TypeByte(char k) => k switch { 'b' => 0x68, 'f' or 'r' => 0x6D, 'd' => 0x6F, 'g' => 0x24, _ => 0x26 };

    static byte Size(char k) => k switch { 'l' or 'f' or 'd' or 'D' => 8, 's' => 2, 't' or 'b' => 1, 'g' => 16, _ => 4 };

    static decimal ToDec(object v) => v is string s ? decimal.Parse(s, NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);

    static string Str(object v) => v is double f ? f.ToString("R", Inv) : v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, Inv);

    void Value(char k, object v, int scale)
    {
        if (k == 'n' || k == 'v')
        {
            if (v == null) { w.Write(ulong.MaxValue); return; }
            byte[] b = k == 'v' ? v as byte[] ?? Encoding.UTF8.GetBytes(Str(v)) : Encoding.Unicode.GetBytes(Str(v));
            w.Write((ulong)b.Length);
            if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
            w.Write(0);
            return;
        }
        if (v == null) { w.Write((byte)0); return; }
        w.Write(k == 'm' ? (byte)17 : Size(k));
        switch (k)
        {
            case 'b': w.Write((byte)(v is string s && bool.TryParse(s, out bool bb) ? (bb ? 1 : 0) : ToDec(v) != 0 ? 1 : 0)); break;
            case 'f': w.Write(Convert.ToDouble(v, Inv)); break;
            case 'r': w.Write(Convert.ToSingle(v, Inv)); break;
            case 'g': w.Write((v is byte[] g ? new Guid(g) : Guid.Parse(Str(v))).ToByteArray()); break;
            case 'd':
            case 'D':
                DateTime d = v is string t ? DateTime.Parse(t, Inv) : Base1900.AddDays(Convert.ToDouble(v, Inv));
                if (k == 'D')
                {
                    w.Write(BitConverter.GetBytes(d.TimeOfDay.Ticks), 0, 5);
                    w.Write(BitConverter.GetBytes((int)(d.Date - DateTime.MinValue).TotalDays), 0, 3);
                    break;
                }
                w.Write((int)(d.Date - Base1900).TotalDays);
                w.Write((uint)Math.Min(25919999, Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0)));
                break;
            case 'm':
                decimal x = ToDec(v);
                int[] bits = decimal.GetBits(x);
                var mag = ((BigInteger)(uint)bits[2] << 64 | (BigInteger)(uint)bits[1] << 32 | (uint)bits[0]) * BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                var bytes = new byte[16];
                mag.ToByteArray(true).CopyTo(bytes, 0);
                w.Write((byte)(x < 0 ? 0 : 1));
                w.Write(bytes);
                break;
            default:
                w.Write(BitConverter.GetBytes((long)ToDec(v)), 0, Size(k));
                break;
        }
    }
}
