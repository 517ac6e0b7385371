// Stand-in: one HTTP server on 127.0.0.1 that hands every request to the stand-in services it holds.
namespace NorlaNor.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;

    public interface IStandInService
    {
        /// <summary>Answers the request when its path is this service's; returns false otherwise.</summary>
        bool TryHandle(HttpListenerContext context);
    }

    public class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<IStandInService> services = new List<IStandInService>();

        public StandInServer(int port, string dataDirectory)
        {
            this.BaseAddress = String.Format("http://127.0.0.1:{0}/", port);
            this.listener.Prefixes.Add(this.BaseAddress);
            this.services.Add(new TranslatorStandIn(Path.Combine(dataDirectory, "words.tsv")));
            this.Cloud = new CloudStandIn(Path.Combine(dataDirectory, "versions.xml"));
            this.services.Add(this.Cloud);
        }

        public CloudStandIn Cloud { get; private set; }

        public string BaseAddress { get; private set; }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        public static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public static void Respond(HttpListenerContext context, int statusCode, string contentType, byte[] body)
        {
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }

        public static void Respond(HttpListenerContext context, int statusCode, string contentType, string body)
        {
            Respond(context, statusCode, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(body));
        }

        private void Listen()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(state => this.Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                foreach (var service in this.services)
                {
                    if (service.TryHandle(context))
                    {
                        return;
                    }
                }

                Respond(context, 404, "text/plain", "Not found: " + context.Request.Url.AbsolutePath);
            }
            catch (Exception error)
            {
                Console.Error.WriteLine(error);
                try
                {
                    Respond(context, 500, "text/plain", error.Message);
                }
                catch (Exception)
                {
                    // The connection is gone.
                }
            }
        }
    }
}
