/*
 * Hitting this target deactivates its linked obstacle before the target itself is destroyed.
 */
using UnityEngine;

namespace Targets
{
    public class ObstaclePassTarget : ABulletTarget
    {
        [SerializeField] private GameObject _obstacle;
        protected override void Process(GameObject sender)
        {
            _obstacle.SetActive(false);
        }
    }
}
