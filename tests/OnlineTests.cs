/*
 * Runs the online features against a test server whose address TestGame provides through
 * environment variables. ServerDown temporarily points both addresses at an unreachable one and
 * restores them afterward. Results are waited for with WaitFor, because the server calls answer
 * asynchronously. SavedPayload and Profile read what the server stored for this device's unique
 * id, so tests can check both what was sent and what a later boot or restore gets back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online jobs, against the game server stand-in.</summary>
public class OnlineTests
{
    /// <summary>
    /// The server stores saves and profiles under this device id.
    /// </summary>
    static string Uid { get { return SystemInfo.deviceUniqueIdentifier; } }
    static int Gold { get { return DataModel.PlayerInfo.Gold; } }

    /// <summary>Runs the action with the server (and the country look-up) unreachable.</summary>
    static void ServerDown(Action action)
    {
        // Loopback port 1 stands for a server that cannot be reached. Both variables are restored
        // in finally, so a failing action cannot leave later tests offline.
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", "http://127.0.0.1:1");
        Environment.SetEnvironmentVariable("COUNTRY_SERVICE_URL", "http://127.0.0.1:1/json");
        try { action(); }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", TestGame.Server.Url);
            Environment.SetEnvironmentVariable("COUNTRY_SERVICE_URL", TestGame.Server.Url + "/json");
        }
    }

    static Dictionary<string, object> SavedPlayer()
    {
        var payload = Facebook.MiniJSON.Json.Deserialize(TestGame.Server.SavedPayload(Uid)) as Dictionary<string, object>;
        // Returns null while the server has nothing stored, or when the payload is not a JSON
        // object.
        return payload == null ? null : payload["playerInfo"] as Dictionary<string, object>;
    }

    [Fact]
    public void TheDeviceRegistersAndAChangedModelIsSavedToTheServer()
    {
        var game = new TestGame().Boot();

        DataModel.PlayerInfo.Gold = 777;

        // JSON numbers deserialize as long, so the stored gold is compared as a long.
        Assert.True(game.WaitFor(() => SavedPlayer() != null && (long)SavedPlayer()["gold"] == 777));
        Assert.True(DataModel.PlayerInfo.IsRegistered);
    }

    [Fact]
    public void WithTheServerDownEveryCallAnswersFalse()
    {
        var game = new TestGame();
        var answers = new List<object>();
        ServerDown(() =>
        {
            game.Boot();
            // Three callbacks are expected: Save and SendProfile each report false, and Ping
            // reports true for HasError. The last Save has no callback.
            GameServerClient.Save("{}", r => answers.Add(r));
            GameServerClient.SendProfile(r => answers.Add(r));
            GameServerClient.Ping(r => answers.Add(r.HasError));
            GameServerClient.Save("{}");
            Assert.True(game.WaitFor(() => answers.Count == 3));
        });

        // The callbacks may arrive in any order, so the answers are sorted by their text before
        // being compared.
        Assert.Equal(new object[] { false, false, true }, answers.OrderBy(a => a.ToString()).ToArray());
        Assert.False(DataModel.PlayerInfo.IsRegistered);
    }

    [Fact]
    public void AReinstalledPhoneRestoresItsProgressAfterAWaitAndShowsItAtOnce()
    {
        var first = new TestGame().Boot();
        first.Run("type UI/Profile/Name Alice", "click UI/Profile");
        DataModel.PlayerInfo.Gold = 1234;
        var car = (CarBuyableItem)DataModel.Inventory.CurrentCar.Clone();
        car.id = "CarMustang";
        DataModel.Inventory.AddCar(car);
        // The first device waits until the server's payload holds the added car, so its full
        // progress is stored.
        Assert.True(first.WaitFor(() => (TestGame.Server.SavedPayload(Uid) ?? "").Contains("CarMustang")));

        // A new TestGame with the same DeviceId acts as the same phone reinstalled. It waits two
        // seconds before the Restore button is used.
        var second = new TestGame { DeviceId = first.DeviceId }.Boot();
        second.Run("wait 2", "click UI/Cloud/Restore");

        Assert.True(second.WaitFor(() => Gold == 1234));
        Assert.Equal("Alice", DataModel.PlayerInfo.PlayerName);
        Assert.Equal("1234", TestGame.Label("UI/Gold/Label"));
        Assert.Equal("Alice", TestGame.Label("UI/Profile/Name"));
        Assert.True(DataModel.Inventory.IsCarInInventory("CarMustang"));
        second.Run("frames 1");
        // One frame after the restore, the Cloud panel is gone. A later boot still shows 1234, so
        // the restored data was also saved on the device.
        Assert.Throws<ArgumentException>(() => GameHost.Find("UI/Cloud"));
        second.Boot();
        Assert.Equal(1234, Gold);
    }

    [Fact]
    public void ARestoreThatFailsOrGetsAMalformedModelKeepsTheLocalData()
    {
        var game = new TestGame().Boot();
        DataModel.PlayerInfo.Gold = 321;
        ServerDown(() =>
        {
            game.Run("click UI/Cloud/Restore");
            // Even when the restore fails, the Cloud panel is removed. Frames are run inside the
            // wait so the UI can update.
            Assert.True(game.WaitFor(() => { game.Run("frames 1"); return Engine.RootObjects.All(r => r.name != "UI" || r.transform.Find("Cloud") == null); }));
        });
        Assert.Equal(321, Gold);

        var saved = false;
        // The server stores any text, so a later Load returns the malformed model, and
        // UpdateDataModel must leave the gold at 321.
        GameServerClient.Save("not a model", r => saved = r);
        Assert.True(game.WaitFor(() => saved));
        var loaded = false;
        GameServerClient.Load(r => { if (!r.HasError) DataModel.UpdateDataModel(r.value); loaded = true; });
        Assert.True(game.WaitFor(() => loaded));
        Assert.Equal(321, Gold);
    }

    [Fact]
    public void EditingTheNameSendsTheProfileAndANewPushTokenSendsItAgain()
    {
        var game = new TestGame().Boot();

        game.Run("type UI/Profile/Name Racer", "click UI/Profile");
        Assert.True(game.WaitFor(() => DataModel.PlayerInfo.IsProfileSent));
        // Sending the profile passes the typed name as the account along with the version.
        Assert.Equal("Racer", TestGame.Server.Profile(Uid)["account"]);
        Assert.Equal("1.0", TestGame.Server.Profile(Uid)["version"]);

        // Setting a new push token sends the profile again, this time with the token.
        DataModel.PlayerInfo.PushToken = "push-1";
        Assert.True(game.WaitFor(() => TestGame.Server.Profile(Uid).ContainsKey("token")));
        Assert.Equal("push-1", TestGame.Server.Profile(Uid)["token"]);
        game.Boot();
        Assert.Equal("Racer", TestGame.Label("UI/Profile/Name"));
    }

    [Fact]
    public void ANewBestIsPushedAtTheRaceEndAndUnsavedBestsAtMenuStart()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 3");
        TestGame.Race.Health = 0;
        // Dying and pressing Escape ends the race, and the new best is pushed and marked saved.
        game.Run("frames 2", "keydown Escape", "keyup Escape", "frames 2");
        var best = DataModel.RaceManager.bestStats[0];
        Assert.True(game.WaitFor(() => best.saved));

        best.saved = false;
        best.points = 99999;
        // An unsaved best of 99999 is stored locally, and the next boot pushes it to the server
        // and marks it saved.
        DataModel.RaceManager.SaveLocal();
        game.Boot();
        Assert.True(game.WaitFor(() => DataModel.RaceManager.bestStats[0].saved));

        string scores = null, ping = null;
        GameServerClient.LoadHighscores(r => scores = r.value);
        GameServerClient.Ping(r => ping = r.value);
        Assert.True(game.WaitFor(() => scores != null && ping != null));
        var entry = (Dictionary<string, object>)((List<object>)Facebook.MiniJSON.Json.Deserialize(scores)).First();
        Assert.Equal("City_DAY", entry["hsid"]);
        // The first highscore entry is keyed by the race level and carries the pushed points.
        Assert.Equal(99999L, entry["highscore"]);
        Assert.Contains("pong", ping);
    }

    [Fact]
    public void TheCountryFoundAtBootIsKeptAndAFailedLookUpChangesNothing()
    {
        var game = new TestGame();
        Country failed = null;
        ServerDown(() =>
        {
            game.Boot();
            // When the look-up fails, the callback still receives a Country, one that is not
            // valid, and the player's country stays null.
            CountryUtils.GetCountryInformation(c => failed = c);
            Assert.True(game.WaitFor(() => failed != null));
        });
        Assert.False(failed.IsValid);
        Assert.Null(DataModel.PlayerInfo.Country);

        game.Boot();
        // Once the service can be reached, a boot finds and stores the country, and the next boot
        // keeps it.
        Assert.True(game.WaitFor(() => DataModel.PlayerInfo.Country == "LO"));
        game.Boot();
        Assert.Equal("LO", DataModel.PlayerInfo.Country);
    }

    [Fact]
    public void LoginOpensAchievementsAndLeaderboardsAndIsRememberedAtStart()
    {
        var game = new TestGame().Boot();
        Assert.False(SocialPlayer.IsLogined);

        // Opening achievements logs the player in. A later boot remembers the login and hides the
        // LoginOnce button.
        Assert.Contains("achievements shown", game.Run("click UI/Social/Achievements"));
        Assert.True(SocialPlayer.IsLogined);
        Assert.Contains("leaderboards shown", game.Run("click UI/Social/Leaderboards"));

        game.Boot();
        Assert.True(SocialPlayer.IsLogined);
        Assert.False(GameHost.Find("UI/Social/LoginOnce").activeSelf);
    }

    [Fact]
    public void RaceAchievementsWaitForTheFinishAndFinalResultsAreReported()
    {
        var game = new TestGame().Boot();
        game.Run("click UI/Social/Login", "click UI/Start", "seconds 3");

        SocialPlayer.TryToReport("first_race");
        // A report made during the race is held back until the finish.
        Assert.Empty(Social.Progress);
        TestGame.Race.Health = 0;
        game.Run("frames 2", "keydown Escape", "keyup Escape", "frames 2");

        Assert.Equal(100.0, Social.Progress["first_race"]);
        // The leaderboards get the race's distance and points with bonus, cut down to whole
        // numbers.
        Assert.Equal((long)(int)TestGame.Race.Distance, Social.Scores["YOUR_DISTANCE_LEADERBOARD_ID"]);
        Assert.Equal((long)(int)TestGame.Race.PointsWithBonus, Social.Scores["YOUR_SCORE_LEADERBOARD_ID"]);
    }

    [Fact]
    public void UsersLoadByTheProfileKeysGiven()
    {
        new TestGame().Boot();
        var users = new SocialUsersController();
        var data = new List<object>
        {
            new Dictionary<string, object> { { "profile", new Dictionary<string, object> { { "key", "a" } } } },
            new Dictionary<string, object> { { "profile", new Dictionary<string, object>() } },
            new Dictionary<string, object> { { "profile", new Dictionary<string, object> { { "key", "b" } } } },
        };

        // A profile without a key is skipped, and the others keep their order. The list is read
        // through reflection because userProfiles is private.
        users.LoadUsers(data);

        var loaded = (List<UnityEngine.SocialPlatforms.IUserProfile>)typeof(SocialUsersController)
            .GetField("userProfiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(users);
        Assert.Equal(new[] { "a", "b" }, loaded.Select(u => u.id));
    }

}
