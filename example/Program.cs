// The start: boots the game at its Loading scene, then reads commands from stdin, one a line
// (see README).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new GameHost(Console.Out);
        host.Boot();
        string line;
        while (!host.HasQuit && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }
}
