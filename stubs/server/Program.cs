// Stand-in for the calling service's server: the console program.
// dotnet run --project stubs/server -- [--port 5222] [--data DIR] [--settings FILE]
using System;
using System.Threading;

namespace SavvyServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string settingsFile = null, data = null;
            int? port = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--settings": settingsFile = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: [--port N] [--data DIR] [--settings FILE]"); return 2;
                }
            }
            var settings = ServerSettings.Load(settingsFile);
            if (port != null) settings.Port = port.Value;
            if (data != null) settings.DataDir = data;
            var server = new Server(settings);
            server.Start();
            Console.WriteLine("Type help for the commands.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") { server.Stop(); return 0; }
                server.Command(line);
            }
            Thread.Sleep(Timeout.Infinite);   // no console input: keep serving until killed
            return 0;
        }
    }
}
