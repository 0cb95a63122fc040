// Stand-in for the Unity engine (UnityEngine.Application, UnityEngine.RuntimePlatform): an Android
// player; persistentDataPath is settable by the host; OpenURL records the address in LastOpenedURL.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
            // Unity's persistentDataPath is read-only; this setter exists only here.
            set { dataPath = value; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        public static string identifier { get { return "com.example.game"; } }

        /// <summary>Host side: the last address passed to OpenURL.</summary>
        public static string LastOpenedURL { get; set; }

        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }

        /// <summary>
        /// Nothing opens here; Unity hands the address to the system.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedURL = url; }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

        /// <summary>
        /// The process keeps running here; Unity ends the player.
        /// </summary>
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationFocus", false);
            Engine.SendToAll("OnApplicationQuit");
        }

        internal static void Reset()
        {
            LastOpenedURL = null;
            targetFrameRate = -1;
        }
    }
}
