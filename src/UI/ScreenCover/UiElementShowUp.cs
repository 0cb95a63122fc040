using UnityEngine;

/// <summary>
/// Request for ScreenCover.ShowUiElement: the element to show (or hide, when show is false).
/// </summary>
public class UiElementShowUp
{
    public readonly RectTransform rect;
    public readonly bool isShow;

    public UiElementShowUp(RectTransform rect, bool show = true)
    {
        this.rect = rect;
        isShow = show;
    }
}
