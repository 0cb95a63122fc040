/*
 * Declares a serializable class that has no fields or methods.
 */
namespace LeaderBoardSystem.Models
{
    [System.Serializable]
    public class LBPlayerData
    {
    }
}
