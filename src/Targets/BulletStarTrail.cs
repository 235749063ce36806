using System.Collections;
using UnityEngine;

namespace Targets
{
    /// <summary>
    /// Shows the bullet's trail for a while after a star; a new star restarts the time.
    /// </summary>
    public class BulletStarTrail : MonoBehaviour
    {
        [SerializeField] private GameObject _trail;

        private Coroutine _trailCoroutine;

        public void Play(float duration)
        {
            if (_trailCoroutine != null)
                StopCoroutine(_trailCoroutine);
            _trailCoroutine = StartCoroutine(TrailRoutine(duration));
        }

        private IEnumerator TrailRoutine(float duration)
        {
            _trail.SetActive(true);
            while (duration > 0)
            {
                duration -= Time.deltaTime;
                yield return null;
            }

            _trail.SetActive(false);
        }
    }
}
