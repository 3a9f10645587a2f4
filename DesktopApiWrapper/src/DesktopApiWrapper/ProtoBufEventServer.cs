/*
 * Streams queued event messages to one TCP client at a time. Any thread may call EnqueueMessage;
 * messages whose name matches the m_MessageNames flags go into a queue guarded by a lock. Setting
 * Active to true starts a listener on the port and one background thread running ListenerService.
 * That thread accepts a socket and closes it unless IsAllowed passes, then drains the queue to it
 * as a header line followed by the body, with a keepalive header after 10 idle seconds. Messages
 * queued while no client is connected wait for the next one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace DesktopApiWrapper
{
    public class ProtoBufEventServer
    {
        private const int SleepMSecs = 100;
        /// <summary>
        /// Number of seconds without any send after which ListenerService writes a keepalive
        /// message.
        /// </summary>
        private const int KeepAliveSecs = 10;
        /// <summary>
        /// Defaults for SetTcpKeepAlive, in milliseconds: 60000 before the first probe and 10000
        /// between probes.
        /// </summary>
        private const uint KeepAliveTime = 60 * 1000;
        private const uint KeepAliveInterval = 10 * 1000;

        private readonly int m_Port;
        private string m_Address;

        private string m_AllowedAddresses;
        private readonly TimeSpan m_KeepAlive = TimeSpan.FromSeconds(KeepAliveSecs);

        private readonly MessageNames m_MessageNames;

        /// <summary>
        /// Shared by the producer threads and the listener thread; every access holds
        /// lock(m_Messages).
        /// </summary>
        private readonly Queue<EventMessage> m_Messages = new Queue<EventMessage>();
        private TcpListener m_Listener;

        public ProtoBufEventServer(int port, string allowedAddresses, MessageNames interestedMessageNames)
        {
            m_Port = port;
            m_AllowedAddresses = allowedAddresses;
            m_MessageNames = interestedMessageNames;
        }

        /// <summary>
        /// Active is true exactly when a listener exists. Setting it to its current value does
        /// nothing; otherwise ActiveChanged runs and its result becomes m_Address: an empty string
        /// after a start whose socket exists, and null after a stop.
        /// </summary>
        public bool Active
        {
            get { return m_Listener != null; }
            set
            {
                if (Active != value)
                    m_Address = ActiveChanged(!Active);
            }
        }

        public string Address
        {
            get { return m_Address ?? String.Empty; }
        }

        private bool DequeueMessage(out EventMessage message)
        {
            lock (m_Messages)
                if (m_Messages.Count > 0)
                {
                    message = m_Messages.Dequeue();
                    return true;
                }
                else
                {
                    message = null;
                    return false;
                }
        }

        /// <summary>
        /// Null messages are ignored, and a message is queued only when the bitwise AND of its
        /// converted name with m_MessageNames is non-zero, so a server built with no flags queues
        /// nothing.
        /// </summary>
        public void EnqueueMessage(EventMessage message)
        {
            if (message != null)
            {
                if ((m_MessageNames & message.MessageName.ToMessageName()) != 0)
                {
                    lock (m_Messages)
                        m_Messages.Enqueue(message);
                }
            }
        }

        public EndPoint LocalEndPoint
        {
            get { return m_Listener != null ? m_Listener.LocalEndpoint : null; }
        }

        protected virtual string ActiveChanged(bool newValue)
        {
            if (newValue)
            {
                m_Listener = new TcpListener(IPAddress.Any, m_Port);
                m_Listener.Start();
                // The thread starts after m_Listener is assigned because ListenerService loops on
                // Active, which reads m_Listener.
                new Thread(ListenerService) { IsBackground = true }.Start();

                if (m_Listener.Server != null)
                    return String.Empty;
            }
            else
                if (m_Listener != null)
                {
                    // Stopping makes a blocked AcceptSocket throw in the listener thread. That
                    // exception is swallowed, and the loop then sees Active is false and exits.
                    m_Listener.Stop();
                    m_Listener = null;
                }
            return null;
        }

        /// <summary>
        /// True when no allowed addresses were given, or the address is one of them; the list is
        /// separated by commas or spaces.
        /// </summary>
        private bool IsAllowed(IPAddress address)
        {
            if (String.IsNullOrWhiteSpace(m_AllowedAddresses))
                return true;

            foreach (string item in m_AllowedAddresses.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                IPAddress allowed;
                if (IPAddress.TryParse(item, out allowed) && allowed.Equals(address))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Packs three 4-byte unsigned values at offsets 0, 4 and 8 for the KeepAliveValues IO
        /// control. Windows reads the first as an on/off switch and the other two as milliseconds.
        /// The first slot is filled from the non-zero KeepAliveTime constant; the second and third
        /// come from the arguments.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static void SetTcpKeepAlive(Socket socket, uint keepAliveTime = KeepAliveTime, uint keepAliveInterval = KeepAliveInterval)
        {
            uint dummy = 0;
            var inOptionValues = new byte[Marshal.SizeOf(dummy) * 3];

            BitConverter.GetBytes(KeepAliveTime).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes(keepAliveTime).CopyTo(inOptionValues, Marshal.SizeOf(dummy));
            BitConverter.GetBytes(keepAliveInterval).CopyTo(inOptionValues, Marshal.SizeOf(dummy) * 2);

            socket.IOControl(IOControlCode.KeepAliveValues, inOptionValues, null);
        }

        private void ListenerService()
        {
            while (Active)
                try
                {
                    DateTime lastSend;
                    EventMessage message;
                    string header;
                    string body;
                    // AcceptSocket blocks until a client arrives; the using block closes the
                    // socket once the client leaves or is rejected.
                    using (Socket acceptedSocket = m_Listener.AcceptSocket())
                    {
                        // A rejected client is closed without receiving any data, and the loop
                        // goes back to waiting for the next connection.
                        if (acceptedSocket.Connected && IsAllowed(((IPEndPoint)acceptedSocket.RemoteEndPoint).Address))
                        {
                            using (var networkStream = new NetworkStream(acceptedSocket))
                                try
                                {
                                    SetTcpKeepAlive(acceptedSocket);

                                    // AutoFlush is off so that a header and its body go out
                                    // together on the explicit Flush.
                                    using (var bufferStream = new StreamWriter(networkStream) { AutoFlush = false })
                                    {
                                        lastSend = DateTime.Now;
                                        // Socket.Connected reflects only the last operation, so a
                                        // client that has gone away is usually noticed when a
                                        // write throws; the outer catch then returns to accepting.
                                        while (acceptedSocket.Connected && Active)
                                        {
                                            if (DequeueMessage(out message))
                                            {
                                                if (message != null)
                                                {
                                                    header = message.MessageHeader;
                                                    body = message.MessageBody;

                                                    // The header ends with a line break, while the body
                                                    // is written with none after it.
                                                    bufferStream.WriteLine(header);
                                                    bufferStream.Write(body);
                                                    bufferStream.Flush();
                                                    
                                                    lastSend = DateTime.Now;
                                                }
                                            }
                                            else
                                            {
                                                if (acceptedSocket.Connected)
                                                {
                                                    var now = DateTime.Now;
                                                    // A keepalive goes out on the first idle poll more
                                                    // than 10 s after the last send, for example at
                                                    // about 10.1 s after a send at 0 s, and the timer
                                                    // then restarts.
                                                    if (lastSend + m_KeepAlive < now)
                                                    {
                                                        bufferStream.WriteLine("X-Type: keepalive");
                                                        bufferStream.WriteLine("content-length: 0");
                                                        bufferStream.Flush();
                                                        lastSend = now;
                                                    }
                                                    Thread.Sleep(SleepMSecs);
                                                }
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    networkStream.Close();
                                    acceptedSocket.Close();
                                }
                        }
                    }
                }
                catch
                {
                }
        }
    }
}
