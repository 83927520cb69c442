// Stand-in for Unity's UnityEngine.UI (not Unity's code): graphics as plain state, selectables with their events and rules.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        /// <summary>
        /// Empty here, while Unity's SetNativeSize resizes the RectTransform to the sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Reads only the field, while Unity's is also false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public bool IsInteractable()
        {
            return interactable;
        }

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        // As Unity's event system, an exception thrown while handling a press is logged.
        protected static void Pressed(Action press)
        {
            try
            {
                press();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A press: as Unity, only on an active, enabled, interactable button; a listener's exception is logged.
        public void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button presses, while Unity's Button takes only
            // the left button.
            if (IsActive() && IsInteractable()) Pressed(() => onClick.Invoke());
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null) m_Group.RegisterToggle(this);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        // As Unity's Toggle.Set: in a group that may not be all off, the last one on stays on;
        // turning one on turns the others off first; a click on an on toggle reports true again.
        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) Pressed(() => isOn = !isOn);
        }

        // A cloned window's group learns its toggles as they come on.
        protected virtual void OnEnable()
        {
            if (m_Group != null) m_Group.RegisterToggle(this);
        }

        /// <summary>
        /// Unity's Toggle leaves its group in OnDisable, but here it leaves only on destroy, so a
        /// disabled toggle still counts in AnyTogglesOn.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // There is no membership check here, while Unity's NotifyToggleOn throws an
            // ArgumentException for a toggle not in the group.
            foreach (var other in m_Toggles.ToArray())
            {
                if (other == toggle || other == null) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t != null && t.isOn);
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        private float m_MinValue;
        private float m_MaxValue = 1;
        private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        // As Unity: clamped to [minValue, maxValue], an event on a change.
        private void Set(float input)
        {
            float v = input < m_MinValue ? m_MinValue : input > m_MaxValue ? m_MaxValue : input;
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                // Stored as given, while Unity's InputField, single-line by default, first strips
                // newlines and tabs and applies its character limit.
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
