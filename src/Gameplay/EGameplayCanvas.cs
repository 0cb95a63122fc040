namespace Gameplay
{
    /// <summary>
    /// Gameplay screens; GameplayCanvas.SwitchToCanvas passes them as ints in this order.
    /// </summary>
    public enum EGameplayCanvas
    {
        SAVEME,
        PAUSE,
        LOSE
    }
}
