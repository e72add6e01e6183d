// Starts the backend stand-in: dotnet run --project stubs/Backend -- [--port N] [--configs FOLDER]
using System;
using System.Threading;

namespace Backend
{
    /// <summary>
    /// Reads flag-value pairs (defaults: port 5080, no configs), then serves until killed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080;
            string configs = "";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--configs") configs = args[i + 1];
            }
            using var server = new BackendServer(port, configs);
            Console.WriteLine("Backend stand-in at " + server.Url + " with configs from " + (configs == "" ? "(none)" : configs));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
