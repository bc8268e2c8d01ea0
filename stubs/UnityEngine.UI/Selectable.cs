// Stand-in for UnityEngine.UI's Selectable, Button, Slider, Toggle and ToggleGroup (Unity UI): values only;
// a toggle turned on in a group turns the group's other toggles off; a toggle whose value changes tells its listeners.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A click, as the EventSystem hands it to the Button (the host sends it by name).
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Toggle : Selectable
    {
        bool on;
        ToggleGroup toggleGroup;

        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                Register();
                if (on && toggleGroup != null) toggleGroup.TurnOthersOff(this);
            }
        }

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (on && toggleGroup != null) toggleGroup.TurnOthersOff(this);
                onValueChanged.Invoke(on);
            }
        }

        void Register()
        {
            if (toggleGroup != null && !toggleGroup.toggles.Contains(this)) toggleGroup.toggles.Add(this);
        }

        // As in Unity, an enabled toggle belongs to its group and a disabled one does not
        // (this also registers copies made by Instantiate).
        protected void OnEnable() { Register(); }

        protected void OnDisable()
        {
            if (toggleGroup != null) toggleGroup.toggles.Remove(this);
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        internal void TurnOthersOff(Toggle keep)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != keep) t.isOn = false;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return toggles.Where(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            foreach (Toggle t in toggles.ToArray()) t.isOn = false;
        }
    }
}
