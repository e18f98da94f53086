// Stands in for the Google Play Games plugin: a sign-in service that signs in only where the host says an account is present.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // Set by the host: whether this device has an account to sign in with.
        public static bool AccountPresent = false;

        public static bool DebugLogEnabled;

        static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user;
        // Held for the signed-in account: achievement id -> percent, leaderboard -> best score.
        private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        private PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            user = new PlayGamesLocalUser();
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            instance = new PlayGamesPlatform(config);
        }

        /// <summary>
        /// Makes this platform the one Social hands its calls to.
        /// </summary>
        public static void Activate()
        {
            Social.Active = instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            bool success = user.authenticated;
            if (success)
            {
                double held;
                achievements.TryGetValue(id, out held);
                achievements[id] = Math.Max(held, progress);
            }
            Engine.Print("ReportProgress " + id + " " + progress + ": " + success);
            Engine.NextFrame(() => callback(success));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = user.authenticated;
            if (success)
            {
                long held;
                if (!scores.TryGetValue(board, out held) || score > held)
                {
                    scores[board] = score;
                }
            }
            Engine.Print("ReportScore " + board + " " + score + ": " + success);
            Engine.NextFrame(() => callback(success));
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] loaded = achievements
                .Select(entry => (IAchievement)new PlayGamesAchievement(entry.Key, entry.Value))
                .ToArray();
            Engine.NextFrame(() => callback(loaded));
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        const string SIGNED_OUT_ID = "0";
        const string ACCOUNT_ID_PREFIX = "g";

        private bool signedIn;

        /// <summary>
        /// Signs in when an account is present and the network is reachable; answers on the next frame.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                signedIn = PlayGamesPlatform.AccountPresent
                    && Application.internetReachability != NetworkReachability.NotReachable;
                Engine.Print("Sign-in: " + (signedIn ? "signed in" : "failed"));
                callback(signedIn);
            });
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        // The account on this device once signed in.
        public string id
        {
            get { return signedIn ? ACCOUNT_ID_PREFIX + SystemInfo.deviceUniqueIdentifier : SIGNED_OUT_ID; }
        }
    }

    public class PlayGamesAchievement : IAchievement
    {
        public PlayGamesAchievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }

        public string id { get; set; }

        public double percentCompleted { get; set; }
    }
}
