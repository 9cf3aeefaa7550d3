// Starts the game server stand-in on 127.0.0.1 at the port given (default 5080) until stopped.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        using (var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 5080))
        {
            Console.WriteLine("Game server stand-in at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
