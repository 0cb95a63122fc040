/*
 * Exposes the scene's EventSystem through a static toggle, so other code can switch UI input on or
 * off while this object exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameEventSystem : MonoBehaviour
{
	static EventSystem eventSystem;

	public static bool Enable
	{
		get
		{
			return eventSystem.enabled;
		}
		set
		{
			eventSystem.enabled = value;
		}
	}
	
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
