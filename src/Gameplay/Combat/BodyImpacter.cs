/*
 * Raises onImpacted whenever any 2D trigger touches this object, without looking at what touched
 * it.
 */
using UnityEngine;
using System;

namespace Gameplay.Combat
{
    public class BodyImpacter : MonoBehaviour
    {
        public Action onImpacted = () => { };
        /// <summary>
        /// Unity accepts this message without the Collider2D parameter.
        /// </summary>
        protected virtual void OnTriggerEnter2D()
        {
            onImpacted();
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }
    }
}
