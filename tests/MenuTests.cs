/*
 * Boots to StartMenu through TestGame and works its buttons, windows and keys. The results are
 * checked in the data model, the audio levels, the loaded level, the static ad and reminder
 * records, and the output log. Settings are verified after a second Boot of the same game, which
 * must read them back from storage. Two gold tests show how the anti-cheat check reacts: one to a
 * value tampered through reflection, one to a value that has reached the cap.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The menu's jobs, through StartMenu and its windows as the start builds them.</summary>
public class MenuTests
{
    static int Gold { get { return DataModel.PlayerInfo.Gold; } }
    static Window Top { get { return ObreDor.Windows.GetLastWindow(); } }

    [Fact]
    public void BoostersAreChargedRefundedAndAppliedToTheRace()
    {
        var game = new TestGame().Boot();
        DataModel.PlayerInfo.Gold = 9000;

        game.Run("click UI/Start", "frames 1");
        Assert.Equal("BoosterWindows(Clone)", Top.name);
        // The price label groups thousands with a space.
        Assert.Equal("4 000", TestGame.Label("BoosterWindows(Clone)/Money/Price"));

        game.Run("click BoosterWindows(Clone)/Money");
        // Selecting the money booster charges 4000, and selecting it again refunds it.
        Assert.Equal(5000, Gold);
        game.Run("click BoosterWindows(Clone)/Money");
        Assert.Equal(9000, Gold);
        game.Run("click BoosterWindows(Clone)/Money", "click BoosterWindows(Clone)/Fuel", "click BoosterWindows(Clone)/Health");
        // After money, fuel and health are clicked, 1000 gold is left and health stays unselected.
        Assert.Equal(1000, Gold);
        Assert.False(GameHost.Find("BoosterWindows(Clone)/Health").GetComponent<SelectBooster>().State);

        game.Run("click BoosterWindows(Clone)/Start", "frames 1");
        Assert.Equal("City_DAY", Application.loadedLevelName);
        // The chosen boosters show up in the race: 200 starting fuel and a gold bonus of 2, while
        // health keeps 100.
        Assert.Equal(200f, TestGame.Race.StartingFuel);
        Assert.Equal(100f, TestGame.Race.StartingHealth);
        Assert.Equal(2f, Race.raceCombos.goldBonus);
    }

    [Fact]
    public void VolumeButtonsStepWithinZeroToOneAndTheNextStartRestoresThem()
    {
        var game = new TestGame().Boot();

        // Plus at full music volume has no effect and minus then gives 0.9. Thirteen minus steps
        // on sound would go below zero, but the level stops at 0.
        game.Run("click UI/Options/PlusMusic", "click UI/Options/MinusMusic", "click UI/Options/MinusSound");
        for (int i = 0; i < 12; i++) game.Run("click UI/Options/MinusSound");
        Assert.Equal(0.9f, MasterAudio.PlaylistMasterVolume, 3);
        Assert.Equal(0f, MasterAudio.MasterVolumeLevel);

        // The live levels are set to 1, so the values seen after the reboot can only come from
        // storage.
        MasterAudio.PlaylistMasterVolume = MasterAudio.MasterVolumeLevel = 1;
        game.Boot();
        Assert.Equal(0.9f, MasterAudio.PlaylistMasterVolume, 3);
        Assert.Equal(0f, NGUITools.soundVolume);
        Assert.Equal(0.9f, GameHost.Find("UI/Options/Music").GetComponent<UISlider>().value, 3);
    }

    [Fact]
    public void TheChosenControlAndCameraSurviveARestartAndDecideTheRace()
    {
        var game = new TestGame().Boot();
        game.Run("click UI/Options/Controls/Tilt", "click UI/Options/Controls/Far", "seconds 1");
        // The second lets the option buttons fade. The unchosen Keys button is left at half alpha.
        Assert.Equal(0.5f, GameHost.Find("UI/Options/Controls/Keys").GetComponent<UITexture>().alpha, 2);

        game.Boot();
        game.Run("click UI/Start", "frames 1");

        Assert.False(GameHost.Find("GUI/Controls/Keys").GetComponent<KeysControll>().enabled);
        Assert.True(GameHost.Find("GUI/Controls/Tilt").GetComponent<AccControll>().enabled);
        // The Far camera choice gives the follow camera a distance of 14.3 and a height of 9.25.
        Assert.Equal(14.3f, CamSmoothFollow.instance.distance);
        Assert.Equal(9.25f, CamSmoothFollow.instance.height);
    }

    [Fact]
    public void EscapeClosesTheTopWindowOrOpensTheExitWindowWhoseQuitQuits()
    {
        var game = new TestGame().Boot();

        game.Run("click UI/Exit", "frames 1");
        Assert.Equal("ExitWindow(Clone)", Top.name);
        // Tapping No empties the window stack at once. The window object itself lingers for at
        // least 0.4 seconds and is gone by 0.6, and GameHost.Find throws once it is gone.
        game.Run("tap ExitWindow(Clone)/No");
        Assert.Null(Top);
        game.Run("seconds 0.4");
        Assert.NotNull(GameHost.Find("ExitWindow(Clone)"));
        game.Run("seconds 0.2");
        Assert.Throws<System.ArgumentException>(() => GameHost.Find("ExitWindow(Clone)"));

        // With no window open, Escape opens the exit window. With a window open, Escape closes it.
        game.Run("keydown Escape", "keyup Escape", "frames 1");
        Assert.Equal("ExitWindow(Clone)", Top.name);
        game.Run("keydown Escape", "keyup Escape", "frames 1");
        Assert.Null(Top);

        game.Run("keydown Escape", "keyup Escape", "frames 1", "click ExitWindow(Clone)/Quit");
        Assert.True(game.Host.HasQuit);
    }

    [Fact]
    public void ACoinPackAsksTheStoreAndTheDialogOpens()
    {
        var game = new TestGame().Boot();

        game.Run("click UI/Coins", "frames 1");

        Assert.Equal("OkWindow(Clone)", Top.name);
        // Asking for a coin pack opens the Ok dialog but does not change the gold.
        Assert.Equal(500, Gold);
        game.Run("click OkWindow(Clone)/Ok", "frames 1");
        Assert.Null(Top);
    }

    [Fact]
    public void MenuTrafficDrivesAlongItsLanesInBothDirectionsAndLeaves()
    {
        var game = new TestGame().Boot();
        // Half a second gives the menu traffic time to spawn its first oncoming car.
        game.Run("seconds 0.5");
        var generator = MenuTrafficGenerator.instance;
        var oncoming = generator.lastFrontMobCar;
        var z = oncoming.transform.position.z;

        game.Run("seconds 1");
        Assert.True(oncoming.transform.position.z < z);
        // An oncoming car keeps the x of one of the lanes from index 2 upward and moves toward
        // smaller z. Cars that are not reversed drive the other lanes at the same time.
        Assert.Contains(oncoming.transform.position.x, Scenes.LaneX.Skip(2));
        Assert.Contains(generator.carList, c => !c.isreversed);

        game.Run("seconds 1.5");
        // Within 2.5 seconds of its first check, the oncoming car has gone back to the Traffic
        // pool.
        Assert.False(PoolManager.Pools["Traffic"].IsSpawned(oncoming.transform));
        game.Run("seconds 10.5");
        // After 10.5 more seconds the generator still has three to five cars that are not
        // reversed.
        Assert.InRange(generator.carList.Count(c => !c.isreversed), 3, 5);
    }

    [Fact]
    public void ThePlayButtonOpensTheMapMenuWhoseStartButtonStartsARace()
    {
        var game = new TestGame().Boot();

        game.Run("click UI/Play", "frames 1");
        Assert.Equal("MapMenu", Application.loadedLevelName);
        game.Run("click UI/Start", "frames 1");
        Assert.Equal("City_DAY", Application.loadedLevelName);
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
    }

    [Fact]
    public void TheBannerIsCreatedOnceAndShownOnlyInTheMenus()
    {
        // Created is a static count, so it is read before booting. The range then allows at most
        // one new banner over the menu, the race and MapMenu.
        var created = GoogleMobileAds.Api.BannerView.Created;
        var game = new TestGame().Boot();
        Assert.Contains("Ads: banner shown", game.Output.ToString());

        Assert.Contains("Ads: banner hidden", game.Run("click UI/Start", "frames 1"));
        Assert.Contains("Ads: banner shown", game.Run("load MapMenu"));
        Assert.InRange(GoogleMobileAds.Api.BannerView.Created, created, created + 1);
    }

    [Fact]
    public void LeavingTheGameSchedulesOneReminderThreeDaysAheadAndComingBackCancelsIt()
    {
        var game = new TestGame().Boot();

        // Two suspends in a row still leave a single reminder.
        game.Run("suspend", "suspend");
        var reminder = Assert.Single(ELANManager.Scheduled);
        Assert.Equal("The road is waiting", reminder.title);
        // The window just under 72 hours allows for the time between scheduling the reminder and
        // reading the clock here.
        Assert.InRange((reminder.fireTime - System.DateTime.Now).TotalHours, 71.9, 72);
        game.Run("resume");
        Assert.Empty(ELANManager.Scheduled);
        game.Run("quit");
        // Quitting schedules the reminder again after the resume has cancelled it.
        Assert.Single(ELANManager.Scheduled);
    }

    [Fact]
    public void ATamperedGoldValueMarksACheaterAndResetsTheGold()
    {
        var game = new TestGame().Boot();
        // GetValue returns a boxed copy of the ObscuredInt struct. The fake value is written into
        // that box, and the box is then stored back into PlayerInfo's private gold field.
        var field = typeof(PlayerInfo).GetField("gold", BindingFlags.NonPublic | BindingFlags.Instance);
        object gold = field.GetValue(DataModel.PlayerInfo);
        typeof(ObscuredInt).GetField("fakeValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gold, 999999);
        field.SetValue(DataModel.PlayerInfo, gold);

        Assert.Equal(500, Gold);
        // After the first read, the gold is within 0 to 299, the player is marked a cheater, and
        // the label matches the new value.
        Assert.InRange(Gold, 0, 299);
        Assert.True(DataModel.PlayerInfo.IsCheater);
        Assert.Equal(Gold.ToString(), TestGame.Label("UI/Gold/Label"));
    }

    [Fact]
    public void GoldThatReachedTheCapResetsOnTheNextChange()
    {
        new TestGame().Boot();
        DataModel.PlayerInfo.Gold = 9999999;
        // 10000000 is still accepted as-is with no cheater mark. Only the next change, to 20,
        // brings the reset to 0 to 299 and the cheater flag.
        DataModel.PlayerInfo.Gold = 10000000;
        Assert.Equal(10000000, Gold);
        Assert.False(DataModel.PlayerInfo.IsCheater);

        DataModel.PlayerInfo.Gold = 20;

        Assert.InRange(Gold, 0, 299);
        Assert.True(DataModel.PlayerInfo.IsCheater);
    }

    [Fact]
    public void SupportButtonsOpenTheirPagesAndTheAchievementPopupHidesAfterThreeSeconds()
    {
        var game = new TestGame().Boot();

        var mail = game.Run("click UI/Mail");
        Assert.Contains("OpenURL mailto:support@gamestudio.example?subject=Support%20request&body=Device%20id%3A%20" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier), mail);
        Assert.Contains("Version%3A%201.0%0AModel%3A%20Stand-in%20device", mail);
        Assert.Contains("OpenURL market://details?id=me.draralor.xracer", game.Run("click UI/Rate"));
        Assert.Contains("OpenURL http://promo.example/freestuff", game.Run("click UI/FreeStuff"));
        Assert.Equal("version 1.0", TestGame.Label("UI/Version"));

        AchievementWindow.Instance.ShowAchievement("First race", "Drive a race");
        Assert.True(GameHost.Find("UI/Achievement/Popup").activeSelf);
        Assert.Equal("First race", TestGame.Label("UI/Achievement/Popup/Title"));
        // The popup is still visible at 2.9 seconds and gone by 3.1.
        game.Run("seconds 2.9");
        Assert.True(GameHost.Find("UI/Achievement/Popup").activeSelf);
        game.Run("seconds 0.2");
        Assert.False(GameHost.Find("UI/Achievement/Popup").activeSelf);
    }
}
