// Stand-in for the game's ad network service (Services.AdsManager): a record-only network that has a
// rewarded video ready unless the host says otherwise, and answers a video request on the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public static class AdsManager
    {
        /// <summary>Host side: whether a rewarded video is ready (default true).</summary>
        public static bool VideoAvailable = true;

        private static readonly List<string> placements = new List<string>();

        /// <summary>Host side: the placement of every video asked for, in order.</summary>
        public static IReadOnlyList<string> Placements => placements;

        /// <summary>Whether the last video shown was watched to its end.</summary>
        public static bool IsAdsEnded { get; private set; }

        static AdsManager()
        {
            EngineHost.Resetting += () =>
            {
                VideoAvailable = true;
                placements.Clear();
                IsAdsEnded = false;
            };
        }

        public static bool IsAvailable()
        {
            return VideoAvailable;
        }

        public static void ShowVideoAds(Action rewarded, Action closed, Action failed, string placement)
        {
            placements.Add(placement);
            bool shown = VideoAvailable;
            ServiceLoop.Later(() =>
            {
                IsAdsEnded = shown;
                if (shown)
                {
                    rewarded?.Invoke();
                    closed?.Invoke();
                }
                else
                {
                    failed?.Invoke();
                }
            });
        }

        public static void LoadInterstitialAd()
        {
        }
    }
}
