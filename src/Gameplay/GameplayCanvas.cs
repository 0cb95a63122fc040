/*
 * Base for the gameplay canvases. CanvasController hands itself over in CacheComponent, which has
 * to run before any show or hide because both need the cached Animator. Show and hide animations
 * play only when isShowing actually changes.
 */
using UnityEngine;

namespace Gameplay
{
public class GameplayCanvas : MonoBehaviour
{
	public EGameplayCanvas	
		thisCanvas;
	public bool isShowing;
	public float delayShow = .3f;
	protected CanvasController canvasController;
	protected Animator anim;
	

	public virtual void CacheComponent(CanvasController cc)
	{
		anim = GetComponent<Animator>();
		canvasController = cc;
	}
	protected virtual void InvokeCanvasCallback(EGameplayCanvas canvas)
	{}

	/// <summary>
	/// It takes an int so that inspector button events can pass the enum value.
	/// </summary>
	public void SwitchToCanvas(int canvas)
    {
        canvasController.InvokeSpecifyCanvas((EGameplayCanvas)canvas);
    }
    public virtual void ShowCanvas()
	{
		gameObject.SetActive(true);
		if (!isShowing)
		{
			anim.Play(HashAnim.hashShowCanvas);				
		}
		isShowing = true;
	}
	public virtual void HideCanvas()
	{
		if (isShowing)
		{
			anim.Play(HashAnim.hashHideCanvas);
		}
		isShowing = false;
	}
}
}
