// Stands in for the web server (IIS) that hosts the suite's ASP.NET pages: it does the host's part only.
// An HttpListener on 127.0.0.1 (and localhost) hands each request to System.Web's own ApplicationHost, which runs the
// application folder (its .aspx markup, web.config and bin/) as IIS would, under the folder's name as its virtual
// directory (/GartarelSyncService/Service.aspx); a path without it is served from the same application.
// Use: mono WebHost.exe <application folder> <port>   (WebHost.exe copies itself into <folder>/bin)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    /// <summary>
    /// Main copies its own assembly into the application's bin so ApplicationHost can load the Host
    /// type in the application's domain, then loops forever. Each request's body and headers are
    /// buffered and passed across the domain boundary to Host.Process, which blocks until
    /// WorkerRequest signals EndOfRequest, so requests are served one at a time. The Reply it fills
    /// is written back with a Content-Length that the loop computes itself.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            string bin = Path.Combine(folder, "bin");
            Directory.CreateDirectory(bin);
            string self = typeof(Program).Assembly.Location;
            File.Copy(self, Path.Combine(bin, Path.GetFileName(self)), true);

            string app = "/" + Path.GetFileName(folder.TrimEnd('/'));
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), app, folder);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + folder + " on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    HttpListenerRequest request = context.Request;
                    byte[] body = new byte[0];
                    if (request.HasEntityBody)
                    {
                        MemoryStream buffer = new MemoryStream();
                        request.InputStream.CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    foreach (string name in request.Headers.AllKeys)
                        headers[name] = request.Headers[name];
                    string path = request.Url.AbsolutePath;
                    if (!path.StartsWith(app + "/", StringComparison.OrdinalIgnoreCase))
                        path = app + path;
                    string query = request.Url.Query.TrimStart('?');
                    Reply reply = host.Process(path, query, request.HttpMethod, headers, body);
                    context.Response.StatusCode = reply.Status;
                    foreach (KeyValuePair<string, string> header in reply.Headers)
                    {
                        if (string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            context.Response.ContentType = header.Value;
                        else
                            context.Response.Headers[header.Key] = header.Value;
                    }
                    context.Response.ContentLength64 = reply.Body.Length;
                    context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }
    }

    [Serializable]
    public class Reply
    {
        public int Status = 200;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public byte[] Body = new byte[0];
    }

    /// <summary>Lives in the application's domain and runs one request through ASP.NET.</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public Reply Process(string path, string query, string verb, Dictionary<string, string> headers, byte[] body)
        {
            Reply reply = new Reply();
            WorkerRequest worker = new WorkerRequest(path, query, verb, headers, body, reply);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            return reply;
        }
    }

    /// <summary>The request as ASP.NET reads it, and the reply it writes.</summary>
    public class WorkerRequest : SimpleWorkerRequest
    {
        readonly string path, verb;
        readonly Dictionary<string, string> headers;
        readonly byte[] body;
        readonly Reply reply;
        readonly MemoryStream output = new MemoryStream();
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

        public WorkerRequest(string path, string query, string verb, Dictionary<string, string> headers, byte[] body, Reply reply)
            : base(path.Substring(HttpRuntime.AppDomainAppVirtualPath.Length).TrimStart('/'), query, new StringWriter())
        {
            this.path = path; this.verb = verb; this.headers = headers; this.body = body; this.reply = reply;
        }

        public override string GetHttpVerbName() { return verb; }
        public override string GetUriPath() { return path; }
        /// <summary>
        /// Both addresses are fixed at loopback here, unlike IIS, which reports the real local and
        /// client addresses.
        /// </summary>
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int GetTotalEntityBodyLength() { return body.Length; }
        public override int GetPreloadedEntityBodyLength() { return body.Length; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override string GetKnownRequestHeader(int index)
        {
            string value;
            return headers.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null;
        }

        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : null;
        }

        public override void SendStatus(int statusCode, string statusDescription) { reply.Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { reply.Headers[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { reply.Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
        /// <summary>
        /// Non-final flushes send nothing here, unlike IIS, which passes flushed output to the
        /// client; the whole body goes out only after EndOfRequest.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { if (finalFlush) reply.Body = output.ToArray(); }
        public override void EndOfRequest() { reply.Body = output.ToArray(); Done.Set(); }
    }
}
