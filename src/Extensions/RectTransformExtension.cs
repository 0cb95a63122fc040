using UnityEngine;

/// <summary>
/// Global so scripts without the Extensions using (TFCardUi) reach it too.
/// </summary>
public static class RectTransformExtension
{
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform.GetComponent<RectTransform>();
    }
}
