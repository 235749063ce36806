/*
 * Settings screen that loads the inversion flag and both volumes from the services into its
 * controls at Start. It then pushes later changes back to those services, and the back button just
 * hides the view.
 */
using Services;
using Services.Audio;
using Services.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu
{
    public class SettingsView : MonoBehaviour
    {
        [SerializeField] private Toggle _invertedToggle;
        [SerializeField] private Slider _musicVolumeSlider;
        [SerializeField] private Slider _sfxVolumeSlider;
        [SerializeField] private Button _backButton;

        private void Start()
        {
            _backButton.onClick.AddListener(() => gameObject.SetActive(false));
            // The controls get their values before any listener is added, so this first sync does
            // not write back to the mixer or the controller.
            _musicVolumeSlider.value = ServiceLocator.Instance.Get<AudioManager>().MusicVolume;
            _sfxVolumeSlider.value = ServiceLocator.Instance.Get<AudioManager>().SfxVolume;
            _invertedToggle.isOn = ServiceLocator.Instance.Get<ControllerService>().Inverted;
            _invertedToggle.onValueChanged.AddListener(v => { ServiceLocator.Instance.Get<ControllerService>().Inverted = v; });
            // The slider value is passed as linear volume, and SetVolume turns it into decibels
            // for the named mixer parameter.
            _musicVolumeSlider.onValueChanged.AddListener(v => { ServiceLocator.Instance.Get<AudioManager>().SetVolume("MusicVolume", v); });
            _sfxVolumeSlider.onValueChanged.AddListener(v => { ServiceLocator.Instance.Get<AudioManager>().SetVolume("SfxVolume", v); });
        }
    }
}
