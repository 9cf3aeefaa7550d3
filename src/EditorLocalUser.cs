/*
 * Implements the social-platform local user without contacting any platform: it reports itself
 * authenticated and not underage, uses the device name and the stored player UID, and leaves
 * isFriend, state, image and friends at their defaults because their private setters are never
 * called here.
 */
using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EditorLocalUser : IUserProfile, ILocalUser {

	#region IUserProfile implementation

	public string userName {
		get {
			return SystemInfo.deviceName;
		}
	}

	public string id {
		get {
			return DataModel.PlayerInfo.UID;
		}
	}

	public bool isFriend {
		get;
		private set;
	}

	public UserState state {
		get;
		private set;
	}

	public Texture2D image {
		get;
		private set;
	}

	#endregion

	#region ILocalUser implementation

	/// <summary>
	/// Succeeds at once on the calling thread, and a null callback is simply skipped.
	/// </summary>
	public void Authenticate (Action<bool> callback)
	{
		if (callback != null)
			callback(true);
	}

	public void LoadFriends (Action<bool> callback)
	{
		if (callback != null)
			callback(true);
	}

	public IUserProfile[] friends {
		get;
		private set;
	}

	public bool authenticated {
		get {
			return true;
		}
	}

	public bool underage {
		get {
			return false;
		}
	}

	#endregion

}
