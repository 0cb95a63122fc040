using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Counts the gold picked up this run. Each GOLD pickup adds its value times
    /// RuntimeBonusFactor; a DUALGOLD pickup sets the factor to 2 for its value in seconds.
    /// </summary>
    public class PlayerGoldManager : MonoBehaviour
    {
        private float collectedGold;
        private float runtimeBonusFactor = 1;

        void Awake()
        {
            GameplayItem.gotItem += GotItemCallback;
        }

        void OnDestroy()
        {
            GameplayItem.gotItem -= GotItemCallback;
        }

        void GotItemCallback(EGameplayItem item, float value)
        {
            switch (item)
            {
                case EGameplayItem.GOLD:
                    collectedGold += value * runtimeBonusFactor;
                    break;
                case EGameplayItem.DUALGOLD:
                    runtimeBonusFactor = 2;
                    CancelInvoke("EndDualGold");
                    Invoke("EndDualGold", value);
                    break;
            }
        }

        void EndDualGold()
        {
            runtimeBonusFactor = 1;
        }

        public int CollectedGold
        {
            get { return (int)collectedGold; }
        }

        public float RuntimeBonusFactor
        {
            get { return runtimeBonusFactor; }
            set { runtimeBonusFactor = value; }
        }
    }
}
