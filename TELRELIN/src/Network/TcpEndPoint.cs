/*
 * Sends and receives length-prefixed packets over one TCP connection. StartConnect starts a
 * background thread that connects with a timeout and then loops reading packets, while
 * SendProtocol writes from the caller's thread. Both threads share the socket and the connected
 * flag under m_Lock. Each worker checks that its socket is still the current one before changing
 * state, so a replaced or closed connection stops reporting. Events are queued as actions and fire
 * only when the owner calls Think, so handlers run on that thread in queue order.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network
{
    /// <summary>
    /// A TCP client. It connects and receives on a background thread and queues what happens;
    /// Think raises the queued events on the caller's thread. A packet on the stream is its byte
    /// length (u32, little-endian) followed by the packed message with its ID.
    /// </summary>
    public class TcpEndPoint
    {
        public event EventHandler<ConnectedEventArgs> Connected;
        public event EventHandler<BinaryReceivedEventArgs> BinaryReceived;
        public event EventHandler<ExceptionEventArgs> Excepted;
        public event EventHandler<DisconnectedEventArgs> Disconnected;

        object m_Lock = new object();
        /// <summary>
        /// Worker threads fill this queue and Think drains it, and each closure captures its own
        /// event arguments.
        /// </summary>
        ConcurrentQueue<Action> m_Events = new ConcurrentQueue<Action>();
        Socket m_Socket;
        bool m_bConnected;

        /// <summary>
        /// Drops any earlier connection without an event and starts connecting in the background.
        /// </summary>
        public void StartConnect(string ip, int port, int timeoutMs)
        {
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            lock (m_Lock)
            {
                // Closing the old socket makes its worker's blocking call throw. That worker then
                // sees that m_Socket has changed and exits without queuing anything.
                if (m_Socket != null)
                    m_Socket.Close();
                m_Socket = socket;
                m_bConnected = false;
            }
            // The thread keeps its own socket reference and compares it with m_Socket to tell
            // whether it has been replaced.
            Thread thread = new Thread(() => Run(socket, ip, port, timeoutMs));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Think()
        {
            Action raise;
            // The loop runs until the queue is empty, so events queued while a handler runs are
            // raised in the same call.
            while (m_Events.TryDequeue(out raise))
                raise();
        }

        public NetworkError SendProtocol(ProtocolBase protocol)
        {
            Socket socket;
            lock (m_Lock)
            {
                if (!m_bConnected)
                    return NetworkError.NOT_CONNECTED;
                // The send happens outside the lock. A concurrent CloseConnect can close this
                // socket, which makes Send throw and return SEND_FAILED.
                socket = m_Socket;
            }
            protocol.Pack();
            // For example, a 10-byte packed message becomes 14 bytes on the wire, starting 0A 00
            // 00 00.
            byte[] buffer = new byte[4 + protocol.Data.Length];
            BinaryPrimitives.WriteUInt32LittleEndian(buffer, (uint)protocol.Data.Length);
            Buffer.BlockCopy(protocol.Data, 0, buffer, 4, protocol.Data.Length);
            try
            {
                socket.Send(buffer);
            }
            catch (Exception)
            {
                return NetworkError.SEND_FAILED;
            }
            return NetworkError.SUCCESS;
        }

        /// <summary>
        /// Closes the connection (or the attempt); Disconnected is raised on the next Think.
        /// </summary>
        public void CloseConnect()
        {
            lock (m_Lock)
            {
                if (m_Socket == null)
                    return;
                try
                {
                    // Shutdown runs only on a connected socket. During a pending connect, Close
                    // alone ends the attempt, and Run then drops its result.
                    if (m_bConnected)
                        m_Socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                }
                m_Socket.Close();
                m_Socket = null;
                m_bConnected = false;
                // This is queued even while still connecting, so Disconnected can arrive without
                // any Connected event.
                m_Events.Enqueue(() => Disconnected?.Invoke(this, new DisconnectedEventArgs()));
            }
        }

        void Run(Socket socket, string ip, int port, int timeoutMs)
        {
            ConnectedResult result;
            try
            {
                Task connect = socket.ConnectAsync(ip, port);
                // Wait returns false after timeoutMs but does not cancel the connect. A failed
                // connect throws when waited on and becomes FAIL.
                result = connect.Wait(timeoutMs) ? ConnectedResult.SUCCESS : ConnectedResult.FAIL_TIMEOUT;
            }
            catch (Exception)
            {
                result = ConnectedResult.FAIL;
            }
            lock (m_Lock)
            {
                // A later StartConnect or CloseConnect has replaced this socket, so the outcome is
                // not reported.
                if (m_Socket != socket)
                    return;
                if (result == ConnectedResult.SUCCESS)
                {
                    m_bConnected = true;
                }
                else
                {
                    socket.Close();
                    m_Socket = null;
                }
                m_Events.Enqueue(() => Connected?.Invoke(this, new ConnectedEventArgs(result)));
            }
            if (result == ConnectedResult.SUCCESS)
                Receive(socket);
        }

        void Receive(Socket socket)
        {
            Exception error = null;
            try
            {
                byte[] head = new byte[4];
                while (ReadAll(socket, head))
                {
                    // The length comes straight from the header. A length of 0 yields an empty
                    // packet, because ReadAll returns true at once.
                    byte[] binary = new byte[BinaryPrimitives.ReadUInt32LittleEndian(head)];
                    if (!ReadAll(socket, binary))
                        break;
                    lock (m_Lock)
                    {
                        if (m_Socket != socket)
                            return;
                        // binary is a new array on each pass, so each queued closure keeps its own
                        // packet.
                        m_Events.Enqueue(() => BinaryReceived?.Invoke(this, new BinaryReceivedEventArgs(binary)));
                    }
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            lock (m_Lock)
            {
                if (m_Socket != socket)
                    return;
                socket.Close();
                m_Socket = null;
                m_bConnected = false;
                // A failure such as a reset connection raises Excepted and then Disconnected. A
                // close by the peer raises only Disconnected.
                if (error != null)
                    m_Events.Enqueue(() => Excepted?.Invoke(this, new ExceptionEventArgs(error)));
                m_Events.Enqueue(() => Disconnected?.Invoke(this, new DisconnectedEventArgs()));
            }
        }

        /// <summary>
        /// Fills the buffer from the stream; false when the peer closes first.
        /// </summary>
        static bool ReadAll(Socket socket, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                // Receive can return fewer bytes than asked for, so the loop accumulates until the
                // buffer is full. A return of 0 means the peer closed.
                int count = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (count == 0)
                    return false;
                read += count;
            }
            return true;
        }
    }
}
