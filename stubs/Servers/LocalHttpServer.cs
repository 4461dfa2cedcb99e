// Stand-in for the game's sign-in web services (the web login server and the web3 login
// server): a small HTTP server on 127.0.0.1 at a free port that knows the accounts the host gives
// it. Each request is answered by the subclass from those accounts.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public abstract class LocalHttpServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        protected LocalHttpServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The server's base address, e.g. http://127.0.0.1:40123.</summary>
        public string Url { get; }

        /// <summary>Answers one request: the status code and the JSON body.</summary>
        protected abstract (int status, string body) Answer(string method, Uri url, string body);

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                (int status, string reply) = Answer(context.Request.HttpMethod, context.Request.Url, body);
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
