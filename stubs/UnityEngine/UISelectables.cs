// Stand-in for the Unity engine: UnityEngine.UI controls (Button, Toggle, Slider, Scrollbar, Dropdown,
// InputField). Only the members the scripts call. Setting a value fires onValueChanged when the value changes,
// as in Unity. Button.onClick is invoked by the player.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual void Select()
        {
            // With no current EventSystem this call throws. Unity's Select returns without
            // selecting when EventSystem.current is null.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value;

        // Changing the range clamps the value again, firing onValueChanged if it moves, as Unity does.
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue != value)
                {
                    m_MinValue = value;
                    Set(m_Value, true);
                }
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue != value)
                {
                    m_MaxValue = value;
                    Set(m_Value, true);
                }
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        private void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                onValueChanged.Invoke(newValue);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float>
        {
        }

        public ScrollEvent onValueChanged = new ScrollEvent();

        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        private void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp01(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                onValueChanged.Invoke(newValue);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        private int m_Value;

        // Clamped to the options when there are any (a placeholder dropdown without options keeps any index >= 0).
        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void RefreshShownValue()
        {
            if (captionText != null && m_Value >= 0 && m_Value < options.Count)
            {
                captionText.text = options[m_Value].text ?? "";
            }
        }

        private void Set(int input, bool sendCallback)
        {
            // With no options, the input is kept as given, raised to 0 if negative. Unity ignores
            // a value set on an empty dropdown while playing.
            int newValue = Math.Max(options.Count > 0 ? Math.Min(input, options.Count - 1) : input, 0);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            RefreshShownValue();
            if (sendCallback)
            {
                onValueChanged.Invoke(newValue);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        // The label showing the text, as in Unity; kept in step with text when set.
        public Text textComponent;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        private void SetText(string input, bool sendCallback)
        {
            string newText = input ?? "";
            if (m_Text == newText)
            {
                return;
            }
            m_Text = newText;
            if (textComponent != null)
            {
                textComponent.text = m_Text;
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
