// Stand-in of the Unity engine's UI controls (Selectable, Button, Toggle, Slider, InputField): values and real click and value-changed events; nothing reads input. Not Unity's code.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>UI controls get a RectTransform in place of the Transform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public partial class Selectable : EventSystems.UIBehaviour { public bool interactable { get; set; } = true; }

    public partial class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        /// <summary>A click is <c>onClick.Invoke()</c>.</summary>
        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }
    }

    public partial class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        /// <summary>Setting a different value raises onValueChanged, as a click does.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (value == _isOn) return;
                _isOn = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public partial class Slider : Selectable
    {
        private float _minValue, _maxValue = 1f, _value;
        private bool _wholeNumbers;
        public float minValue { get => _minValue; set { _minValue = value; this.value = _value; } }
        public float maxValue { get => _maxValue; set { _maxValue = value; this.value = _value; } }
        public bool wholeNumbers { get => _wholeNumbers; set { _wholeNumbers = value; this.value = _value; } }
        /// <summary>Clamped to minValue..maxValue (rounded when wholeNumbers), as Unity does.</summary>
        public float value
        {
            get => _value;
            set
            {
                float v = Math.Clamp(value, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
                _value = _wholeNumbers ? MathF.Round(v) : v;
            }
        }
    }

    public partial class InputField : Selectable { public string text { get; set; } = ""; }
}
