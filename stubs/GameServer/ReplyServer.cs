// Stand-in for the game's servers (they are not rebuilt): listens on 127.0.0.1 and answers each
// packet it receives with the replies that a reply file lists for that request's ID, packed with
// the project's own message classes; a reply with "_if": {field: value} answers only a request
// carrying those field values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TELRELIN.Network.Protocols;

namespace GameServer
{
    public class ReplyServer : IDisposable
    {
        static readonly Dictionary<ProtocolID, Type> s_Classes = FindClasses();

        readonly JObject m_Replies;
        TcpListener m_Listener;
        readonly List<TcpClient> m_Clients = new List<TcpClient>();

        /// <summary>Every request received, in order, as the bytes of the packet (ID first).</summary>
        public readonly List<byte[]> Received = new List<byte[]>();

        public int Port { get; private set; }

        /// <summary>replies: request ID name -> list of reply messages, each {"ID": name, field: value...}.</summary>
        public ReplyServer(JObject replies, int port)
        {
            m_Replies = replies;
            Port = port;
        }

        public static ReplyServer FromFile(string path, int port)
        {
            return new ReplyServer(JObject.Parse(File.ReadAllText(path)), port);
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, Port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start(m_Listener);
        }

        public void Stop()
        {
            m_Listener?.Stop();
            lock (m_Clients)
            {
                foreach (TcpClient c in m_Clients)
                    c.Close();
                m_Clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>The requests received with this ID, unpacked into their message class.</summary>
        public List<T> ReceivedOf<T>() where T : ProtocolBase, new()
        {
            ProtocolID id = new T().ID;
            lock (Received)
            {
                return Received.Where(b => ProtocolBase.UnpackProtocolID(b) == id)
                    .Select(b => { T m = new T(); m.Unpack(b); return m; }).ToList();
            }
        }

        void AcceptLoop(object state)
        {
            TcpListener listener = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (m_Clients) m_Clients.Add(client);
                new Thread(Serve) { IsBackground = true }.Start(client);
            }
        }

        void Serve(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[4];
                while (ReadFull(stream, head))
                {
                    byte[] packet = new byte[BitConverter.ToUInt32(head, 0)];
                    if (!ReadFull(stream, packet))
                        break;
                    lock (Received) Received.Add(packet);
                    foreach (byte[] reply in RepliesTo(packet))
                    {
                        stream.Write(BitConverter.GetBytes((uint)reply.Length), 0, 4);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception) { }
            client.Close();
        }

        static bool ReadFull(NetworkStream stream, byte[] buffer)
        {
            int got = 0;
            while (got < buffer.Length)
            {
                int n = stream.Read(buffer, got, buffer.Length - got);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }

        /// <summary>Packs the replies listed for a request ID; none when the file lists none.</summary>
        public IEnumerable<byte[]> RepliesTo(ProtocolID request)
        {
            return RepliesTo(request, null);
        }

        /// <summary>Packs the replies listed for the request's ID, leaving out those whose "_if"
        /// names request fields with other values (one request ID, several answers by its fields).</summary>
        public IEnumerable<byte[]> RepliesTo(byte[] packet)
        {
            ProtocolID request = ProtocolBase.UnpackProtocolID(packet);
            JObject fields = null;
            bool bConditional = m_Replies[request.ToString()] is JArray list && list.Any(r => r["_if"] != null);
            if (bConditional && s_Classes.TryGetValue(request, out Type type) && type.Name.StartsWith("C2"))
            {
                ProtocolBase message = (ProtocolBase)Activator.CreateInstance(type);
                message.Unpack(packet);
                fields = JObject.FromObject(message);
            }
            return RepliesTo(request, fields);
        }

        IEnumerable<byte[]> RepliesTo(ProtocolID request, JObject requestFields)
        {
            if (!(m_Replies[request.ToString()] is JArray list))
                yield break;
            foreach (JObject item in list.OfType<JObject>())
            {
                if (item["_if"] is JObject cond && (requestFields == null
                    || cond.Properties().Any(p => !JToken.DeepEquals(p.Value, requestFields[p.Name]))))
                    continue;
                ProtocolID id = (ProtocolID)Enum.Parse(typeof(ProtocolID), (string)item["ID"]);
                ProtocolBase message = (ProtocolBase)Activator.CreateInstance(s_Classes[id]);
                JObject fields = (JObject)item.DeepClone();
                fields.Remove("ID");
                fields.Remove("_if");
                JsonConvert.PopulateObject(fields.ToString(), message);
                message.Pack();
                yield return message.Data;
            }
        }

        /// <summary>Each ID's message class; where a request and its reply share an ID, the reply's.</summary>
        static Dictionary<ProtocolID, Type> FindClasses()
        {
            Dictionary<ProtocolID, Type> map = new Dictionary<ProtocolID, Type>();
            foreach (Type t in typeof(ProtocolBase).Assembly.GetTypes())
            {
                if (!t.IsSubclassOf(typeof(ProtocolBase)) || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                ProtocolID id = ((ProtocolBase)Activator.CreateInstance(t)).ID;
                if (!map.ContainsKey(id) || map[id].Name.StartsWith("C2"))
                    map[id] = t;
            }
            return map;
        }
    }
}
