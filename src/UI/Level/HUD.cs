/*
 * Relays the button events of the win and lose pop-ups as its own events. Level code then
 * subscribes in one place and only asks the HUD to show a pop-up.
 */
using System;
using UnityEngine;

namespace UI.Level
{
    public class HUD : MonoBehaviour
    {
        [SerializeField] private WinPopUp _winPopUp;
        [SerializeField] private LoosePopUp _loosePopUp;

        public event Action NextPressed;
        public event Action RetryPressed;
        public event Action MainMenuPressed;

        private void Awake()
        {
            // The main menu buttons on both pop-ups raise the same MainMenuPressed event.
            _winPopUp.MainMenuPressed += () => MainMenuPressed?.Invoke();
            _loosePopUp.MainMenuPressed += () => MainMenuPressed?.Invoke();

            _winPopUp.NextPressed += () => NextPressed?.Invoke();
            _loosePopUp.RetryPressed += () => RetryPressed?.Invoke();
        }

        public void ShowWinPopUp()
        {
            _winPopUp.Show();
        }

        public void ShowLosePopUp()
        {
            _loosePopUp.Show();
        }
    }
}
