/*
 * Collects profile ids from a list of nested dictionaries and asks Unity's Social API to load
 * those users. The returned profiles replace the stored list each time a load completes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using UnityEngine.SocialPlatforms;

public class SocialUsersController
{
    List<IUserProfile> userProfiles = new List<IUserProfile>();

    public void LoadUsers(IEnumerable<object> data)
    {
        var ids = new List<string>();
        
        foreach (var el in data)
        {
            string id = GetId(el as Dictionary<string, object>);
            // Entries whose profile has no key are skipped rather than sent as empty ids.
            if (!string.IsNullOrEmpty(id))
            {
                ids.Add(id);
            }
        }

        // Loading is asynchronous; userProfiles changes only when OnUsersLoaded is called back.
        Social.LoadUsers(ids.ToArray(), OnUsersLoaded);
    }

    private void OnUsersLoaded(IEnumerable<IUserProfile> profiles)
    {
        userProfiles = profiles.ToList();
        Debug.Log(userProfiles.Count);
    }

    private string GetId(Dictionary<string, object> data)
    {
        // Each entry must hold a "profile" dictionary; the id is read from its "key" value.
        var profile = data["profile"] as Dictionary<string, object>;
        if (profile.ContainsKey("key"))
        {
            return profile["key"].ToString();
        }
        return null;
    }
}
