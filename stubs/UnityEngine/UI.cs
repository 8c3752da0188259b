// Stand-in for Unity's UI package (UnityEngine.UI): plain components holding their state, no rendering or layout.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        // Unity's Selectable.IsInteractable: interactable, and the component active and enabled.
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool m_IsOn;
        ToggleGroup m_Group;

        public bool isOn { get => m_IsOn; set => Set(value); }

        // Setting the group while on turns the group's other toggles off.
        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group = value; if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this); }
        }

        // As Unity: turning on turns the group's others off; a group without allowSwitchOff keeps its last toggle on.
        void Set(bool value)
        {
            m_IsOn = value;
            if (m_Group != null && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
        }

        internal void SetOffFromGroup() { m_IsOn = false; }

        public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    // The group's toggles are the toggles under this object's root whose group is this one (no registry to remap).
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        List<Toggle> Toggles()
        {
            var list = new List<Toggle>();
            foreach (var t in transform.root.GetComponentsInChildren<Toggle>(true)) if (t.group == this) list.Add(t);
            return list;
        }

        internal void NotifyToggleOn(Toggle on) { foreach (var t in Toggles()) if (t != on) t.SetOffFromGroup(); }
        public bool AnyTogglesOn() { foreach (var t in Toggles()) if (t.isOn) return true; return false; }
        public Toggle GetFirstActiveToggle() { foreach (var t in Toggles()) if (t.isOn) return t; return null; }
    }

    public class Slider : Selectable
    {
        float m_Min = 0f, m_Max = 1f, m_Value;
        public float value { get => m_Value; set => Set(value); }
        void Set(float v) { m_Value = Mathf.Clamp(v, m_Min, m_Max); }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
