// Stand-in for UnityEngine's ParticleSystem, AudioClip, AudioSource, KeyCode and TouchPhase (the Unity engine is not available here).
namespace UnityEngine
{
    // Keeps only whether it plays.
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play(bool withChildren = true)
        {
            Set(withChildren, true);
        }

        public void Stop(bool withChildren = true)
        {
            Set(withChildren, false);
        }

        public void Pause(bool withChildren = true)
        {
            Set(withChildren, false);
        }

        // No particles are kept, so there is nothing to clear.
        public void Clear(bool withChildren = true)
        {
        }

        private void Set(bool withChildren, bool play)
        {
            if (!withChildren)
            {
                playing = play;
                return;
            }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                p.playing = play;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        internal AudioClip()
        {
        }
    }

    // Plays its clip for the clip's length in real time (or until stopped when it loops); no sound is made.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private float time;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = clip != null;
            time = 0f;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        private void Update()
        {
            if (playing && !loop)
            {
                time += Time.unscaledDeltaTime;
                if (time >= clip.length)
                {
                    Stop();
                }
            }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
