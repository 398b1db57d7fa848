// Stand-in for the game server: the console program.
// dotnet run --project stubs/GameServer -- [--port N] [--version-code X] [--version-url U] [--version-state N] ...
using System;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServerOptions options;
            try
            {
                options = ServerOptions.Parse(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(ServerOptions.Usage());
                return 1;
            }
            Server server = new Server(options);
            server.Start();
            // Runs until killed or a "quit" line; the end of input (e.g. started in the background) does not stop it.
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
            }
            if (line == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            server.Stop();
            return 0;
        }
    }
}
