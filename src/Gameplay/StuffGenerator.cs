/*
 * Declares a MonoBehaviour component that has no fields or methods.
 */
using UnityEngine;

namespace Gameplay
{
    public class StuffGenerator : MonoBehaviour
    {
    }
}
