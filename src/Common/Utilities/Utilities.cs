/*
 * Loads a ScriptableObject of type T from Resources by path, logging an error and returning null
 * when none is found there.
 */
using UnityEngine;

namespace Common.Utilities
{
    public static class Utilities
    {
        public static T LoadScriptableObject<T>(string path) where T : ScriptableObject
        {
            var data = Resources.Load<T>(path);
            if (data == null)
            {
                Debug.LogError("Missing data asset: " + path);
            }
            return data;
        }
    }
}
