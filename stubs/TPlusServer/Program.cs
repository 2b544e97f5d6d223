// Stand-in for the T+ server, which can't be had here. On localhost it answers
// POST /TPlus/api/v1/ and /TPlus/api/v2/ reportQuery/GetReportSolutionsByTitle with the report solutions
// of reports.json whose Title contains the title in _args ({"arg":"..."}), 401 without the v1 appkey
// header or the v2 Authorization header. Usage: mono TPlusServer.exe [port], 8090 by default.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace TPlusServer
{
    public static class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = Start(args.Length > 0 ? args[0] : "8090");
            Console.WriteLine("T+ server stand-in on " + listener.Prefixes.First());
            Serve(listener);
        }

        public static HttpListener Start(string port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            return listener;
        }

        public static void Serve(HttpListener listener)
        {
            JArray reports = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reports.json")));
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath;
                bool v1 = path.StartsWith("/TPlus/api/v1/");
                string answer = "";
                if (request.HttpMethod != "POST" || !path.EndsWith("/reportQuery/GetReportSolutionsByTitle")
                    || !(v1 || path.StartsWith("/TPlus/api/v2/")))
                {
                    context.Response.StatusCode = 404;
                }
                else if (request.Headers[v1 ? "appkey" : "Authorization"] == null)
                {
                    context.Response.StatusCode = 401;
                }
                else
                {
                    string form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    string args = form.Split('&').Where(field => field.StartsWith("_args="))
                        .Select(field => WebUtility.UrlDecode(field.Substring("_args=".Length))).FirstOrDefault();
                    string title = args == null ? "" : (string)JObject.Parse(args)["arg"] ?? "";
                    answer = new JArray(reports.Where(report => ((string)report["Title"]).Contains(title))).ToString();
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
