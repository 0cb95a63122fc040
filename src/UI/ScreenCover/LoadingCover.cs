/*
 * Covers the screen during a transition: it fades in, optionally swaps in a hero-specific loading
 * sprite, and runs the given action while the image is shown. It then fades out and releases that
 * sprite. The action runs only after the fade-in completes, so the screen is fully covered first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class LoadingCover : MonoBehaviour
    {
        [SerializeField]
        private Image loadingImage;
        [SerializeField]
        private CanvasGroup canvasGroup;

        private float fadeDuration = 0.4f;

        public void ShowLoadingImage(Action action, int loadingTextureId = -1)
        {
            canvasGroup.alpha = 0;
            gameObject.SetActive(true);
            canvasGroup.DOFade(1, fadeDuration).OnComplete(() =>
            {
                StartCoroutine(DoLoadingFadeEffect(action, loadingTextureId));
            });
        }

        private IEnumerator DoLoadingFadeEffect(Action action, int loadingTextureId = -1)
        {
            Sprite loadingTexture = null;
            // Any id above zero selects the sprite for the current hero, named by HeroID plus one;
            // -1 and 0 keep the sprite already assigned.
            if(loadingTextureId > 0)
            {
                loadingTexture = Resources.Load<Sprite>(string.Format("Loading Image/Loading Hero {0}", ScriptableObjectData.GameplayConstructor.HeroID+1));
                if (loadingTexture != null)
                {
                    loadingImage.sprite = loadingTexture;
                }
                else
                {
                    Debug.LogErrorFormat("Loading Hero {0} nulll", ScriptableObjectData.GameplayConstructor.HeroID+1);
                }
            }
            loadingImage.gameObject.SetActive(true);
            action();
            //wait a short while for safe action done
            yield return new WaitForSeconds(0.1f);
            // The image is hidden 0.1 seconds after the action returns, before the fade-out
            // starts.
            loadingImage.gameObject.SetActive(false);
            canvasGroup.DOFade(0, fadeDuration).OnComplete(() =>
            {
                // The object is deactivated only after the fade-out completes.
                gameObject.SetActive(false);
                // Only a hero sprite loaded above is cleared and unloaded.
                if (loadingTexture != null)
                {
                    loadingImage.sprite = null;
                    Resources.UnloadAsset(loadingTexture);
                }
            });
        }
    }
}
