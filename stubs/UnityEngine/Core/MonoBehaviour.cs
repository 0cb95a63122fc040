// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): script base class; coroutines and
// Invoke by method name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, c => c.Root == routine); }

        public void StopAllCoroutines() { Scheduler.Stop(this, c => true); }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }

        /// <summary>
        /// Unity throws for a repeat rate not above 0.00001; here a negative rate fires once.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
    }
}
