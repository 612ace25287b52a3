// Stand-in for the Unity engine: UnityEngine.UI. Nothing is drawn; a host reads the texts and
// raises the controls' events.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _on_click = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _on_click; }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _is_on;
        private ToggleEvent _on_value_changed = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return _on_value_changed; }
        }

        /// <summary>
        /// A change of value raises onValueChanged.
        /// </summary>
        public bool isOn
        {
            get { return _is_on; }
            set
            {
                if (_is_on == value)
                {
                    return;
                }
                _is_on = value;
                _on_value_changed.Invoke(value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;
        private float _max_value = 1;
        private SliderEvent _on_value_changed = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return _on_value_changed; }
        }

        /// <summary>
        /// Clamps the value again, as Unity's slider does.
        /// </summary>
        public float maxValue
        {
            get { return _max_value; }
            set
            {
                _max_value = value;
                this.value = _value;
            }
        }

        /// <summary>
        /// Clamped to [0, maxValue]; a change raises onValueChanged.
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                // The lower bound is fixed at 0 here, whereas Unity's slider has a settable
                // minValue.
                float clamped = System.Math.Clamp(value, 0, System.Math.Max(0, _max_value));
                if (_value == clamped)
                {
                    return;
                }
                _value = clamped;
                _on_value_changed.Invoke(clamped);
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private SubmitEvent _on_end_edit = new SubmitEvent();

        public string text { get; set; } = string.Empty;

        public SubmitEvent onEndEdit
        {
            get { return _on_end_edit; }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
