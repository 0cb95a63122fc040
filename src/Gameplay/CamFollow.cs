/*
 * Follows the hero once GameStateManager.onPlayerSpawned supplies it: the x offset is measured at
 * spawn, y is the camera's own height at Awake, and z stays as it is. LateUpdate runs after every
 * Update of the frame, so the camera uses the hero's position for that frame. ShakeOnHit restarts
 * a countdown during which each frame adds a random offset of up to shakeStrength on x and y.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Keeps the camera at its starting horizontal distance from the hero, height and depth
    /// unchanged; ShakeOnHit jitters it for a moment.
    /// </summary>
    public class CamFollow : MonoBehaviour
    {
        [SerializeField]
        private float shakeDuration = .2f;
        [SerializeField]
        private float shakeStrength = .15f;

        private Transform trans;
        private Transform target;
        private float offsetX;
        private float baseY;
        private float shakeTimeLeft;

        void Awake()
        {
            trans = transform;
            baseY = trans.position.y;
            GameStateManager.onPlayerSpawned += OnPlayerSpawned;
        }

        void OnDestroy()
        {
            GameStateManager.onPlayerSpawned -= OnPlayerSpawned;
        }

        void OnPlayerSpawned(PlayerComponents playerComponents)
        {
            target = playerComponents.Transform;
            // Example: a camera at x 3 and a hero at x 1 give an offset of 2, so the camera stays
            // 2 units ahead.
            offsetX = trans.position.x - target.position.x;
        }

        void LateUpdate()
        {
            if (target == null)
                return;
            Vector3 position = new Vector3(target.position.x + offsetX, baseY, trans.position.z);
            // The jitter is added to the freshly computed follow position, not the previous one,
            // so it never builds up and ends when the timer runs out.
            if (shakeTimeLeft > 0)
            {
                shakeTimeLeft -= Time.deltaTime;
                position.x += Random.Range(-shakeStrength, shakeStrength);
                position.y += Random.Range(-shakeStrength, shakeStrength);
            }
            trans.position = position;
        }

        public void ShakeOnHit()
        {
            shakeTimeLeft = shakeDuration;
        }
    }
}
