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

    public TestGame()
    {
        Host = new GameHost(Output);
    }

    /// <summary>Starts (or restarts) the program on the same saved data.</summary>
    public TestGame Boot()
    {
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

    public static string Label(string path)
    {
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }
}
