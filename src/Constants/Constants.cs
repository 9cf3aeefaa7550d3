/*
 * Groups game-wide values into static classes: Facebook share keys and the avatar path, Android
 * store IDs and purchase field names, scene names, default economy, scoring and camera values, and
 * localization keys. Most members are compile-time constants. The few static fields in Default are
 * mutable and are overwritten from saved preferences at startup by GameSingleton. The helpers in
 * Android and Scenes compare strings against these constants.
 */
using UnityEngine;
using System.IO;

namespace Constants 
{
    public static class FBConstants
    {
        /// <summary>
        /// Recomputed on each access by joining Unity's persistent data folder with the fixed file
        /// name.
        /// </summary>
        public static string UserAvatar { get {
                return Path.Combine (Application.persistentDataPath, FILE_NAME);
            }
        }



        const string FILE_NAME = "user.png";
        public const string LINK = "https://share.example/fb";
        public const string LINK_CAPTION_KEY = "LinkCaptionKey";
        public const string LINK_NAME_KEY = "LinkNameKey";
        public const string SHARE_CAPTION_KEY = "ShareCaptionKey";
        public const string SHARE_DESCRIPTION_KEY = "ShareDescriptionKey";

        public const string IMAGE_DEFAULT = "https://images.example/default.png";


    }

    public static class Android
    {
        public const string GOOGLE_PLAY_SERVER = @"YOUR_GOOGLE_PLAY_LICENSE_KEY";
        public const string ADMOB_FULL_SCREEN_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
        public const string APP_ID = "me.draralor.xracer";

        public const string SIGNATURE = "signature";
        public const string TOKEN = "purchaseToken";
        public const string JSON = "json";

        public const string VIP_UPGRADE = "me.draralor.xracer.vipupgrade";
        public const string UPGRADE = "me.draralor.xracer.upgrade";

        /// <summary>
        /// Exact match only; a null id throws because Equals is called on it.
        /// </summary>
        public static bool IsVipUpgrade(string id)
        {
            return id.Equals(VIP_UPGRADE);
        }

        /// <summary>
        /// Prefix match, so "me.draralor.xracer.upgrade2" counts. The VIP ID does not count,
        /// because it differs from the prefix right after "xracer.".
        /// </summary>
        public static bool IsUpgrade(string id)
        {
            return id.StartsWith(UPGRADE);
        }
    }

    public static class Scenes
    {
        public const string LOADING = "Loading";
        public const string CAR_SHOP = "carShop";
        public const string MENU = "StartMenu";
        public const string MAP_MENU = "MapMenu";
        public const string CITY_DAY = "City_DAY";

        /// <summary>
        /// Compares the loaded scene name exactly, case included, with the car shop scene.
        /// </summary>
        public static bool IsInCarShop()
        {
            return Application.loadedLevelName == CAR_SHOP;
        }

        /// <summary>
        /// Case-insensitive substring test, so "City_NIGHT" counts while "City_DAY" does not.
        /// </summary>
        public static bool IsNightScene()
        {
            return Application.loadedLevelName.ToLower().Contains("_night");
        }
    }

    public static class Default
    {
        public const int GOLD = 500;
        public const int CASH = 0;
		public const int REVIVE_COUNT = 3;
		public const string PLAYER_NAME = "Player";

		public const int SHOW_ADS_COUNT = 3;

		public const int BOOSTER_COST = 4000;
		public const int VIP_EXTRA_MONEY = 40000;
		public const int CHEATER_MAX_MONEY = 10000000;


		public const int COMBO_MULTIPLIER_MONEY = 2;
		public const int NEAR_MISS_MONEY = 5;
		public const int DISTANCE_MULTIPLIER_MONEY = 10;
		public const int TIME_OVER_N_MULTIPLIER_MONEY = 15;
		public const int TIME_ON_LANE_MULTIPLIER_MONEY = 25;


		public const int DISTANCE_SCORE_MULTIPLIER = 15;
		public const int TIME_OVER_N_SCORE_MULTIPLIER = 25;
		public const int TIME_ON_LANE_SCORE_MULTIPLIER = 15;
		public const int NEAR_MISS_SCORE_MULTIPLIER = 5;

		public const float FUEL_USAGE_FACTOR = 1f;
		public const float DISTANCE_MULTIPLIER = 0.1f;
		public const float TIME_OVER_N_MULTIPLIER = 0.1f;
		public const float NEARMISS_DISTANCE = 1f;
        //speed
		public const float SPEED_OVER_N = 1.1f;

		/// <summary>
		/// Mutable settings that are restored from preferences at startup. controllType has no
		/// initializer, so it holds the enum's zero value until it is set.
		/// </summary>
		public static ControllType controllType;
		public static CameraType GameCameraSettings = CameraType.NEAR;

		public static bool RECORDREPLAY = false;

		public const int REVIVE_COST = 500;
		public const int MIN_RATE_COST = 25000;

		public static bool HDAndroid = false;

		/// <summary>
		/// Two camera presets, each a distance and height pair. Far sits 5 units further back than
		/// near (14.3 - 9.3) and 3.45 units higher (9.25 - 5.8).
		/// </summary>
		public const float cameraFarDistance = 14.3f;
		public const float cameraFarHeight = 9.25f;
		public const float cameraNearDistance = 9.3f;
		public const float cameraNearHeight = 5.8f;
	}
    
    public static class Translations
    {
        public const string SCORE = "ScoreStatKey";
        public const string DISTANCE = "DistanceStatKey";
        public const string DISTANCE_OVER_N = "TimeSpeedStatKey";
        public const string COINS = "GoldStatKey";
        public const string NEAR_MISS = "NearmissStatKey";
        public const string CAR_BONUS = "PrestigeStatKey";
        public const string ONCOMING_LINE = "OncomingLaneStatKey";
        public const string COMBO_KEY = "COMBOKey";


        /// <summary>
        /// Maps each of the five buyable item types to its localization key. Any other value
        /// throws.
        /// </summary>
        public static string KeyForItemType(BuyableItemType item)
        {
            switch (item)
            {
			case BuyableItemType.Car: return CAR;
			case BuyableItemType.Color: return COLOR;
			case BuyableItemType.Disk: return DISK;
			case BuyableItemType.Upgrade: return UPGRADE;
			case BuyableItemType.Vynil: return VYNIL;
                default: throw new System.Exception("Unknown type");
            }
        }

        public const string DISK = "DisksButtonKey";
        public const string VYNIL = "VinylButtonKey";
        public const string CAR = "CarButtonKey";
        public const string COLOR = "PaintButtonKey";
        public const string UPGRADE = "UpgradeButtonKey";
        public const string EXTRA_POINTS = "ExtraPointsKey";
        public const string EXTRA_GOLD = "ExtraGoldKey";
        public const string TRASSA_COST = "TrassaKey";

		/// <summary>
		/// Unlike its neighbours, this holds a literal price string rather than a lookup key.
		/// </summary>
		public const string BOOSTER_COST = "7$";
    }
}
