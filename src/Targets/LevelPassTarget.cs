/*
 * Finish target: a hit reports the level as won and stops the bullet by disabling its movement
 * component, if it has one.
 */
using Bullet;
using Services;
using Services.LevelProgress;
using UnityEngine;

namespace Targets
{
    public class LevelPassTarget : MonoBehaviour, IBulletTarget
    {
        public void Affect(GameObject sender)
        {
            ServiceLocator.Instance.Get<LevelProgressService>().Win();
            if (sender.TryGetComponent(out BulletMovement movement))
                movement.enabled = false;
        }
    }
}
