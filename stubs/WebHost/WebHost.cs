// Stand-in launcher for xsp4: Debian's mono-xsp4 does not start under Mono 6.8 (its Server class needs
// Mono.Security TLS types that Mono 6.8 no longer has). This serves the web application folder over HTTP on
// 127.0.0.1 through System.Web's own hosting (ApplicationHost, HttpRuntime), as xsp4 does.
// Usage (from the application folder): mono bin/WebHost.exe [port]
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

public class WebHost : MarshalByRefObject
{
    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : "8080";
        var host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", Directory.GetCurrentDirectory());
        host.Run("http://127.0.0.1:" + port + "/");
    }

    public override object InitializeLifetimeService() { return null; }

    public void Run(string prefix)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(context));
        }
    }

    static void Serve(HttpListenerContext context)
    {
        try { HttpRuntime.ProcessRequest(new Request(context)); }
        catch (Exception e) { Console.Error.WriteLine(e); context.Response.Close(); }
    }

    class Request : SimpleWorkerRequest
    {
        readonly HttpListenerContext context;
        readonly string path;
        readonly byte[] body;

        public Request(HttpListenerContext context)
            : base(PathOf(context).TrimStart('/'), context.Request.Url.Query.TrimStart('?'), null)
        {
            this.context = context;
            path = PathOf(context);
            var data = new MemoryStream();
            context.Request.InputStream.CopyTo(data);
            body = data.ToArray();
        }

        // A folder (a path ending in /) is served by its default page, as xsp4 does.
        static string PathOf(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            return path.EndsWith("/") ? path + "default.aspx" : path;
        }

        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('/')); }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override string GetKnownRequestHeader(int index) { return context.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return context.Request.Headers[name]; }
        public override string[][] GetUnknownRequestHeaders()
        {
            var all = new string[context.Request.Headers.Count][];
            for (int i = 0; i < all.Length; i++) all[i] = new[] { context.Request.Headers.GetKey(i), context.Request.Headers.Get(i) };
            return all;
        }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription) { context.Response.StatusCode = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Content-Length") return;
            if (name == "Content-Type") context.Response.ContentType = value;
            else if (name == "Location") context.Response.RedirectLocation = value;
            else
            {
                // HttpListener sends header names in ASCII only; a name it refuses is dropped instead of failing the page.
                try { context.Response.AppendHeader(name, value); } catch (ArgumentException) { }
            }
        }
        public override void SendResponseFromMemory(byte[] data, int length) { context.Response.OutputStream.Write(data, 0, length); }
        public override void FlushResponse(bool finalFlush) { context.Response.OutputStream.Flush(); }
        public override void EndOfRequest() { context.Response.Close(); }
    }
}
