/*
 * A Stat that registers its own Collider2D with DefinedImpactableObject in CacheComponent, so hits
 * on that collider reach this object as its own Stat.
 */
using Gameplay.Combat;
using UnityEngine;

namespace Gameplay.Character
{
    /// <summary>
    /// A boss's health, hittable through its own collider once cached.
    /// </summary>
    public class BossHealth : Stat, IImpactableObject
    {
        private Collider2D body;

        public Stat Stat
        {
            get { return this; }
        }

        public void CacheComponent()
        {
            body = GetComponent<Collider2D>();
            DefinedImpactableObject.DefineImpactableObject(body, this);
        }

        void OnDestroy()
        {
            // Skips removal when CacheComponent never ran and no collider was registered.
            if (body != null)
                DefinedImpactableObject.RemoveImpactableObject(body);
        }
    }
}
