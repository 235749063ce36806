/*
 * Tracks a single level attempt: the stars collected, the time between StartTimer and StopTimer,
 * and win or loss events for listeners.
 */
using System;
using UnityEngine;

namespace Services.LevelProgress
{
    public class LevelProgressService : IService
    {
        private float _timer;
        
        public event Action Won;
        public event Action Lost;
        
        public int Stars { get; private set; }
        public float Duration { get; private set; }
        
        public void StartTimer() => _timer = Time.time;
        /// <summary>
        /// Duration uses the time that StartTimer recorded, so StartTimer must run first.
        /// </summary>
        public void StopTimer() => Duration = Time.time - _timer;
        public void AddStar() => Stars++;
        public void Win() => Won?.Invoke();
        public void Lose() => Lost?.Invoke();
    }
}
