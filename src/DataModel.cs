using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// The player's data for the whole game. Lives on a kept object of the Loading scene: at boot each
/// part is loaded from its local save, or made anew, and a changed model is sent to the game
/// server.
/// </summary>
public class DataModel : MonoBehaviour
{
    public static PlayerInfo PlayerInfo { get; private set; }
    public static Inventory Inventory { get; private set; }
    public static RaceManager RaceManager { get; private set; }
    public static PersonalizationManager PersonalizationManager { get; private set; }
    public static bool IsInitialized { get; private set; }

    /// <summary>
    /// Set by every part's MarkAsChanged; cleared when the model is sent to the server.
    /// </summary>
    public static bool dataModelChanged;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        PlayerInfo = new PlayerInfo();
        PlayerInfo.LoadFromLocal();

        Inventory = gameObject.AddComponent<Inventory>();
        if (PlayerPrefs.HasKey("inventory"))
        {
            Inventory.LoadFromLocal();
        }
        else
        {
            // A new player owns the default car.
            Inventory.ResetInventory();
            Inventory.SaveLocal();
        }

        RaceManager = new RaceManager();
        RaceManager.LoadFromLocal();

        PersonalizationManager = new PersonalizationManager(PlayerInfo);
        IsInitialized = true;
    }

    private void Start()
    {
        // Once the data is loaded the country is looked up; a changed one is saved.
        CountryUtils.GetCountryInformation(country =>
        {
            if (country.IsValid)
            {
                PlayerInfo.UpdateLoginCredentials(country.countryCode);
            }
        });
    }

    private void OnLevelWasLoaded(int level)
    {
        SendUserLoaded();
    }

    /// <summary>
    /// Tells the scene's objects (the profile's name) that the player's data is loaded.
    /// </summary>
    private static void SendUserLoaded()
    {
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
        {
            go.SendMessage("OnUserLoaded", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Update()
    {
        if (!dataModelChanged)
        {
            return;
        }
        dataModelChanged = false;
        GameServerClient.Save(Payload());
    }

    private void OnDestroy()
    {
        IsInitialized = false;
    }

    private static string Payload()
    {
        return Json.Serialize(new Dictionary<string, object>
        {
            { "playerInfo", PlayerInfo.Save() },
            { "inventory", Inventory.Save() },
            { "raceManager", RaceManager.Save() },
        });
    }

    /// <summary>
    /// Replaces the local data with a model sent by the server, and keeps it in the local save.
    /// </summary>
    public static void UpdateDataModel(string payload)
    {
        var data = Json.Deserialize(payload) as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }
        PlayerInfo.Load(data["playerInfo"] as Dictionary<string, object>);
        Inventory.Load(data["inventory"] as Dictionary<string, object>);
        RaceManager.Load(data["raceManager"] as Dictionary<string, object>);
        PlayerInfo.SaveLocal();
        Inventory.SaveLocal();
        RaceManager.SaveLocal();
        PersonalizationManager.haveCloudInformation = false;
        // Setting the gold again shows the restored balance to its listeners and sends the model.
        PlayerInfo.Gold = PlayerInfo.Gold;
        SendUserLoaded();
    }
}
