using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Readies the scene's power-ups the player carries, activates them at the first START and
    /// spends one bought unit for each activation.
    /// </summary>
    public class PowerUpManager : MonoBehaviour
    {
        /// <summary>
        /// Inactive power-up objects; SetActiveTheSkill turns on the carried ones.
        /// </summary>
        [SerializeField]
        private List<ActivePowerUp> listActivePowerUp = new List<ActivePowerUp>();
        private List<ActivePowerUp> listCarriedPowerUp = new List<ActivePowerUp>();
        private bool isActivated;

        void Awake()
        {
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        void Start()
        {
            BoughtPowerUpData boughtPowerUpData = GameInit.Instance.GameDataManager.BoughtPowerUpData;
            for (int i = 0; i < listActivePowerUp.Count; i++)
            {
                EPowerUp powerUp = listActivePowerUp[i].ePowerUp;
                if (boughtPowerUpData.IsCarryPowerUp(powerUp) && boughtPowerUpData.IsPowerUpAvailable(powerUp))
                {
                    listActivePowerUp[i].SetActiveTheSkill(this);
                    listCarriedPowerUp.Add(listActivePowerUp[i]);
                }
            }
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
            for (int i = 0; i < listCarriedPowerUp.Count; i++)
            {
                listCarriedPowerUp[i].OnSceneDestroy();
            }
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.START:
                    // START comes again after every revive; power-ups are used once per run.
                    if (isActivated)
                        break;
                    isActivated = true;
                    for (int i = 0; i < listCarriedPowerUp.Count; i++)
                    {
                        listCarriedPowerUp[i].Activate();
                    }
                    break;
                case GameState.REBORN:
                    // A revive kills the duration timers without their end actions, so the
                    // power-ups end here instead.
                    for (int i = 0; i < listCarriedPowerUp.Count; i++)
                    {
                        listCarriedPowerUp[i].SuddenInterrupt();
                    }
                    break;
            }
        }

        /// <summary>
        /// Spends one bought unit; the last one also takes the power-up off the carry list.
        /// </summary>
        public void RemoveSpecificBoughtPowerUp(EPowerUp powerUp)
        {
            BoughtPowerUpData boughtPowerUpData = GameInit.Instance.GameDataManager.BoughtPowerUpData;
            boughtPowerUpData.ModifyPowerUpItem(powerUp, -1);
            if (!boughtPowerUpData.IsPowerUpAvailable(powerUp))
                boughtPowerUpData.RemoveCarryPowerUp(powerUp);
        }
    }
}
