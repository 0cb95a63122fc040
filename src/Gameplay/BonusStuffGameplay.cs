/*
 * Raises a static event for each bonus this object holds, passing its world position so
 * subscribers can apply the reward where it happened.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class BonusStuffGameplay : MonoBehaviour
    {
        public delegate void PlusTheBonus(BonusUnit unit, Vector3 position);
        public static event PlusTheBonus plusTheBonus;

        private Transform trans;
        public List<BonusUnit> listBonusThings = new List<BonusUnit>();

        private void Awake()
        {
            trans = transform;
        }

        public void PlusAllBonus()
        {

            for (int i = 0; i < listBonusThings.Count; i++)
            {
                // The event is raised without a null check, so at least one subscriber must exist.
                plusTheBonus(listBonusThings[i], trans.position);
            }
        }

        public void BonusNShowTextMesh()
        {
            // Sends only the first entry, so the list must contain at least one bonus.
            plusTheBonus(listBonusThings[0], trans.position);
        }
    }
}
