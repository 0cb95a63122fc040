/*
 * Deals its configured damage to whatever registered impactable object it touches, then raises
 * onImpact.
 */
using Gameplay;
using System;
using UnityEngine;

namespace Gameplay.Combat
{
    public class SkillImpacter : MonoBehaviour
    {
        [SerializeField]
        protected int damage;

        public Action onImpact = () => { };

        public void SetDamage(int damage)
        {
            this.damage = damage;
        }

        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            // Looks up the collider in the shared registry; unregistered colliders return null and
            // take no damage.
            IImpactableObject impactableObject = DefinedImpactableObject.GetImpactableObject(col);

            if (impactableObject != null)
            {
                if (impactableObject.Stat != null)
                    impactableObject.Stat.GetDamaged(damage);
            }

            // onImpact fires for every trigger contact, whether or not anything was damaged.
            if (onImpact != null)
                onImpact();
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }
    }
}
