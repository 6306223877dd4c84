// Stand-in for the Unity engine: UI widgets (UnityEngine.UI) with their values and events; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Select does nothing here, unlike Unity, which makes this the selected object.
        /// </summary>
        public void Select() { }
        protected bool Usable(PointerEventData e) { return e.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }
        public void OnPointerClick(PointerEventData eventData) { if (Usable(eventData)) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public readonly ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        public void OnPointerClick(PointerEventData eventData) { if (Usable(eventData)) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public readonly SliderEvent onValueChanged = new SliderEvent();
        float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                // The value is always clamped to 0..1, Unity's default range, because this stub
                // has no minValue, maxValue or wholeNumbers to change it.
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public void ActivateInputField() { }
    }
}
