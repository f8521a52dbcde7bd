// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform, GooglePlayGames.BasicApi): a plain
// in-memory sign-in and game service, plus PlayGamesHost, host-only controls (not plugin API). Not Google's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class Achievement : IAchievement
    {
        public string id { get; internal set; }
        public double percentCompleted { get; internal set; }
        public bool completed { get { return percentCompleted >= 100; } }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        internal static PlayGamesPlatform instance;
        internal readonly RealTimeClient realTime;
        readonly User user;
        bool signedIn;

        PlayGamesPlatform() { user = new User(this); realTime = new RealTimeClient(this); }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public ILocalUser localUser { get { return user; } }
        public IRealTimeMultiplayerClient RealTime { get { return realTime; } }
        public bool IsAuthenticated() { return signedIn; }

        /// <summary>
        /// In this stub, sign-in always succeeds at once without any UI. The real plugin signs in
        /// through Google Play services and can report failure.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("PlayGames: signed in as " + PlayGamesHost.UserName);
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn)
            {
                double old;
                PlayGamesHost.Achievements.TryGetValue(achievementID, out old);
                PlayGamesHost.Achievements[achievementID] = Math.Max(old, progress);
            }
            callback?.Invoke(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
            {
                long old;
                PlayGamesHost.Scores[board] = PlayGamesHost.Scores.TryGetValue(board, out old) ? Math.Max(old, score) : score;
            }
            callback?.Invoke(signedIn);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            var list = signedIn ? PlayGamesHost.Achievements.Select(a => new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray() : new Achievement[0];
            callback?.Invoke(list);
        }

        /// <summary>
        /// In this stub, these calls only log and record the UI name, whereas the plugin opens
        /// Google's screens.
        /// </summary>
        public void ShowAchievementsUI() { Show("Achievements"); }
        public void ShowLeaderboardUI() { Show("Leaderboards"); }
        public void ShowLeaderboardUI(string leaderboardId) { Show("Leaderboard " + leaderboardId); }

        internal static void Show(string ui)
        {
            Debug.Log("PlayGames: shows UI " + ui);
            PlayGamesHost.Shown.Add(ui);
        }

        sealed class User : ILocalUser
        {
            readonly PlayGamesPlatform platform;
            public User(PlayGamesPlatform platform) { this.platform = platform; }
            public string userName { get { return platform.signedIn ? PlayGamesHost.UserName : string.Empty; } }
            public bool authenticated { get { return platform.signedIn; } }
            public void Authenticate(Action<bool> callback) { platform.Authenticate(callback); }
        }
    }

    /// Host-only controls (not plugin API) for the example and the tests: the service's data and the remote side.
    public static class PlayGamesHost
    {
        public static string UserName = "LocalPlayer";
        public static string RemoteName = "RemotePlayer";
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static readonly List<string> Shown = new List<string>();
        public static readonly List<SentMessage> Outbox = new List<SentMessage>();

        public sealed class SentMessage
        {
            public byte[] Data;
            public string Text { get { return Encoding.ASCII.GetString(Data); } }
        }

        public static void Deliver(byte[] data, bool reliable = true) { PlayGamesPlatform.Instance.realTime.Deliver(data, reliable); }
        public static void Deliver(string message, bool reliable = true) { Deliver(Encoding.ASCII.GetBytes(message), reliable); }
        public static void DisconnectRemote() { PlayGamesPlatform.Instance.realTime.DisconnectRemote(); }

        public static void Reset()
        {
            PlayGamesPlatform.instance = null;
            PlayGamesPlatform.DebugLogEnabled = false;
            Social.Active = null;
            UserName = "LocalPlayer";
            RemoteName = "RemotePlayer";
            Achievements.Clear();
            Scores.Clear();
            Shown.Clear();
            Outbox.Clear();
        }
    }
}
