// Stand-in for Unity's UI package (UnityEngine.UI): selectable controls (Button, Toggle, ToggleGroup, Dropdown,
// InputField) keeping their state and raising their events as Unity does; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>
        /// Only the field is read, whereas Unity's Selectable also counts as not interactable when
        /// a parent CanvasGroup blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }

        public Selectable FindSelectableOnUp() { return FindSelectable(transform.rotation * Vector3.up); }
        public Selectable FindSelectableOnDown() { return FindSelectable(transform.rotation * new Vector3(0f, -1f, 0f)); }

        /// <summary>
        /// Distances run between transform positions and no navigation settings apply, whereas
        /// Unity measures from the edge of the RectTransform and honours explicit and disabled
        /// navigation.
        /// </summary>
        Selectable FindSelectable(Vector3 dir)
        {
            Selectable best = null;
            float bestScore = 0f;
            foreach (var s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.IsActive() || !s.IsInteractable()) continue;
                Vector3 to = s.transform.position - transform.position;
                float dot = Vector3.Dot(dir, to);
                if (dot <= 0f || dot / to.sqrMagnitude <= bestScore) continue;
                bestScore = dot / to.sqrMagnitude;
                best = s;
            }
            return best;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get { return m_Group; } set { Leave(); m_Group = value; if (IsActive()) Join(); } }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                bool grouped = m_Group != null && m_Group.IsActive() && IsActive();
                if (grouped && !value && !m_Group.allowSwitchOff && !m_Group.ActiveToggles().Any(t => t != this)) return;
                m_IsOn = value;
                if (grouped && value) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        void Join()
        {
            if (m_Group == null) return;
            if (!m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }
        void Leave() { if (m_Group != null) m_Group.toggles.Remove(this); }
        protected override void OnEnable() { base.OnEnable(); Join(); }
        protected override void OnDisable() { Leave(); base.OnDisable(); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();

        protected override void Start()
        {
            base.Start();
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count > 0) toggles[0].isOn = true;
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) throw new ArgumentException("Toggle " + toggle + " is not part of ToggleGroup " + this);
            foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
        }
        public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable] public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

        public int value
        {
            get { return m_Value; }
            set
            {
                // The clamped value is compared: with three options at value 2, setting 5 clamps
                // to 2 and raises nothing, whereas Unity compares the raw value first and raises
                // onValueChanged(2).
                if (m_Options.Count == 0 || Math.Clamp(value, 0, m_Options.Count - 1) == m_Value) return;
                m_Value = Math.Clamp(value, 0, m_Options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == (value ?? "")) return;
                m_Text = value ?? "";
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>
        /// Does nothing here, whereas Unity's InputField starts editing on a left click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}
