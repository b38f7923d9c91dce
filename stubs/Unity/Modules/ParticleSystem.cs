// Stand-in for the Unity engine: the particle system as a playing flag (no particles are made).

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying => _playing;

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
