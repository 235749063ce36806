/*
 * On Start, asks the shared AudioManager to play the serialized music clip at the serialized
 * volume, which defaults to 0.5.
 */
using Services;
using Services.Audio;
using UnityEngine;

namespace Audio
{

    public class MainMenuMusic : MonoBehaviour
    {
        [SerializeField] private AudioClip _musicClip;
        [SerializeField] private float _volume = 0.5f;

        private void Start()
        {
            ServiceLocator.Instance.Get<AudioManager>().PlayMusic(_musicClip, _volume);
        }
    }

}
