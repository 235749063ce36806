/*
 * Spins the object without stopping by adding to Euler angles that start from its world rotation,
 * turning each axis at the direction times the speed, in degrees per second.
 */
using UnityEngine;

namespace Obstacles
{
    public class RotatingObstacle : MonoBehaviour
    {
        [SerializeField] private float _rotateSpeed;
        [SerializeField] private Vector3 _rotateDirection;
        
        private Vector3 _rotation;
        
        private void Start()
        {
            _rotation = transform.rotation.eulerAngles;
        }
        
        private void Update()
        {
            _rotation += _rotateDirection * _rotateSpeed * Time.deltaTime;
            transform.localRotation = Quaternion.Euler(_rotation);
        }
    }
}
