// Stands in for the SGM REST API that the service exports finished tasks to (006 SgmApi.ExportTasks).
// Usage: dotnet SgmApi.dll <port> <folder>   serves http://127.0.0.1:<port>/ (prints "listening on ..."); each
// POST api/WorkOrderEmployeeTimes/Multiple body is stored as <folder>/<n>-WorkOrderEmployeeTimes.json and answered
// per task with the task and responseData {result "0", message "OK"} (accepted).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Program
{
    static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args[1]);
        Directory.CreateDirectory(folder);
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + args[0] + ", requests in " + folder);
        for (int n = 1; ; n++)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            Console.WriteLine(n + " " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
            if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.EndsWith("/api/WorkOrderEmployeeTimes/Multiple"))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                continue;
            }
            File.WriteAllText(Path.Combine(folder, n + "-WorkOrderEmployeeTimes.json"), body);
            var tasks = JsonNode.Parse(body).AsArray().Select(t => new JsonObject
            {
                ["workOrderId"] = t["workOrderId"].DeepClone(),
                ["date"] = t["date"] + "T00:00:00",
                ["duration"] = t["duration"].DeepClone(),
                ["employeeCode"] = t["employeeCode"].DeepClone(),
                ["responseData"] = new JsonObject { ["result"] = "0", ["message"] = "OK" }
            });
            byte[] answer = Encoding.UTF8.GetBytes(new JsonArray(tasks.ToArray()).ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(answer);
            context.Response.Close();
        }
    }
}
