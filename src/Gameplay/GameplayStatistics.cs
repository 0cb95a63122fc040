/*
 * A MonoBehaviour with no members; adding it changes nothing.
 */
using UnityEngine;

namespace Gameplay
{
    public class GameplayStatistics : MonoBehaviour
    {
    }
}
