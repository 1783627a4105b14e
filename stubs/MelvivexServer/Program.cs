// Stands in for the Melvivex payments web service: the command line host, MelvivexServer.exe <port> <seed.json>.
using System;
using System.Threading;

namespace MelvivexServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: MelvivexServer.exe <port> <seed.json>");
                return 2;
            }

            using (var server = new StubServer(args[1]) { Log = Console.WriteLine })
            {
                server.Start(port);
                Console.WriteLine($"Melvivex stand-in listening on {server.BaseUri} (Ctrl+C stops it)");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
