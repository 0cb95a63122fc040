/*
 * Forwards state and speed requests to the scene's GameStateManager, found once in Awake.
 */
using UnityEngine;

namespace Gameplay
{
    public class GameStateInvoker : MonoBehaviour
    {
        GameStateManager gameStateManager;
        
        void Awake()
        {
            gameStateManager = (GameStateManager)FindObjectOfType(typeof(GameStateManager));
        }

        public void InvokeGameState(int gameState)
        {
            // The int is cast directly, so callers must pass GameState's underlying numbers.
            gameStateManager.InvokeGameStateEvent((GameState)gameState);
        }

        public void InvokeGameSpeed(float speedFactor, bool isBaseSpeed)
        {
            gameStateManager.InvokeSpeedyEvent(speedFactor, isBaseSpeed);
        }
    }
}
