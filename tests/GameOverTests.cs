/*
 * Drives a race scene through TestGame's scripted steps (clicks, finger taps, key presses, frame
 * and second advances) and checks what pausing, exiting, dying, reviving and finishing do. Each
 * test watches the race status, the time scale, the window stack and the player's gold. Every test
 * starts its own race, and Crash is the shared way to kill the player. Gold is read from the data
 * model so the moment it is settled can be seen: after an exit it waits for the next start, after
 * a finish it is added at once. The ad results are static flags, so the video test restores them
 * before it ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Pause, exit, the revive offer, revives and the finish window, through the race scene.</summary>
public class GameOverTests
{
    static GameObject Revive(string which) { return GameHost.Find("GUI/Revive/" + which); }
    static bool FinishShown { get { return GameHost.Find("GUI/Finish").activeSelf; } }
    static int Gold { get { return DataModel.PlayerInfo.Gold; } }

    /// <summary>
    /// Setting health to zero does not end anything by itself. The two frames let the race scene
    /// notice the death and put up the revive offer.
    /// </summary>
    static TestGame Crash(TestGame game)
    {
        TestGame.Race.Health = 0;
        game.Run("frames 2");
        return game;
    }

    [Fact]
    public void ThePauseButtonStopsTheClockAndOpensThePauseWindowAndResumes()
    {
        var game = new TestGame().StartRace();
        // Two seconds of driving give the car speed, so a z that stays the same later can only
        // come from the stopped clock. z is read one frame after the tap, so the pause is already
        // in force.
        game.Run("seconds 2", "fingerdown GUI/Pause", "frames 1");
        var z = PlayerControl.instance.transform.position.z;

        game.Run("seconds 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(RaceState.Paused, TestGame.Race.Status);
        Assert.Equal(z, PlayerControl.instance.transform.position.z);
        Assert.NotNull(ObreDor.Windows.GetLastWindow());

        // A second tap on the same Pause button resumes the race, so the button toggles.
        game.Run("fingerdown GUI/Pause", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
        Assert.Null(ObreDor.Windows.GetLastWindow());

        // The Resume button and Escape are two more ways out of the pause. Escape is sent as a
        // keydown and a keyup, followed by a frame for the game to act on it.
        game.Run("fingerdown GUI/Pause", "frames 1", "click GamePause(Clone)/Resume", "frames 1");
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
        game.Run("fingerdown GUI/Pause", "frames 1", "keydown Escape", "frames 1", "keyup Escape", "frames 1");
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(ObreDor.Windows.GetLastWindow());
    }

    [Fact]
    public void ExitEndsTheRaceAndItsGoldIsSettledWhenTheNextRaceStarts()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 6", "fingerdown GUI/Pause", "frames 1");
        // The race object is kept so its totals can still be read after the level has changed to
        // the menu.
        var race = TestGame.Race;

        game.Run("click GamePause(Clone)/Exit", "frames 1");
        Assert.Equal(RaceState.Aborted, race.Status);
        Assert.Equal("StartMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        // Exiting leaves the gold at the starting 500. The race's gold and a best distance above
        // zero only appear once Start is clicked in the menu.
        Assert.Equal(500, Gold);

        game.Run("click UI/Start");
        Assert.Equal(500 + (int)race.Gold, Gold);
        Assert.True(DataModel.RaceManager.bestStats[0].distance > 0);
    }

    [Fact]
    public void AKilledRaceOffersTheReviveUntilItsSliderEmptiesInRealTime()
    {
        var game = Crash(new TestGame().StartRace());

        Assert.True(Revive("ReviveGold").activeSelf && Revive("ReviveVideo").activeSelf);
        // Because the clock is frozen, a draining slider proves the countdown runs on real time.
        // Half of it goes in 15 seconds, so the offer lasts about 30. The next 15.1 seconds pass
        // its end and bring up the finish window.
        Time.timeScale = 0;
        game.Run("seconds 15");
        Assert.InRange(Revive("ReviveGold").GetComponent<reviveButtonTime>().slider.value, 0.45f, 0.55f);
        Assert.False(FinishShown);
        game.Run("seconds 15.1");
        Assert.True(FinishShown);
        Assert.False(Revive("ReviveGold").activeSelf);
    }

    [Fact]
    public void EscapeWhileKilledGoesToTheFinishWindow()
    {
        var game = Crash(new TestGame().StartRace());

        // Escape during the revive offer gives up the revive and goes to the finish, which marks
        // the race Finished.
        game.Run("keydown Escape", "keyup Escape", "frames 2");

        Assert.True(FinishShown);
        Assert.Equal(RaceState.Finished, TestGame.Race.Status);
    }

    [Fact]
    public void GoldRevivesCostMoreEachTimeAndStopAfterThree()
    {
        var game = new TestGame().StartRace();
        // 3000 gold pays exactly 500 + 1000 + 1500, so each revive's cost is measured as the drop
        // from the gold held just before it.
        DataModel.PlayerInfo.Gold = 3000;

        foreach (var cost in new[] { 500, 1000, 1500 })
        {
            var before = Gold;
            Crash(game).Run("fingerdown GUI/Revive/ReviveGold", "frames 1");
            Assert.Equal(before - cost, Gold);
            Assert.Equal(RaceState.Playing, TestGame.Race.Status);
            // A revive brings health back to the race's own starting value.
            Assert.Equal(TestGame.Race.StartingHealth, TestGame.Race.Health);
            Assert.False(Revive("ReviveGold").activeSelf);
        }

        // After three gold revives, the fourth death shows no gold offer, and the finish window
        // opens within the two frames Crash runs.
        Crash(game);
        Assert.False(Revive("ReviveGold").activeSelf);
        Assert.True(FinishShown);
    }

    [Fact]
    public void AGoldReviveWithoutTheGoldOpensNotEnoughMoney()
    {
        var game = Crash(new TestGame().StartRace());
        // Gold is lowered after the offer is already showing, so the offer stays up but 100 cannot
        // pay the first 500.
        DataModel.PlayerInfo.Gold = 100;

        game.Run("fingerdown GUI/Revive/ReviveGold", "frames 1");

        // Nothing is charged and the race stays Killed. The not-enough-money window stays on top
        // until its Ok button closes it.
        Assert.Equal(100, Gold);
        Assert.Equal(RaceState.Killed, TestGame.Race.Status);
        Assert.Equal("NotEnoughMoney(Clone)", ObreDor.Windows.GetLastWindow().name);
        game.Run("click NotEnoughMoney(Clone)/Ok", "frames 1");
        Assert.Null(ObreDor.Windows.GetLastWindow());
    }

    [Fact]
    public void AVideoRevivesAFailedOneLetsTheCountdownRunAndWithoutOneAnInterstitialRevives()
    {
        var game = Crash(new TestGame().StartRace());
        try
        {
            // A skipped video does not revive the player.
            Advertisement.NextResult = ShowResult.Skipped;
            game.Run("fingerdown GUI/Revive/ReviveVideo", "seconds 1");
            Assert.Equal(RaceState.Killed, TestGame.Race.Status);
            // The second that ran is drained from both offers, the five the video played is not.
            Assert.All(new[] { "ReviveGold", "ReviveVideo" }, which => Assert.InRange(Revive(which).GetComponent<reviveButtonTime>().slider.value, 0.9f, 0.98f));

            Advertisement.NextResult = ShowResult.Finished;
            game.Run("fingerdown GUI/Revive/ReviveVideo", "frames 1");
            Assert.Equal(RaceState.Playing, TestGame.Race.Status);
            // A finished video revives for free, so the gold stays at 500.
            Assert.Equal(500, Gold);

            Crash(game);
            // With no video available, the same button shows an interstitial instead. The race
            // stays Killed on that tap and is playing again two frames later.
            Advertisement.VideoAvailable = false;
            var output = game.Run("fingerdown GUI/Revive/ReviveVideo");
            Assert.Contains("interstitial shown", output);
            Assert.Equal(RaceState.Killed, TestGame.Race.Status);
            game.Run("frames 2");
            Assert.Equal(RaceState.Playing, TestGame.Race.Status);
        }
        finally
        {
            // The ad flags are static and shared by every test, so they are reset here even when
            // an assertion above has failed.
            Advertisement.NextResult = ShowResult.Finished;
            Advertisement.VideoAvailable = true;
        }
    }

    [Fact]
    public void TheFinishWindowEndsTheRaceOnceAndListsItsRows()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 12");
        // The money multiplier is applied by hand before the crash. The expected gold is read back
        // from race.Gold, so whatever the multiplier adds counts on both sides of the check.
        Race.raceCombos.Multiply(BoosterType.Money);
        // The race is held so it can still be checked after Restart has replaced TestGame.Race.
        var race = TestGame.Race;

        Crash(game).Run("keydown Escape", "keyup Escape", "frames 2");

        Assert.Equal(RaceState.Finished, race.Status);
        // Unlike an exit, a finish adds the race's gold immediately.
        Assert.Equal(500 + (int)race.Gold, Gold);
        Assert.Equal(((int)race.PointsWithBonus).ToString(), TestGame.Label("GUI/Finish/Points"));
        Assert.Equal(race.Gold.ToString(), TestGame.Label("GUI/Finish/Gold"));
        // Passing false leaves out inactive children, so only the rows the window really shows are
        // listed, in hierarchy order.
        var rows = GameHost.Find("GUI/Finish/Rows").GetComponentsInChildren<ScrollItemPropertyView>(false);
        Assert.Equal(new[] { "Distance", "Time on speed", "Oncoming lane", "Near misses", "Prestige", "Extra gold" },
            rows.Select(r => r.captionLabel.text));
        Assert.Equal(race.DistanceMoney.ToString(), rows[0].moneyLabel.text);
        // The distance row shows the money earned from distance and the distance itself with two
        // decimals.
        Assert.Equal(race.Distance.ToString("F2"), rows[0].valueLabel.text);

        // Aborting after the finish adds no gold again, so the race is settled only once.
        DataModel.RaceManager.AbortRace();
        Assert.Equal(500 + (int)race.Gold, Gold);

        game.Run("click GUI/Finish/Restart", "frames 1");
        Assert.Equal("City_DAY", Application.loadedLevelName);
        // Restart reloads the race level with a new Race that is already playing.
        Assert.NotSame(race, TestGame.Race);
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
    }

    [Fact]
    public void EveryThirdFinishShowsAnInterstitial()
    {
        var game = new TestGame().StartRace();
        var shown = 0;
        for (int i = 0; i < 3; i++)
        {
            // Each round crashes, finishes and restarts. Counting the rounds whose output holds
            // the interstitial marker shows that one finish in three gets it.
            var output = Crash(game).Run("keydown Escape", "keyup Escape", "frames 2", "click GUI/Finish/Restart", "frames 1");
            if (output.Contains("interstitial shown")) shown++;
        }

        Assert.Equal(1, shown);
    }

    [Fact]
    public void TheFinishWindowsMenuButtonGoesBackToTheMenu()
    {
        var game = Crash(new TestGame().StartRace());

        game.Run("keydown Escape", "keyup Escape", "frames 2", "click GUI/Finish/Menu");

        Assert.Equal("StartMenu", Application.loadedLevelName);
    }
}
