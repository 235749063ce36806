// Stand-in for Unity's Input System: an action reads the value the host holds on its binding
// (Engine.Controls), and zero while it is disabled.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        private readonly List<InputAction> _actions = new List<InputAction>();

        public InputActionMap(string name)
        {
        }

        public InputAction AddAction(string name, string binding = null)
        {
            var action = new InputAction(binding);
            _actions.Add(action);
            return action;
        }

        public void Enable() => _actions.ForEach(a => a.Enable());
        public void Disable() => _actions.ForEach(a => a.Disable());
    }

    public class InputAction
    {
        private readonly string _binding;
        private bool _enabled;

        internal InputAction(string binding) => _binding = binding;

        public void Enable() => _enabled = true;
        public void Disable() => _enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct =>
            _enabled && _binding != null && Engine.Controls.TryGetValue(_binding, out var value)
                ? (TValue)(object)value
                : default;
    }
}
