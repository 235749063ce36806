// Stand-in for Unity's audio: an AudioSource writes what it plays to the log (it stands for the
// speaker); an AudioMixer keeps its exposed float parameters by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Blank placeholder art: a name and no samples.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        private bool _mute;

        public bool mute
        {
            get => _mute;
            set
            {
                _mute = value;
                Log(value ? "muted" : "unmuted");
            }
        }

        public void Play() =>
            Log(clip == null ? "plays nothing" : $"plays {clip.name}{(loop ? " in a loop" : "")} at volume {volume}{Muted}");

        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Log($"plays {clip.name} once at volume {volume * volumeScale}{Muted}");

        private string Muted => _mute ? " (muted)" : "";

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        private void Log(string what) => Console.WriteLine($"[audio] {gameObject.name} {what}");
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _exposed;

        /// <summary>The exposed parameters start at 0 dB.</summary>
        public AudioMixer(params string[] exposed) => _exposed = exposed.ToDictionary(p => p, _ => 0f);

        public bool SetFloat(string name, float value)
        {
            if (!_exposed.ContainsKey(name))
                return false;
            _exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _exposed.TryGetValue(name, out value);
    }
}
