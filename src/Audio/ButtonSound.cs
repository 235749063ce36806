/*
 * Plays a one-shot sound effect through the shared AudioManager each time the Button on the same
 * GameObject is clicked.
 */
using Services;
using Services.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Audio
{
    public class ButtonSound : MonoBehaviour
    {
        [SerializeField] private AudioClip _musicClip;
        
        private Button _button;


        private void Awake()
        {
            _button = GetComponent<Button>();
            // The listener is added once in Awake and is never removed.
            _button.onClick.AddListener(() =>
            {
                ServiceLocator.Instance.Get<AudioManager>().PlaySfxOneShot(_musicClip, 1f);
            });
        }
    }

}
