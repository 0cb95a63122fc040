/*
 * Declares a MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;

namespace Gameplay
{
    public class TextMeshManager : MonoBehaviour
    {
    }
}
