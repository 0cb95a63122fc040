/*
 * Saves and loads objects as JSON through Unity's JsonUtility, at a path made by appending
 * storageFile directly to Application.persistentDataPath, so storageFile must carry its own
 * leading separator.
 */
using UnityEngine;
using System.IO;

namespace Common.Utilities
{
    public  class SaveLoadDataFileHeler
    {
        public static void SaveDataToFile(SaveableClass saveClassData ,string storageFile)
        {
            string json = JsonUtility.ToJson(saveClassData);
            File.WriteAllText(Application.persistentDataPath + storageFile, json);

        }
        public static T LoadPlayerResourceFromFile<T>(string storageFile) where T : SaveableClass
        {
            if (File.Exists(Application.persistentDataPath + storageFile))
            {

                string json = File.ReadAllText(Application.persistentDataPath + storageFile);
                return JsonUtility.FromJson<T>(json);

            }
            // A missing file yields null rather than a default object.
            return null;
        }


    }
}
