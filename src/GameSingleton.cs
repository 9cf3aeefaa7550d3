/*
 * Applies global startup settings: it keeps the screen awake, caps the frame rate at 60, and
 * restores audio volumes plus control and camera choices from PlayerPrefs into the shared
 * defaults. It also starts anti-cheat detection, which flags the player as a cheater when
 * triggered. Each scene load unpauses the game.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public class GameSingleton : MonoBehaviour {

	void OnLevelWasLoaded(int level)
	{
		PauseManager.setPause(false, true);
	}
	// Use this for initialization
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat("music_volume", 1f);
		NGUITools.soundVolume = MasterAudio.MasterVolumeLevel = PlayerPrefs.GetFloat("sound_volume", 1f);
		Constants.Default.controllType = (Constants.ControllType)PlayerPrefs.GetInt("control", (int)Constants.ControllType.KEYS);
		Constants.Default.GameCameraSettings = (Constants.CameraType)PlayerPrefs.GetInt("GameCameraSettings", (int)Constants.CameraType.NEAR);

		ObscuredCheatingDetector.StartDetection(CheaterDetected);
	}

	void CheaterDetected()
	{
		var playerInfo = DataModel.PlayerInfo;
		// Detection can fire before player data exists; in that case nothing is flagged.
		if(playerInfo == null)
			return;
		
		playerInfo.IsCheater = true;
	}

	public static bool NGUIGlobalFilter(Vector2 position)
	{
		return !UICamera.Raycast (new Vector3 (position.x, position.y, 0));
	}
}
