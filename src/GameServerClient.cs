/*
 * Wraps the raw HTTPClient calls with registration and response parsing. Every public operation
 * except Load first runs Register, which only contacts the server while PlayerInfo.IsRegistered is
 * false, and on success records whether the server already held cloud data for this uid. Save,
 * SendProfile and PushHighscore then parse the JSON reply and report its "save" flag as a bool, so
 * a transport error, malformed JSON or a missing key all come back as false. LoadHighscores and
 * Ping forward the raw result, turning a failed registration into an error Result through
 * CallError.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Facebook.MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameServerClient
{
	// Registration

	public static void Register (Action<bool> callback = null)
	{
		// Registration is remembered in PlayerInfo, so after the first success the callback fires
		// synchronously with true and no request is made.
		if (DataModel.PlayerInfo.IsRegistered) {
			CallCallback (callback, true);
		} else {
			RegisterHTTP (callback);
		}
	}

	static void RegisterHTTP (Action<bool> callback = null)
	{
		var playerInfo = DataModel.PlayerInfo;

		HTTPClient.Register (playerInfo.UID, response => {
			if (response.HasError) {
				CallCallback (callback, false);
				return;
			}
			
			bool isRegistered = false;
			try {
				var responseRawData = Json.Deserialize (response.value) as Dictionary<string, object>;
				// A true new_uid means the server has just created this uid, so there is no cloud
				// data; a null reply or a missing key throws here, leaving IsRegistered false and
				// reporting false.
				DataModel.PersonalizationManager.haveCloudInformation = !Convert.ToBoolean (responseRawData ["new_uid"]);
				playerInfo.IsRegistered = true;
				isRegistered = true;
			} catch (Exception error) {
				Debug.LogWarning (error.Message);
			} finally {
				// The finally block reports exactly once, whether parsing succeeded or threw.
				CallCallback(callback, isRegistered);	
			}
		});
	}

	// Data saving

	public static void Save (string payload, Action<bool> callback = null)
	{
		Register (result => {
			// A model the server already holds for this uid is not sent over until it is restored.
			if (!result || DataModel.PersonalizationManager.haveCloudInformation) {
				CallCallback (callback, false);
				return;
			}

			HTTPClient.Save (payload, saveResult => {
				if (saveResult.HasError) {
					CallCallback (callback, false);
					return;
				}
				
				bool isSaved = false;
				try {
					var saveResponse = Json.Deserialize (saveResult.value) as Dictionary<string, object>;
					isSaved = Convert.ToBoolean (saveResponse ["save"]);
				} catch (Exception error) {
					Debug.LogWarning (error.Message);
				} finally {
					CallCallback(callback, isSaved);	
				}
			});
		});
	}

	/// <summary>
	/// Load skips the registration step and goes straight to HTTPClient.
	/// </summary>
	public static void Load (Loom.WWWCallback callback = null)
	{
		HTTPClient.Load (callback);
	}

	// Profile sending

	public static void SendProfile (Action<bool> callback = null) {
		Register (result => {
			if (!result) {
				CallCallback (callback, false);
				return;
			}

			var playerInfo = DataModel.PlayerInfo;
			var country = playerInfo.Country;
			var pushToken = playerInfo.PushToken;
			var accountName = playerInfo.PlayerName;
			var profileVersion = BundleUtilities.BundleVersion;

			HTTPClient.SendProfile (country, pushToken, accountName, profileVersion, sendResult => {
				if (sendResult.HasError) {
					CallCallback (callback, false);
					return;
				}
				
				bool isSaved = false;
				try {
					var sendResponse = Json.Deserialize (sendResult.value) as Dictionary<string, object>;
					isSaved = Convert.ToBoolean (sendResponse ["save"]);
					// IsProfileSent mirrors the server's save flag and stays unchanged if parsing
					// throws before this line.
					playerInfo.IsProfileSent = isSaved;
				} catch (Exception error) {
					Debug.LogWarning (error.Message);
				} finally {
					CallCallback(callback, isSaved);	
				}
			});
		});
	}

	// Highscores piping

	public static void PushHighscore (string raceId, ObscuredInt highScore, string data, Action<bool> callback) {
		Register (result => {
			if (!result) {
				CallCallback (callback, false);
				return;
			}

			HTTPClient.PushHighscore (raceId, highScore, data, pushResult => {
				if (pushResult.HasError) {
					CallCallback (callback, false);
					return;
				}

				bool isPushed = false;
				try {
					var pushResponse = Json.Deserialize (pushResult.value) as Dictionary<string, object>;
					isPushed = Convert.ToBoolean (pushResponse ["save"]);
				} catch (Exception error) {
					Debug.LogWarning (error.Message);
				} finally {
					CallCallback(callback, isPushed);	
				}
			});
		});
	}

	public static void LoadHighscores (Loom.WWWCallback callback) {
		Register (result => {
			if (!result) {
				CallError (callback);
			} else {
				HTTPClient.LoadHighscores (callback);
			}
		});
	}

	public static void Ping (Loom.WWWCallback callback) {
		Register (result => {
			if (!result) {
				CallError (callback);
			} else {
				HTTPClient.Ping (callback);
			}
		});
	}

	/// <summary>
	/// Null-guarded invoke shared by every bool-returning path.
	/// </summary>
	public static void CallCallback<T> (Action<T> callback, T result)
	{
		if (callback != null) {
			callback (result);
		}
	}

	public static void CallError (Loom.WWWCallback callback, string error = null) {
		if (callback != null) {
			callback (new Result<string> (null, error));
		}
	}

}
