/*
 * Base for targets a bullet can hit once. The first hit runs the subclass effect, plays the clip,
 * spawns the particle prefab at the target and destroys the target.
 */
using Services;
using Services.Audio;
using UnityEngine;

namespace Targets
{
    public abstract class ABulletTarget : MonoBehaviour, Bullet.IBulletTarget
    {
        [SerializeField] private GameObject _particleSystem;
        [SerializeField] private AudioClip _audioClip;
        private bool _affected;

        public void Affect(GameObject sender)
        {
            // Blocks repeat hits that arrive before Destroy takes effect at the end of the frame.
            if (_affected)
                return;
            Process(sender);
            _affected = true;
            ServiceLocator.Instance.Get<AudioManager>().PlaySfxOneShot(_audioClip);
            Instantiate(_particleSystem, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

        protected abstract void Process(GameObject sender);
    }
}
