/*
 * Base behaviour for a power-up the player triggers during play, plus a double-gold variant.
 * SetActiveTheSkill stores the owning PowerUpManager, reads the power-up's value from scriptable
 * data and shows the object; Activate then removes one bought power-up through the manager and
 * reports a use to daily quests. The double-gold subclass starts a timed effect, sets the gold
 * bonus factor to 2 and resets it to 1 in Deactivate, which the effect calls back at its end and
 * which an interruption calls directly. It also starts the timed effect, with the item's value,
 * whenever a DUALGOLD gameplay item is reported.
 */
using UnityEngine;
using System.Collections;
using Common.Utilities;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gameplay
{
    public class ActivePowerUp : MonoBehaviour
    {
        public EPowerUp ePowerUp;
        public float PowerUpValue
        {
            get { return powerUpValue; }
            set { powerUpValue = value; }
        }
        [SerializeField]
        private float powerUpValue;

        [HideInInspector]
        public PowerUpManager powerUpManager;

        [SerializeField]
        protected DurationSkillManager durationSkillManager;

        public Sprite skillIcon;

        /// <summary>
        /// Must run before Activate, since Activate calls into the manager stored here.
        /// </summary>
        public virtual void SetActiveTheSkill(PowerUpManager powerUpManager)
        {
            this.powerUpManager = powerUpManager;
            PowerUpValue = ScriptableObjectData.ManualPowerUpData.GetPowerUpValue(ePowerUp);
            gameObject.SetActive(true);
        }

        public virtual void Activate()
        {
            powerUpManager.RemoveSpecificBoughtPowerUp(ePowerUp);
            GameInit.Instance.DailyQuestManager.ReportData(EDailyQuest.USEPOWERUP, 1);
        }

        public virtual void Deactivate()
        {
            
        }

        public virtual void SuddenInterrupt()
        {
        }

        public virtual void OnSceneDestroy()
        {
        }
    }

    public class ActivePowerUpDoubleGold : ActivePowerUp
    {
        [SerializeField]
        private Image imageCooldown;

        [SerializeField]
        private GameObject doubleGoldButton;
        PlayerGoldManager playerGoldManager;

        void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy so the static event stops calling this
            // object once it is destroyed.
            GameplayItem.gotItem += GotItemCallback;
            if (durationSkillManager == null)
            {
                // Falls back to searching the scene when no DurationSkillManager was assigned in
                // the inspector.
                durationSkillManager = (DurationSkillManager)FindObjectOfType(typeof(DurationSkillManager));
            }
            // Polls every half second until the cacher supplies a PlayerGoldManager, so Deactivate
            // has one even when the effect was started by a picked-up item rather than by
            // Activate.
            StartCoroutine(CacheComponent());
        }

        void OnDestroy()
        {
            GameplayItem.gotItem -= GotItemCallback;
        }

        void GotItemCallback(EGameplayItem item, float value)
        {
            if (item != EGameplayItem.DUALGOLD)
                return;
            durationSkillManager.MakeDurationEffect(EGameplayItem.DUALGOLD, skillIcon, value, Deactivate);
        }

        public override void SetActiveTheSkill(PowerUpManager powerUpManager)
        {
            base.SetActiveTheSkill(powerUpManager);
        }

        IEnumerator CacheComponent()
        {
            while (playerGoldManager == null)
            {
                yield return new WaitForSeconds(.5f);
                playerGoldManager = ComponentCacher.Instance.PlayerGoldManager;
            }
        }

        public override void Activate()
        {
            base.Activate();
            durationSkillManager.MakeDurationEffect(EGameplayItem.DUALGOLD, skillIcon,PowerUpValue, Deactivate);
            // Fetched again here so the bonus can be applied even if the polling coroutine has not
            // found the manager yet.
            playerGoldManager = ComponentCacher.Instance.PlayerGoldManager;
            playerGoldManager.RuntimeBonusFactor = 2f;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Sets the factor straight back to 1 rather than dividing it by 2.
            playerGoldManager.RuntimeBonusFactor = 1;
        }

        public override void SuddenInterrupt()
        {
            base.SuddenInterrupt();
            // Ends the bonus at once by running the same reset that a normal expiry runs.
            Deactivate();
        }

        public override void OnSceneDestroy()
        {
            base.OnSceneDestroy();
        }
    }
}
