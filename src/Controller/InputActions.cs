using UnityEngine;
using UnityEngine.InputSystem;

namespace Controller
{
    /// <summary>
    /// What the Input System generates from the game's actions, kept to the members the game
    /// calls: the Player map with Move, a 2D value from the stick.
    /// </summary>
    public class InputActions
    {
        private readonly InputActionMap _player;
        private readonly InputAction _playerMove;

        public InputActions()
        {
            _player = new InputActionMap("Player");
            _playerMove = _player.AddAction("Move", binding: "<Gamepad>/leftStick");
        }

        public PlayerActions Player => new PlayerActions(this);

        public void Enable()
        {
            _player.Enable();
        }

        public void Disable()
        {
            _player.Disable();
        }

        public struct PlayerActions
        {
            private readonly InputActions _wrapper;

            public PlayerActions(InputActions wrapper)
            {
                _wrapper = wrapper;
            }

            public InputAction Move => _wrapper._playerMove;

            public void Enable()
            {
                _wrapper._player.Enable();
            }
        }
    }
}
