/*
 * Declares a class with no members; an instance holds no data.
 */
namespace TowerFortune
{
    public class TFRefreshUi
    {
    }
}
