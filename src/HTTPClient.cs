/*
 * Sends each game-server request as a two-step exchange through Loom.Download. GetToken first
 * posts the uid to /api/token and extracts the "token" string from the JSON reply, and a null or
 * empty token ends the call with a "connection error" Result. PrepareDictionary then builds the
 * form from that token, an MD5 signature of it and the uid, each endpoint adds its own fields, and
 * the server's raw reply is handed back through RaiseCallback without being parsed. Every call
 * therefore costs two round trips, and callbacks run when Loom's coroutine finishes.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;

public class HTTPClient
{
	private static string SERVER_ROOT {
		get {
			// The root is read from the GAME_SERVER_ROOT environment variable on every access,
			// with a built-in fallback when it is unset.
			return Environment.GetEnvironmentVariable ("GAME_SERVER_ROOT") ?? "http://game-server.example";
		}
	}

	public static void Register (string id, Loom.WWWCallback callback) {
		// Register uses the id it is given rather than PlayerInfo.UID, and adds the Unity runtime
		// platform name, such as "Android", to the form.
		GetToken (id, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}

			var parameters = PrepareDictionary (token, id);
			parameters.Add ("platform", Application.platform.ToString ());
			Loom.Download (string.Format ("{0}/api/register", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});
	}

	public static void Save (string payload, Loom.WWWCallback callback) {
		string uid = DataModel.PlayerInfo.UID;

		GetToken (uid, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}

			var parameters = PrepareDictionary (token, uid);
			parameters.Add ("payload", payload);

			Loom.Download (string.Format ("{0}/api/save", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});
	}

	public static void SendProfile (string country, string pushToken, string accountName, string profileVersion, Loom.WWWCallback callback) {
		string uid = DataModel.PlayerInfo.UID;

		GetToken (uid, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}

			var parameters = PrepareDictionary (token, uid);
			// Empty profile fields are left out of the form instead of being sent blank.
			if (!string.IsNullOrEmpty(country))
				parameters.Add ("country", country);
			if (!string.IsNullOrEmpty(pushToken))
				parameters.Add ("token", pushToken);
			if (!string.IsNullOrEmpty(accountName))
				parameters.Add ("account", accountName);
			if (!string.IsNullOrEmpty(profileVersion))
				parameters.Add ("version", profileVersion);

			Loom.Download (string.Format ("{0}/api/profile", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});
	}

	// Highscores

	public static void PushHighscore (string raceId, ObscuredInt highScore, string userData, Loom.WWWCallback callback) {
		string uid = DataModel.PlayerInfo.UID;

		GetToken (uid, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}

			var country = DataModel.PlayerInfo.Country;
			var parameters = PrepareDictionary (token, uid);
			// Country is added unconditionally here, unlike in SendProfile.
			parameters.Add ("country", country);
			parameters.Add ("highscore", highScore.ToString());
			parameters.Add ("hsid", raceId);
			parameters.Add ("data", userData);

			Loom.Download (string.Format ("{0}/api/highscorePush", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});
	}

	public static void LoadHighscores (Loom.WWWCallback callback) {
		string uid = DataModel.PlayerInfo.UID;

		GetToken (uid, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}
			
			var parameters = PrepareDictionary (token, uid);

			Loom.Download (string.Format ("{0}/api/highscore", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});
	}

	public static void Ping (Loom.WWWCallback callback) {
		string uid = DataModel.PlayerInfo.UID;

		GetToken (uid, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}
			
			var parameters = PrepareDictionary (token, uid);

			Loom.Download (string.Format ("{0}/api/ping", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});
	}

	public static void Load (Loom.WWWCallback callback)
	{
		string uid = DataModel.PlayerInfo.UID;

		GetToken (uid, token => {
			if (string.IsNullOrEmpty (token)) {
				RaiseCallback (callback, new Result<string> (null, "connection error"));
				return;
			}
			
			var parameters = PrepareDictionary (token, uid);

			Loom.Download (string.Format ("{0}/api/load", SERVER_ROOT), parameters, result => {
				RaiseCallback (callback, result);
			});
		});

	}

	/// <summary>
	/// Every signed request carries _token and _signature, and uid is added only when it is
	/// non-null.
	/// </summary>
	static Dictionary<string, string> PrepareDictionary (string token, string uid = null) {
		var parameters = new Dictionary<string, string> {
			{ "_token", token },
			{ "_signature", GetSignature(token) },
		};

		if (uid != null)
			parameters.Add ("uid", uid);

		return parameters;
	}

	#region Utilities

	/// <summary>
	/// The token stays null when the request errored, the reply is not a JSON object, or the
	/// "token" key is missing; callers treat null and empty alike as a connection failure. A
	/// non-string token value would throw from the cast.
	/// </summary>
	static void GetToken (string uid, Action<string> callback) {
		GetTokenHelper (uid, result => {
			string token = null;

			if (!result.HasError) {
				var obj = Json.Deserialize(result.value) as Dictionary<string, object>;

				if (obj != null && obj.ContainsKey("token")) {
					token = (string) obj["token"];
				}
			}

			callback (token);
		});

	}

	public static void RaiseCallback (Loom.WWWCallback callback, Result<string> result) {
		if (callback != null) {
			callback (result);
		}
	}

	static void GetTokenHelper (string uid, Loom.WWWCallback callback) {
		var parameters = new Dictionary<string, string> {
			// 'uid' is PlayerInfo.UID
			{ "uid", uid },
		};
			
		// The token request itself is unsigned and carries only the uid.
		Loom.Download (string.Format ("{0}/api/token", SERVER_ROOT), parameters, callback);
	}

	/// <summary>
	/// The signature is the MD5 of the token with a colon and a fixed suffix appended.
	/// </summary>
	static string GetSignature (string token) {
		string newToken = token + ":YOUR_SIGNATURE_SECRET";
		return GetMd5Hash (newToken);
	}

	static string GetMd5Hash (string input) {
		var bytes = MD5Core.GetHash(input);
		var builder = new StringBuilder ();

		foreach (var b in bytes)
		{
			// "x2" writes each byte as two lowercase hex digits, so the 16-byte MD5 digest becomes
			// a 32-character string.
			builder.Append(b.ToString("x2"));
		}

		return builder.ToString ();
	}

	#endregion

}
