/*
 * A collectible pickup. When the hero touches it, it raises a static event with its type and
 * value, plays a sound that depends on the type, and hides itself.
 */
using UnityEngine;

namespace Gameplay
{
    public class GameplayItem : MonoBehaviour
    {
        public delegate void GotItem(EGameplayItem item, float value);
        public EGameplayItem gameplayItem;
        /// <summary>
        /// Sent as the event's value; defaults to 1.
        /// </summary>
        public float bonusValue = 1.0f;

        /// <summary>
        /// Static, so one subscriber hears pickups from every item.
        /// </summary>
        public static event GotItem gotItem;

        /// <summary>
        /// The hero's touch collects the item: the event is raised and the item is hidden, so it counts once.
        /// </summary>
        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.CompareTag("Player"))
            {
                InvokeGotItemEvent();
                gameObject.SetActive(false);
            }
        }
        
        public void InvokeGotItemEvent()
        {
            // With no subscribers, neither the event nor the sound happens.
            if (gotItem != null)
            {
                gotItem.Invoke(gameplayItem, bonusValue);
                switch (gameplayItem)
                {
                    case EGameplayItem.GOLD:
                        // Gold uses its own sound, with argument 0. The power-up types below share
                        // one item sound, and NONE plays nothing.
                        SoundManager.Instance.MakeSFXGoldSound(0);
                        break;
                    case EGameplayItem.DUALSCORE:
                    case EGameplayItem.DUALGOLD:
                    case EGameplayItem.STAMINA:
                    case EGameplayItem.MAGNET:
                    case EGameplayItem.PLUSHEALTH:
                    case EGameplayItem.FIRETAIL:
                    case EGameplayItem.ICESTONE:
                        SoundManager.Instance.MakeSFXItemSound();
                        break;
                    case EGameplayItem.NONE:
                        break;
                    default:
                        break;
                }

            }
        }
    }
}
