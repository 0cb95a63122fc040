/*
 * Base health component for characters. It keeps a maximum (originHealth) and a current value.
 * Damage and healing are clamped between 0 and that maximum, and the two callbacks report a hit or
 * a death.
 */
using System;
using UnityEngine;

namespace Gameplay.Character
{
    public class Stat : MonoBehaviour, IStatComponent
    {
        protected ICharacter character;
        [SerializeField]
        protected int originHealth = 1;
        [SerializeField]
        protected int currentHealth;
        [SerializeField]
        protected bool canBeHit = true;
        /// <summary>
        /// Both callbacks start as empty lambdas, so they can be invoked without a null check
        /// unless someone assigns null.
        /// </summary>
        protected Action onRunOutOfHealth = () => { };
        protected Action onGetDamaged = () => { };

        #region Overrided Methods
        public Action OnRunOutOfHealth
        {
            get
            {
                return onRunOutOfHealth;
            }

            set
            {
                onRunOutOfHealth = value;
            }
        }

        public Action OnGetDamaged
        {
            get
            {
                return onGetDamaged;
            }

            set
            {
                onGetDamaged = value;
            }
        }

        public virtual int CurrentHealth
        {
            get
            {
                return currentHealth;
            }
            set
            {
                currentHealth = value;
            }
        }

        public virtual bool CanBeHit
        {
            get
            {
                return canBeHit;
            }
            set
            {
                canBeHit = value;
            }
        }

        public virtual void SetHealth(int health)
        {
            // Changes only the maximum; current health picks it up on the next enable or through
            // healing caps.
            originHealth = health;
        }

        public virtual void InitComponent(ICharacter character)
        {
            this.character = character;
        }

        public virtual void OnAwakeComponent() { }

        public virtual void OnEnableComponent()
        {
            // Every enable refills health, so pooled or re-enabled characters start at full
            // health.
            currentHealth = originHealth;
        }

        public virtual void OnStartComponent()
        {

        }
        public virtual void GetDamaged(int damage)
        {
            // A character already at 0 ignores further damage, so onRunOutOfHealth fires once per
            // life.
            if (currentHealth <= 0)
                return;

            // With 3 health, 5 damage gives -2, which is clamped to 0 and reported as a death. 1
            // damage leaves 2 and raises onGetDamaged.
            currentHealth -= damage;
            if (currentHealth <= 0)
            {
                currentHealth = 0;
                onRunOutOfHealth();
            }
            else
                onGetDamaged();
        }
        public virtual void GetHealth(int heal)
        {
            // Goes through the virtual property so overrides see it. Healing 5 at 2 of 3 health
            // stops at 3.
            CurrentHealth = Mathf.Min(currentHealth + heal, originHealth);
        }

        public virtual void OnGameStateChanged(GameState gameState)
        {
        }
        #endregion
    }
}
