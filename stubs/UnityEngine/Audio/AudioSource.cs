// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip): no sound; records volume and what was played.
// Host/test side (not Unity's API): PlayedOneShots.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;
        [System.NonSerialized] private List<AudioClip> oneShots;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public IReadOnlyList<AudioClip> PlayedOneShots { get { return OneShots; } }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && isActiveAndEnabled)
            {
                OneShots.Add(clip);
            }
        }

        private List<AudioClip> OneShots { get { return oneShots ?? (oneShots = new List<AudioClip>()); } }
    }
}
