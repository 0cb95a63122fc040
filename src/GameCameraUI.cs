/*
 * Exposes the Camera on this object through a static property. It is null before Awake runs and
 * again after OnDestroy.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class GameCameraUI : MonoBehaviour
{
    private static Camera cameraUI;
    public static Camera CameraUI { get { return cameraUI; } }

    void Awake()
    {
        cameraUI = GetComponent<Camera>();
        if (cameraUI == null)
        {
            Debug.LogError("Cannot get Camera Component!!!");
        }
    }

    void OnDestroy()
    {
        cameraUI = null;
    }
}
