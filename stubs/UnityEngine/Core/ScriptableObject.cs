// Stand-in for the Unity engine (UnityEngine.ScriptableObject): base of data assets.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
