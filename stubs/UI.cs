// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events), TextMeshPro's text and
// Cinemachine's camera lens: state and events only, nothing is drawn.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _calls;
        public void AddListener(UnityAction call) => _calls += call;
        public void Invoke() => _calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> _calls;
        public void AddListener(UnityAction<T0> call) => _calls += call;
        public void Invoke(T0 arg0) => _calls?.Invoke(arg0);
    }
}

namespace UnityEngine
{
    /// <summary>Blank placeholder art: a name and no pixels.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }
}

namespace UnityEngine.UI
{
    using Events;

    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Only a call to Invoke fires onClick here; unlike Unity, no pointer click or submit
        /// reaches the button.
        /// </summary>
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    /// <summary>Setting a new value fires onValueChanged.</summary>
    public class Toggle : MonoBehaviour
    {
        private bool _isOn;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Its value stays in the default range 0..1; setting a new value fires onValueChanged.</summary>
    public class Slider : MonoBehaviour
    {
        private float _value;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => _value;
            set
            {
                // The range is fixed at 0..1, unlike Unity, which clamps to minValue..maxValue,
                // which default to 0 and 1 but can be changed.
                value = Math.Clamp(value, 0, 1);
                if (_value == value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace Unity.Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineCamera : UnityEngine.MonoBehaviour
    {
        public LensSettings Lens;
    }
}
