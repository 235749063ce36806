/*
 * Main menu that wires its three buttons at Start: play opens the level list, settings opens the
 * settings view, and quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainMenu
{
    public class MainMenuView : MonoBehaviour
    {
        [SerializeField] private Button _playButton;
        [SerializeField] private Button _settingsButton;
        [SerializeField] private Button _quitButton;
        [SerializeField] private LevelListView _levelListView;
        [SerializeField] private SettingsView _settingsView;

        private void Start()
        {
            _playButton.onClick.AddListener(() => _levelListView.gameObject.SetActive(true));
            _settingsButton.onClick.AddListener(() => _settingsView.gameObject.SetActive(true));
            // Application.Quit is ignored in the Unity editor.
            _quitButton.onClick.AddListener(Application.Quit);
        }
    }
}
