// Stand-in game server, the console program:
//   dotnet run --project stubs/Server -- [--data path] [--sfs-port 9933] [--http-port 8088] [--lag MS]
// then typed commands on standard input: kick USER, lag MS, quit.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            int sfsPort = 9933, httpPort = 8088, lag = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": data = args[i + 1]; break;
                    case "--sfs-port": sfsPort = int.Parse(args[i + 1]); break;
                    case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                    case "--lag": lag = int.Parse(args[i + 1]); break;
                }
            }
            Server server = new Server(data) { Lag = lag };
            server.Start(sfsPort, httpPort);
            Console.WriteLine("SmartFox side on 127.0.0.1:" + server.SfsPort + ", REST side on http://127.0.0.1:" + server.HttpPort);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0) Console.WriteLine(server.Command(line));
            }
            if (line == null) Thread.Sleep(Timeout.Infinite);
            server.Stop();
        }
    }
}
