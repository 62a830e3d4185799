// Stand-in for the game's leaderboard server: starts LeaderboardServer on 127.0.0.1 and runs until killed.
using System;
using System.Threading;

static class Program
{
    static int Main(string[] args)
    {
        int port = 30002;
        if (args.Length > 0 && !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: LeaderboardServer [port]   (default 30002)");
            return 2;
        }
        var server = new LeaderboardServer();
        server.Log = Console.WriteLine;
        server.Start(port);
        Console.WriteLine("Leaderboard server on http://127.0.0.1:" + server.Port + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
