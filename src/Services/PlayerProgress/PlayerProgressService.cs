/*
 * Keeps the best result for each level in a serializable list, which GameData wraps for saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services.PlayerProgress
{
    [Serializable]
    public class PlayerProgressService : IService
    {
        [SerializeField] private List<PassedLevel> _passedLevels = new List<PassedLevel>();

        public IEnumerable<PassedLevel> PassedLevels => _passedLevels;

        /// <summary>
        /// A new result replaces the stored one only when it has more stars, or the same stars and
        /// a shorter time. For example, a stored result of 2 stars in 30s is replaced by 2 stars in
        /// 25s but kept against 1 star in 10s.
        /// </summary>
        public void Pass(PassedLevel passedLevel)
        {
            PassedLevel storedLevel = _passedLevels.Find(x => x.Level == passedLevel.Level);
            
            if (storedLevel == null)
            {
                _passedLevels.Add(passedLevel);
                return;
            }

            if (storedLevel.Stars < passedLevel.Stars)
            {
                _passedLevels.Remove(storedLevel);
                _passedLevels.Add(passedLevel);
                return;
            }

            if (storedLevel.Stars == passedLevel.Stars && storedLevel.Duration > passedLevel.Duration)
            {
                _passedLevels.Remove(storedLevel);
                _passedLevels.Add(passedLevel);
            }
        }
    }
}
