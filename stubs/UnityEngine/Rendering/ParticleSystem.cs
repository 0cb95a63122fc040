// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles; records whether it is playing.
namespace UnityEngine
{
    /// <summary>
    /// Play and Stop only set flags, by default on inactive children too.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play(bool withChildren = true) { Set(withChildren, true); }
        public void Stop(bool withChildren = true) { Set(withChildren, false); }

        private void Set(bool withChildren, bool value)
        {
            if (!withChildren)
            {
                playing = value;
                return;
            }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                p.playing = value;
            }
        }
    }
}
