// Stands in for the ERP and HR systems that the service's scheduled tasks and worker call over HTTP: PHC (tasks, canteen, employees,
// machines), GIAF and Talentia (employees, exports) and Eticadata (task movements). Their APIs appear nowhere in the tree, so the
// service sends and reads plain JSON at a service row's apiUrl (or the setting URLEticadataApi) pointing here, on 127.0.0.1.
// Usage: dotnet ErpApi.dll <port> <dataFile.json>     (port 0 = any free one; prints "listening on http://127.0.0.1:<port>/")
// The data file is one JSON object, read at start and written after every request:
//   "GET <path>"   the answer to GET <path> (404 when absent), e.g. "GET /phc/tasks": [{"code":"7","name":"Paint"}]
//   "POST <path>"  the answer to POST <path>; without it {"ok":true}
//   "received"     every request so far: {"method", "path", "user" (basic credentials as "login:password"), "body"}
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

static class Program
{
    static void Main(string[] args)
    {
        string file = Path.GetFullPath(args[1]);
        JsonObject data = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        int port = int.Parse(args[0]);
        if (port == 0)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"listening on http://127.0.0.1:{port}/, data in {file}");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd(), auth = request.Headers["Authorization"] ?? "", path = request.Url.AbsolutePath;
            ((JsonArray)(data["received"] ??= new JsonArray())).Add(new JsonObject
            {
                ["method"] = request.HttpMethod,
                ["path"] = path,
                ["user"] = auth.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))) : "",
                ["body"] = body == "" ? null : JsonNode.Parse(body)
            });
            File.WriteAllText(file, data.ToJsonString());
            string answer = data[request.HttpMethod + " " + path]?.ToJsonString() ?? (request.HttpMethod == "GET" ? null : "{\"ok\":true}");
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{\"error\":\"not found\"}");
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
