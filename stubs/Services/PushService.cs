// Stand-in for the push-notification service (PushNotifications.PushService): keeps the app id, the
// handler for opened notifications and the tags sent; the host delivers a notification with Open.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PushNotifications
{
    public static class PushService
    {
        private static Action<Dictionary<string, object>> onOpened;
        private static readonly List<string> tags = new List<string>();

        public static string AppId { get; private set; }

        public static IReadOnlyList<string> Tags => tags;

        static PushService()
        {
            EngineHost.Resetting += () =>
            {
                AppId = null;
                onOpened = null;
                tags.Clear();
            };
        }

        public static void Init(string appId, Action<Dictionary<string, object>> onOpened)
        {
            AppId = appId;
            PushService.onOpened = onOpened;
        }

        public static void SendTag(string tag)
        {
            tags.Add(tag);
        }

        /// <summary>Host side: the player opens a notification carrying additionalData.</summary>
        public static void Open(Dictionary<string, object> additionalData)
        {
            onOpened?.Invoke(additionalData);
        }
    }
}
