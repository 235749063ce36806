/*
 * Moves the object back and forth along a direction at a set speed, flipping the direction each
 * time it has travelled the configured distance from the point where it last turned.
 */
using UnityEngine;

namespace Obstacles
{
    public class MovingObstacle : MonoBehaviour
    {
        [SerializeField] private float _speed;
        [SerializeField] private Vector3 _direction;
        [SerializeField] private float _distance;
        private Vector3 _lastPosition;


        private void Awake()
        {
            _lastPosition = transform.position;
        }

        private void Update()
        {
            if (Vector3.Distance(transform.position, _lastPosition) >= _distance)
            {
                _direction *= -1;
                // Resetting the anchor on each flip makes the next leg measure its distance from
                // here.
                _lastPosition = transform.position;
            }
            
            transform.Translate(_direction * _speed * Time.deltaTime);
        }
    }
}
