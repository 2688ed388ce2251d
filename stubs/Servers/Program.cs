// Stands in for the app's servers: starts ServerStandIn on the port given as the first argument.
using System;
using System.Threading;

namespace Calvalin.Servers
{
    public static class Program
    {
        /// <summary>
        /// Serves until Ctrl+C or the end of standard input.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: Servers.exe PORT");
                return 2;
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                stop.Set();
            }) { IsBackground = true }.Start();

            var server = new ServerStandIn();
            server.Start(port);
            Console.WriteLine("Server stand-in listening on port {0}; point http_proxy at http://127.0.0.1:{0}", port);
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
