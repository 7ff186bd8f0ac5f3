// Stand-in for UnityEngine's Animation, AnimationState and AnimationClip (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float time;
        public float speed = 1f;
        public bool enabled;
    }

    // Clips come from the layout as names (clipNames) with lengths in seconds (clipLengths, 1 when missing).
    // A playing clip runs in game time at its state's speed and stops at its end.
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField]
        private string[] clipNames = new string[0];
        [SerializeField]
        private float[] clipLengths = new float[0];
        private List<AnimationState> states;

        private List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    for (int i = 0; i < clipNames.Length; i++)
                    {
                        AnimationState s = new AnimationState();
                        s.name = clipNames[i];
                        s.length = i < clipLengths.Length ? clipLengths[i] : 1f;
                        states.Add(s);
                    }
                }
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.Find(s => s.name == name); }
        }

        public bool isPlaying { get { return States.Exists(s => s.enabled); } }

        public int GetClipCount()
        {
            return States.Count;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        // Plays the first clip.
        public bool Play()
        {
            // Unity's Play() plays the component's default clip. This stub has no default clip and
            // takes the first name in clipNames.
            return States.Count > 0 && Play(States[0].name);
        }

        // Stops the other clips; a clip already playing goes on without rewinding.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in States)
            {
                if (s != state && s.enabled)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
            if (!state.enabled)
            {
                state.enabled = true;
                state.time = 0f;
            }
            return true;
        }

        /// <summary>
        /// Unity blends into the clip over 0.3 seconds by default while fading the others out. Here
        /// the change is immediate and behaves exactly like Play(name).
        /// </summary>
        public void CrossFade(string name)
        {
            Play(name);
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return States.GetEnumerator();
        }

        private void Update()
        {
            foreach (AnimationState s in States)
            {
                if (!s.enabled)
                {
                    continue;
                }
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length || s.time < 0f)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
    }
}
