/*
 * A MonoBehaviour with no members, so placing it has no effect.
 */
using UnityEngine;

namespace Gameplay
{
    public class PlayerHealthBar : MonoBehaviour
    {
    }
}
