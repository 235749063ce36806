/*
 * Boost target: raises the hitting bullet's speed by a fixed amount if the bullet has a movement
 * component.
 */
using UnityEngine;

namespace Targets
{
    public class SpeedGiverTarget : ABulletTarget
    {
        [SerializeField] private float _speedIncreaseValue;

        protected override void Process(GameObject sender)
        {
            if (sender.TryGetComponent(out Bullet.BulletMovement movement))
                movement.IncreaseSpeed(_speedIncreaseValue);
        }
    }
}
