/*
 * Item kinds for gotItem pickups and duration effects such as CHARACTERSKILL.
 */
namespace Gameplay
{
    public enum EGameplayItem
    {
        NONE,
        GOLD,
        DUALSCORE,
        DUALGOLD,
        STAMINA,
        MAGNET,
        PLUSHEALTH,
        FIRETAIL,
        ICESTONE,
        CHARACTERSKILL
    }
}
