/*
 * Win pop-up that reads the level result each time it is enabled. It shows filled stars, the
 * finishing time and a rating chosen from time thresholds, and its buttons raise events that the
 * HUD passes on.
 */
using System;
using System.Collections.Generic;
using Rating;
using Services;
using Services.LevelProgress;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI.Level
{
    public class WinPopUp : APopUp
    {
        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _mainMenuButton;
        [SerializeField] private TMP_Text _duration;
        [SerializeField] private List<Image> _starImage;
        [SerializeField] private Sprite _starSprite;
        [SerializeField] private List<SerializedPair<JapanRatingDrochile, float>> _timings;
        [SerializeField] private Image _ratingImage;
        [SerializeField] private List<SerializedPair<JapanRatingDrochile, Sprite>> _ratingSprites;

        public event Action NextPressed;
        public event Action MainMenuPressed;

        private void Awake()
        {
            _nextButton.onClick.AddListener(() => { NextPressed?.Invoke(); });
            _mainMenuButton.onClick.AddListener(() => { MainMenuPressed?.Invoke(); });
        }

        private void OnEnable()
        {
            ShowStats();
        }


        private void ShowStats()
        {
            LevelProgressService levelProgress = ServiceLocator.Instance.Get<LevelProgressService>();

            // D is the fallback when the time beats none of the thresholds.
            JapanRatingDrochile rating = JapanRatingDrochile.D;
            
            // Takes the first entry whose limit the rounded time fits under, so the thresholds
            // must run from strictest to loosest. For example, with limits S 10 and A 15, a time
            // of 12.004 rounds to 12.00 and gives A.
            foreach (SerializedPair<JapanRatingDrochile, float> pair in _timings)
            {
                if (Math.Round(levelProgress.Duration, 2) <= pair.Value)
                {
                    rating = pair.Key;
                    break;
                }
            }
            
            // An S rating awards an extra star, and it is counted in Stars before the loop below
            // fills the images.
            if (rating == JapanRatingDrochile.S)
                levelProgress.AddStar();
            
            print(rating);
            
            // Fills the first Stars images with the star sprite; the others keep the sprite they
            // already had.
            for (int i = 0; i < levelProgress.Stars; i++)
            {
                _starImage[i].sprite = _starSprite;
            }
            
            SerializedPair<JapanRatingDrochile, Sprite> sp = _ratingSprites.Find(s => s.Key == rating);
            
            _ratingImage.sprite = sp.Value;
            _duration.text = $"{levelProgress.Duration:F2}";
        }
    }
}
