/*
 * Checks Race and BestStats arithmetic directly, without the race scene. Each test builds a Race
 * for the current car, with the static combo bonuses set by NewRace.
 */
using Xunit;

/// <summary>The race's money, points, revive and best-result rules.</summary>
public class RaceRulesTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets a fresh boot and its own data
    /// model.
    /// </summary>
    public RaceRulesTests()
    {
        new TestGame().Boot();
    }

    static Race NewRace(float goldBonus = 1, float pointsBonus = 1)
    {
        // raceCombos is static, so it is replaced before every new Race to stop one test's bonuses
        // leaking into another.
        Race.raceCombos = new RaceCombos { goldBonus = goldBonus, pointsBonus = pointsBonus };
        return new Race(DataModel.Inventory.CurrentCar);
    }

    [Fact]
    public void GoldSumsTheFourSourcesThenScalesAndPointsFollowEachSource()
    {
        var race = NewRace(goldBonus: 2, pointsBonus: 3);

        race.AddDistance(12.5f);
        race.AddTimeOnSpeed(2);
        race.RegisterNearMiss(3);
        race.AddTimeOnLane(1);

        Assert.Equal(11, (int)race.NearMissMoney);
        Assert.Equal(382, (int)race.Gold);
        // The expected points are 12.5 × 15 + 2 × 25 + 11 × 5 + 15 = 307.5, and the bonus of 3
        // triples them.
        Assert.Equal(12.5f * 15 + 2 * 25 + 11 * 5 + 15, (float)race.Points);
        Assert.Equal(race.Points * 3, (float)race.PointsWithBonus);
    }

    [Fact]
    public void APausedOrFinishedRaceDoesNotChange()
    {
        var race = NewRace();
        // Changes made while paused, and after Finish, are ignored, so fuel stays at its starting
        // 100.
        race.Pause(true);
        race.AddDistance(5);
        race.RegisterNearMiss(1);
        race.Fuel = 10;
        race.Pause(false);
        race.Finish();
        race.AddTimeOnSpeed(1);

        Assert.Equal(0f, (float)race.Distance);
        Assert.Equal(0, (int)race.NearMissMoney);
        Assert.Equal(0f, race.TimeOnSpeed);
        Assert.Equal(100f, race.Fuel);
        Assert.True(race.IsFinished);
    }

    [Fact]
    public void BestStatsKeepOnlyStrictlyBetterResultsAndANewRecordIsUnsaved()
    {
        var best = new BestStats { distance = 10, points = 1000, coins = 5, saved = true };
        var race = NewRace();
        race.AddDistance(10);

        // A distance equal to the best is not better, so nothing changes and saved stays true.
        Assert.False(best.UpdateStats(race));
        Assert.True(best.saved);

        for (int i = 0; i < 6; i++) race.RegisterNearMiss(1);
        // The near misses raise coins above the best's 5, which makes this a new record and clears
        // saved. Distance and points keep their old values.
        Assert.True(best.UpdateStats(race));
        Assert.False(best.saved);
        Assert.Equal(10f, (float)best.distance);
        Assert.Equal(30, (int)best.coins);
        Assert.Equal(1000f, (float)best.points);
    }
}
