// Stand-in for the Unity engine (UnityEngine.AnimationCurve, Keyframe): a curve of keys, evaluated by linear interpolation.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// This is a plain field here, so writing into keys[i] changes the curve; Unity's keys
        /// property returns a copy, and only assigning a whole array takes effect.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve()
        {
            keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public int length { get { return keys == null ? 0 : keys.Length; } }

        public float Evaluate(float time)
        {
            if (length == 0)
            {
                return 0f;
            }
            Keyframe[] sorted = (Keyframe[])keys.Clone();
            Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
            if (time <= sorted[0].time)
            {
                return sorted[0].value;
            }
            for (int i = 1; i < sorted.Length; i++)
            {
                if (time <= sorted[i].time)
                {
                    Keyframe a = sorted[i - 1];
                    Keyframe b = sorted[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            }
            return sorted[sorted.Length - 1].value;
        }
    }
}
