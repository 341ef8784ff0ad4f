/*
 * Plays music and sound effects from Resources through two AudioSources added to its own object,
 * one looped for music and one for one-shot sounds, so each can be muted alone. Clips are loaded
 * on first use and cached by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OFrameWork
{
    /// <summary>
    /// One channel for music and one for sounds; clips are loaded by name from Resources/Sound.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        [HideInInspector]
        public static AudioManager SharedInstance = null;

        public string SoundPath = "Sound/";

        private AudioSource musicSource;
        private AudioSource soundSource;
        private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        void Awake()
        {
            // The last AudioManager to wake becomes SharedInstance. The play and mute methods need
            // Awake to have run, since the sources are created there.
            SharedInstance = this;
            musicSource = gameObject.AddComponent<AudioSource>();
            soundSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayMusic(string name, bool loop, float volume)
        {
            musicSource.clip = GetClip(name);
            musicSource.loop = loop;
            musicSource.volume = volume;
            musicSource.Play();
        }

        public void PlaySound(string name)
        {
            soundSource.PlayOneShot(GetClip(name));
        }

        public void AllMusicMute(bool mute)
        {
            musicSource.mute = mute;
        }

        public void AllSoundMute(bool mute)
        {
            soundSource.mute = mute;
        }

        private AudioClip GetClip(string name)
        {
            AudioClip clip;
            if (!clips.TryGetValue(name, out clip))
            {
                // A name that loads nothing is cached as null as well, so it is not looked up
                // again.
                clip = Resources.Load<AudioClip>(SoundPath + name);
                clips.Add(name, clip);
            }
            return clip;
        }
    }
}
