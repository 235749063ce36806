using System.Collections.Generic;
using Services;
using Services.PlayerProgress;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.MainMenu
{
    /// <summary>
    /// Level list panel: button i opens Level1 + i, and each level's text shows the stars of its
    /// best result.
    /// </summary>
    public class LevelListView : MonoBehaviour
    {
        [SerializeField] private List<Button> _levelButtons;
        [SerializeField] private List<TMP_Text> _starsTexts;
        [SerializeField] private Button _backButton;

        private void Start()
        {
            _backButton.onClick.AddListener(() => gameObject.SetActive(false));
            for (int i = 0; i < _levelButtons.Count; i++)
            {
                Scenes.Scene scene = Scenes.Scene.Level1 + i;
                _levelButtons[i].onClick.AddListener(() => SceneManager.LoadScene((int)scene));
            }

            // PassedLevel.Level counts from 1, as Level._level does.
            foreach (PassedLevel passedLevel in ServiceLocator.Instance.Get<PlayerProgressService>().PassedLevels)
                _starsTexts[passedLevel.Level - 1].text = passedLevel.Stars.ToString();
        }
    }
}
