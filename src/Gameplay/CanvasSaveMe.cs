/*
 * Offers a paid or ad-based revive when CanvasController broadcasts SAVEME, up to limitRebornTime
 * times. Once the canvas is shown, a countdown coroutine runs. If it reaches zero, or the player
 * ends the run, the canvas hides with the countdown digit still on screen, while a revive clears
 * that text before hiding. OnFinishHidingCanvas reads the text to either revive through
 * GameStateManager or request the LOSE canvas. The countdown reference is kept so that ads can
 * stop it and start it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace Gameplay
{
public class CanvasSaveMe : GameplayCanvas
{	
	#region Reward Free part
	[SerializeField]
	Image imgVideoSaveMe;
	[SerializeField]
	GameObject blockVideoSaveMe;
	#endregion

	int savedTime;
	GameStateManager gameStateManager;
	PlayerScoreManager playerScoreManager;
	IEnumerator coroutineCountdown;

	public Text textCountDown;
	public Text textGold;
	public Text textDistanceRun;
	public Text textRebornCost;
	[SerializeField]
	int countDownTime = 5;

	public int limitRebornTime = 2;
	public int rebornCost;

	void Awake()
	{
		CachePlayerComponent();
	}

	public override void CacheComponent (CanvasController cc)
	{
		base.CacheComponent (cc);
		CanvasController.invokeGameplayCanvasEvent += InvokeCanvasCallback;
	}

	void CachePlayerComponent()
	{
		gameStateManager = ComponentCacher.Instance.GameStateManager;
		playerScoreManager = ComponentCacher.Instance.PlayerScoreManager;
	}
	
	void OnEnable()
	{
		isShowing = true;
		ShowResult();
		ApplicationHandler.AddBackPressListenner(EndRun, gameObject);
	}
	
	void OnDisable()
	{
		isShowing = false;
	}
	
	public void EndRun()
	{
		StopAllCoroutines();
		HideCanvas();
	}
	
	public void UseSaveMe (bool isFree)
	{
		if (isFree)
		{
			ShowAdsOnSaveMe();
		}
		else if (CheckForGoldConsume(rebornCost))
		{
			// A gold revive takes rebornCost from the stored gold before the canvas hides.
			GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, -rebornCost, true);
			SoundManager.Instance.MakeSFXUISound(1);
			HideCanvasToReborn();
			AnalyticsManager.UseGoldSaveMe("success");
		}
		else
		{
			SoundManager.Instance.MakeSFXUISound(0);
			StartCoroutine(MakeTextGoldEffect());
			AnalyticsManager.UseGoldSaveMe("failed");
		}
	}
	
	#region SaveMeAdsReward
	void ShowAdsOnSaveMe()
	{
		if (!IsAvailableVideoAds())
		{
			return;
		}
		SoundManager.Instance.MakeSFXUISound(1);
		// The countdown stops while the ad plays, so the canvas cannot time out behind it.
		StopCoroutine(coroutineCountdown);
		Services.AdsManager.ShowVideoAds(OnRewardedVideoAdRewarded, OnClosedVideoReward, RewardedVideoAdShowFailedEvent, "SaveMe");
		imgVideoSaveMe.raycastTarget = false;
	}
	
	void OnRewardedVideoAdRewarded()
	{
		HideCanvasToReborn();
		AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsSaveMe);
	}

	void RewardedVideoAdShowFailedEvent()
	{
		coroutineCountdown = SaveMeCountDown(countDownTime);
		StartCoroutine(coroutineCountdown);
		ScreenCover.ShowToast("Video Reward Failed!");
	}

	void OnClosedVideoReward()
	{
		if (!Services.AdsManager.IsAdsEnded)
		{
			ScreenCover.ShowToast("Video Reward Skipped!");
			// A skipped ad restarts the countdown from the full countDownTime.
			coroutineCountdown = SaveMeCountDown(countDownTime);
			StartCoroutine(coroutineCountdown);
		}

	}
	
	/// <summary>
	/// This also updates the video button, which is blocked and not clickable when no ad is
	/// available.
	/// </summary>
	bool IsAvailableVideoAds()
	{
		if(Services.AdsManager.IsAvailable()) {
			blockVideoSaveMe.SetActive(false);
			imgVideoSaveMe.raycastTarget = true;
			return true;
		}
		blockVideoSaveMe.SetActive(true);
		imgVideoSaveMe.raycastTarget = false;
		return false;
	}
	#endregion
	
	void HideCanvasToReborn()
	{
		HideCanvas();
		StopCoroutine(coroutineCountdown);
		// The empty countdown text marks this hide as a revive for OnFinishHidingCanvas. Daily
		// quest report failures are swallowed, so the revive still counts.
		textCountDown.text = string.Empty;
		try
		{
			GameInit.Instance.DailyQuestManager.ReportData(EDailyQuest.USESAVEME, 1);
		}
		catch
		{
			
		}
		savedTime++;
	}
	
	public void OnFinishHidingCanvas()
	{
		// Empty text means a revive cleared it. Otherwise the countdown or EndRun hid the canvas
		// with a digit still showing.
		if (textCountDown.text == string.Empty)
		{
			gameStateManager.PlayerReborn();
		}
		else
		{
			canvasController.InvokeSpecifyCanvas(EGameplayCanvas.LOSE);
		}
	}
	
	public override void ShowCanvas()
	{
		base.ShowCanvas();
		coroutineCountdown = SaveMeCountDown(countDownTime);
		StartCoroutine(coroutineCountdown);
	}
	
	protected override void InvokeCanvasCallback (EGameplayCanvas canvas)
	{
		switch (canvas)
		{
			case EGameplayCanvas.SAVEME:
			// savedTime counts revives used. With the default limit of 2, the third SAVEME goes
			// straight to LOSE.
			if (savedTime >= limitRebornTime)
			{
				canvasController.InvokeSpecifyCanvas(EGameplayCanvas.LOSE);
				return;
			}
			if (!isShowing)
			{
				isShowing = true;
				// The cost rises with each revive: 1000 for the first and 2000 for the second.
				rebornCost = (savedTime + 1) * 1000;
				textRebornCost.text = rebornCost.ToString();
				Invoke(HashAnim.showCanvas, delayShow);
				if (IsAvailableVideoAds())
				{
				}
			}
			break;
			default:
				if (isShowing)
				{
					HideCanvas();
				}
				break;
		}
	}
	IEnumerator SaveMeCountDown(int second)
	{
		// With 5, the text shows 5, 4, 3, 2 and 1 a second apart, then the canvas hides with "1"
		// still shown.
		while (second > 0)
		{
			textCountDown.text = second.ToString();
			second--;
			yield return new WaitForSeconds(1f);
		}
		HideCanvas();
	}

	void ShowResult()
	{
		textGold.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Gold.ToString();
		textDistanceRun.text = playerScoreManager.DistanceRun.ToString() + " m";
	}

	IEnumerator MakeTextGoldEffect()
	{
	    Color pink = new Color(1, .3f, .3f, 1f);
	    for (int i = 0; i < 3; i++)
	    {
	        textGold.color = pink;
	        yield return new WaitForSeconds(.1f);
	        textGold.color = Color.white;
	        yield return new WaitForSeconds(.1f);
	    }
	}

	public bool CheckForGoldConsume(int consume)
	{
	    if (consume <= GameInit.Instance.GameDataManager.PlayerInGameAsset.Gold)
	    {
	        return true;
	    }
	    StartCoroutine(MakeTextGoldEffect());
	    return false;
	}
}
}
