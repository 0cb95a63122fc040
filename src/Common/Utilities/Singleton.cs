using UnityEngine;

namespace Common.Utilities
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static object _lock = new object();
        private static T _instance;
        private static bool applicationIsQuitting;

        public static T Instance
        {
            get
            {
                // Set when the application quits. From then on Instance returns null for this T.
                if (applicationIsQuitting)
                {
                    return null;
                }
                // Lookup and creation happen under one lock.
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Search for existing instance.
                        _instance = (T) FindObjectOfType(typeof (T));

                        // When more than one exists, the first found is returned as is.
                        if (FindObjectsOfType(typeof (T)).Length > 1)
                        {
                            return _instance;
                        }
                        if (_instance == null)
                        {
                            // Need to create a new GameObject to attach the singleton to.
                            var singletonObject = new GameObject();
                            // A created instance is never destroyed by scene loads.
                            _instance = singletonObject.AddComponent<T>();
                            singletonObject.name = "(singleton) " + typeof (T);
                            // Make instance persistent.
                            DontDestroyOnLoad(singletonObject);
                        }
                    }
                    return _instance;
                }
            }
        }

        public void OnApplicationQuit()
        {
            applicationIsQuitting = true;
        }
    }

    public static class MethodExtensionForMonoBehaviourTransform
    {
        /// <summary>
        ///     Gets or add a component. Usage example:
        ///     BoxCollider boxCollider = transform.GetOrAddComponent&lt;BoxCollider&gt;();
        /// </summary>
        public static T GetOrAddComponent<T>(this Component child) where T : Component
        {
            var result = child.GetComponent<T>();
            if (result == null)
            {
                result = child.gameObject.AddComponent<T>();
            }
            return result;
        }
    }
}
