/*
 * Lose pop-up whose retry and main menu buttons raise plain events, which the HUD passes on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Level
{
    public class LoosePopUp : APopUp
    {
        [SerializeField] private Button _retryButton;
        [SerializeField] private Button _mainMenuButton;

        public event Action RetryPressed;
        public event Action MainMenuPressed;

        private void Awake()
        {
            // The null-conditional invoke means a click with no subscriber does nothing.
            _retryButton.onClick.AddListener(() => RetryPressed?.Invoke());
            _mainMenuButton.onClick.AddListener(() => MainMenuPressed?.Invoke());
        }
    }
}
