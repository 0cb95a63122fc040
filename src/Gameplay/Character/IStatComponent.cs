/*
 * A health component's contract: its owner calls the init and life-cycle hooks in order, as
 * PlayerComponents does, and forwards every game state change, while damage and death are reported
 * through the two Action callbacks.
 */
using System;

namespace Gameplay.Character
{
    public interface IStatComponent
    {
        Action OnRunOutOfHealth { get; set; }
        Action OnGetDamaged { get; set; }
        int CurrentHealth { get; set; }
        bool CanBeHit { get; set; }
        void SetHealth(int health);
        void InitComponent(ICharacter character);
        void OnAwakeComponent();
        void OnEnableComponent();
        void OnStartComponent();
        void GetDamaged(int damage);
        void GetHealth(int heal);
        void OnGameStateChanged(GameState gameState);
    }
}
