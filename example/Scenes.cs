// The scenes, built in code as the engine would load them: placeholder objects holding the game's
// scripts, their fields set as the scene files would set them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each scene name from Constants is tied to its builder; Boot calls this before it loads the
    /// loading scene.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(Constants.Scenes.LOADING, Loading);
        Engine.RegisterScene(Constants.Scenes.MENU, StartMenu);
        Engine.RegisterScene(Constants.Scenes.MAP_MENU, MapMenu);
        Engine.RegisterScene(Constants.Scenes.CAR_SHOP, CarShop);
        Engine.RegisterScene(Constants.Scenes.CITY_DAY, CityDay);
    }

    static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x, y and z are local to the parent. A null
        // parent leaves the object as a root.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    /// <summary>Sets a private [SerializeField] field, as a scene file sets it.</summary>
    static void SetSerialized(Component component, string field, object value)
    {
        // Looks up a private instance field on the component's runtime type. A misspelled name
        // makes GetField return null, and the call then throws.
        component.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, value);
    }

    /// <summary>A prefab: objects that live only to be copied.</summary>
    static GameObject Prefab(System.Func<GameObject> build)
    {
        return Engine.CreateAsset(build);
    }

    /// <summary>
    /// The text is empty unless given.
    /// </summary>
    static UILabel Label(string name, Transform parent, string text = "")
    {
        var label = Node(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>What the game sets up first, kept for the whole run; then on to the menu.</summary>
    static void Loading()
    {
        // GameSingleton, Loom, Configurator, LocalPushes and GUIWaiter get DontDestroy here;
        // DataModel, BannerAds and MoneyManager do not.
        var game = Node("GameSingleton");
        game.AddComponent<GameSingleton>();
        game.AddComponent<DontDestroy>();
        Node("DataModel").AddComponent<DataModel>();
        var loom = Node("Loom");
        loom.AddComponent<Loom>();
        loom.AddComponent<DontDestroy>();
        var configurator = Node("Configurator");
        configurator.AddComponent<DontDestroy>();
        // Holds one configuration for Android with one Android platform entry.
        configurator.AddComponent<Configurator>().configurations = new List<Configuration>
        {
            new Configuration
            {
                name = "Android", bundleID = Constants.Android.APP_ID,
                platformConfigs = new List<PlatformConfiguration>
                {
                    new PlatformConfiguration
                    {
                        platform = RuntimePlatform.Android, unityAdsID = "YOUR_UNITY_ADS_ID",
                        admobBannerID = "YOUR_ADMOB_BANNER_ID", admobInterstitialID = Constants.Android.ADMOB_FULL_SCREEN_ID
                    }
                }
            }
        };
        Node("BannerAds").AddComponent<BannerAds>();
        Node("MoneyManager").AddComponent<MoneyManager>();
        foreach (var kept in new[] { Node("LocalPushes").AddComponent<LocalPushes>().gameObject, Node("GUIWaiter").AddComponent<GUIWaiter>().gameObject })
            kept.AddComponent<DontDestroy>();
        // Names the menu as the next level; Boot keeps stepping until the loaded level is no
        // longer the loading scene.
        var next = Node("LoadLevelTime").AddComponent<LoadLevelTime>();
        next.levelName = Constants.Scenes.MENU;
    }

    /// <summary>The gold, the start button and the back key, in both menus.</summary>
    static Transform MenuBase()
    {
        var ui = Node("UI");
        var gold = Node("Gold", ui.transform).AddComponent<MoneyObserver>();
        gold.goldLabel = Label("Label", gold.transform);
        Add<StartRaceButton>("Start", ui.transform).scene = Constants.Scenes.CITY_DAY;
        ui.AddComponent<MainMenuBackButton>();
        MenuRoad();
        return ui.transform;
    }

    static void StartMenu()
    {
        var ui = MenuBase();
        Add<ShowWindowOnClick>("Exit", ui).windowType = ObreDor.Windows.WindowType.ExitWindow;
        var garage = Add<CheckGarageUpdates>("Garage", ui);
        garage.icon = Node("New", garage.transform);
        garage.gameObject.AddComponent<LoadSceneOnClick>().scene = Constants.Scenes.CAR_SHOP;
        Add<timeScaleOnClick>("Play", ui).gameObject.AddComponent<LoadSceneOnClick>().scene = Constants.Scenes.MAP_MENU;
        Add<PlatformEnabler>("GameCenter", ui).platform = RuntimePlatform.IPhonePlayer;
        var android = Add<PlatformEnabler>("GooglePlayOnly", ui);
        android.platform = RuntimePlatform.Android;
        android.on = true;

        var options = Add<MusicOptions>("Options", ui);
        options.musicSlider = Add<UISlider>("Music", options.transform);
        options.soundSlider = Add<UISlider>("Sound", options.transform);
        foreach (var method in new[] { "OnClickMinusMusic", "OnClickPlusMusic", "OnClickMinusSound", "OnClickPlusSound" })
        {
            // Substring(7) drops "OnClick", so the buttons are named MinusMusic, PlusMusic,
            // MinusSound and PlusSound; each calls its method on the options object.
            var button = Add<UIButtonMessage>(method.Substring(7), options.transform);
            button.target = options.gameObject;
            button.functionName = method;
        }
        var controls = Node("Controls", options.transform);
        var keys = ChoiceButtons<SetControllOnClick>(controls.transform, (b, me, others) => { b.me = me; b.others = others; }, "Keys", "Tilt");
        keys[0].type = Constants.ControllType.KEYS;
        keys[1].type = Constants.ControllType.TILT;
        var cameras = ChoiceButtons<SetCameraOnClick>(controls.transform, (b, me, others) => { b.me = me; b.others = others; }, "Near", "Far");
        cameras[0].type = Constants.CameraType.NEAR;
        // The "Far" button selects Constants.CameraType.DEFAULT.
        cameras[1].type = Constants.CameraType.DEFAULT;

        Add<ButtonShowNever>("NeverLogin", ui);
        var coins = Add<CoinsBuyButton>("Coins", ui);
        coins.key = "coins_pack_1";
        coins.costLabel = Label("Cost", coins.transform, "0.99$");
        Add<SendMailButton>("Mail", ui);
        Add<ButtonRate>("Rate", ui);
        ui.gameObject.AddComponent<RateMeController>();
        Add<ButtonFreeStuff>("FreeStuff", ui);
        Label("Version", ui).gameObject.AddComponent<VersionLabel>();

        ui.gameObject.AddComponent<HighScoresBestSenders>();
        var social = Add<SocialPlayer>("Social", ui);
        Add<SocialLoginButton>("Login", social.transform);
        Add<SocialLoginButton>("LoginOnce", social.transform).hideIfLogined = true;
        Add<SocialOpenAchievements>("Achievements", social.transform);
        Add<SocialOpenLeaderboards>("Leaderboards", social.transform);
        var profile = Add<SocialUpdateName>("Profile", ui);
        profile.label = Label("Name", profile.transform);
        var cloud = Add<Window>("Cloud", ui);
        Add<ButtonRestoreProgress>("Restore", cloud.transform).window = cloud;

        var achievement = Add<AchievementWindow>("Achievement", ui);
        achievement.achievementShowable = Add<Showable>("Popup", achievement.transform);
        achievement.titleLabel = Label("Title", achievement.achievementShowable.transform);
        achievement.descriptionLabel = Label("Description", achievement.achievementShowable.transform);
        // The popup's labels are created first; the popup is then hidden.
        achievement.achievementShowable.gameObject.SetActive(false);
    }

    /// <summary>A row of buttons of which one is chosen; each dims the others.</summary>
    static T[] ChoiceButtons<T>(Transform parent, System.Action<T, UITexture, UITexture[]> wire, params string[] names) where T : MonoBehaviour
    {
        // Buttons are created in the order of names, and each gets its own UITexture.
        var buttons = names.Select(n => Add<T>(n, parent)).ToArray();
        var textures = buttons.Select(b => b.gameObject.AddComponent<UITexture>()).ToArray();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each button receives its own texture plus an array of all the others; with three
            // names, each button gets two others.
            wire(buttons[i], textures[i], textures.Where((t, j) => j != i).ToArray());
        }
        return buttons;
    }

    static void MapMenu()
    {
        // Holds only the shared menu base.
        MenuBase();
    }

    /// <summary>The road behind the menu, with its own traffic.</summary>
    static void MenuRoad()
    {
        // The menu has its own GamePlayManager, a traffic pool of fake cars and one straight tile
        // driven by MenuTrafficGenerator.
        Node("GameManager").AddComponent<GamePlayManager>().environment = GamePlayManager.EnvironmentSitation.DAY;
        Pool("Traffic", new List<Transform> { TrafficCar("Sedan", 4.5f, true), TrafficCar("Van", 5.5f, true) });
        Road(new List<Transform> { Tile(0, 0) }).gameObject.AddComponent<MenuTrafficGenerator>();
    }
}
