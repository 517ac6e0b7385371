// Stand-in servers for NorlaNor on this machine: starts them on 127.0.0.1 and serves until it is ended.
namespace NorlaNor.StandIns
{
    using System;
    using System.Threading;

    public static class Program
    {
        public const int DefaultPort = 5085;

        /// <summary>
        /// NorlaNor.StandIns.exe [port]: serves until it is ended.
        /// NorlaNor.StandIns.exe login BASE_ADDRESS USER_NAME: logs in and stores the cookie for the client.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "login")
            {
                LoginStep.LogIn(args[1], args[2]);
                return;
            }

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
