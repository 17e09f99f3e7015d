// Stand-in for UnityEngine's Input: buttons, axes, keys, mouse and typed text, all set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
		static string typed = "";

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";

		// Keys are "b" + button name, "k" + key code, "m" + mouse button; Fire1/Fire2 are also the mouse buttons.
		static bool In(HashSet<string> s, string k)
		{
			return s.Contains(k) || k == "bFire1" && s.Contains("m0") || k == "bFire2" && s.Contains("m1");
		}
		static bool Down(string k) { return In(now, k) && !In(before, k); }
		static bool Up(string k) { return !In(now, k) && In(before, k); }
		public static bool GetButton(string buttonName) { return In(now, "b" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return Down("b" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return Up("b" + buttonName); }
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		public static bool GetKey(KeyCode key) { return In(now, "k" + (int)key); }
		public static bool GetKeyDown(KeyCode key) { return Down("k" + (int)key); }
		public static bool GetKeyUp(KeyCode key) { return Up("k" + (int)key); }
		public static bool GetMouseButton(int button) { return In(now, "m" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("m" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("m" + button); }

		static void Set(string k, bool down) { if (down) held.Add(k); else held.Remove(k); }
		internal static void SetButton(string name, bool down) { Set("b" + name, down); }
		internal static void SetKey(KeyCode k, bool down) { Set("k" + (int)k, down); }
		internal static void SetMouseButton(int b, bool down) { Set("m" + b, down); }
		internal static void SetAxis(string name, float v) { axes[name] = v; }
		internal static void SetMouse(Vector3 p) { mousePosition = p; }
		internal static void AddText(string s) { typed += s; }

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<string>(held);
			inputString = typed;
			typed = "";
		}
		internal static void Reset()
		{
			held.Clear(); axes.Clear(); now.Clear(); before.Clear();
			typed = inputString = "";
			mousePosition = Vector3.zero;
		}
	}
}
