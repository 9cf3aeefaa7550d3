/*
 * Exercises the race scene end to end. Each test boots a fresh TestGame, feeds it text commands
 * through Run (clicks, keys, touches, collisions, frame and second waits), and then reads the
 * scene's singletons to check the result. PlayerControl.instance, TestGame.Race,
 * TrafficGenerator.instance and ComboManager are only valid once the commands have built the
 * scene, so each test asserts only after its commands have run. Several tests also write to those
 * objects directly, setting Health, Fuel or the player's rotation, to force a case instead of
 * driving into it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The race's jobs, through the scene as the start builds it.</summary>
public class RaceTests
{
    /// <summary>
    /// The getter reads the instance on every use, so it follows the PlayerControl of whatever
    /// scene is loaded at that moment.
    /// </summary>
    static PlayerControl Player { get { return PlayerControl.instance; } }

    [Fact]
    public void StartCreatesTheRaceFromTheCurrentCarAndLoadsItsScene()
    {
        var game = new TestGame().Boot();
        // The fuel booster is multiplied before the start click. The race expects 200 starting
        // fuel while health stays at 100, so the booster reaches fuel only.
        DataModel.PlayerInfo.raceCombos.Multiply(BoosterType.Fuel);

        game.Run("click UI/Start");

        // The click alone loads City_DAY and leaves the race Playing, with no extra frames run.
        Assert.Equal("City_DAY", Application.loadedLevelName);
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
        Assert.Equal(200f, TestGame.Race.StartingFuel);
        Assert.Equal(100f, TestGame.Race.Health);
    }

    [Fact]
    public void DrivingMovesTheCarLaysTheRoadAndBringsTrafficBothWays()
    {
        var game = new TestGame().StartRace();

        // After twelve seconds of simulated time, the car must be past z 300, the current road
        // tile must be at z 250 or beyond, and traffic must have spawned in both directions.
        game.Run("seconds 12");

        var race = TestGame.Race;
        Assert.True(Player.transform.position.z > 300);
        Assert.True(race.Distance > 1 && race.Points > 0 && race.TimeOnSpeed > 0);
        Assert.True(race.Fuel < race.StartingFuel);
        Assert.True(RoadTileLoader.instance.currentTile.transform.position.z >= 250);
        var levels = PoolManager.Pools["Levels"];
        // At least one child of the Levels pool must be despawned. This shows that tiles left
        // behind go back to the pool while the road is laid ahead.
        Assert.Contains(levels.transform.Cast<Transform>(), t => !levels.IsSpawned(t));
        var cars = TrafficGenerator.instance.carList;
        Assert.Contains(cars, c => c.isreversed);
        Assert.Contains(cars, c => !c.isreversed);
        // Every traffic car's offset must lie between 150 behind and 250 ahead of the player's
        // carDistance. For example, with carDistance at 400, offsets must fall in 250..650.
        Assert.All(cars, c => Assert.InRange(c.getOffset(), Player.carDistance - 150, Player.carDistance + 250));
        var oncoming = cars.First(c => c.isreversed);
        var offset = oncoming.getOffset();
        game.Run("frames 10");
        // Over ten frames an oncoming car's offset falls, so reversed cars close in on the player.
        Assert.True(oncoming.getOffset() < offset);
    }

    [Fact]
    public void ArrowKeysPedalsAndSpaceSteerAndBrake()
    {
        var game = new TestGame().StartRace();

        game.Run("keydown LeftArrow", "seconds 1");
        Assert.True(Player.control.steerInput < 0);
        // A finger held on the on-screen Right control drives KeysControll's newTranslation
        // positive, as the left arrow drove steerInput negative.
        game.Run("keyup LeftArrow", "frames 1", "fingerdown GUI/Controls/Right", "seconds 1");
        Assert.True(KeysControll.instance.newTranslation > 0);
        game.Run("fingerup GUI/Controls/Right", "keydown Space", "frames 1");
        Assert.Equal(Player.control.brakeMax, Player.control.handbrakeInput);
        // A press of the brake button gives brakeMax for the frame it happens in. With nothing
        // held, the input is 0 one frame later, so the handbrake is read each frame and never
        // latched.
        game.Run("keyup Space", "press GUI/Controls/Brake", "frames 1");
        Assert.Equal(Player.control.brakeMax, Player.control.handbrakeInput);
        game.Run("frames 1");
        Assert.Equal(0, Player.control.handbrakeInput);
    }

    [Fact]
    public void TheRoadAssistAndTheCopSteerTheShortWayRound()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 3");

        // Yaw 350 is -10 degrees. After ten frames, DeltaAngle must put the heading in -10..0, so
        // the assist turned back through 0 rather than the long way through 180.
        Player.transform.rotation = Quaternion.Euler(0, 350, 0);
        game.Run("frames 10");
        Assert.InRange(Mathf.DeltaAngle(0, Player.transform.eulerAngles.y), -10, 0);

        var cop = GameHost.Find("Effects/CopCar").GetComponent<CopBotAi>();
        cop.isActive = true;
        var muzzle = cop.target.LeftCopMuzzle.position;
        // The cop is set 30 units behind the left muzzle along a direction 10 degrees right of
        // forward, so the target lies at bearing 10 from the cop. Starting at 350 (-10), the cop
        // must end in -10..20, which means it turned +20 across 0.
        cop.transform.position = muzzle - Quaternion.Euler(0, 10, 0) * Vector3.forward * 30;
        cop.transform.rotation = Quaternion.Euler(0, 350, 0);
        game.Run("seconds 1");
        Assert.InRange(Mathf.DeltaAngle(0, cop.transform.eulerAngles.y), -10, 20);
    }

    [Fact]
    public void TiltSteersWithTheTiltControl()
    {
        var game = new TestGame().Boot();
        // controllType is a shared default, so the finally block puts KEYS back for the tests that
        // run after this one in the same process.
        Constants.Default.controllType = Constants.ControllType.TILT;
        try
        {
            // The tilt is set just after the start click. A -0.8 tilt must bring steerInput below
            // -0.5.
            game.Run("click UI/Start", "tilt -0.8 0", "seconds 1", "keydown LeftArrow", "frames 1");
            Assert.True(Player.control.steerInput < -0.5f);
        }
        finally
        {
            Constants.Default.controllType = Constants.ControllType.KEYS;
        }
    }

    [Fact]
    public void TouchInputReportsATapOnlyForAShortStillTouch()
    {
        var game = new TestGame().StartRace();

        game.Run("touch 100 100 began");
        Assert.True(TouchInput.isTouchDown());
        // A touch that has only just begun is down but is not yet a tap.
        Assert.False(TouchInput.isTap());
        game.Run("frames 3", "touch 100 100 ended");
        Assert.True(TouchInput.isTouchUp());
        game.Run("untouch", "frames 1");
        // The touch counts as a tap only after its end has been seen and the finger has been
        // lifted for a frame.
        Assert.True(TouchInput.isTap());

        // This second touch never moves but is held for half a second before release, which is too
        // long for a tap.
        game.Run("touch 100 100", "frames 1");
        TouchInput.isTap();
        game.Run("seconds 0.5", "untouch", "frames 1");
        Assert.False(TouchInput.isTap());
    }

    [Fact]
    public void DrivingOnTheOncomingSideCountsTimeOnLane()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 10");

        // In this test, ExtremeRevive(2) puts the car on the oncoming side and ExtremeRevive(0)
        // takes it back off. The lane GUI and its timer must show within two seconds, and the GUI
        // must hide within two frames of leaving.
        GamePlayManager.instance.ExtremeRevive(2);
        game.Run("seconds 2");

        Assert.True(Player.opposingLaneGui.activeSelf);
        Assert.NotEqual("", Player.opposingLaneTime.text);
        Assert.True(TestGame.Race.TimeOnLane > 1);
        GamePlayManager.instance.ExtremeRevive(0);
        game.Run("frames 2");
        Assert.False(Player.opposingLaneGui.activeSelf);
    }

    [Fact]
    public void PassingTrafficCloseRaisesTheComboAndACrashBreaksIt()
    {
        var game = new TestGame().StartRace();

        game.Run("seconds 12");

        var combo = ComboManager.getInstance();
        Assert.True(combo.comboLevel > 1);
        Assert.True(TestGame.Race.nearMissCombos > 1);
        // Near-miss money must be more than 5 per near-miss combo. For example, 4 combos need over
        // 20 money.
        Assert.True(TestGame.Race.NearMissMoney > 5 * (int)TestGame.Race.nearMissCombos);
        var mob = TrafficGenerator.instance.carList.First();
        // A crash with any traffic car drops the combo level straight to 0, not down one step.
        game.Run("collide PlayerCar Traffic/" + mob.name);
        Assert.Equal(0, combo.comboLevel);
    }

    [Fact]
    public void AFuelCanRefillsAndAnEmptyTankEndsTheRaceOnceStopped()
    {
        var game = new TestGame().StartRace();
        while (!Engine.RootObjects.Any(r => r.name == "FuelCan(Clone)")) game.Run("frames 10");
        game.Run("frames 1");
        var fuel = TestGame.Race.Fuel;

        game.Run("trigger FuelCan(Clone) PlayerCar/Body");
        // A can adds 40 fuel, capped at 100, compared to two decimals. With 75 left the tank reads
        // 100, and with 30 left it reads 70.
        Assert.Equal(System.Math.Min(fuel + 40, 100), TestGame.Race.Fuel, 2);

        TestGame.Race.Fuel = 0;
        game.Run("frames 5");
        // An empty tank does not end the race at once. Five frames later the race is still
        // Playing, and it is Killed only after the car has slowed to a speed of 1 or less.
        Assert.Equal(RaceState.Playing, TestGame.Race.Status);
        game.Run("seconds 20");
        Assert.Equal(RaceState.Killed, TestGame.Race.Status);
        Assert.True(Player.rigidbodySpeed <= 1);
    }

    [Fact]
    public void HitsCostHealthTurnLightsOffAndAWreckEndsTheRace()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 6");
        var mob = TrafficGenerator.instance.carList.First();

        game.Run("collide PlayerCar Traffic/" + mob.name);
        // One traffic hit costs 5 of 100 health, plays the sparks, removes the hit car's
        // HingeJoint and marks that car as not alive.
        Assert.Equal(95f, TestGame.Race.Health);
        Assert.True(Player.GetComponent<CarVisuals>().sparksEffect.isPlaying);
        Assert.Null(mob.GetComponent<HingeJoint>());
        Assert.False(mob.isAlive);

        // Health is forced to 62, so the next 5-point hit leaves 57. At that point the lights must
        // be off, and 57 is also where the border check below starts.
        TestGame.Race.Health = 62;
        game.Run("collide PlayerCar Traffic/" + TrafficGenerator.instance.carList.Last().name);
        Assert.False(GameHost.Find("PlayerCar/Lights").activeSelf);

        game.Run("collide PlayerCar Levels/Tile0/BorderLeft", "seconds 1");
        // One second against the border drains about 3 health, from 57 into 53.9..54.1. The exit
        // event then ends the contact.
        Assert.InRange(TestGame.Race.Health, 57 - 3.1f, 57 - 2.9f);
        game.Run("collide PlayerCar Levels/Tile0/BorderLeft exit");

        TestGame.Race.Health = 0;
        game.Run("frames 1");
        // Zero health ends the race on the very next frame.
        Assert.Equal(RaceState.Killed, TestGame.Race.Status);
    }

    [Fact]
    public void AWreckIsReportedOnceWhateverHitsItAfter()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 6");
        var cars = TrafficGenerator.instance.carList;
        var crash = Player.GetComponent<CarVisuals>().crashEffect;

        // With health at 3, one 5-point hit wrecks the car. After the crash effect is stopped by
        // hand, a second collision must not play it again, so the wreck is handled once.
        TestGame.Race.Health = 3;
        game.Run("collide PlayerCar Traffic/" + cars.First().name);
        Assert.Equal(RaceState.Killed, TestGame.Race.Status);
        Assert.True(crash.isPlaying);
        crash.Stop();
        game.Run("collide PlayerCar Traffic/" + cars.Last().name);
        Assert.False(crash.isPlaying);
    }

    [Fact]
    public void ACarThatTurnsRoundIsPutBackOnItsLane()
    {
        var game = new TestGame().StartRace();
        game.Run("seconds 3");

        Player.transform.rotation = Quaternion.Euler(0, 180, 0);
        game.Run("frames 20");

        // Turned to face backwards, the car must be back on the x of Scenes.LaneX[0] within 20
        // frames, to within 1 unit, and facing forward again.
        Assert.Equal(Scenes.LaneX[0], Player.transform.position.x, 1);
        Assert.InRange(Player.transform.eulerAngles.y, -5, 5);
    }
}
