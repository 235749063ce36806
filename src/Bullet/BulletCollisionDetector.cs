/*
 * Turns CharacterController hits into a Collided event. It reports true when the hit object has an
 * IBulletTarget, which is affected first. Otherwise it mutes any ObstacleWhooshSfx on the object
 * and reports false.
 */
using System;
using UnityEngine;

namespace Bullet
{

    public class BulletCollisionDetector : MonoBehaviour
    {
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            if (hit.gameObject.TryGetComponent(out IBulletTarget target))
            {
                target.Affect(gameObject);
                Collided?.Invoke(true);
            }
            else
            {
                if(hit.gameObject.TryGetComponent(out ObstacleWhooshSfx whooshSfx))
                {
                    whooshSfx.Mute();
                }

                Collided?.Invoke(false);
            }
        }

        public event Action<bool> Collided;
    }
    
}
