/*
 * Gives static on/off access to the EventSystem on this object, so code anywhere can block or
 * allow UI input. The reference is taken in Awake and dropped in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// ReSharper disable once CheckNamespace
namespace Publish.Common
{
    public class CanvasEventSystem : MonoBehaviour
    {

        #region Static

        /// <summary>
        /// Reading or writing this before Awake or after OnDestroy dereferences a null field and
        /// throws NullReferenceException.
        /// </summary>
        public static bool Enable
        {
            set
            {
                eventSystem.enabled = value;
            }
            get { return eventSystem.enabled; }
        }

        private static EventSystem eventSystem;

        #endregion

        void Awake()
        {
            eventSystem = GetComponent<EventSystem>();
            if (eventSystem == null)
            {
                Debug.LogError("Cannot get EventSystem Component!!!");
            }
        }

        void OnDestroy()
        {
            eventSystem = null;
        }
    }
}
