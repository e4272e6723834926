/*
 * Tests TcpEndPoint against a real loopback socket. Recorder subscribes to the Connected,
 * BinaryReceived and Disconnected events, and ThinkUntil calls Think every 5 ms for up to five
 * seconds; the events are raised during Think, as the CloseConnect test shows. Frame builds the
 * wire format: a 4-byte length from BitConverter followed by the packed data. Connect opens a
 * listener on a free port, accepts the endpoint's connection and waits for SUCCESS. The tests
 * check that frames survive split and joined sends, that a nested message round-trips, and how
 * closing, a refused connection and a timeout are reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace Oblefen.Tests
{
    public class TcpEndPointTests
    {
        class Recorder
        {
            public TcpEndPoint ep = new TcpEndPoint();
            public List<ConnectedResult> connected = new List<ConnectedResult>();
            public List<byte[]> packets = new List<byte[]>();
            public int disconnected;

            public Recorder()
            {
                ep.Connected += (s, e) => connected.Add(e.result);
                ep.BinaryReceived += (s, e) => packets.Add(e.binary);
                ep.Disconnected += (s, e) => disconnected++;
            }

            /// <summary>
            /// Asserts at the end so that a timeout fails with "timed out"; the sleep keeps the
            /// loop from spinning while bytes are in transit.
            /// </summary>
            public void ThinkUntil(Func<bool> done)
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (!done() && watch.ElapsedMilliseconds < 5000)
                {
                    ep.Think();
                    Thread.Sleep(5);
                }
                Assert.True(done(), "timed out");
            }
        }

        /// <summary>
        /// Pack fills Data, and the frame is its length as a uint in BitConverter's host byte order
        /// followed by the bytes. For example, M2C_CDTimeToZero packs to 4 bytes and frames to 8.
        /// </summary>
        static byte[] Frame(ProtocolBase msg)
        {
            msg.Pack();
            return BitConverter.GetBytes((uint)msg.Data.Length).Concat(msg.Data).ToArray();
        }

        static (Recorder, TcpListener, Socket) Connect()
        {
            // Port 0 lets the system pick a free port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Recorder rec = new Recorder();
            rec.ep.StartConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 3000);
            // AcceptSocket blocks until the endpoint's connection reaches the listener; the
            // Connected event still waits for Think.
            Socket peer = listener.AcceptSocket();
            rec.ThinkUntil(() => rec.connected.Count > 0);
            Assert.Equal(new[] { ConnectedResult.SUCCESS }, rec.connected);
            return (rec, listener, peer);
        }

        static byte[] ReadExactly(Socket socket, int count)
        {
            byte[] buffer = new byte[count];
            // Receive may return fewer bytes than asked for, so the loop keeps reading until count
            // bytes have arrived.
            for (int read = 0; read < count;)
                read += socket.Receive(buffer, read, count - read, SocketFlags.None);
            return buffer;
        }

        [Fact]
        public void PacketsGoBothWaysWholeHoweverTheBytesArrive()
        {
            var (rec, listener, peer) = Connect();
            M2C_CDTimeToZero msg = new M2C_CDTimeToZero();
            Assert.Equal(NetworkError.SUCCESS, rec.ep.SendProtocol(msg));
            // The peer must read exactly the 8-byte frame: the 4-byte length and 4 bytes of data.
            Assert.Equal(Frame(new M2C_CDTimeToZero()), ReadExactly(peer, 8));

            byte[] first = Frame(ProtocolBaseTests.Sample());
            // Only 6 bytes are sent, the length plus 2 bytes of data, so one Think must not report
            // a packet yet.
            peer.Send(first, 0, 6, SocketFlags.None);
            Thread.Sleep(50);
            rec.ep.Think();
            Assert.Empty(rec.packets);
            peer.Send(first, 6, first.Length - 6, SocketFlags.None);
            // The rest of the first frame, followed by two whole frames in a single send, must
            // come out as three packets in order.
            peer.Send(Frame(new M2C_CDTimeToZero()).Concat(Frame(new ProtocolBaseTests.TestMessage())).ToArray());
            rec.ThinkUntil(() => rec.packets.Count == 3);

            ProtocolBaseTests.TestMessage got = new ProtocolBaseTests.TestMessage();
            got.Unpack(rec.packets[0]);
            Assert.Equal(ProtocolBaseTests.Sample().ToString(), got.ToString());
            // Reported packets hold the data without the length prefix, so the second one is just
            // the 4-byte protocol ID.
            Assert.Equal(ProtocolID.M2C_CDTimeToZero, ProtocolBase.UnpackProtocolID(rec.packets[1]));
            Assert.Equal(4, rec.packets[1].Length);
            Assert.Equal(ProtocolID.C2A_RequestConnect, ProtocolBase.UnpackProtocolID(rec.packets[2]));

            peer.Close();
            rec.ThinkUntil(() => rec.disconnected > 0);
            // After the peer closes and Disconnected fires, sending reports NOT_CONNECTED.
            Assert.Equal(NetworkError.NOT_CONNECTED, rec.ep.SendProtocol(msg));
            listener.Stop();
        }

        [Fact]
        public void RealMessageWithNestedRecordsArrivesWhole()
        {
            var (rec, listener, peer) = Connect();
            // Arrays of records, a nested record with its own array, a zero field and a string
            // with an escaped comma and trailing commas must all round-trip unchanged.
            M2C_LoadMainWndData sent = new M2C_LoadMainWndData
            {
                HeroDats = new[] { new DB_HERO_DATA { lUniqID = 11, nLevel = 30, uXID = 1001 }, new DB_HERO_DATA { lUniqID = 12, iPvE_HP = 0 } },
                QuestDatas = new[] { new DB_QUEST_DATA { uQuestID = 7, cStep = 2 } },
                LogHeros = new uint[] { 1001, 1002 },
                Party = new[] { new DB_PARTY { lMain1 = 11, lSub2 = 12 } },
                ShopFlag = new DB_SHOP_FLAG { lGetFlag = 5, uItemIDs = new uint[] { 9, 8, 7 } },
                bNotFinishedBattleType = 1,
                sNotFinishedBattle = "{3,a\\,b,},",
            };
            peer.Send(Frame(sent));
            rec.ThinkUntil(() => rec.packets.Count == 1);

            M2C_LoadMainWndData got = new M2C_LoadMainWndData();
            got.Unpack(rec.packets[0]);
            Assert.Equal((30, 0, 1001u), (got.HeroDats[0].nLevel, got.HeroDats[1].iPvE_HP, got.HeroDats[0].uXID));
            Assert.Equal(new uint[] { 9, 8, 7 }, got.ShopFlag.uItemIDs);
            Assert.Equal(sent.sNotFinishedBattle, got.sNotFinishedBattle);
            Assert.Equal(sent.ToString(), got.ToString());
            // UnpackedIndex equal to the packet length means Unpack read every byte, no more and
            // no fewer.
            Assert.Equal(rec.packets[0].Length, got.UnpackedIndex);
            peer.Close();
            listener.Stop();
        }

        [Fact]
        public void CloseConnectRaisesDisconnectedOnTheNextThink()
        {
            var (rec, listener, peer) = Connect();
            rec.ep.CloseConnect();
            // CloseConnect raises nothing by itself; Disconnected fires on the next Think, once,
            // and the peer sees end of stream.
            Assert.Equal(0, rec.disconnected);
            rec.ep.Think();
            Assert.Equal(1, rec.disconnected);
            Assert.Equal(NetworkError.NOT_CONNECTED, rec.ep.SendProtocol(new M2C_CDTimeToZero()));
            Assert.Equal(0, peer.Receive(new byte[1]));
            Thread.Sleep(50);
            rec.ep.Think();
            // Later Thinks do not raise Disconnected again.
            Assert.Equal(1, rec.disconnected);
            peer.Close();
            listener.Stop();
        }

        [Fact]
        public void RefusedConnectReportsFail()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The port is taken and then freed, so the connection attempt is refused.
            listener.Stop();

            Recorder rec = new Recorder();
            rec.ep.StartConnect("127.0.0.1", port, 3000);
            rec.ThinkUntil(() => rec.connected.Count > 0);
            Assert.Equal(new[] { ConnectedResult.FAIL }, rec.connected);
            Assert.Equal(NetworkError.NOT_CONNECTED, rec.ep.SendProtocol(new M2C_CDTimeToZero()));
            // A refused connection reports FAIL through Connected and never raises Disconnected.
            Assert.Equal(0, rec.disconnected);
        }

        [Fact]
        public void ConnectNotAnsweredInTimeReportsFailTimeout()
        {
            // A listener that never accepts, with its backlog full, leaves further connects unanswered.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start(0);
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            List<Socket> fillers = new List<Socket>();
            for (int i = 0; i < 3; i++)
            {
                Socket s = new Socket(SocketType.Stream, ProtocolType.Tcp);
                s.ConnectAsync("127.0.0.1", port).Wait(200);
                fillers.Add(s);
            }
            Recorder rec = new Recorder();
            // The 300 ms connect timeout is well under ThinkUntil's five-second limit, so the
            // endpoint's timeout is what ends the wait.
            rec.ep.StartConnect("127.0.0.1", port, 300);
            rec.ThinkUntil(() => rec.connected.Count > 0);
            Assert.Equal(new[] { ConnectedResult.FAIL_TIMEOUT }, rec.connected);
            fillers.ForEach(s => s.Close());
            listener.Stop();
        }
    }
}
