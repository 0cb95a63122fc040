using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches between the menu screens: the named one is shown and every other one hidden.
/// </summary>
public class CanvasController : MonoBehaviour
{
    public static CanvasController Instance { get; private set; }

    public List<MenuCanvas> listCanvas = new List<MenuCanvas>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Others are hidden first, so the shown screen's back-press handler is the newest.
    /// </summary>
    public void InvokeSpecifyCanvas(EMenuCanvas canvas)
    {
        MenuCanvas target = null;
        foreach (var menuCanvas in listCanvas)
        {
            if (menuCanvas.thisCanvas == canvas)
            {
                target = menuCanvas;
            }
            else
            {
                menuCanvas.HideCanvas();
            }
        }
        if (target != null)
        {
            target.ShowCanvas();
        }
    }
}
