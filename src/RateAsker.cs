/*
 * Shows a rating prompt on every fifth counted game until the player either rates or declines, and
 * opens the store page when they choose to rate.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using UI.ScreenCover;
using Services;

public class RateAsker : MonoBehaviour
{

    [SerializeField]
    private Animator anim;

    public GameObject ratePanel;

    private string url =
        "market://details?id=com.pelvetro.StickmanRevenge";

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);

        // Once gameRated is set, the counter stops advancing and the prompt never returns.
        if (SoundManager.Instance.gameSettingData.gameRated)
        {
            yield break;
        }
        ScriptableObjectData.GameplayConstructor.GameCounter++;
        // The counter is shared gameplay data; e.g. going from 9 to 10 shows the panel, while 11
        // through 14 do not.
        if (ScriptableObjectData.GameplayConstructor.GameCounter % 5 == 0)
        {
            ratePanel.SetActive(true);
            // A back press is handled as the Later choice.
            ApplicationHandler.AddBackPressListenner(() => MakeChoice("Later"), ratePanel);
        }
    }

    public void MakeChoice(string choice)
    {
        switch (choice)
        {
            case "Later":
                // Later leaves gameRated false, so the prompt comes back five games on.
                SoundManager.Instance.gameSettingData.gameRated = false;
                break;
            case "Decline":
                SoundManager.Instance.gameSettingData.gameRated = true;
                break;
            case "Rate":
                SoundManager.Instance.gameSettingData.gameRated = true;
                RateGame();
                break;
        }
        // Every choice, including an unrecognised string, plays the close animation.
        CloseGame();
    }

    public void CloseGame()
    {
        anim.SetTrigger(HashAnim.hashClose);
    }

    public void RateGame()
    {
        Application.OpenURL(url);
    }
}
