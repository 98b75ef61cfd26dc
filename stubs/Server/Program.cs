// Runs the game-server stand-in: Server --port N [--data DIR] [--live-gap MS (between live feed messages)]
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8085; string data = null; int liveGap = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--live-gap") liveGap = int.Parse(args[++i]);
            }
            var done = new ManualResetEvent(false);
            using var server = new StubServer(data) { LiveGapMs = liveGap };
            server.Start(port);
            Console.WriteLine("[server] listening on " + server.Domain);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { done.Set(); server.Stop(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
            done.WaitOne();
            Console.WriteLine("[server] stopped");
            return 0;
        }
    }
}
