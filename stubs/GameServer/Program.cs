// Stand-in for the game server's and account server's processes: starts both on 127.0.0.1 and lets
// a tester push server messages typed as lines ("<SC_Protocol class> field=value ...").
using System;

public class Program
{
    public static void Main(string[] args)
    {
        int port = 7500;
        int accountPort = 7501;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--account-port")
            {
                accountPort = int.Parse(args[i + 1]);
            }
        }
        GameServer server = new GameServer(port, accountPort);
        server.Start();
        Console.WriteLine("[GameServer] game server on 127.0.0.1:" + server.Port + ", account server on http://127.0.0.1:" + server.AccountPort + "/");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            try
            {
                GameServer.Push(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("[GameServer] error: " + e.Message);
            }
        }
        server.Stop();
    }
}
