/*
 * Plays one-shot effects and looping music through two sources and controls their mixer groups. It
 * converts between linear volume in 0..1 and the mixer's decibel parameters, and it tracks the
 * mute flags apart from the volume.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Services.Audio
{
    public class AudioManager : MonoBehaviour, IService
    {
        [SerializeField] private AudioMixer _audioMixer;
        [SerializeField] private AudioSource _sfxSource;
        [SerializeField] private AudioSource _musicSource;

        public bool IsMusicOn { get; private set; } = true;
        public bool IsSfxOn { get; private set; } = true;

        public float MusicVolume
        {
            get
            {
                // Turns the exposed decibel value back into linear gain: 0 dB gives 1, and -20 dB
                // gives 0.1.
                _audioMixer.GetFloat("MusicVolume", out float dB);
                return Mathf.Pow(10, dB / 20);
            }
        }

        public float SfxVolume
        {
            get
            {
                _audioMixer.GetFloat("SfxVolume", out float dB);
                return Mathf.Pow(10, dB / 20);
            }
        }


        /// <summary>
        /// A null clip is ignored, so a caller may pass an unassigned clip.
        /// </summary>
        public void PlaySfxOneShot(AudioClip clip, float volume = 1)
        {
            if (clip != null)
                _sfxSource.PlayOneShot(clip, volume);
        }


        public void PlayMusic(AudioClip clip, float volume = 1)
        {
            _musicSource.clip = clip;
            _musicSource.volume = volume;
            _musicSource.loop = true;
            _musicSource.Play();
        }

        public void SetVolume(string group, float volume)
        {
            // Converts linear volume to decibels, so 0.5 gives about -6 dB. Log10 of zero gives
            // negative infinity, so zero becomes -80 instead, the same level the mute methods use.
            float dB = Mathf.Log10(volume) * 20;
            if (volume == 0)
                dB = -80;
            
            _audioMixer.SetFloat(group, dB);
        }

        public void MuteMusic()
        {
            _audioMixer.SetFloat("MusicVolume", -80f);
            IsMusicOn = false;
        }

        public void UnmuteMusic()
        {
            _audioMixer.SetFloat("MusicVolume", 0f);
            IsMusicOn = true;
        }

        public void MuteSfx()
        {
            _audioMixer.SetFloat("SfxVolume", -80f);
            IsSfxOn = false;
        }

        public void UnmuteSfx()
        {
            _audioMixer.SetFloat("SfxVolume", 0f);
            IsSfxOn = true;
        }
    }
}
