// Stands in for the SMS gateway of the service's CheckSMS (setting SmsGatewayUrl): plain HTTP on 127.0.0.1.
// Any GET or POST with the fields number and text (query string or form body) is stored as <folder>/<time>-<n>.txt,
// the number on the first line and the text after it, and answered "OK"; without both fields the answer is 400.
// Usage: dotnet SmsGateway.dll <port> <folder>     then SmsGatewayUrl = http://127.0.0.1:<port>/
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

static class Program
{
    static void Main(string[] args)
    {
        string folder = args[1];
        Directory.CreateDirectory(folder);
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + args[0]);
        for (int count = 1; ; count++)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var fields = HttpUtility.ParseQueryString(context.Request.Url.Query);
            fields.Add(HttpUtility.ParseQueryString(body));
            string number = fields["number"], text = fields["text"];
            if (number != null && text != null)
            {
                string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + count + ".txt");
                File.WriteAllText(file, number + "\n" + text);
                Console.WriteLine("stored " + file);
            }
            context.Response.StatusCode = number != null && text != null ? 200 : 400;
            byte[] answer = Encoding.UTF8.GetBytes(context.Response.StatusCode == 200 ? "OK" : "number and text are required");
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }
}
