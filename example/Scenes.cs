// The scenes, built in code as the engine would load them: placeholder objects holding the game's
// scripts, their fields set as the scene files would set them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(Constants.Scenes.LOADING, Loading);
        Engine.RegisterScene(Constants.Scenes.MENU, StartMenu);
        Engine.RegisterScene(Constants.Scenes.MAP_MENU, () => { });
        Engine.RegisterScene(Constants.Scenes.CAR_SHOP, () => { });
        Engine.RegisterScene(Constants.Scenes.CITY_DAY, CityDay);
    }

    static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    /// <summary>A prefab: objects that live only to be copied.</summary>
    static GameObject Prefab(System.Func<GameObject> build)
    {
        return Engine.CreateAsset(build);
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        var label = Node(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>What the game sets up first, kept for the whole run; then on to the menu.</summary>
    static void Loading()
    {
        var game = Node("GameSingleton");
        game.AddComponent<GameSingleton>();
        game.AddComponent<DontDestroy>();
        Node("DataModel").AddComponent<DataModel>();
        var loom = Node("Loom");
        loom.AddComponent<Loom>();
        loom.AddComponent<DontDestroy>();
        var configurator = Node("Configurator");
        configurator.AddComponent<DontDestroy>();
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
        var next = Node("LoadLevelTime").AddComponent<LoadLevelTime>();
        next.levelName = Constants.Scenes.MENU;
    }

    static void StartMenu()
    {
        var ui = Node("UI");
        var gold = Node("Gold", ui.transform).AddComponent<MoneyObserver>();
        gold.goldLabel = Label("Label", gold.transform);
        Add<StartRaceButton>("Start", ui.transform).scene = Constants.Scenes.CITY_DAY;
    }
}
