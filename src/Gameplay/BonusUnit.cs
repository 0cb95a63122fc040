/*
 * A serializable class with no members in the Gameplay namespace.
 */
namespace Gameplay
{
    [System.Serializable]
    public class BonusUnit
    {
    }
}
