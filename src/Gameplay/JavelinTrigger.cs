/*
 * A MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Gameplay
{
    public class JavelinTrigger : MonoBehaviour
    {
    }
}
