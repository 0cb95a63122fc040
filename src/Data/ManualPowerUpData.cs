using UnityEngine;

/// <summary>
/// One value per power-up, indexed by EPowerUp (for example the duration of DUALGOLD).
/// </summary>
public class ManualPowerUpData : ScriptableObject
{
    [SerializeField] private float[] powerUpValues = new float[0];

    public float GetPowerUpValue(EPowerUp powerUp)
    {
        return powerUpValues[(int)powerUp];
    }
}
