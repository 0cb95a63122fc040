using UnityEngine;

/// <summary>
/// Base for menu screens. The menu CanvasController shows the one named and hides the rest.
/// </summary>
public class MenuCanvas : MonoBehaviour
{
    public EMenuCanvas thisCanvas;
    public bool isShowing;

    /// <summary>
    /// Takes an int so a UI button event can pass the enum value.
    /// </summary>
    public void SwitchToCanvas(int canvas)
    {
        SwitchToCanvas((EMenuCanvas)canvas);
    }

    public void SwitchToCanvas(EMenuCanvas canvas)
    {
        CanvasController.Instance.InvokeSpecifyCanvas(canvas);
    }

    public virtual void ShowCanvas()
    {
        gameObject.SetActive(true);
        isShowing = true;
    }

    public virtual void HideCanvas()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }
}
