/*
 * Runs one level from start to finish. It creates and binds a LevelProgressService, then waits for
 * a left mouse button release to activate the bullet and start the timer. When the service raises
 * Won or Lost, it frees the cursor, sends a null clip to the music player and shows a HUD popup. A
 * win also records a PassedLevel for this level number and saves. HUD buttons load the next scene,
 * reload the active scene or return to the main menu, and OnDestroy unbinds the service so the
 * next level can bind its own.
 */
using System;
using Bullet;
using Rating;
using Scenes;
using Services;
using Services.Audio;
using Services.LevelProgress;
using Services.PlayerProgress;
using Services.SaveLoad;
using UI.Level;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Bootstrap
{
    public class Level : MonoBehaviour
    {
        [SerializeField] private int _level;
        [SerializeField] private Scenes.Scene _nextScene;
        [SerializeField] private HUD _hud;
        [SerializeField] private GameObject _bullet;
        [SerializeField] private GameObject _startingLevel;
        
        private LevelProgressService _levelProgressService;
        
        private bool _started;

        /// <summary>
        /// The service is bound in Awake so that Start and later calls on other objects can fetch
        /// it; the bullet stays inactive until the first click.
        /// </summary>
        private void Awake()
        {
            _levelProgressService = new LevelProgressService();
            ServiceLocator.Instance.Bind(_levelProgressService);
            _bullet.SetActive(false);
            _startingLevel.SetActive(true);
        }

        private void Start()
        {
            _levelProgressService.Won += OnWin;
            _levelProgressService.Lost += OnLose;
            _hud.NextPressed += LoadNextLevel;
            _hud.RetryPressed += ReloadLevel;
            _hud.MainMenuPressed += LoadMainMenu;
            
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        private void Update()
        {
            StartLevel();
        }

        private void StartLevel()
        {
            // GetMouseButtonUp fires on release, and _started makes this run only once per level
            // load.
            if (!_started && Input.GetMouseButtonUp(0))
            {
                _bullet.SetActive(true);
                Destroy(_startingLevel);
                _started = true;
                ServiceLocator.Instance.Get<LevelProgressService>().StartTimer();
            }
        }

        private void OnWin()
        {
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            _levelProgressService.StopTimer();
            // AddStar runs before Stars is read into PassedLevel, so the saved count includes it.
            ServiceLocator.Instance.Get<LevelProgressService>().AddStar();
            _hud.ShowWinPopUp();
            ServiceLocator.Instance.Get<AudioManager>().PlayMusic(null, 1f);
            var passedLevel = new PassedLevel(_level, _levelProgressService.Stars, _levelProgressService.Duration);
            ServiceLocator.Instance.Get<PlayerProgressService>().Pass(passedLevel);
            ServiceLocator.Instance.Get<SaveLoadService>().Save();
        }

        private void OnLose()
        {
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            ServiceLocator.Instance.Get<AudioManager>().PlayMusic(null, 1f);
            _levelProgressService.StopTimer();
            _hud.ShowLosePopUp();
        }

        private void LoadMainMenu()
        {
            SceneManager.LoadScene((int)Scenes.Scene.MainMenu);
        }
        
        private void LoadNextLevel()
        {
            SceneManager.LoadScene((int)_nextScene);
        }

        private void ReloadLevel()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        private void OnDestroy()
        {
            // Any exception from Unbind is swallowed so teardown continues.
            try
            {
                ServiceLocator.Instance.Unbind<LevelProgressService>();
            }
            catch (Exception)
            {
            }

        }

        
    }

}
