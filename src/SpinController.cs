/*
 * Handles menu buttons that switch scenes by build index. Before loading scene 7, it records the
 * current scene index in PlayerPrefs under LastScene.
 */
using System.Runtime.CompilerServices;
using Publish;
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
using Common.Utilities;
using System;

public class SpinController : MonoBehaviour
{
    #region UI Field
    [Header("UI Total Coin")]
    public Text textTotalCoin;

    [Header("UI Total Gem")]
    public Text textTotalGem;

    [Header("UI Sword Frame")]
    public Text textSword;
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        ShowInfo();
    }
    #endregion
    
    #region Singleton Implementation
    #endregion

    #region Unity API
    #endregion

    #region Public API

    public void GetSystemTime()
    {
    }

	public void ShowInfo()
	{
	}

	private void OnDestroy()
	{
	}


    public void ToSelectMap()
    {
        Application.LoadLevel (1);
    }
    #endregion

    #region Private API

    #endregion

    #region UI Event 
    public void ToConvertor()
    {
        // The index is stored before loading, while loadedLevel still refers to this scene.
        PlayerPrefs.SetInt("LastScene", Application.loadedLevel);

        Application.LoadLevel(7);
    }
    // 选择是
    public void PressYesOption()
    {
        ToConvertor();
    }
    public void PressNoOption()
    {

    }
    public void ToHelp()
    {
        // A garbage collection is forced just before the scene switch.
        System.GC.Collect();
        Application.LoadLevel(8);

    }
    public void ToShop(bool lackCoin)
    {
        System.GC.Collect();
        PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
        Application.LoadLevel(7);
    }

    #endregion
}
