// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser): a record-only leaderboard
// platform; the local user signs in successfully and reported scores are kept (only while signed in).
// Host/test side (not Unity's API): ReportedScores (board, score); cleared by EngineHost.Reset.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private static readonly LocalUser user = new LocalUser();
        private static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        static Social()
        {
            EngineHost.Resetting += () =>
            {
                user.authenticated = false;
                scores.Clear();
            };
        }

        public static ILocalUser localUser { get { return user; } }

        public static IReadOnlyList<KeyValuePair<string, long>> ReportedScores { get { return scores; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                scores.Add(new KeyValuePair<string, long>(board, score));
            }
            if (callback != null)
            {
                callback(ok);
            }
        }
    }
}
