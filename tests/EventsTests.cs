/*
 * Subscribes to the service's event stream over TCP and reads the framed messages byte by byte.
 * Subscribe asks the shared service to start an event server for the named message groups on a
 * port, then connects a client with a 15-second receive timeout. ReadMessage reads header lines up
 * to a blank line, then exactly as many body bytes as Content-length gives. ReadLine returns null
 * once the server closes the connection, which the tests use to spot refused or stopped servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DesktopLib;
using Xunit;
using Api = DesktopApiWrapper;

namespace Backend.Tests
{
    [Collection("Service")]
    public class EventsTests
    {
        private readonly ServiceFixture m_Service;

        public EventsTests(ServiceFixture service)
        {
            m_Service = service;
        }

        /// <summary>
        /// Reads one line of the stream, without its end.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            // Bytes are gathered and decoded once, so a multi-byte UTF-8 character is never split.
            // A trailing carriage return is then dropped.
            var bytes = new List<byte>();
            int next;
            while ((next = stream.ReadByte()) != '\n')
            {
                // If the stream ends before a newline, any partial line is lost and null is
                // returned.
                if (next < 0)
                    return null;
                bytes.Add((byte)next);
            }
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        /// <summary>
        /// Reads a header up to its blank line, then as many body bytes as its Content-length says.
        /// </summary>
        private static Dictionary<string, string> ReadMessage(Stream stream)
        {
            // The dictionary ignores case, so tests can read Content-type or Content-length
            // whatever casing the server sends. Each header is split at its first colon, and its
            // value is trimmed.
            var header = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
                header[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();

            // Stream.Read can return fewer bytes than asked, so the loop keeps reading until the
            // body is full. The decoded body is stored under the key Body, next to the headers.
            var body = new byte[int.Parse(header["Content-length"])];
            for (int read = 0; read < body.Length; )
                read += stream.Read(body, read, body.Length - read);
            header["Body"] = Encoding.UTF8.GetString(body);
            return header;
        }

        private TcpClient Subscribe(string messages, int port)
        {
            // The reply's Port, compared as text, must echo the requested port before the client
            // connects.
            dynamic start = m_Service.Get("events/protomod/" + messages + "/" + port);
            Assert.Equal(port.ToString(), start.Port);
            var client = new TcpClient("127.0.0.1", port);
            client.ReceiveTimeout = 15000;
            return client;
        }

        [Fact]
        public void SubscribedEventsArriveFramedByTheirByteCountAndKeepalivesWhenIdle()
        {
            // FreePortPair's port is used here. The last test also uses the port after it.
            using (TcpClient client = Subscribe("Submit,Baskets", ServiceFixture.FreePortPair()))
            {
                Stream stream = client.GetStream();
                // The MMID change comes first but is not in the subscribed groups. So only the
                // submit and the basket rename arrive, in that order, followed by a keepalive once
                // the stream goes idle.
                m_Service.Post("preferences/addmonitoredmmid/BATS");
                ServiceFixture.Send(m_Service.Address + "submitorder/" + m_Service.Id, new OrderInfo
                {
                    Account = "A1", BuySell = Api.BuySellValues.Buy, Volume = 7, Symbol = "NOK", Price = 4, Market = "FAST",
                    Tif = Api.TimeInForceValues.Day, OrderType = Api.OrderTypeValues.Limit, VolType = Api.VolType.ValueNormal,
                });
                m_Service.Post("preferences/renamebasket/Events/Événements");

                Dictionary<string, string> submit = ReadMessage(stream);
                Assert.Equal("application/json", submit["Content-type"]);
                Assert.Equal("Submit", submit["X-Type"]);
                Assert.Contains("\"Symbol\":\"NOK\"", submit["Body"]);

                Dictionary<string, string> renamed = ReadMessage(stream);
                Assert.Equal("BasketRenamed", renamed["X-Type"]);
                // Each é takes two UTF-8 bytes, so this body reads whole only if Content-length
                // counts bytes rather than characters.
                Assert.Equal("{\"NewName\":\"Événements\",\"OldName\":\"Events\"}", renamed["Body"]);

                // A keepalive is read as one bare header line.
                Assert.Equal("X-Type: keepalive", ReadLine(stream));
            }
        }

        [Fact]
        public void AServerWithAllowedAddressesServesOnlyThem()
        {
            int port = ServiceFixture.FreePortPair();
            var server = new Api.ProtoBufEventServer(port, "127.0.0.2", Api.MessageNames.All) { Active = true };
            try
            {
                using (var refused = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 15000 })
                    Assert.Null(ReadLine(refused.GetStream()));

                using (var allowed = new TcpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0)) { ReceiveTimeout = 15000 })
                {
                    allowed.Connect("127.0.0.1", port);
                    server.EnqueueMessage(new Api.EmptyEventMessage("Connected"));
                    Assert.Equal("Connected", ReadMessage(allowed.GetStream())["X-Type"]);
                }
            }
            finally
            {
                // Active is cleared in finally, so the server stops even when an assertion fails.
                server.Active = false;
            }
        }

        [Fact]
        public void ASecondEventsCallServesOnItsPortAndStopsTheFirst()
        {
            // The second subscription, on the next port, ends the first stream. After that, a new
            // connection to the first port is refused.
            int first = ServiceFixture.FreePortPair();
            using (TcpClient firstClient = Subscribe("All", first))
            using (TcpClient secondClient = Subscribe("All", first + 1))
            {
                Assert.Null(ReadLine(firstClient.GetStream()));
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", first));
                Assert.True(secondClient.Connected);
            }
        }
    }
}
