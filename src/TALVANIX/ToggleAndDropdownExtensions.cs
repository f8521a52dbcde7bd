/*
 * Lets code set a Toggle or Dropdown value with its listeners optionally silenced. Listeners added
 * through these extensions live on a companion component's SafeEvent, and the companion relays the
 * control's onValueChanged to it. Set lowers the companion's Notify flag when the value is about
 * to change. The relay then swallows that one call and raises the flag again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TALVANIX
{
	public static class ToggleExtensions
	{
		public static void AddListener(this Toggle instance, UnityAction<bool> action)
		{
			// Listeners go to the companion's SafeEvent, not to onValueChanged, so that Set can
			// silence them.
			var codeSafeEvent = instance.GetOrAddComponent<ToggleCodeSafeEvent>();
			codeSafeEvent.SafeEvent.AddListener(action);
		}

		public static void RemoveListener(this Toggle instance, UnityAction<bool> action)
		{
			var codeSafeEvent = instance.GetOrAddComponent<ToggleCodeSafeEvent>();
			codeSafeEvent.SafeEvent.RemoveListener(action);
		}

		public static void RemoveAllListeners(this Toggle instance)
		{
			var codeSafeEvent = instance.GetOrAddComponent<ToggleCodeSafeEvent>();
			codeSafeEvent.SafeEvent.RemoveAllListeners();
			// Listeners added directly to onValueChanged are dropped too; the relay is added back
			// so SafeEvent still receives changes.
			instance.onValueChanged.RemoveAllListeners();
			instance.onValueChanged.AddListener(codeSafeEvent.CallSafeEvent);
		}

		/// <summary>
		/// Use this method instead of toggle.isOn = ..., instance will not send notify OnValueChanged
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="value"></param>
		/// <param name="notify"></param>
		public static void Set(this Toggle instance, bool value, bool notify = true)
		{
			var codeSafeEvent = instance.GetOrAddComponent<ToggleCodeSafeEvent>();
			// The flag is lowered only when the value differs, because assigning an unchanged
			// value raises no change event to reset it.
			if (instance.isOn != value)
			{
				codeSafeEvent.Notify = notify;
			}
			instance.isOn = value;
		}
	}

	/// <summary>
	/// Notify is one-shot: the next relayed call always sets it back to true.
	/// </summary>
	public class ToggleCodeSafeEvent : MonoBehaviour
	{
		public bool Notify = true;
		public Toggle.ToggleEvent SafeEvent = new Toggle.ToggleEvent();

		void Awake()
		{
			var toggle = GetComponent<Toggle>();
			// RemoveAllListeners re-adds the relay, also before an inactive object's Awake.
			toggle.onValueChanged.RemoveListener(CallSafeEvent);
			toggle.onValueChanged.AddListener(CallSafeEvent);
		}

		internal void CallSafeEvent(bool value)
		{
			// Only true values reach SafeEvent, and a false value is always swallowed. Example:
			// Set(true, false) on an off toggle lowers Notify, the relay receives true, resets the
			// flag and skips SafeEvent; Set(true) instead forwards true.
			if ((value == false)
				|| (Notify == false))
			{
				Notify = true;
				return;
			}
			SafeEvent.Invoke(value);
		}
	}

	public static class DropdownExtensions
	{
		public static void AddListener(this Dropdown instance, UnityAction<int> action)
		{
			var codeSafeEvent = instance.GetOrAddComponent<DropdownCodeSafeEvent>();
			codeSafeEvent.SafeEvent.AddListener(action);
		}

		public static void RemoveListener(this Dropdown instance, UnityAction<int> action)
		{
			var codeSafeEvent = instance.GetOrAddComponent<DropdownCodeSafeEvent>();
			codeSafeEvent.SafeEvent.RemoveListener(action);
		}

		public static void RemoveAllListeners(this Dropdown instance)
		{
			var codeSafeEvent = instance.GetOrAddComponent<DropdownCodeSafeEvent>();
			codeSafeEvent.SafeEvent.RemoveAllListeners();
			instance.onValueChanged.RemoveAllListeners();
			instance.onValueChanged.AddListener(codeSafeEvent.CallSafeEvent);
		}

		/// <summary>
		/// Use this method instead of dropdown.value = ..., instance will not send notify OnValueChanged
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="value"></param>
		/// <param name="notify"></param>
		public static void Set(this Dropdown instance, int value, bool notify = true)
		{
			var codeSafeEvent = instance.GetOrAddComponent<DropdownCodeSafeEvent>();
			// Example: Set(2, false) on a dropdown at 0 lowers Notify, and the assignment's change
			// event is swallowed while Notify returns to true. With the value already 2, Notify is
			// left alone.
			if (instance.value != value)
			{
				codeSafeEvent.Notify = notify;
			}
			instance.value = value;
		}
	}

	public class DropdownCodeSafeEvent : MonoBehaviour
	{
		public bool Notify = true;
		public Dropdown.DropdownEvent SafeEvent = new Dropdown.DropdownEvent();

		void Awake()
		{
			var dropdown = GetComponent<Dropdown>();
			// Removing first keeps a single relay when RemoveAllListeners has already added one.
			dropdown.onValueChanged.RemoveListener(CallSafeEvent);
			dropdown.onValueChanged.AddListener(CallSafeEvent);
		}

		internal void CallSafeEvent(int value)
		{
			// Unlike the toggle relay, every index is forwarded while Notify is set, including 0.
			if (Notify == false)
			{
				Notify = true;
				return;
			}
			SafeEvent.Invoke(value);
		}
	}
}
