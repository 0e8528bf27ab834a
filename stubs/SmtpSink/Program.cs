// Stands in for the SMTP server the service mails through (Utils.SendEmail, settings SmtpHost/SmtpPort/SmtpFrom).
// Accepts plain SMTP on 127.0.0.1 (no TLS, no auth) and stores each message, as received, in <folder>/<time>-<n>.eml.
// Usage: dotnet SmtpSink.dll <port> <folder>     (port 0 = any free one; prints "listening on 127.0.0.1:<port>")
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Every command other than DATA and QUIT, STARTTLS and AUTH among them, gets 250 whatever its
/// order or arguments. An SMTP server would answer such a command out of order with 503.
/// </summary>
static class Program
{
    static int count;

    static void Main(string[] args)
    {
        string folder = args[1];
        Directory.CreateDirectory(folder);
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client, folder));
        }
    }

    static void Serve(TcpClient client, string folder)
    {
        using (client)
        using (var stream = client.GetStream())
        using (var reader = new StreamReader(stream, Encoding.UTF8))
        using (var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true })
        {
            writer.WriteLine("220 localhost SMTP sink");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                if (command == "DATA")
                {
                    writer.WriteLine("354 end with <CRLF>.<CRLF>");
                    var message = new StringBuilder();
                    while ((line = reader.ReadLine()) != null && line != ".")
                        message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                    string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref count) + ".eml");
                    File.WriteAllText(file, message.ToString());
                    Console.WriteLine("stored " + file);
                    writer.WriteLine("250 stored");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    return;
                }
                else
                {
                    writer.WriteLine("250 ok");
                }
            }
        }
    }
}
