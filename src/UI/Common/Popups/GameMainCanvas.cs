/*
 * Publishes this object's RectTransform as the static root that PopupManager parents spawned
 * popups under. It is null before Awake and after OnDestroy.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace UI.Common.Popups
{
    public class GameMainCanvas : MonoBehaviour
    {
        public static RectTransform Instance { get; private set; }

        void Awake()
        {
            Instance = GetComponent<RectTransform>();
            if (Instance == null)
            {
                Debug.LogError("Cannot get Canvas Component");
            }
        }

        void OnDestroy()
        {
            Instance = null;
        }
    }
}
