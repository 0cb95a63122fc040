/*
 * Builds the end-of-run results screen when CanvasController broadcasts LOSE, and hides it on any
 * other canvas request once shown. Showing it computes score and gold bonuses from
 * MainCharacterData factors, fills the text fields, stores the final score, publishes it through
 * MessageBroker and credits the gold at once. The shown score then counts up to the bonus total
 * while the bonus counts down, and a new high score is saved when the count finishes. A rewarded
 * video can then grant the gathered gold a second time.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

namespace Gameplay
{
public class CanvasLose : GameplayCanvas
{
	PlayerScoreManager playerScoreManager;
	PlayerGoldManager playerGoldManager;
	int scoreBonusValue;
	int goldBonusValue;
	public RectTransform rectBlackLine;
	[Space(10)]
	public Image imageHero;
	[Header("UI Component")]
	public Text textTotalPoint;
	public Text textPointBonus;
	public Text textGold;
	public Text textDistance;
	[Header("Score Detail UI Component")]
	public Text textBaseScore;
	public Text textTotalScore;
	public List<SSourceScoreBonusUI> listSourceScoreBonusUI;
	public GameObject btnVideoReward;
	[Space(10)]
	public GameObject iconHighScore;

	int totalGainGold;
	int totalGainScore;
	#region Custom Struct
	[System.Serializable]
	public struct SSourceScoreBonusUI
	{
		public GameObject slot;
		public Text textSource;
		public Text scoreBonus;
	}
	#endregion

	void Start()
	{
		btnVideoReward.SetActive(Services.AdsManager.IsAvailable());
		playerScoreManager = ComponentCacher.Instance.PlayerScoreManager;
		playerGoldManager = ComponentCacher.Instance.PlayerGoldManager;
	}

	void OnEnable()
	{
		// Each time the screen becomes active, back press loads the main scene.
		ApplicationHandler.AddBackPressListenner(FinishGame, gameObject);
	}
	
	public override void CacheComponent (CanvasController cc)
	{
		base.CacheComponent (cc);
		// The subscription happens only after the base call, because the callback can reach
		// HideCanvas, which needs the cached Animator.
		CanvasController.invokeGameplayCanvasEvent += InvokeCanvasCallback;		
	}
	
	public void FinishGame ()
	{
		SceneManager.LoadScene(GameScene.MAIN);
	}
	protected override void InvokeCanvasCallback (EGameplayCanvas canvas)
	{
		switch (canvas)
		{
			case EGameplayCanvas.LOSE:
				ShowCanvasOnFailAds();
				break;
			default:
				if (isShowing)
				{
					HideCanvas();
				}
				break;
		}
	}

	/// <summary>
	/// This is the same as the LOSE path except that it also logs a shown interstitial.
	/// </summary>
	public void ShowCanvasOnCloseAds()
	{
		isShowing = true;
		ShowGameResult();
		Invoke(HashAnim.showCanvas, delayShow);
		SoundManager.Instance.DoFadeCurrentGameplayMusic(.5f, 2, delayShow);
		AnalyticsManager.LogInterAdsShowSuccess("Game_Over");
	}

	void ShowCanvasOnFailAds()
	{
		isShowing = true;
		ShowGameResult();
		Invoke(HashAnim.showCanvas, delayShow);
		SoundManager.Instance.DoFadeCurrentGameplayMusic(.5f, 2, delayShow);
	}

	void ShowGameResult()
	{
		// Hero sprites use a one-based number, so HeroID 0 loads "Lose Hero 1".
		imageHero.sprite = Resources.Load<Sprite>(string.Format("Lose Image/Lose Hero {0}",  ScriptableObjectData.GameplayConstructor.HeroID + 1));
		imageHero.SetNativeSize();
		ShowScoreResult();
		ShowGoldResult();
		textDistance.text = ComponentCacher.Instance.PlayerScoreManager.DistanceRun.ToString();
	}

	void ShowScoreResult()
	{
		// The bonus is truncated to int: a TotalScore of 1250 with factor 0.1 gives 125, for a
		// final score of 1375.
		scoreBonusValue = (int)(ComponentCacher.Instance.PlayerScoreManager.TotalScore 
			* ScriptableObjectData.MainCharacterData.ScoreBonusFactor);
		textTotalPoint.text = ComponentCacher.Instance.PlayerScoreManager.TotalScore.ToString();
		textPointBonus.text = scoreBonusValue.ToString();
		ShowScoreDetail();
		MakeBonusScoreEffect(ComponentCacher.Instance.PlayerScoreManager.TotalScore);
		int totalScore = ComponentCacher.Instance.PlayerScoreManager.TotalScore + scoreBonusValue;
		// The stored and published score includes the bonus, while the manager's TotalScore is
		// left unchanged.
		GameInit.Instance.GameDataManager.GameStatistics.TheLastScore = totalScore;
		MessageBroker.Default.Publish(new GameEvents.LBEventPushUserScore(totalScore));
	}

	void ShowGoldResult()
	{
		// For example, 37 collected gold with factor 0.5 gives a bonus of 18 and credits 55 gold.
		goldBonusValue = (int)(ComponentCacher.Instance.PlayerGoldManager.CollectedGold
			* ScriptableObjectData.MainCharacterData.GoldBonusFactor);
		totalGainGold = goldBonusValue + ComponentCacher.Instance.PlayerGoldManager.CollectedGold;
		textGold.text = string.Format("{0}    <color=#FFFF00FF>+ {1}</color>", ComponentCacher.Instance.PlayerGoldManager.CollectedGold, goldBonusValue);
		AnalyticsManager.GoldCollected(totalGainGold);
		GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, totalGainGold, true);
	}
	void ShowScoreDetail()
	{
		textBaseScore.text = ComponentCacher.Instance.PlayerScoreManager.TotalScore.ToString();
		textTotalScore.text = (ComponentCacher.Instance.PlayerScoreManager.TotalScore + scoreBonusValue).ToString();
		// listSourceScoreBonusUI needs at least as many slots as there are bonus sources. Each
		// source shows TotalScore times its own factor, truncated.
		for (int i = 0; i < ScriptableObjectData.MainCharacterData.listScoreSourceBonus.Count; i++)
		{
			listSourceScoreBonusUI[i].textSource.text = ScriptableObjectData.MainCharacterData.listScoreSourceBonus[i].sourceName;
			listSourceScoreBonusUI[i].scoreBonus.text = ((int)(ComponentCacher.Instance.PlayerScoreManager.TotalScore 
				* ScriptableObjectData.MainCharacterData.listScoreSourceBonus[i].bonusFactor)).ToString();
			listSourceScoreBonusUI[i].slot.SetActive(true);
		}
		//hide unused slot
		if (ScriptableObjectData.MainCharacterData.listScoreSourceBonus.Count < listSourceScoreBonusUI.Count)
		{
			for (int i = ScriptableObjectData.MainCharacterData.listScoreSourceBonus.Count; i < listSourceScoreBonusUI.Count; i++)
			{
				listSourceScoreBonusUI[i].slot.SetActive(false);
			}
		}
	}

	void MakeBonusScoreEffect(int currentScoreValue)
	{
		Invoke("MakeSFXScoreAddingSound" , 1f);
		int totalScore = currentScoreValue + scoreBonusValue;
		// After a 1 s delay the total text counts from the base score to base plus bonus over 1 s.
		// Only when the count finishes is the high score compared and saved.
		DOTween.To(() => currentScoreValue, x => textTotalPoint.text = x.ToString(), totalScore, 1f)
			.SetDelay(1f).OnComplete(delegate {
				if (totalScore > GameInit.Instance.GameDataManager.GameStatistics.HighScore)
				{
					GameInit.Instance.GameDataManager.GameStatistics.HighScore = totalScore;
					iconHighScore.SetActive(true);
					SoundManager.Instance.MakeSFXUISound(2);
				}
			});
		// This runs alongside the count-up and brings the bonus text down to 0, so the bonus
		// visibly moves into the total.
		DOTween.To(() => scoreBonusValue, x => textPointBonus.text = x.ToString(), 0, 1f).SetDelay(1);
		// It starts at 2.1 s, just after both 1 s tweens have ended.
		rectBlackLine.DOScaleY(0, .2f).SetDelay(2.1f);
	}

	void MakeSFXScoreAddingSound()
	{
		SoundManager.Instance.MakeSFXUISound(4);
	}

	public void VideoReward()
	{
		Services.AdsManager.ShowVideoAds(OnRewardedVideoAdRewarded, OnClosedVideoReward, OnFailedVideoReward, "EndGameBonus");
	}
	[ContextMenu("OnCloseVideoReward")]
	void OnRewardedVideoAdRewarded()
	{
		btnVideoReward.SetActive(false);
		// bonusGold equals everything credited at game end, so crediting it again doubles the
		// reward: 55 becomes 110, and the text then shows only that total.
		int bonusGold = totalGainGold;
		GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, bonusGold, true);
		totalGainGold += bonusGold;
		textGold.text = totalGainGold.ToString();
		AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsEndGame);
		ScreenCover.ShowToast("Gold x2");
	}

	void OnFailedVideoReward()
	{
		btnVideoReward.SetActive(false);
		ScreenCover.ShowToast("Video Reward Failed!");
	}

	void OnClosedVideoReward()
	{
		// Closing the video before it ends only shows a toast, and no gold is given.
		if (!Services.AdsManager.IsAdsEnded)
		{
			ScreenCover.ShowToast("Video Reward Skipped!");
		}
	}
	
}
}
