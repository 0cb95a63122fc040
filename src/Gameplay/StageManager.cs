using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Counts the stages of the run: the first stage is 1 and every SWITCHSTAGE moves to the next
    /// and switches the background.
    /// </summary>
    public class StageManager : MonoBehaviour
    {
        private int currentStageData = 1;

        void Awake()
        {
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GameStateCallback(GameState state)
        {
            if (state == GameState.SWITCHSTAGE)
            {
                currentStageData++;
                GameInit.Instance.BackgroundManager.SwitchBackgroundOnStageChange();
            }
        }

        public int CurrentStageData
        {
            get { return currentStageData; }
        }
    }
}
