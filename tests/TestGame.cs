using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's host on a data folder of its own, as a fresh program.
/// </summary>
public class TestGame
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    public readonly StringWriter Output = new StringWriter();
    public readonly GameHost Host;
    /// <summary>The phone's id; a second game given the same one is that phone reinstalled.</summary>
    public string DeviceId = Guid.NewGuid().ToString("N");

    /// <summary>The game server stand-in, on this machine, for every test.</summary>
    public static readonly GameServer Server = new GameServer();

    static TestGame()
    {
        System.Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", Server.Url);
        System.Environment.SetEnvironmentVariable("COUNTRY_SERVICE_URL", Server.Url + "/json");
    }

    public TestGame()
    {
        Host = new GameHost(Output);
    }

    /// <summary>Starts (or restarts) the program on the same saved data.</summary>
    public TestGame Boot()
    {
        System.Environment.SetEnvironmentVariable("DEVICE_ID", DeviceId);
        Host.Boot(DataPath);
        return this;
    }

    /// <summary>Boots and starts a race from the menu's start button.</summary>
    public TestGame StartRace()
    {
        Boot();
        Run("click UI/Start", "frames 1");
        return this;
    }

    public static Race Race { get { return DataModel.RaceManager.CurrentRace; } }

    public string Run(params string[] commands)
    {
        Output.GetStringBuilder().Clear();
        foreach (var command in commands) Host.Execute(command);
        return Output.ToString();
    }

    /// <summary>Runs frames in real time until the condition holds (at most five seconds).</summary>
    public bool WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++) Host.Wait(0.05f);
        return condition();
    }

    public static string Label(string path)
    {
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }
}
