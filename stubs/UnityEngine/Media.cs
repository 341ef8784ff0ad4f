// Stand-in for Unity's Animator and audio (AudioSource, AudioClip), written for this project. The
// Animator plays named states and calls the clip events that the host sets up; the audio device
// records what is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : MonoBehaviour
    {
        /// <summary>The state played each time the object is enabled, as Unity's entry state.</summary>
        public string DefaultState;

        private List<(string state, float time, string function)> events = new List<(string, float, string)>();
        private string state;
        private float stateTime;

        /// <summary>A clip event: at time seconds into state, call function on this object.</summary>
        public void AddEvent(string stateName, float time, string function)
        {
            events.Add((stateName, time, function));
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
        }

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(DefaultState))
            {
                Play(DefaultState);
            }
        }

        void Update()
        {
            if (state == null)
            {
                return;
            }
            string playing = state;
            float from = stateTime;
            stateTime += Time.deltaTime;
            foreach ((string stateName, float time, string function) in events.ToArray())
            {
                if (stateName == playing && time >= from && time < stateTime && state == playing && gameObject.activeInHierarchy)
                {
                    gameObject.SendMessage(function);
                }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The speaker: Heard lists each clip as it becomes audible. A muted source is silent; unmuting
    /// a playing one makes it heard again.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public static List<string> Heard = new List<string>();

        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        private bool muted;

        public bool isPlaying { get; private set; }

        public bool mute
        {
            get { return muted; }
            set
            {
                bool unmuted = muted && !value;
                muted = value;
                if (unmuted && isPlaying && loop)
                {
                    Hear(clip);
                }
            }
        }

        public void Play()
        {
            isPlaying = true;
            Hear(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Hear(oneShot);
        }

        private void Hear(AudioClip heard)
        {
            if (!muted && heard != null)
            {
                Heard.Add(heard.name);
                Debug.Log("Audio: " + heard.name);
            }
        }
    }
}
