/*
 * Star pickup: adds a star to the current level's count and, if the bullet has a star trail, plays
 * the trail for the set duration.
 */
using Services;
using Services.LevelProgress;
using UnityEngine;

namespace Targets
{
    public class LevelStarTarget : ABulletTarget
    {
        [SerializeField] private float _trailDuration = 2f;
        protected override void Process(GameObject sender)
        {
            ServiceLocator.Instance.Get<LevelProgressService>().AddStar();
            if (sender.TryGetComponent(out BulletStarTrail trail))
                trail.Play(_trailDuration);
        }
    }
}
