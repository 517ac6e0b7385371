// Stand-in servers for NorlaNor on this machine: starts them on 127.0.0.1 and serves until it is ended.
namespace NorlaNor.StandIns
{
    using System;
    using System.IO;
    using System.Threading;

    public static class Program
    {
        public const int DefaultPort = 5085;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            string dataDirectory = AppDomain.CurrentDomain.BaseDirectory;

            using (var server = new StandInServer(port, dataDirectory))
            {
                server.Start();
                Console.WriteLine("Stand-in servers listening on " + server.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
