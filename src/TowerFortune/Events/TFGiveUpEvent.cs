/*
 * Declares a class with no members, so instances carry no data.
 */
namespace TowerFortune
{
    public class TFGiveUpEvent
    {
    }
}
