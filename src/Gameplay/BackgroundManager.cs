/*
 * Owns the background camera prefab that sits under this object. On each scene load, and on stage
 * changes, it destroys the current background and instantiates the next one from Resources. It
 * subscribes to the static game-state event so the background camera is switched on when play
 * starts or the hero leaves a portal. It also tweens that camera's orthographic size for the boss
 * finish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Gameplay
{
    public class BackgroundManager : MonoBehaviour
    {
        [SerializeField]
        private int currentBack;

        public GameObject currentActiveBack;
        private Camera currentActiveCam;
        [HideInInspector]
        public bool isDoneLoadResource;

        void Awake()
        {
            Application.targetFrameRate = 60;
            // GameStateManager.OnDestroy clears this static event, so the subscription is made
            // again whenever a gameplay scene loads.
            GameStateManager.gameStateChanged += GameStateCallback;
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;

            // Check if active scene is GameScene to active backGround
            if (SceneManager.GetActiveScene().name == GameScene.GAMEPLAY)
            {
                // Loading background 0 is what assigns currentActiveCam, which the next line
                // needs.
                if (currentActiveCam == null)
                    SetActiveSpecificBackground(0);

                currentActiveCam.enabled = true;
            }
        }

        private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            switch (SceneManager.GetActiveScene().name)
            {
                case GameScene.GAMEPLAY:
                    // The last gameplay scene's GameStateManager cleared its subscribers on destroy.
                    GameStateManager.gameStateChanged -= GameStateCallback;
                    GameStateManager.gameStateChanged += GameStateCallback;
                    if (currentActiveCam == null)
                        SetActiveSpecificBackground(0);

                    currentActiveCam.enabled = true;
                    break;
                // In any non-gameplay scene the cycle goes back to the first background.
                default:
                    currentBack = 0;
                    SetActiveSpecificBackground(currentBack);
                    break;
            }

        }

        public void SetActiveSpecificBackground(int mapNumber)
        {
            LoadResourcesAsync(mapNumber);
        }

        public void LoadResourcesAsync(int mapNumber)
        {
            // Only one background exists at a time; the old one is destroyed before its
            // replacement is created.
            if (currentActiveBack != null)
            {
                Destroy(currentActiveBack);
                currentActiveBack = null;
            }
            // Resources.Load returns the prefab within this call. Map numbers are zero-based while
            // prefab names start at 1, so map 0 loads "Camera Back 1". The prefab must carry a
            // Camera component.
            currentActiveBack = Instantiate(Resources.Load(string.Format("Prefabs/Background/Camera Back {0}", mapNumber + 1)) as GameObject);
            currentActiveCam = currentActiveBack.GetComponent<Camera>();
            currentActiveBack.transform.parent = transform;
            // The flag is only ever set to true here.
            isDoneLoadResource = true;            
        }

        public void ZoomInOnFinishBoss()
        {
            // Tweens the camera to orthographic size 3 over one second. ZoomOutOnBossExplose goes
            // back to 4 over the same time.
            DOTween.To(() => currentActiveCam.orthographicSize, x => currentActiveCam.orthographicSize = x, 3.0f, 1.0f);
        }

        public void ZoomOutOnBossExplose()
        {
            DOTween.To(() => currentActiveCam.orthographicSize, x => currentActiveCam.orthographicSize = x, 4.0f, 1.0f);
        }

        public void SetActivitiveCameraComponent(bool active)
        {
            currentActiveCam.enabled = active;
        }

        private void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.START:
                case GameState.COMEOUTPORTAL:
                    currentActiveCam.enabled = true;
                    break;
                default:
                    break;
            }

        }
        public void SwitchBackgroundOnStageChange()
        {
            // Cycles through six backgrounds, 0 to 5: 2 becomes 3, and 5 wraps to 0.
            currentBack = currentBack + 1 == 6 ? currentBack = 0 : currentBack + 1;
            SetActiveSpecificBackground(currentBack);
        }
    }
}
