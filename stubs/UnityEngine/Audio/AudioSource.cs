// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip): no sound; records clip, volume and what was played.
// Host/test side (not Unity's API): PlayedOneShots.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_Loop;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private List<AudioClip> oneShots;

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying { get { return playing; } }

        public IReadOnlyList<AudioClip> PlayedOneShots { get { return OneShots; } }

        public void Play()
        {
            playing = m_audioClip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            playing = false;
        }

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
