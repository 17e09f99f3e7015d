// Stand-in for UnityEngine's Application, Screen, PlayerPrefs, Resources, TextAsset and Debug: the web page is the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WindowsWebPlayer, OSXWebPlayer }

	public static class Application
	{
		/// <summary>
		/// Always OSXWebPlayer, whatever the machine; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXWebPlayer; } }
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		/// <summary>
		/// Fixed at 1, as if every level were already streamed; Unity's web player reports the real
		/// download progress.
		/// </summary>
		public static float GetStreamProgressForLevel(int levelIndex) { return 1f; }
		public static void ExternalCall(string functionName, params object[] args)
		{
			var s = new List<string>();
			foreach (object a in args) s.Add(Convert.ToString(a, CultureInfo.InvariantCulture));
			// Only a line is written and no page function is called; Unity's web player runs the
			// named JavaScript function.
			Engine.Out.WriteLine("[page] " + functionName + "(" + string.Join(", ", s) + ")");
		}
		public static void ExternalEval(string script) { Engine.Out.WriteLine("[page] " + script); }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 600;
		public static bool showCursor { get; set; } = true;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }
		static Dictionary<string, string> P { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load()
		{
			prefs = new Dictionary<string, string>();
			if (System.IO.File.Exists(File))
				foreach (string l in System.IO.File.ReadAllLines(File))
				{
					int i = l.IndexOf('\t');
					if (i > 0) prefs[l.Substring(0, i)] = l.Substring(i + 1);
				}
		}
		static void Set(string key, string v)
		{
			P[key] = v;
			var lines = new List<string>();
			foreach (var kv in prefs) lines.Add(kv.Key + "\t" + kv.Value);
			System.IO.File.WriteAllLines(File, lines);
		}

		public static bool HasKey(string key) { return P.ContainsKey(key); }
		public static int GetInt(string key) { int v; string s; return P.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; string s; return P.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in new[] { ".txt", ".bytes" })
			{
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(f)) return new TextAsset { nm = Path.GetFileName(path), bytes = File.ReadAllBytes(f) };
			}
			return null;
		}
	}

	public static class Debug
	{
		static string S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Engine.Out.WriteLine("[log] " + S(message)); }
		public static void LogError(object message) { Engine.Out.WriteLine("[error] " + S(message)); }
	}
}
