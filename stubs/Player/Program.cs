// The host program: `dotnet run --project stubs/Player [-- --data DIR]` starts the game at scene
// Start and reads commands from standard input (see Host.Execute).
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.CurrentDirectory, "save");
            for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
            var host = new Host(Console.Out);
            host.Start(data);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null) host.Execute(line);
            host.Stop();
            return 0;
        }
    }
}
