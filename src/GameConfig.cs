/*
 * Compile-time constants for starting balances, caps and spin-refresh rules; as const values they
 * are inlined into callers, such as the default arguments of PlayerInGameAsset.
 */
using UnityEngine;

public class GameConfig 
{
    public const int MAX_CHIP = 10;
    public const int MAX_STAMINA = 5;
    public const int INIT_GOLD = 1000;
    public const int INIT_STAMINA = 5;
    public const int INIT_CHIP = 10;
    public const int INIT_GEM = 100;
    public const int MAX_SPIN_REFRESH = 5;
    public const int SPIN_REFRESH_GEM_COST = 50;
    public const int SPIN_REFRESH_TIME = 3600;
    public const int IAP_CHIP_GAIN = 10;
}
