/*
 * Publishes the RectTransform of this canvas object as a static Instance from Awake, and clears it
 * on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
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
