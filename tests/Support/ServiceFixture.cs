using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using QuickRest;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The service as its host starts it: RestApi.Init on 127.0.0.1 and a free port, on the test's
    /// own desktop state. One per test run, since the service's desktop is one per process.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        [DataContract]
        public class Empty
        {
        }

        public readonly RestApi.RestApi Api = new RestApi.RestApi();
        public readonly string Address;
        public readonly string Id;

        public ServiceFixture()
        {
            TestDesktop.Write("trader");
            int port = FreePortPair();
            string error = Api.Init("127.0.0.1", port, null, null);
            Assert.Null(error);
            Address = string.Format("http://127.0.0.1:{0}/DesktopService/", port);
            Id = Get("register/3").Value;
        }

        /// <summary>
        /// A free port whose next port is free too: the service's metadata takes that one.
        /// </summary>
        public static int FreePortPair()
        {
            while (true)
            {
                int port = TestHttpServer.FreePort();
                try
                {
                    var next = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port + 1);
                    next.Start();
                    next.Stop();
                    return port;
                }
                catch (System.Net.Sockets.SocketException)
                {
                }
            }
        }

        /// <summary>
        /// The JSON reply to a GET, as a dynamic XmlNode: an array's items are its Nodes, an object's
        /// members its children.
        /// </summary>
        public dynamic Get(string path)
        {
            return Json((Address + path).RestGet());
        }

        /// <summary>
        /// The items of the JSON array that a GET answers.
        /// </summary>
        public List<dynamic> GetList(string path)
        {
            QuickRest.XmlNodeList items = Get(path).Nodes;
            return items.Cast<dynamic>().ToList();
        }

        public T Post<T>(string path, T body) where T : class, new()
        {
            return (Address + path).RestPost(body);
        }

        public void Post(string path)
        {
            Post(path, new Empty());
        }

        /// <summary>
        /// POSTs the body as JSON and returns the text of the reply, for operations that answer a
        /// JSON string.
        /// </summary>
        public static string Send<T>(string url, T body)
        {
            using (var client = new System.Net.WebClient())
            {
                client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(url, body.Serialize()).Deserialize<string>();
            }
        }

        public static dynamic Json(string text)
        {
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(text), XmlDictionaryReaderQuotas.Max))
                return new QuickRest.XmlNode(XElement.Load(reader));
        }

        public void Dispose()
        {
            Api.Terminate();
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
