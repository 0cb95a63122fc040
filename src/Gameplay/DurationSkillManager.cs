/*
 * Shows timed effect icons whose cover image fills from 0 to 1 over the effect's duration, then
 * runs the supplied action and hides the icon. Slots 0 to 3 are fixed to the character skill,
 * magnet, dual score and dual gold. Other items use the slot whose eGameplayItem matches, and the
 * overload without an item takes the first inactive slot. Each slot keeps its running tween, so
 * the tween can be killed on reborn or portal entry, or completed early.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace Gameplay
{
public class DurationSkillManager : MonoBehaviour
{
	public List<IconDurationShow> listIconDuration;			
	
	void Awake()
	{
		GameStateManager.gameStateChanged += GameStateCallback;
	}
	void GameStateCallback(GameState state)
	{
		switch (state)
		{
			case GameState.COMEINPORTAL:
				KillCharacterDurationSkill();
				break;
			case GameState.REBORN :
				KillAllTweener();
				break;
			default :
				break;
		}
	}
	/// <summary>
	/// Killing a DOTween tween without completing it skips OnComplete, so on reborn no pending
	/// action runs and every icon is hidden.
	/// </summary>
	void KillAllTweener()
	{
		for (int i = 0; i < listIconDuration.Count; i++)
		{
			listIconDuration[i].durationTweener.Kill();
			listIconDuration[i].skillIcon.gameObject.SetActive(false);
		}
	}
	
	public void MakeDurationEffect(Sprite skillIcon, float duration, UnityAction action)
	{
		// A slot is free when its icon is inactive. If every slot is busy, nothing is shown and
		// the action never runs.
		for (int i = 0; i < listIconDuration.Count; i++)
		{
			if (!listIconDuration[i].skillIcon.gameObject.activeSelf)
			{
				listIconDuration[i].skillIcon.sprite = skillIcon;
				listIconDuration[i].durationCover.fillAmount = 0;
				listIconDuration[i].skillIcon.gameObject.SetActive(true);
				// The completion delegate captures i. It still points at this slot because the
				// loop breaks right after.
				listIconDuration[i].durationTweener = listIconDuration[i].durationCover.DOFillAmount(1, duration)
					.OnComplete (delegate{
						action.Invoke();
						listIconDuration[i].skillIcon.gameObject.SetActive(false);
					});
				break;
			}			
		}		
	}
	
	public void MakeDurationEffect(EGameplayItem eItem, Sprite skillIcon, float duration, UnityAction action)
	{
		switch (eItem)
		{
			case EGameplayItem.CHARACTERSKILL:
				// Triggering an effect that is already active kills the old tween without running
				// its action, then restarts the full duration.
				listIconDuration[0].durationTweener.Kill();
				listIconDuration[0].skillIcon.sprite = skillIcon;
				listIconDuration[0].durationCover.fillAmount = 0;
				listIconDuration[0].skillIcon.gameObject.SetActive(true);
				listIconDuration[0].durationTweener = listIconDuration[0].durationCover.DOFillAmount(1, duration)
					.OnComplete (delegate{
						action.Invoke();
						listIconDuration[0].skillIcon.gameObject.SetActive(false);
					});
				break;
			case EGameplayItem.MAGNET:
				listIconDuration[1].durationTweener.Kill();
				listIconDuration[1].skillIcon.sprite = skillIcon;
				listIconDuration[1].durationCover.fillAmount = 0;
				listIconDuration[1].skillIcon.gameObject.SetActive(true);
				listIconDuration[1].durationTweener = listIconDuration[1].durationCover.DOFillAmount(1, duration)
					.OnComplete (delegate{
						action.Invoke();
						listIconDuration[1].skillIcon.gameObject.SetActive(false);
					});
				break;
			case EGameplayItem.DUALSCORE:
				listIconDuration[2].durationTweener.Kill();
				listIconDuration[2].skillIcon.sprite = skillIcon;
				listIconDuration[2].durationCover.fillAmount = 0;
				listIconDuration[2].skillIcon.gameObject.SetActive(true);
				listIconDuration[2].durationTweener = listIconDuration[2].durationCover.DOFillAmount(1, duration)
					.OnComplete (delegate{
						action.Invoke();
						listIconDuration[2].skillIcon.gameObject.SetActive(false);
					});
				break;
			case EGameplayItem.DUALGOLD:
				listIconDuration[3].durationTweener.Kill();
				listIconDuration[3].skillIcon.sprite = skillIcon;
				listIconDuration[3].durationCover.fillAmount = 0;
				listIconDuration[3].skillIcon.gameObject.SetActive(true);
				listIconDuration[3].durationTweener = listIconDuration[3].durationCover.DOFillAmount(1, duration)
					.OnComplete (delegate{
						action.Invoke();
						listIconDuration[3].skillIcon.gameObject.SetActive(false);
					});
				break;
			default :
				// An item with no matching slot shows nothing, and its action never runs. As
				// above, the captured i stays fixed because of the break.
				for (int i = 0; i < listIconDuration.Count; i++)
				{					
					if (listIconDuration[i].eGameplayItem == eItem)
					{
						listIconDuration[i].durationTweener.Kill();
						listIconDuration[i].skillIcon.sprite = skillIcon;
						listIconDuration[i].durationCover.fillAmount = 0;
						listIconDuration[i].skillIcon.gameObject.SetActive(true);
						listIconDuration[i].durationTweener = listIconDuration[i].durationCover.DOFillAmount(1, duration)
							.OnComplete (delegate{
								action.Invoke();
								listIconDuration[i].skillIcon.gameObject.SetActive(false);
							});
						break;
					}
				}
				break;	
		}
	}
	
	public void KillCharacterDurationSkill()
	{
		// Hides the character skill icon and drops its pending action.
		listIconDuration[0].skillIcon.gameObject.SetActive(false);
		listIconDuration[0].durationTweener.Kill();
	}
	
	public void KillPowerUpDurationSKill(EGameplayItem eItem)
	{
		switch (eItem)
		{
			case EGameplayItem.MAGNET:
				// Complete jumps the fill to full and runs OnComplete at once, so the magnet's
				// action fires now.
				listIconDuration[1].durationTweener.Complete();
				break;
			default :
				break;
		}
	}
}
/// <summary>
/// One serialized slot per icon. eGameplayItem is read only by the default branch of the item
/// overload.
/// </summary>
[System.Serializable]
public class IconDurationShow
{
	public Image skillIcon;
	public Image durationCover;
	public Tweener durationTweener;
	public EGameplayItem eGameplayItem;
}
}
