/*
 * Serializable record of a finished level with its star count and completion time. The backing
 * fields carry SerializeField, so JsonUtility can store these read-only properties.
 */
using System;
using UnityEngine;

namespace Services.PlayerProgress
{
    [Serializable]
    public class PassedLevel
    {
        [field: SerializeField] public int Level { get; private set; }
        [field: SerializeField] public int Stars { get; private set; }
        [field: SerializeField] public float Duration { get; private set; }

        public PassedLevel(int level, int stars, float duration)
        {
            Level = level;
            Stars = stars;
            Duration = duration;
        }
    }
}
