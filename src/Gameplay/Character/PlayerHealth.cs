/*
 * Wires Stat's hooks into the run: health starts from MainCharacterData, pickups through the
 * static GameplayItem.gotItem heal, damage passes only while canBeHit, and REBORN resets health.
 * The subscription made in OnAwakeComponent is released in OnDestroy.
 */
namespace Gameplay.Character
{
    /// <summary>
    /// The hero's health, sized by MainCharacterData.Health. Running out raises LOSE; a revive
    /// refills it and keeps the hero unhittable until the reborn blast ends.
    /// </summary>
    public class PlayerHealth : Stat
    {
        public override void InitComponent(ICharacter character)
        {
            base.InitComponent(character);
            SetHealth(ScriptableObjectData.MainCharacterData.Health);
        }

        public override void OnAwakeComponent()
        {
            onRunOutOfHealth = () => ComponentCacher.Instance.GameStateManager.InvokeGameStateEvent(GameState.LOSE);
            onGetDamaged = () => ComponentCacher.Instance.CamFollow.ShakeOnHit();
            GameplayItem.gotItem += GotItemCallback;
        }

        void OnDestroy()
        {
            // gotItem is static, so without this the destroyed hero would keep receiving pickups.
            GameplayItem.gotItem -= GotItemCallback;
        }

        void GotItemCallback(EGameplayItem item, float value)
        {
            // The float value is truncated: 2.9 heals 2.
            if (item == EGameplayItem.PLUSHEALTH)
                GetHealth((int)value);
        }

        public override void GetDamaged(int damage)
        {
            if (canBeHit)
                base.GetDamaged(damage);
        }

        public override void OnGameStateChanged(GameState gameState)
        {
            if (gameState == GameState.REBORN)
            {
                canBeHit = false;
                // Sets currentHealth straight to originHealth instead of healing through
                // GetHealth.
                currentHealth = originHealth;
            }
        }
    }
}
