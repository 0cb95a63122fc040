/*
 * Static registry that maps 2D colliders to the impactable object that owns them. Skill hits use
 * it to find a target's Stat from a collider.
 */
using Gameplay.Combat;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class DefinedImpactableObject
    {
        /// <summary>
        /// Static, so entries outlive scenes until RemoveImpactableObject is called.
        /// </summary>
        private static Dictionary<Collider2D, IImpactableObject> impactableDictionary = new Dictionary<Collider2D, IImpactableObject>();

        public static void DefineImpactableObject(Collider2D softBody, IImpactableObject obj)
        {
            // The first registration for a collider wins; later ones are ignored.
            if (!impactableDictionary.ContainsKey(softBody))
                impactableDictionary[softBody] = obj;
        }

        public static IImpactableObject GetImpactableObject(Collider2D body)
        {
            if (impactableDictionary.ContainsKey(body))
                return impactableDictionary[body];

            return null;
        }

        public static void RemoveImpactableObject(Collider2D body)
        {
            if (impactableDictionary.ContainsKey(body))
                impactableDictionary.Remove(body);
        }
    }
}
