/*
 * Holds the player's saved profile: gold, cash, name, country, push token, flags and race combos.
 * Most setters call MarkAsChanged, which flags the data model as changed and writes the whole
 * object to local storage under the key playerInfo, so each such assignment triggers a local save.
 * Changes to gold also raise MoneyChanged, and changes to the name or push token also send the
 * profile to the game server. Dictionary Save and Load go through generic serialization helpers.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System;

/// <summary>
/// Values start at 1, so the default value 0 is not a named member.
/// </summary>
public enum Sex
{
    Male = 1,
    Female = 2,
}

[System.Serializable]
public class PlayerInfo : ISaveable, ISerializable
{
    public event Action<PlayerInfo> MoneyChanged;
 
    /// <summary>
    /// A plain field: assigning it neither marks the data as changed nor saves it.
    /// </summary>
    public int level = 1;
    
    [SerializeField, HideInInspector]
    private string country;

    public bool IsRegistered
    {
        get { return isRegistered; }
        set
        {
            isRegistered = value;
            MarkAsChanged();
        }
    }
    [HideInInspector,SerializeField]
    private bool isRegistered;

    [SerializeField, HideInInspector]
    private bool isProfileSent;

    public bool IsProfileSent
    {
        get { return isProfileSent; }
        set
        {
            isProfileSent = value;
            MarkAsChanged();
        }
    }

    [SerializeField] private ObscuredInt gold = 500;
    [SerializeField]private string playerName = "Player";
    public ObscuredInt Gold
    {
        get { return gold; }
        set
        {
            // When the stored balance is already at or above 10,000,000, an assignment flags the
            // player as a cheater, reports it, and sets gold to a random value from 0 to 299
            // instead of the given one. MoneyChanged fires in either case.
            if (gold >= 10000000)
            {
                isCheater = true;
                GameAnalyticsEvents.ReportCheater();
                
                gold = UnityEngine.Random.Range(0, 300);
            }
            else
            {
                gold = value;
            }
            InvokeMoneyChanged();
        }
    }

    public string PlayerName
    {
        get
        {
            // A null or empty name is replaced by "Player" on read, and the replacement is kept.
            if (string.IsNullOrEmpty(playerName))
            {
                playerName = "Player";
            }
            return playerName;
        }
        set
        {
            playerName = value;
            UpdateHighScoreAndMark();
        }
    }

    [SerializeField]
    private ObscuredInt cash;

    public ObscuredInt Cash
    {
        get { return cash; }
        // Unlike Gold, setting Cash neither saves locally nor raises MoneyChanged.
        set
        {
            cash = value;
        }
    }

    [HideInInspector]
    public string emails;

    [SerializeField, HideInInspector]
    private string version;

    public bool loginedToSocial;

    private void InvokeMoneyChanged()
    {
        // Saving happens before listeners run, so listeners see data that is already saved.
        MarkAsChanged();

        if (MoneyChanged != null)
        {
            MoneyChanged(this);
        }
    }

    public string Country
    {
        get { return country; }
    }

    public string UID
    {
        // Read from the device each time and never stored in the profile.
        get { return SystemInfo.deviceUniqueIdentifier; }

    }

    [SerializeField, HideInInspector]
    private string pushToken;

    public string PushToken
    {
        get
        {
            return pushToken;
        }
        set
        {
            var newVersion = BundleUtilities.BundleVersion;
            // Nothing is sent when both the token and the bundle version are unchanged. A new app
            // version with the same token still resends the profile.
            if (String.Equals(pushToken, value) && String.Equals(version, newVersion))
            {
                return;
            }
            pushToken = value;
            version = newVersion;
            GameServerClient.SendProfile();
            MarkAsChanged();
        }
    }

    [SerializeField]
    [HideInInspector]
    private bool isCheater;

    public bool IsCheater
    {
        get { return isCheater; }
        set {
            isCheater = value;
            // Any assignment, even false, resets gold to a random value from 0 to 299 through the
            // Gold setter, which also saves and raises MoneyChanged. A report is sent only when
            // the new value is true.
            Gold = UnityEngine.Random.Range(0, 300);
            if (isCheater)
            {
                GameAnalyticsEvents.ReportCheater();
            }
        }
    }
    [HideInInspector]
    public RaceCombos raceCombos = new RaceCombos();
    
	public bool UpdateLoginCredentials(string newCountry)
	{
		// Returns true only when the country actually changes, and only then does it save.
		var isDirty = newCountry != country;
		if (isDirty)
		{
			country = newCountry;
			MarkAsChanged();
		}
		return isDirty;
	}
    
    public bool IsEnoughGold(ObscuredInt needed)
    {
        // A requested amount equal to the balance counts as enough.
        return needed <= gold;
    }

    public bool IsEnoughCash(ObscuredInt needed)
    {
        return needed <= cash;
    }

    [SerializeField]
    private bool paidOnce;

    public bool PaidOnce
    {
        get { return paidOnce; }
        set
        {
            paidOnce = value;
            MarkAsChanged();
        }
    }

    // region ISerializable
    public Dictionary<string, object> Save()
    {
        return this.SimpleSerialize();
    }

	public void Load(Dictionary<string, object> data)
	{
		this.LoadFromDictionary(data);
	}

    // end region

    public string SaveLocal()
    {
        // Uses the same key as LoadFromLocal, so the two must stay in step.
        return this.SaveLocal("playerInfo");
    }

    public void LoadFromLocal()
    {
        this.LoadFromLocal("playerInfo");
    }
    
    private void UpdateHighScoreAndMark()
    {
        GameServerClient.SendProfile();
        MarkAsChanged();
    }

    public void MarkAsChanged()
    {
        // The dirty flag is set before the local save.
        DataModel.dataModelChanged = true;
        SaveLocal();
    }
}
