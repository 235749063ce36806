/*
 * Flies the bullet forward at a constant speed through a CharacterController, adding Move input to
 * an Euler rotation each frame. A coroutine raises the Cinemachine camera's field of view to 80,
 * then eases it back to 60; IncreaseSpeed restarts this coroutine. The controller service's
 * Inverted flag flips pitch input. Disabling the component after Start plays a sound, and
 * destroying it disables input and the listed objects.
 */
using System.Collections;
using System.Collections.Generic;
using Controller;
using Services;
using Services.Audio;
using Services.Controller;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Serialization;

namespace Bullet
{

    [RequireComponent(typeof(CharacterController))]
    public class BulletMovement : MonoBehaviour
    {
        [SerializeField] private float _moveSpeed;
        [SerializeField] private float _rotationSpeed;
        [SerializeField] private List<GameObject> _toDisable;
        [SerializeField] private CinemachineCamera _camera;
        [SerializeField] private float _cameraFovReductionSpeed = 5f;
        [SerializeField] private AudioClip _audioClip;
        
        private InputActions _inputActions;
        private CharacterController _characterController;

        private Vector3 _currentRotation;
        
        /// <summary>
        /// Holds 1 or -1, read once in Start from ControllerService.Inverted; it multiplies the
        /// vertical input axis.
        /// </summary>
        private int _invertMultiplier = 1;
        private Coroutine _fovCoroutine;
        private bool _started;

        private void Awake()
        {
            _characterController = GetComponent<CharacterController>();
            _inputActions = new InputActions();
            _inputActions.Enable();
            _inputActions.Player.Enable();
        }

        private void Start()
        {
            _invertMultiplier = ServiceLocator.Instance.Get<ControllerService>().Inverted ? -1 : 1;
            // At multiplier 30 the field of view rises 15 × 30 = 450 degrees per second, so it
            // goes from 60 to 80 in about 0.044 s.
            _fovCoroutine = StartCoroutine(CameraFovRoutine(80, 30f));
            _started = true;
        }

        private void Update()
        {
            Move();
        }

        public void IncreaseSpeed(float value)
        {
            _moveSpeed += value;
            // The running routine is stopped first so that two routines do not change the field of
            // view at once.
            if(_fovCoroutine != null)
                StopCoroutine(_fovCoroutine);
            _fovCoroutine = StartCoroutine(CameraFovRoutine(80, 10f));
        }

        private IEnumerator CameraFovRoutine(float value, float multiplier = 10f)
        {
            while (_camera.Lens.FieldOfView < value)
            {
                _camera.Lens.FieldOfView += 15f * multiplier * Time.deltaTime;
                yield return null;
            }
            while (_camera.Lens.FieldOfView > 60)
            {
                _camera.Lens.FieldOfView -= _cameraFovReductionSpeed * Time.deltaTime;
                yield return null;
            }

            // The value is snapped to exactly 60 because the last decrement can drop it below 60.
            _camera.Lens.FieldOfView = 60f;
        }
        
        private Vector3 ReadDirection()
        {
            var direction = _inputActions.Player.Move.ReadValue<Vector2>();
            // Stick Y becomes pitch (the X axis) and stick X becomes yaw (the Y axis); normalizing
            // keeps diagonal turns at the same rate.
            var dir = new Vector3(direction.y * _invertMultiplier, direction.x, 0);
            return dir.normalized;
        }

        private void Move()
        {
            _currentRotation += ReadDirection() * _rotationSpeed * Time.deltaTime;
            transform.rotation = Quaternion.Euler(_currentRotation);
            _characterController.Move(transform.forward * _moveSpeed * Time.deltaTime);
        }

        private void OnDisable()
        {
            // _started stays false until Start, so disabling the component before then plays
            // nothing.
            if(_started)
                ServiceLocator.Instance.Get<AudioManager>().PlaySfxOneShot(_audioClip, 1f);
        }
        
        private void OnDestroy()
        {
            _inputActions.Disable();
            foreach (var go in _toDisable)
            {
                go.SetActive(false);
            }
        }
    }
    
}
