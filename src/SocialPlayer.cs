/*
 * Fronts Unity's Social API, backed by Google Play Games: it signs the user in, opens the
 * achievement and leaderboard screens, and reports achievements and scores. Achievements earned
 * during an unfinished race are queued and sent only when UpdateOnFinish runs. Every report does
 * nothing in the editor or while the user is not authenticated, so queued achievements drained at
 * such a time are lost.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

using System.Collections;

using UnityEngine;

using GooglePlayGames;

public class SocialPlayer : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance; it holds achievement ids until UpdateOnFinish
	/// drains it.
	/// </summary>
	private static Queue<string> achievements = new Queue<string>();

	public static bool IsLogined
	{
		get { return Social.localUser.authenticated; }
	}
	public static void OpenAchievements()
	{
        // Sign-in comes first; in the editor only a log line is written and no UI opens.
        Login((result) =>
        {
            if (Application.isEditor) Debug.Log("open achievements");
            if (!result) return;
            if (Application.isEditor) return;
            Social.ShowAchievementsUI();
        });
	}

	public static void OpenLeaderboards()
	{
        Login((result) =>
        {
            if (Application.isEditor) Debug.Log("open leaderboards");
            if (!result) return;
            if (Application.isEditor) return;
            Social.ShowLeaderboardUI();
        });
	}

	public static void TryToReport(string achievement)
	{
		var race = DataModel.RaceManager.CurrentRace;

		// With no current race, or a finished one, the achievement is reported at once.
		if (race != null && !race.IsFinished)
			achievements.Enqueue(achievement);
		else
			ReportAchievement(achievement);
	}

	public static void UpdateOnFinish()
	{
		while (achievements.Count > 0)
			ReportAchievement(achievements.Dequeue());
	}

	private static void ReportAchievement(string achievementId)
	{
		if (!IsLogined || Application.isEditor)
			return;

		// Progress 100 marks the achievement as complete; the result callback is ignored.
		Social.ReportProgress(achievementId, 100.0, (obj) => { });
	}

	public static void ReportDistance(long count)
	{
		if (!IsLogined || Application.isEditor)
			return;
		var id = "YOUR_DISTANCE_LEADERBOARD_ID";
		// On iOS the id gets a grp. prefix and hyphens become underscores, so a-b becomes grp.a_b.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			id = "grp." + id.Replace('-', '_');
		}
		Social.ReportScore(count, id, (b) => { });
	}

	public static void ReportScore(long count)
	{
		if (!IsLogined || Application.isEditor)
			return;
		var id = "YOUR_SCORE_LEADERBOARD_ID";
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			id = "grp." + id.Replace('-', '_');
		}
		Social.ReportScore(count, id, (b) => { });
	}

	/// <summary>
	/// A user already authenticated is answered at once, without signing in again.
	/// </summary>
	public static void Login(Action<bool> callback)
	{
		if (LocalUser.authenticated) { GameServerClient.CallCallback(callback, true); return; }
        Social.localUser.Authenticate((success) =>
        {
            // A successful sign-in is stored in player data, so Start signs in automatically on
            // later runs.
            if(success){
                DataModel.PlayerInfo.loginedToSocial = true;
                DataModel.PlayerInfo.MarkAsChanged();
            }
            GameServerClient.CallCallback(callback, success);
        });
	}

	public static ILocalUser LocalUser
	{
		get
		{
			return Social.localUser;
		}
	}

	void Awake () {
		PlayGamesPlatform.Activate();
	}
		
	void Start () {
        // Awake has already activated the platform; this repeats it on Android only.
        if(Application.platform == RuntimePlatform.Android){
            GooglePlayGames.PlayGamesPlatform.Activate();
        }
		// Passing null as the callback means nothing is notified of the result.
		if (DataModel.PlayerInfo.loginedToSocial || Application.isEditor)
			Login(null);
		
	}

	public static SocialPlayerType PlatformSocialPlayerType
	{
		get { return SocialPlayerType.GooglePlay; }
	}
}
