/*
 * Pause menu that freezes time when CanvasController broadcasts PAUSE and restores the earlier
 * time scale on Resume. Hiding it hands back-press control to the controller's pause handler
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace Gameplay
{
public class CanvasPause : GameplayCanvas
{	
	public Text textCurrentDistance;
	float currentTimeScale;
	

	public override void CacheComponent (CanvasController cc)
	{
		base.CacheComponent (cc);
        textCurrentDistance = transform.Find("Panel/Current Distance").GetComponent<Text>();
        CanvasController.invokeGameplayCanvasEvent += InvokeCanvasCallback;
	}
	
	void OnEnable()
	{
		isShowing = true;
	}
	
	void OnDisable()
	{
		isShowing = false;
	}
	
	public void Home()
	{
		SceneManager.LoadScene(GameScene.MAIN);
		Time.timeScale = 1;
	}
	public void Pause()
	{
		// The earlier scale is saved so Resume returns to it rather than to 1, while Home resets
		// it to 1.
		currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		gameObject.SetActive(true);
        textCurrentDistance.text = ComponentCacher.Instance.PlayerScoreManager.DistanceRun + " m";
    }
	
	public override void ShowCanvas()
	{
		base.ShowCanvas();
		// While the menu is shown, back press hides it instead of pausing.
		ApplicationHandler.AddBackPressListenner(HideCanvas, gameObject);
	}
	
	public override void HideCanvas()
	{
		if (isShowing)
		{
			anim.Play(HashAnim.hashHideCanvas);
			isShowing = false;

			ComponentCacher.Instance.CanvasController.ContinueGame();
		}
	}
	
	public void Resume()
	{
		Time.timeScale = currentTimeScale;
		gameObject.SetActive(false);
	}

	protected override void InvokeCanvasCallback (EGameplayCanvas canvas)
	{
		switch (canvas)
		{
			case EGameplayCanvas.PAUSE:
				if (!isShowing)
				{
					// isShowing is set before Pause activates the object, so a second PAUSE
					// request is ignored.
					isShowing = true;
					Pause();
					Invoke(HashAnim.showCanvas, delayShow);					
				}
				break;
			default :
				if (isShowing)
				{
					HideCanvas();
				}
				break;
		}
	}
}
}
