/*
 * Sets up global services before other scripts run. It loads save data and binds the save,
 * player-progress, controller and audio services into the ServiceLocator, then loads the
 * configured scene. DefaultExecutionOrder(-100) runs this Awake ahead of default-order scripts, so
 * they can already fetch these services.
 */
using Scenes;
using Services;
using Services.Audio;
using Services.Controller;
using Services.PlayerProgress;
using Services.SaveLoad;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Bootstrap
{

    [DefaultExecutionOrder(-100)]
    public class Boot : MonoBehaviour
    {
        [SerializeField] private Scenes.Scene _sceneToLoad;
        [SerializeField] private AudioManager _audioManager;
        [SerializeField] private bool _debugMode;

        private void Awake()
        {
            // Disposal is hooked to application quit rather than to this object's destruction,
            // which happens as soon as the next scene loads.
            Application.quitting += ServiceLocator.Instance.Dispose;

            var saveLoadService = new SaveLoadService();
            var gameData = saveLoadService.Load();

            // Saved progress is used when there is one; a fresh instance only when nothing was loaded.
            var playerProgressService = gameData != null ? gameData.PlayerProgress : new PlayerProgressService();
            
            ServiceLocator.Instance.Bind(saveLoadService);
            ServiceLocator.Instance.Bind(playerProgressService);
            ServiceLocator.Instance.Bind(new ControllerService());
            // In debug mode the audio manager stays in the current scene and Start loads nothing,
            // so a scene can be tested on its own.
            if (!_debugMode)
            {
                DontDestroyOnLoad(_audioManager.gameObject);
            }
            ServiceLocator.Instance.Bind(_audioManager);
        }

        private void Start()
        {
            if(!_debugMode)
                SceneManager.LoadScene((int)_sceneToLoad);
        }
    }
    
}
