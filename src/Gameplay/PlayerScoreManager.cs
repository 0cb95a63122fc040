/*
 * Turns the hero's gain in x into a distance and a score: Update adds each frame's advance past
 * the farthest x reached, weighted by the current factor, and the properties truncate the running
 * totals. Game-state and pickup events, subscribed in Awake and dropped in OnDestroy, start the
 * count and switch the factor.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Measures the hero's forward travel from where the first START found it. Each new metre
    /// scores one point times RuntimeBonusFactor, which a DUALSCORE pickup doubles for its value in
    /// seconds.
    /// </summary>
    public class PlayerScoreManager : MonoBehaviour
    {
        private Transform trans;
        private bool isStarted;
        private float startX;
        private float farthestX;
        private float score;
        private float runtimeBonusFactor = 1;

        void Awake()
        {
            trans = transform;
            GameStateManager.gameStateChanged += GameStateCallback;
            GameplayItem.gotItem += GotItemCallback;
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
            GameplayItem.gotItem -= GotItemCallback;
        }

        void GameStateCallback(GameState state)
        {
            if (state == GameState.START && !isStarted)
            {
                isStarted = true;
                // Only the first START sets the origin; later STARTs leave origin and farthest
                // point as they are.
                startX = farthestX = trans.position.x;
            }
        }

        void GotItemCallback(EGameplayItem item, float value)
        {
            if (item != EGameplayItem.DUALSCORE)
                return;
            runtimeBonusFactor = 2;
            // Cancelling first makes a new pickup restart the timer: a 5 s pickup taken 3 s into
            // another keeps the factor at 2 until 8 s.
            CancelInvoke("EndDualScore");
            Invoke("EndDualScore", value);
        }

        void EndDualScore()
        {
            runtimeBonusFactor = 1;
        }

        void Update()
        {
            // Standing still or moving back scores nothing until x passes farthestX again.
            if (isStarted && trans.position.x > farthestX)
            {
                score += (trans.position.x - farthestX) * runtimeBonusFactor;
                farthestX = trans.position.x;
            }
        }

        public int DistanceRun
        {
            get { return (int)(farthestX - startX); }
        }

        public int TotalScore
        {
            get { return (int)score; }
        }
    }
}
