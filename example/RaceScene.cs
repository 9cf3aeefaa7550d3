// The race scene ("City_DAY"), with blank placeholder art: the road and its tiles, traffic, the
// player car, the camera, the controls and the scene's effects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Length of every road tile along its centre line; the end point, lane points and border
    /// colliders are all measured from it.
    /// </summary>
    public const float TileLength = 250;
    /// <summary>Lanes across the road: two forward (right), two oncoming (left).</summary>
    public static readonly float[] LaneX = { 1.5f, 4.5f, -1.5f, -4.5f };
    /// <summary>
    /// Paired by index with LaneX and passed to the road loader as tracksSpeed: 30 for the two
    /// lanes at positive x, -30 for the two at negative x.
    /// </summary>
    public static readonly float[] LaneSpeed = { 30, 30, -30, -30 };
    /// <summary>
    /// The border colliders sit at ±8.45, beyond the outer lanes at ±4.5.
    /// </summary>
    const float BorderX = 8.45f;

    /// <summary>
    /// Builds the race in dependency order. The opposing-lane GUI must exist before the player car,
    /// the car before the camera that follows it, and the camera's reflection before Effects.
    /// </summary>
    static void CityDay()
    {
        var manager = Node("GameManager");
        var game = manager.AddComponent<GamePlayManager>();
        game.environment = GamePlayManager.EnvironmentSitation.DAY;
        manager.AddComponent<ComboManager>();
        manager.AddComponent<GameSystem>();
        // The effects pool is given the traffic pool.
        var vfx = manager.AddComponent<LBVfxSpawnPool>();

        var traffic = Pool("Traffic", new List<Transform> { TrafficCar("Sedan", 4.5f, false), TrafficCar("Van", 5.5f, false) });
        vfx.pool = traffic;
        // Three straight tiles, then one that turns by 15 degrees; the TrafficGenerator sits on
        // the loader's object.
        Road(new List<Transform> { Tile(0, 0), Tile(1, 0), Tile(2, 0), Tile(3, 15) }).gameObject.AddComponent<TrafficGenerator>();

        var gui = Node("GUI");
        var opposing = Node("OpposingLane", gui.transform);
        var opposingTime = Label("Time", opposing.transform);
        // The label is created first and handed to the player car; only then is its panel hidden.
        opposing.SetActive(false);
        var fade = Add<FadeOutGUI>("Fade", gui.transform);
        fade.texture = fade.gameObject.AddComponent<UITexture>();
        fade.time = 1;

        var car = PlayerCar(opposing, opposingTime);
        game.player = car;
        // Finds the "Lights" child that PlayerCar creates, so PlayerCar must build it.
        game.playerLights = new[] { car.transform.Find("Lights").gameObject };
        game.fuelCanPrefab = FuelCan();

        // Placed at (1.5, 6, -4), above and behind the car's start at (1.5, 0, 5).
        var camera = Node("Main Camera", null, 1.5f, 6, -4);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CamSmoothFollow>();
        follow.target = car.transform;
        camera.AddComponent<GameCameraSettings>().follow = follow;
        var reflection = camera.AddComponent<Reign.ReflectionFx>();
        // A child of the camera holds the Animation component, with the follow script as its
        // subject and "shake" as the animation name.
        var shake = Add<setAnimationOffset>("Shake", camera.transform);
        shake.gameObject.AddComponent<Animation>();
        shake.subject = follow;
        shake.animationName = "shake";

        Controls(gui.transform);
        GameOverWindows(manager, gui.transform);
        Effects(car, camera.GetComponent<Camera>(), reflection);
    }

    /// <summary>The road's tile pool and its loader, with the lanes the traffic drives on.</summary>
    static RoadTileLoader Road(List<Transform> tiles)
    {
        Pool("Levels", tiles);
        var loader = Add<RoadTileLoader>("Road");
        loader.prefabs = tiles;
        loader.splineTracks = LaneX.Select((x, i) => Add<BezierSplineComponent>("Lane" + i, loader.transform)).ToList();
        loader.tracksSpeed = LaneSpeed.ToList();
        return loader;
    }

    static SpawnPool Pool(string name, List<Transform> prefabs)
    {
        // The name is used both for the object and for poolName.
        var pool = Add<SpawnPool>(name);
        pool.poolName = name;
        pool.prefabList = prefabs;
        return pool;
    }

    /// <summary>A road tile TileLength long that turns by yaw degrees, with its lanes and borders.</summary>
    static Transform Tile(int index, float yaw)
    {
        // The tile is built inside Prefab, so it exists as an asset to be copied. A yaw of 0 gives
        // a straight tile. Otherwise the centre line is an arc whose radius is TileLength over the
        // yaw in radians; 15 degrees is 0.2618 rad, giving a radius of about 955.
        return Prefab(() =>
        {
            var tile = Node("Tile" + index);
            var road = tile.AddComponent<RoadTile>();
            var radius = yaw == 0 ? 0 : TileLength / (yaw * Mathf.Deg2Rad);
            // Maps a distance s along the tile and a sideways offset x to a local position. On a
            // turn the angle is s / radius, so at s = TileLength it equals the yaw. For 15 degrees
            // and x = 0 the end lands near (32.5, 0, 247.1), which matches the end point's
            // rotation.
            System.Func<float, float, Vector3> at = (s, x) =>
            {
                if (yaw == 0) return new Vector3(x, 0, s);
                var angle = s / radius;
                return new Vector3(radius - radius * Mathf.Cos(angle) + x * Mathf.Cos(angle), 0, radius * Mathf.Sin(angle) - x * Mathf.Sin(angle));
            };
            road.startPoint = Node("Start", tile.transform).transform;
            road.endPoint = Node("End", tile.transform).transform;
            road.endPoint.localPosition = at(TileLength, 0);
            road.endPoint.localRotation = Quaternion.Euler(0, yaw, 0);
            road.tracks = LaneX.Select((x, i) =>
            {
                var lane = Add<BezierSplineComponent>("Lane" + i, tile.transform);
                // Five points per lane, at s = 0, 62.5, 125, 187.5 and 250, each shifted sideways
                // by the lane's x.
                for (int p = 0; p <= 4; p++) lane.Spline.m_points.Add(new BezierSpline.SplinePoint(at(p * TileLength / 4, x)));
                return lane;
            }).ToList();
            foreach (var side in new[] { -1, 1 })
            {
                // Left border at x = -8.45, right border at x = 8.45, both on the RoadBorder
                // layer.
                var border = Node(side < 0 ? "BorderLeft" : "BorderRight", tile.transform, side * BorderX);
                border.layer = LayerMask.NameToLayer("RoadBorder");
                var box = border.AddComponent<BoxCollider>();
                // Centring the box at half the tile length makes it span from s = 0 to s = 250
                // along local z.
                box.center = new Vector3(0, 0, TileLength / 2);
                box.size = new Vector3(0.5f, 4, TileLength);
            }
            return tile;
        }).transform;
    }

    /// <summary>A traffic car of the race (MobCar) or of the menu (FakeMobCar).</summary>
    static Transform TrafficCar(string name, float length, bool fake)
    {
        return Prefab(() =>
        {
            var car = Node(name);
            car.layer = LayerMask.NameToLayer("MobLayer");
            car.AddComponent<MeshRenderer>();
            car.transform.localScale = new Vector3(2.2f, 1.5f, length);
            // Menu cars (fake) get no Rigidbody, collider or joint. Race cars get a box collider
            // the same size as their scale.
            if (!fake)
            {
                car.AddComponent<Rigidbody>();
                car.AddComponent<BoxCollider>().size = new Vector3(2.2f, 1.5f, length);
                car.AddComponent<CarCollideJoint>();
            }
            var visuals = car.AddComponent<mobCarVisuals>();
            // Each flare array holds one newly created child node.
            System.Func<string, GameObject[]> lights = n => new[] { Node(n, car.transform) };
            visuals.lightBeam = Node("LightBeam", car.transform);
            visuals.frontFlares = lights("FrontFlare");
            visuals.frontFlaresReflections = lights("FrontFlareReflection");
            visuals.backFlares = lights("BackFlare");
            visuals.backFlaresReflections = lights("BackFlareReflection");
            visuals.reflectionLOD = Node("ReflectionLOD", car.transform);
            if (fake) car.AddComponent<FakeMobCar>().visuals = visuals;
            else car.AddComponent<MobCar>().visuals = visuals;
            return car;
        }).transform;
    }

    static FuelBonus FuelCan()
    {
        return Prefab(() =>
        {
            var can = Node("FuelCan");
            // The can's collider is a trigger. Its pickup effect is a child with a particle system
            // and DespawnByTime, inactive until used.
            can.AddComponent<BoxCollider>().isTrigger = true;
            var bonus = can.AddComponent<FuelBonus>();
            var pickup = Node("Pickup", can.transform);
            bonus.pickupEffect = pickup.AddComponent<ParticleSystem>();
            pickup.AddComponent<DespawnByTime>();
            pickup.SetActive(false);
            return can;
        }).GetComponent<FuelBonus>();
    }

    static PlayerControl PlayerCar(GameObject opposing, UILabel opposingTime)
    {
        // Starts in lane 0 at z = 5, on the Car layer.
        var car = Node("PlayerCar", null, LaneX[0], 0, 5);
        car.layer = LayerMask.NameToLayer("Car");
        car.AddComponent<Rigidbody>();
        var control = car.AddComponent<CarControl>();
        var visuals = car.AddComponent<CarVisuals>();
        System.Func<string, ParticleSystem> effect = n => Add<ParticleSystem>(n, car.transform);
        visuals.sparksStayEffect = effect("SparksStay");
        visuals.sparksEffect = effect("Sparks");
        visuals.crashEffect = effect("Crash");
        // Four wheel nodes at x ±1 and z ±1.5.
        visuals.MeshFL = Node("WheelFL", car.transform, -1, 0, 1.5f).transform;
        visuals.MeshFR = Node("WheelFR", car.transform, 1, 0, 1.5f).transform;
        visuals.MeshRL = Node("WheelRL", car.transform, -1, 0, -1.5f).transform;
        visuals.MeshRR = Node("WheelRR", car.transform, 1, 0, -1.5f).transform;
        visuals.LeftCopMuzzle = Node("CopMuzzle", car.transform, -1, 0, 2).transform;
        // The body collider lives on a child on the PlayerBody layer, separate from the car's own
        // object.
        var body = Node("Body", car.transform);
        body.layer = LayerMask.NameToLayer("PlayerBody");
        var collide = car.AddComponent<CarCollide>();
        collide.carvisual = visuals;
        collide.bodyCollider = body.AddComponent<BoxCollider>();
        collide.ScratchBodyAudio = Add<AudioSource>("ScratchAudio", car.transform);
        // CityDay looks this child up by name for the player's lights.
        Node("Lights", car.transform);
        car.AddComponent<RollStabilizer>();
        var shadow = Add<ShadowBob>("Shadow", car.transform);
        shadow.gameObject.AddComponent<MeshRenderer>();
        var player = car.AddComponent<PlayerControl>();
        player.control = control;
        player.opposingLaneGui = opposing;
        player.opposingLaneTime = opposingTime;
        return player;
    }

    /// <summary>
    /// Brake and Gas get TBPress components, and Left and Right get TBFingerDown and TBFingerUp.
    /// These are the components the host's press, fingerdown and fingerup commands look up under
    /// paths such as "GUI/Controls/Gas".
    /// </summary>
    static void Controls(Transform gui)
    {
        var controls = Node("Controls", gui);
        foreach (var type in new[] { pedalPress.PedalType.BRAKE, pedalPress.PedalType.THROTTLE })
        {
            var pedal = Add<pedalPress>(type == pedalPress.PedalType.BRAKE ? "Brake" : "Gas", controls.transform);
            pedal.pedalType = type;
            pedal.tbpress = pedal.gameObject.AddComponent<TBPress>();
        }
        foreach (var type in new[] { pedalPress.PedalType.LEFT, pedalPress.PedalType.RIGHT })
        {
            var pedal = Add<pedalTouch>(type == pedalPress.PedalType.LEFT ? "Left" : "Right", controls.transform);
            pedal.pedalType = type;
            pedal.tb_down = pedal.gameObject.AddComponent<TBFingerDown>();
            pedal.tb_up = pedal.gameObject.AddComponent<TBFingerUp>();
        }
        // After the pedals, so that a held Space brakes after the brake pedal has let go.
        Add<KeysControll>("Keys", controls.transform);
        Add<AccControll>("Tilt", controls.transform);
        // The slider and its Wheel child refer to each other: the wheel through its slider field,
        // the slider through Listener.
        var slider = Add<SliderCentric>("Steer", controls.transform);
        var wheel = Add<SteerengWheel>("Wheel", slider.transform);
        wheel.slider = slider;
        slider.Listener = wheel.gameObject;
    }

    /// <summary>The pause button, the revive offer and the finish window.</summary>
    static void GameOverWindows(GameObject manager, Transform gui)
    {
        // The pause button is wired to GameBackButton through a private field, set the way a scene
        // file would set it.
        var pause = Add<PauseFingerDown>("Pause", gui);
        pause.tb_down = pause.gameObject.AddComponent<TBFingerDown>();
        SetSerialized(gui.gameObject.AddComponent<GameBackButton>(), "backButton", pause);

        var revive = manager.AddComponent<ReviveManager>();
        var offer = Node("Revive", gui);
        // Two revive buttons, one for gold and one for a video ad, each with its own slider and
        // finger-down trigger.
        revive.reviveButtons = new[] { ReviveReason.Gold, ReviveReason.VideoAd }.Select(reason =>
        {
            var button = Add<reviveButtonTime>(reason == ReviveReason.Gold ? "ReviveGold" : "ReviveVideo", offer.transform);
            button.reason = reason;
            button.slider = Add<UISlider>("Slider", button.transform);
            button.tbTap = button.gameObject.AddComponent<TBFingerDown>();
            return button;
        }).ToArray();

        var finish = Node("Finish", gui);
        var rows = finish.AddComponent<GameFinishScrollDelegate>();
        rows.pointsLabel = Label("Points", finish.transform);
        rows.goldLabel = Label("Gold", finish.transform);
        // The row prefab carries caption, value and money labels, and the finish list builds its
        // rows from it.
        rows.prefab = Prefab(() =>
        {
            var row = Node("Row").AddComponent<ScrollItemPropertyView>();
            row.captionLabel = Label("Caption", row.transform);
            row.valueLabel = Label("Value", row.transform);
            row.moneyLabel = Label("Money", row.transform);
            return row.gameObject;
        }).GetComponent<ScrollItemPropertyView>();
        var list = finish.AddComponent<ScrollView>();
        list.scrollDelegate = rows;
        list.grid = Node("Rows", finish.transform).transform;
        var restart = Add<StartRaceButton>("Restart", finish.transform);
        restart.reload = true;
        var menu = Add<ButtonHide>("Menu", finish.transform);
        // The menu button's panel starts hidden.
        menu.testShow = Add<TestShow>("Panel", menu.transform);
        menu.testShow.gameObject.SetActive(false);
        // The revive manager gets the finish window before the window is hidden.
        revive.finishWindow = finish;
        finish.SetActive(false);
    }

    /// <summary>The scene's effect scripts on placeholder objects.</summary>
    static void Effects(PlayerControl car, Camera camera, Reign.ReflectionFx reflection)
    {
        var effects = Node("Effects");
        var flare = Add<LensFlare>("Flare", effects.transform);
        var flares = flare.gameObject.AddComponent<flaresManager>();
        flares.maxBrightness = 1;
        flares.angle_cone = 0.3f;
        flares.lightSpot = 1.2f;

        // Three points at x = -5, 0 and 5, with z alternating 0, 1, 0, lying 8 up and 60 ahead.
        var arc = Add<BezierSplineComponent>("FlareArc", effects.transform);
        arc.transform.localPosition = new Vector3(0, 8, 60);
        for (int i = 0; i < 3; i++) arc.Spline.m_points.Add(new BezierSpline.SplinePoint(new Vector3(i * 5 - 5, 0, i % 2)));
        arc.Spline.Build();
        var setter = arc.gameObject.AddComponent<cubeSplineSetter>();
        setter.splineComponent = arc;
        setter.targetObj = arc.transform;
        setter.flare = Add<LensFlare>("ArcFlare", arc.transform);

        var wet = Add<WetRoadManaget>("WetRoad", effects.transform);
        wet.fxCamera = reflection;
        // Wetness rises from 0 at time 0 to 1 at 5, then falls back to 0 at 10.
        wet.wetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(5, 1), new Keyframe(10, 0));
        wet.mats = new[] { new Material { name = "Road" } };

        // The cop car starts in the outer left lane, 30 behind the origin, and targets the
        // player's CarVisuals.
        var cop = Node("CopCar", effects.transform, -4.5f, 0, -30);
        cop.AddComponent<Rigidbody>();
        var bot = cop.AddComponent<CopBotAi>();
        bot.control = cop.AddComponent<CarControl>();
        bot.target = car.GetComponent<CarVisuals>();

        Add<movePosition>("Bird", effects.transform).vector = new Vector3(0, 0, 5);
        Add<DestroyMe>("Smoke", effects.transform).time = 2;
        var billboard = Add<frustumVisible>("Billboard", effects.transform);
        billboard.gameObject.AddComponent<MeshRenderer>();
        billboard.transform.localPosition = new Vector3(10, 5, 80);
        Add<camRatioSize>("Backdrop", effects.transform)._camera = camera;
        var mirror = Add<setRenterTextureMipmaps>("Mirror", effects.transform);
        mirror.cam = Add<Camera>("MirrorCamera", mirror.transform);
        mirror.mat = new Material { name = "Mirror" };
    }
}
