/// <summary>
/// Power-ups; ManualPowerUpData values and power-up icons are indexed by it.
/// </summary>
public enum EPowerUp
{
    DUALGOLD,
    DUALSCORE,
    MAGNET
}
