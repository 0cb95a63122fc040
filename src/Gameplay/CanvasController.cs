/*
 * Coordinates the gameplay canvases. At Start it hands itself to every GameplayCanvas in
 * listCanvas, and those canvases then subscribe to the static invokeGameplayCanvasEvent, which
 * InvokeSpecifyCanvas raises. It also follows game state changes and plays show or hide animations
 * on its own Animator, using isShowing so each animation plays only on a real change. Portal
 * states also fire the inspector events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Gameplay
{
public class CanvasController : MonoBehaviour
{
	public List<GameplayCanvas> listCanvas = new List<GameplayCanvas>();
	public UnityEvent onComeInPortal;
	public UnityEvent onComeOutPortal;
	Animator anim;
	bool isShowing;

	#region Public Event
	public delegate void InvokeGameplayCanvas(EGameplayCanvas canvas);

	public static event InvokeGameplayCanvas invokeGameplayCanvasEvent;
	#endregion
	
	void Awake()
	{
		GameStateManager.gameStateChanged += GameStateCallback;
		// Its own callback hides this canvas whenever SAVEME is requested.
		invokeGameplayCanvasEvent += GameplayCanvasCallback;
		anim = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < listCanvas.Count; i++)
		{
			listCanvas[i].CacheComponent(this);
		}
		ApplicationHandler.AddBackPressListenner(delegate(){Pause();}, gameObject);
	}

	void OnDestroy()
	{
		// Clearing the static event drops every canvas subscriber too, so the next controller
		// starts with an empty list.
		invokeGameplayCanvasEvent = null;
	}

	public void InvokeSpecifyCanvas(EGameplayCanvas canvas)
	{
		if (invokeGameplayCanvasEvent != null)
		{
			invokeGameplayCanvasEvent(canvas);
			// Back press stays blocked while the new canvas animates. CancelInvoke restarts the
			// 0.5 s timer, so rapid requests keep it blocked until 0.5 s after the last one.
			ApplicationHandler.IsAllowBack = false;
			CancelInvoke();
			Invoke("EnableApplicationBack", .5f);
		}
		// The lose time is logged even when no canvas is subscribed.
		if (canvas == EGameplayCanvas.LOSE)
		{
			AnalyticsManager.LogTimeEndGame(GameStateManager.TimeElapse);
		}
	}

	void EnableApplicationBack()
	{
		ApplicationHandler.IsAllowBack = true;
	}

	void GameplayCanvasCallback(EGameplayCanvas canvas)
	{
		switch (canvas)
		{
			case EGameplayCanvas.SAVEME:
				if (isShowing)
				{
					anim.Play(HashAnim.hashHideCanvas);
					isShowing = false;
				}
				break;
		}
	}

	void GameStateCallback(GameState state)
	{
		switch (state)
		{
			case GameState.START:
				if (!isShowing)
				{
					
					anim.Play(HashAnim.hashShowCanvas);
					isShowing = true;
				}
				break;
			case GameState.REBORN:
				if (!isShowing)
				{
					anim.Play(HashAnim.hashShowCanvas);
					isShowing = true;
				}
				break;
			case GameState.BOSSEXPLOSE:
			case GameState.FINISHBOSS:
			case GameState.CLEARSTAGE:
				if (isShowing)
				{
					anim.Play(HashAnim.hashHideCanvas);
					isShowing = false;
				}
				break;
			case GameState.COMEINPORTAL:
				onComeInPortal.Invoke();
				if (isShowing)
				{
					anim.Play(HashAnim.hashHideCanvas);
					isShowing = false;
				}
				break;
			case GameState.COMEOUTPORTAL:
				onComeOutPortal.Invoke();
				if (!isShowing)
				{
					anim.Play(HashAnim.hashShowCanvas);
					isShowing = true;
				}
				break;
			default:
				break;
		}
	}
	public void Pause()
	{
		InvokeSpecifyCanvas(EGameplayCanvas.PAUSE);
	}
	public void ContinueGame()
	{
		// CanvasPause calls this when it hides, so that back press opens the pause menu again.
		ApplicationHandler.AddBackPressListenner(delegate(){Pause();}, gameObject);
	}
	}
}
