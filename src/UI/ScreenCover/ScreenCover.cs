using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen-wide overlay: a short toast message, and the scale tween that shows or hides popups.
/// </summary>
public class ScreenCover : MonoBehaviour
{
    private const string HIDE_TOAST = "HideToast";
    private const float SHOW_DURATION = 0.25f;
    private const float HIDE_DURATION = 0.2f;

    private static ScreenCover instance;
    private static readonly Dictionary<RectTransform, Tween> elementTweens = new Dictionary<RectTransform, Tween>();

    [SerializeField]
    private GameObject toastPanel;
    [SerializeField]
    private Text toastText;
    [SerializeField]
    private float toastDuration = 2f;

    void Awake()
    {
        instance = this;
        toastPanel.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Shows the message for toastDuration seconds; a new toast replaces the current one and
    /// restarts the timer. Without a cover in the scene the message is only logged.
    /// </summary>
    public static void ShowToast(string message)
    {
        if (instance == null)
        {
            Debug.Log("Toast: " + message);
            return;
        }
        instance.toastText.text = message;
        instance.toastPanel.SetActive(true);
        instance.CancelInvoke(HIDE_TOAST);
        instance.Invoke(HIDE_TOAST, instance.toastDuration);
    }

    private void HideToast()
    {
        toastPanel.SetActive(false);
    }

    /// <summary>
    /// Showing activates the element and scales it up from zero; hiding scales it down and then
    /// deactivates it. A running tween on the same element is killed first.
    /// </summary>
    public static void ShowUiElement(UiElementShowUp element)
    {
        var rect = element.rect;
        Tween running;
        if (elementTweens.TryGetValue(rect, out running))
        {
            running.Kill();
        }
        if (element.isShow)
        {
            rect.gameObject.SetActive(true);
            rect.localScale = Vector3.zero;
            elementTweens[rect] = rect.DOScale(Vector3.one, SHOW_DURATION).OnComplete(() => elementTweens.Remove(rect));
        }
        else
        {
            elementTweens[rect] = rect.DOScale(Vector3.zero, HIDE_DURATION).OnComplete(() =>
            {
                elementTweens.Remove(rect);
                rect.gameObject.SetActive(false);
            });
        }
    }
}
