/*
 * CacheComponent must run before the boss fights: it fetches the GameStateManager, initialises and
 * awakens bossHealth, turns health running out into a FINISHBOSS event and subscribes to state
 * changes. Each state change is forwarded to bossHealth, OnEnable calls its enable hook, and
 * OnDestroy removes the static subscription.
 */
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// A stage boss: its health running out raises FINISHBOSS, and the finished boss leaves with
    /// BOSSEXPLOSE.
    /// </summary>
    public class BossController : MonoBehaviour, ICharacter
    {
        public BossHealth bossHealth;
        private GameStateManager gameStateManager;

        void OnEnable()
        {
            bossHealth.OnEnableComponent();
        }

        public void CacheComponent()
        {
            gameStateManager = ComponentCacher.Instance.GameStateManager;
            bossHealth.InitComponent(this);
            bossHealth.OnAwakeComponent();
            bossHealth.OnRunOutOfHealth = () => gameStateManager.InvokeGameStateEvent(GameState.FINISHBOSS);
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void GameStateCallback(GameState state)
        {
            bossHealth.OnGameStateChanged(state);
            // A boss that still has health stays active on BOSSEXPLOSE; only one at zero or below
            // is hidden.
            if (state == GameState.BOSSEXPLOSE && bossHealth.CurrentHealth <= 0)
                gameObject.SetActive(false);
        }
    }
}
