/*
 * Listens to the sibling collision detector. When a collision is reported as not passed, it tells
 * the level-progress service the level is lost and stops the bullet.
 */
using Services;
using Services.LevelProgress;
using UnityEngine;

namespace Bullet
{

    public class BulletDeath : MonoBehaviour
    {
        [SerializeField] private AudioClip _audioClip;
        
        private BulletCollisionDetector _collisionDetector;
        private BulletMovement _movement;

        private void Awake()
        {
            _collisionDetector = GetComponent<BulletCollisionDetector>();
            _collisionDetector.Collided += OnCollided;
            _movement = GetComponent<BulletMovement>();
        }

        private void OnCollided(bool passed)
        {
            if (!passed)
            {
                var levelProgress = ServiceLocator.Instance.Get<LevelProgressService>();
                levelProgress.Lose();
                // Disabling the component stops its Update-driven flight and triggers
                // BulletMovement.OnDisable, which plays its sound.
                _movement.enabled = false;
            }
        }
    }

}
