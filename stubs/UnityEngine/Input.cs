// Stand-in for UnityEngine's Input: buttons, axes, keys, mouse and typed text, all set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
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

		static bool Button(HashSet<string> s, string n)
		{
			return s.Contains("b" + n) || n == "Fire1" && s.Contains("m0") || n == "Fire2" && s.Contains("m1");
		}
		public static bool GetButton(string buttonName) { return Button(now, buttonName); }
		public static bool GetButtonDown(string buttonName) { return Button(now, buttonName) && !Button(before, buttonName); }
		public static bool GetButtonUp(string buttonName) { return !Button(now, buttonName) && Button(before, buttonName); }
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		public static bool GetKey(KeyCode key) { return now.Contains("k" + (int)key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains("k" + (int)key) && !before.Contains("k" + (int)key); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains("k" + (int)key) && before.Contains("k" + (int)key); }
		public static bool GetMouseButton(int button) { return now.Contains("m" + button); }
		public static bool GetMouseButtonDown(int button) { return now.Contains("m" + button) && !before.Contains("m" + button); }
		public static bool GetMouseButtonUp(int button) { return !now.Contains("m" + button) && before.Contains("m" + button); }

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
