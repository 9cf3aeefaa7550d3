// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a plain
// sign-in service whose local user signs in, and which keeps what is reported to it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Imitates the social API with one local profile whose sign-in always succeeds at once and
    /// which has no friends. Progress and scores are only kept in the Progress and Scores
    /// dictionaries, where the last value per id wins, and each callback gets whether the user is
    /// signed in; the show methods only write a line.
    /// </summary>
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class Profile : ILocalUser
        {
            public string userName { get; set; }
            public string id { get; set; }
            public bool isFriend { get { return false; } }
            public UserState state { get { return UserState.Online; } }
            public Texture2D image { get { return null; } }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public bool authenticated { get; set; }
            public bool underage { get { return false; } }
            public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
            public void LoadFriends(Action<bool> callback) { if (callback != null) callback(true); }
        }

        static readonly Profile user = new Profile { userName = "Player", id = "local" };
        /// <summary>What was reported: achievement progress and leaderboard scores by id.</summary>
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return user; } }

        /// <summary>A fresh start of the program: signed out, nothing reported.</summary>
        internal static void Reset()
        {
            user.authenticated = false;
            Progress.Clear();
            Scores.Clear();
        }
        public static void ShowAchievementsUI() { Engine.Output.WriteLine("Social: achievements shown"); }
        public static void ShowLeaderboardUI() { Engine.Output.WriteLine("Social: leaderboards shown"); }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            Progress[id] = progress;
            if (callback != null) callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            if (callback != null) callback(user.authenticated);
        }

        public static void LoadUsers(string[] ids, Action<IUserProfile[]> callback)
        {
            callback(ids.Select(i => (IUserProfile)new Profile { id = i, userName = i }).ToArray());
        }
    }
}
