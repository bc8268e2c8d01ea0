// Stand-in for Unity Standard Assets' CrossPlatformInputManager (CrossPlatformInput): virtual axes and buttons
// set by UI scripts (IOTouchPad) or the host. A button press or release is seen by GetButtonDown/GetButtonUp
// during exactly one frame: the frame after the one in which it was set (Time.frameCount one higher).
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public class VirtualAxis
		{
			public readonly string name;
			internal float value;

			public VirtualAxis(string name)
			{
				this.name = name;
			}

			public void Update(float value)
			{
				this.value = value;
			}
		}

		class Button
		{
			public bool pressed;
			public int downFrame = -10;
			public int upFrame = -10;
		}

		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
		static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

		static Button GetOrAddButton(string name)
		{
			if (!buttons.TryGetValue(name, out Button b))
				buttons[name] = b = new Button();
			return b;
		}

		public static void RegisterVirtualAxis(VirtualAxis axis)
		{
			// This replaces an axis of the same name; the Standard Assets manager logs an error
			// and keeps the first.
			axes[axis.name] = axis;
		}

		public static void UnRegisterVirtualAxis(string name)
		{
			axes.Remove(name);
		}

		public static float GetAxis(string name)
		{
			return axes.TryGetValue(name, out VirtualAxis a) ? a.value : 0f;
		}

		public static bool GetButton(string name)
		{
			return buttons.TryGetValue(name, out Button b) && b.pressed;
		}

		public static bool GetButtonDown(string name)
		{
			return buttons.TryGetValue(name, out Button b) && b.downFrame == Time.frameCount - 1;
		}

		public static bool GetButtonUp(string name)
		{
			return buttons.TryGetValue(name, out Button b) && b.upFrame == Time.frameCount - 1;
		}

		public static void SetButtonDown(string name)
		{
			Button b = GetOrAddButton(name);
			b.pressed = true;
			b.downFrame = Time.frameCount;
		}

		public static void SetButtonUp(string name)
		{
			Button b = GetOrAddButton(name);
			b.pressed = false;
			b.upFrame = Time.frameCount;
		}

		// Host setter: the host's own axis of that name takes over from any UI control (IOTouchPad) that registered one.
		public static void SetAxis(string name, float value)
		{
			var a = new VirtualAxis(name);
			a.Update(value);
			RegisterVirtualAxis(a);
		}
	}
}
