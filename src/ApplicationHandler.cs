using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes the back key to the newest registered handler whose owner is still active. A handler
/// runs once; screens register again when they want the key back.
/// </summary>
public class ApplicationHandler : MonoBehaviour
{
    public static bool IsAllowBack = true;

    private static readonly List<KeyValuePair<Action, GameObject>> backPressListeners = new List<KeyValuePair<Action, GameObject>>();
    private static ApplicationHandler instance;

    public static void AddBackPressListenner(Action action, GameObject owner)
    {
        if (instance == null)
        {
            var go = new GameObject("ApplicationHandler");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ApplicationHandler>();
        }
        backPressListeners.Add(new KeyValuePair<Action, GameObject>(action, owner));
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if (instance != this || !IsAllowBack || !Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        // Handlers above the newest active owner are stale (owner hidden or destroyed) and dropped.
        while (backPressListeners.Count > 0)
        {
            var last = backPressListeners[backPressListeners.Count - 1];
            backPressListeners.RemoveAt(backPressListeners.Count - 1);
            if (last.Value != null && last.Value.activeInHierarchy)
            {
                last.Key();
                return;
            }
        }
    }
}
