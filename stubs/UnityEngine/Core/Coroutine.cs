// Stand-in for the Unity engine (UnityEngine.Coroutine): a running coroutine; a stack of IEnumerators
// (a yielded IEnumerator runs nested) and what the top one waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal double ResumeAt;
        internal int LastFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner;
            Root = root;
            Stack.Push(root);
        }
    }
}
