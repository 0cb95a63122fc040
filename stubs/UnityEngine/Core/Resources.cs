// Stand-in for the Unity engine (UnityEngine.Resources): assets under <app folder>/Resources, read from
// "<path>.json" (prefab or data asset) or a "<path>.png" placeholder image (Sprite / Texture2D).
// Loaded assets are cached per path and are not scene objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(Root, path);
            bool sprite = systemTypeInstance == typeof(Sprite);
            string key = sprite ? path + "#sprite" : path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                if (File.Exists(file + ".json"))
                    AssetReader.Read(Path.GetFileName(path), File.ReadAllText(file + ".json"), a => asset = cache[key] = a);
                else if (File.Exists(file + ".png"))
                    asset = cache[key] = Texture2D.FromPng(Path.GetFileName(path), file + ".png", sprite);
            }
            return Adapt(asset, systemTypeInstance);
        }

        internal static Object Adapt(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (asset is Component c && type == typeof(GameObject)) return c.gameObject;
            return null;
        }

        /// <summary>
        /// This stub drops any cached object, a prefab included, while Unity's UnloadAsset refuses
        /// GameObjects and components.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in new List<string>(cache.Keys))
                if (ReferenceEquals(cache[key], assetToUnload)) cache.Remove(key);
        }

        internal static void Clear() { cache.Clear(); }
    }
}
