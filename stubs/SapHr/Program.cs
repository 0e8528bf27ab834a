// Stands in for SAP HR's ZWS_HR_EMPLOYEE SOAP service that the service (ProcessSapWS) pushes employee changes to.
// Usage: dotnet SapHr.dll <port> <folder>   serves http://127.0.0.1:<port>/ (prints "listening on ..."); each request's
// SOAP envelope is stored as <folder>/<n>-<operation>.xml and answered with the operation's response holding an
// ObjReturn with an empty id, which the program takes as success.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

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
            XElement request = XDocument.Parse(body).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
            string operation = request.Name.LocalName;
            File.WriteAllText(Path.Combine(folder, n + "-" + operation + ".xml"), body);
            Console.WriteLine(n + " " + operation + " " + request.Element("PPernr")?.Value);
            string id = operation == "ZhrFmUpdateAddressData" ? "Id" : "ID";
            byte[] answer = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                $"<n0:{operation}Response xmlns:n0=\"{request.Name.NamespaceName}\"><ObjReturn><{id}/></ObjReturn></n0:{operation}Response></soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(answer);
            context.Response.Close();
        }
    }
}
