// Stands in for the attendance terminals and relay boards the service talks to (ZKTeco, Anviz, Suprema, KMTronic...):
// their vendor SDKs can't be had, so 007's DeviceConnections speak this plain line protocol to it on 127.0.0.1.
// It holds enrolled users, punches and relay openings in <dataFile.json> (read at start, written on every change).
// Usage: dotnet Terminal.dll <port> <dataFile.json>     serve (port 0 = any free one; prints "listening on 127.0.0.1:<port>")
//        dotnet Terminal.dll send <port> <request...>   send one request to a running terminal, print its answer
// One request a line, one JSON answer a line: {"ok":true,...} or {"ok":false,"error":"..."}; dates yyyy-MM-ddTHH:mm:ss.
//   CONNECT                    -> users, punches (counts)
//   STATUS <what>              -> value: 2 = users, 6 = punches (ZK numbering)
//   LOGS [<from> <to>]         -> logs: every punch, or those from..to
//   NEWLOGS                    -> logs: the punches no NEWLOGS has returned before
//   CLEAR [<from> <to>]        -> deleted: punches removed (all, or from..to)
//   UNLOCK <seconds> <relay>   records an opening of the relay; UNLOCKS -> unlocks: every opening so far
//   ADDUSER <enroll> [<name>]; DELUSER <enroll> <backup> removes the user (no fingerprints or cards are held, so any backup)
//   REFRESH                    writes the data file
//   TIME [<date>]              -> time: the terminal's clock, set first when a date is given
//   ADDLOG <enroll> <date> [<inout> [<verify> [<workCode>]]]  adds a punch -> punches (count)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

static class Program
{
    class User { public int enroll; public string name = ""; }
    class Punch { public int enroll, verify = 1, inout, door = 1, tna, eventType; public string workCode = "0"; public DateTime date; public bool read; }
    class Unlock { public int relay, seconds; public DateTime at; }
    class Data { public List<User> users = new(); public List<Punch> logs = new(); public List<Unlock> unlocks = new(); public double clockOffset; }

    static readonly JsonSerializerOptions Json = new() { IncludeFields = true };
    static Data data;
    static string file;

    static void Main(string[] args)
    {
        if (args[0] == "send")
        {
            using var client = new TcpClient("127.0.0.1", int.Parse(args[1]));
            new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" }.WriteLine(string.Join(' ', args.Skip(2)));
            Console.WriteLine(new StreamReader(client.GetStream()).ReadLine());
            return;
        }
        file = Path.GetFullPath(args[1]);
        data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file), Json) : new Data();
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", data in " + file);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            var reader = new StreamReader(client.GetStream());
            var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            try
            {
                for (string line; (line = reader.ReadLine()) != null;)
                    writer.WriteLine(Answer(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
            }
            catch (IOException)
            {
            }
        }
    }

    static string Answer(string[] a)
    {
        try
        {
            lock (data)
                return Handle(a);
        }
        catch (Exception e)
        {
            return Reply(false, "error", e.Message);
        }
    }

    static string Handle(string[] a)
    {
        DateTime Date(int i) => DateTime.Parse(a[i], CultureInfo.InvariantCulture);
        Predicate<Punch> inRange = p => a.Length < 3 || p.date >= Date(1) && p.date <= Date(2);
        switch (a.Length == 0 ? "" : a[0].ToUpperInvariant())
        {
            case "CONNECT":
                return Reply(true, "users", data.users.Count, "punches", data.logs.Count);
            case "STATUS":
                int what = int.Parse(a[1]);
                return what == 2 ? Reply(true, "value", data.users.Count) : what == 6 ? Reply(true, "value", data.logs.Count) : Reply(false, "error", "status " + what + " is not held");
            case "LOGS":
                return Reply(true, "logs", data.logs.FindAll(inRange));
            case "NEWLOGS":
                var fresh = data.logs.FindAll(p => !p.read);
                fresh.ForEach(p => p.read = true);
                return Saved(Reply(true, "logs", fresh));
            case "CLEAR":
                return Saved(Reply(true, "deleted", data.logs.RemoveAll(inRange)));
            case "UNLOCK":
                data.unlocks.Add(new Unlock { seconds = int.Parse(a[1]), relay = int.Parse(a[2]), at = DateTime.Now });
                return Saved(Reply(true));
            case "UNLOCKS":
                return Reply(true, "unlocks", data.unlocks);
            case "ADDUSER":
                data.users.Add(new User { enroll = int.Parse(a[1]), name = string.Join(' ', a.Skip(2)) });
                return Saved(Reply(true, "users", data.users.Count));
            case "DELUSER":
                int enroll = int.Parse(a[1]);
                return data.users.RemoveAll(u => u.enroll == enroll) > 0 ? Saved(Reply(true)) : Reply(false, "error", "no user " + enroll);
            case "REFRESH":
                return Saved(Reply(true));
            case "TIME":
                if (a.Length > 1)
                    data.clockOffset = (Date(1) - DateTime.Now).TotalSeconds;
                return Saved(Reply(true, "time", DateTime.Now.AddSeconds(data.clockOffset).ToString("s")));
            case "ADDLOG":
                var punch = new Punch { enroll = int.Parse(a[1]), date = Date(2) };
                if (a.Length > 3)
                    punch.inout = int.Parse(a[3]);
                if (a.Length > 4)
                    punch.verify = int.Parse(a[4]);
                if (a.Length > 5)
                    punch.workCode = a[5];
                data.logs.Add(punch);
                return Saved(Reply(true, "punches", data.logs.Count));
            default:
                return Reply(false, "error", "unknown request: " + string.Join(' ', a));
        }
    }

    static string Reply(bool ok, params object[] pairs)
    {
        var answer = new Dictionary<string, object> { ["ok"] = ok };
        for (int i = 0; i < pairs.Length; i += 2)
            answer[(string)pairs[i]] = pairs[i + 1];
        return JsonSerializer.Serialize(answer, Json);
    }

    static string Saved(string reply)
    {
        File.WriteAllText(file, JsonSerializer.Serialize(data, Json));
        return reply;
    }
}
