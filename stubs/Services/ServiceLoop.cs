// Shared by the stand-ins for outside services (Unity IAP, the ad network): runs their answers on the
// engine loop (UnityEngine.EngineHost.FrameUpdate) after the call that asked, as the real SDKs answer later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    internal static class ServiceLoop
    {
        private static List<Action> pending = new List<Action>();

        static ServiceLoop()
        {
            EngineHost.FrameUpdate += Run;
            EngineHost.Resetting += () => pending.Clear();
        }

        public static void Later(Action answer)
        {
            pending.Add(answer);
        }

        private static void Run()
        {
            if (pending.Count == 0)
            {
                return;
            }
            var due = pending;
            pending = new List<Action>();
            foreach (var answer in due)
            {
                try
                {
                    answer();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}
