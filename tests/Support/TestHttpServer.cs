/*
 * Serves HTTP on a free loopback port for tests: the constructor starts an HttpListener and a
 * background thread that handles one request at a time. For each request, Serve records its
 * method, path, content type, headers and body in Requests, then sends back the status and text
 * that the handler returns. Dispose closes the listener, which makes the pending GetContext throw
 * and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Backend.Tests
{
    /// <summary>
    /// An HTTP listener on 127.0.0.1 that answers every request with what the handler gives and
    /// keeps what each request sent.
    /// </summary>
    public sealed class TestHttpServer : IDisposable
    {
        /// <summary>
        /// A snapshot of one request, with the body read to its end as text.
        /// </summary>
        public sealed class Received
        {
            public string Method;
            public string Path;
            public string ContentType;
            public string Body;
            public WebHeaderCollection Headers;
        }

        private readonly HttpListener m_Listener = new HttpListener();
        /// <summary>
        /// Gets each recorded request and returns the status code and the body text to send.
        /// </summary>
        private readonly Func<Received, Tuple<int, string>> m_Handler;

        /// <summary>
        /// Filled by the server thread under a lock on the list itself, so a test reading it while
        /// requests arrive takes the same lock.
        /// </summary>
        public readonly List<Received> Requests = new List<Received>();

        public TestHttpServer(Func<Received, Tuple<int, string>> handler)
        {
            m_Handler = handler;
            Port = FreePort();
            m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            m_Listener.Start();
            // A background thread does not keep the process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public string Url(string path)
        {
            return string.Format("http://127.0.0.1:{0}/{1}", Port, path);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is read back and then released
        /// for the caller to take.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    // Closing the listener makes GetContext throw, and returning here ends the
                    // thread.
                    return;
                }

                var received = new Received
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.AbsolutePath,
                    ContentType = context.Request.ContentType,
                    Headers = (WebHeaderCollection)context.Request.Headers,
                    Body = new StreamReader(context.Request.InputStream).ReadToEnd(),
                };
                lock (Requests)
                    Requests.Add(received);

                var answer = m_Handler(received);
                // A null body is sent as an empty reply.
                byte[] data = Encoding.UTF8.GetBytes(answer.Item2 ?? string.Empty);
                context.Response.StatusCode = answer.Item1;
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
