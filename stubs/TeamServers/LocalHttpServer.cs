// Stands in for the web server that hosts a team server: an HTTP listener on 127.0.0.1, on a
// free port, that hands each request to the team server stand-in built on it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ILOG.Rules.TeamServers.StandIns
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers each request on its own pool thread.
    /// </summary>
    public abstract class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Starts listening on the given port, or on a free port when it is 0.
        /// </summary>
        protected LocalHttpServer(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = GetType().Name }.Start();
        }

        /// <summary>
        /// The root URL of the server, ending with '/'.
        /// </summary>
        public string BaseUrl { get; private set; }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    // Mono's listener throws this once it is stopped.
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                Handle(context.Request, context.Response);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                byte[] text = System.Text.Encoding.UTF8.GetBytes(e.Message);
                context.Response.OutputStream.Write(text, 0, text.Length);
            }
            finally
            {
                context.Response.Close();
            }
        }

        /// <summary>
        /// Answers one request.
        /// </summary>
        protected abstract void Handle(HttpListenerRequest request, HttpListenerResponse response);

        /// <summary>
        /// Writes a text answer.
        /// </summary>
        protected static void Write(HttpListenerResponse response, string contentType, string text)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
            _listener.Close();
        }
    }
}
