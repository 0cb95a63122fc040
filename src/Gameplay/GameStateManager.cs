/*
 * Runs a gameplay session. It spawns the hero a frame after Awake and tells listeners through
 * onPlayerSpawned. It then waits in Update for the hero to touch the ground, raises START, and
 * disables itself. The static gameStateChanged and speedyChanged events spread state and speed
 * changes to the rest of the scene. This manager also handles portal speed, rebirth timing and
 * end-of-stage time logging itself. On destroy it clears every static event, so subscribers from
 * later scenes must subscribe again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using System;

namespace Gameplay
{
    public class GameStateManager : MonoBehaviour
    {
        public List<BossController> listBossController;
        /// <summary>
        /// Static seconds counter reset by each new manager's TimeLineCounter.
        /// </summary>
        private static int timeElapse;
        DateTime startMoment;
        public SwipeAttack swipeAttack;
        public static int TimeElapse
        {
            get
            {
                return timeElapse;
            }
        }

        public delegate void GameStateChanged(GameState gameState);
        public delegate void SpeedyChanged(float factor, bool baseSpeed);

        public static event GameStateChanged gameStateChanged;
        public static event SpeedyChanged speedyChanged;
        public static Action<PlayerComponents> onPlayerSpawned = _ => { };

        void Awake()
        {
            // The manager listens to its own event, so its GameStateCallback runs for every state
            // raised through InvokeGameStateEvent.
            gameStateChanged += GameStateCallback;
            StartCoroutine(InstantiateMainCharactor());
            startMoment = DateTime.Now;
            StartCoroutine(TimeLineCounter());
        }

        void Update()
        {
            // Relies on ComponentCacher already holding the spawned player's movement.
            if (ComponentCacher.Instance.PlayerMovement.isGrounded)
            {
                // Disabling here means START is raised once per landing. REBORN turns Update back
                // on after a delay.
                enabled = false;
                InvokeGameStateEvent(GameState.START);
            }
        }


        void OnDestroy()
        {
            // Static events would otherwise keep this scene's subscribers alive into the next
            // scene.
            gameStateChanged = null;
            onPlayerSpawned = null;
            speedyChanged = null;
            GC.Collect();
        }

        IEnumerator InstantiateMainCharactor()
        {
            // The first yield defers spawning by a frame, and the second lets the new hero run its
            // own setup before bosses cache their components.
            yield return null;
            // The hero prefab is picked by HeroID, for example "Stickman 2".
            GameObject mainCharacter = Instantiate(Resources.Load(string.Format("Prefabs/Character/Stickman {0}", ScriptableObjectData.GameplayConstructor.HeroID)) as GameObject);
            mainCharacter.SetActive(true);
            yield return null;
            for (int i = 0; i < listBossController.Count; i++)
            {
                listBossController[i].CacheComponent();
                listBossController[i].bossHealth.CacheComponent();
            }
            // Enabling before notifying is fine: Update doesn't run again until this coroutine
            // step has finished raising onPlayerSpawned.
            enabled = true;

            if (onPlayerSpawned != null)
            {
                PlayerComponents playerComponents = mainCharacter.GetComponent<PlayerComponents>();
                if (playerComponents == null)
                {
                    Debug.LogError("PlayerComponents null");
                    yield break;
                }

                onPlayerSpawned(playerComponents);
            }

        }

        IEnumerator TimeLineCounter()
        {
            // WaitForSeconds uses scaled time, so pauses through timeScale also pause the counter.
            WaitForSeconds wait1Sec = new WaitForSeconds(1.0f);
            timeElapse = 0;
            while (true)
            {
                yield return wait1Sec;
                timeElapse++;
            }
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.REBORN:
                    // A dummy two-second tween serves as a timer. It re-enables Update so the
                    // hero's next landing raises START again.
                    DOTween.To(() => { return 1; }, x => { }, 0, 2.0f).OnComplete(() =>
                    {
                        enabled = true;
                    });
                    break;
                case GameState.COMEINPORTAL:
                    // Entering a portal speeds things up to 1.5 as a non-base speed. Leaving it
                    // restores 1 as the base speed.
                    InvokeSpeedyEvent(1.5f, false);
                    break;
                case GameState.COMEOUTPORTAL:
                    InvokeSpeedyEvent(1f, true);
                    break;
                case GameState.BOSSEXPLOSE:
                    swipeAttack.UnsubscribeEvent();
                    break;
            }
        }

        public void InvokeGameStateEvent(GameState state)
        {
            if (gameStateChanged != null)
                gameStateChanged(state);
            // Subscribers run before the FINISHBOSS log, so the elapsed time is read after their
            // handlers.
            switch (state)
            {
                case GameState.FINISHBOSS:
                    LogTimeStage();
                    break;
                default:
                    break;
            }
        }

        public void InvokeSpeedyEvent(float factor, bool isBaseSpeed)
        {
            if (speedyChanged != null)
                speedyChanged(factor, isBaseSpeed);
        }

        [ContextMenu("Reborn")]
        public void PlayerReborn()
        {
            // ContextMenu lets this be run from the inspector. The event is raised without a null
            // check.
            gameStateChanged(GameState.REBORN);
        }

        public void StartSwipeParty()
        {
            swipeAttack.SubscribeEvent();
        }

        public void SendPlayTime()
        {
            // Wall-clock time since Awake, sent in milliseconds.
            var matchDuration = DateTime.Now.Subtract(startMoment);
            AnalyticsManager.TimeAMatch((long)matchDuration.TotalMilliseconds);
        }

        private void LogTimeStage()
        {

            // Stages 1 to 6 each have their own analytics call; any other stage number is not
            // logged.
            switch (ComponentCacher.Instance.StageManager.CurrentStageData)
            {
                case 1:
                    AnalyticsManager.LogTimePassStage1(timeElapse);
                    break;
                case 2:
                    AnalyticsManager.LogTimePassStage2(timeElapse);
                    break;
                case 3:
                    AnalyticsManager.LogTimePassStage3(timeElapse);
                    break;
                case 4:
                    AnalyticsManager.LogTimePassStage4(timeElapse);
                    break;
                case 5:
                    AnalyticsManager.LogTimePassStage5(timeElapse);
                    break;
                case 6:
                    AnalyticsManager.LogTimePassStage6(timeElapse);
                    break;
                default:
                    break;
            }

        }
    }
}
