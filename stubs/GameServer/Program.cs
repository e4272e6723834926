// Stand-in for the game's servers: `GameServer REPLYFILE` listens on 127.0.0.1 at the port that the
// shipped _CONNECTION_ rows name and answers each request with the replies the file lists for it,
// until it is stopped.
using System;
using System.IO;
using System.Threading;
using TELRELIN.GameData;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: GameServer REPLYFILE");
                return 2;
            }
            using (ReplyServer server = ReplyServer.FromFile(args[0], ShippedPort()))
            {
                server.Start();
                Console.WriteLine("listening on 127.0.0.1:" + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        /// <summary>The port of the first _CONNECTION_ row that the client ships.</summary>
        public static int ShippedPort()
        {
            _GAMEDATA_.LoadTable("_CONNECTION_", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ResDATA", "XML", "_CONNECTION_.xml")));
            return _GAMEDATA_<uint, _CONNECTION_>.GetDataList()[0].wPort;
        }
    }
}
