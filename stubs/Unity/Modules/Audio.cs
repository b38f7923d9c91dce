// Stand-in for the Unity engine: audio clips and sources (state holders, no sound is made).

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>The clip's length in seconds, as the imported asset would give it (the host sets it).</summary>
        [SerializeField] private float lengthSeconds;

        public float length => lengthSeconds;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;

        private bool _playing;

        public AudioClip clip
        {
            get => m_audioClip;
            set => m_audioClip = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = value;
        }

        public float pitch
        {
            get => m_Pitch;
            set => m_Pitch = value;
        }

        /// <summary>True from Play until Stop (no audio time runs here).</summary>
        public bool isPlaying => _playing;

        /// <summary>As in Unity, a disabled source or one on an inactive object does not play.</summary>
        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                _playing = true;
            }
        }

        public void Stop()
        {
            _playing = false;
        }

        /// <summary>
        /// As in Unity: a temporary "One shot audio" object at the position holds a source playing the clip and is
        /// destroyed when the clip's length has passed.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(gameObject, clip != null ? clip.length : 0f);
        }
    }
}
