// Stand-in for the Unity player: builds a scene, runs the frame loop, reads the player's commands and prints the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Game
	{
		/// <summary>
		/// Invariant culture, so numbers in commands are parsed, and positions are printed, with a
		/// dot as the decimal separator whatever the machine's locale.
		/// </summary>
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static void Main(string[] args)
		{
			int scene = 0;
			// Only "--scene N" is read, and a later pair overrides an earlier one; the bound i + 1
			// < Length skips a trailing "--scene" with no value, and a non-numeric value throws
			// from int.Parse before anything is built.
			for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--scene") scene = int.Parse(args[i + 1]);
			Build(scene);
			// Reads commands until end of input and echoes each command's captured output.
			string line;
			while ((line = System.Console.ReadLine()) != null) System.Console.Write(Run(line));
		}

		// A fresh scene n (0 preloader, 1 game, 2 multiplayer test); Application.LoadLevel builds through the same code.
		public static void Build(int scene)
		{
			// Both resets come first so that nothing from a previous scene or session survives
			// into the new build.
			Engine.Reset();
			PlayerIOClient.PlayerIO.Reset();
			// Registered before building, so a later Application.LoadLevel rebuilds through
			// Scenes.Build as well.
			Engine.LevelBuilder = Scenes.Build;
			Engine.BeginLoad();
			Scenes.Build(scene);
			Engine.EndLoad();
			// Set only after EndLoad, once the scene's objects exist.
			Application.loadedLevel = scene;
		}

		// Runs one command line and returns everything it printed, the engine's [log]/[error]/[page] lines included.
		public static string Run(string command)
		{
			var w = new StringWriter();
			TextWriter old = Engine.Out;
			// Engine output is redirected into w for this one command, so the returned string
			// carries the engine's own lines; the finally block restores the previous writer even
			// when the command throws.
			Engine.Out = w;
			try { Do(command.Trim(), w); }
			catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException) { w.WriteLine("bad command: " + command); }
			finally { Engine.Out = old; }
			return w.ToString();
		}

		/// <summary>
		/// Runs exactly n engine frames; zero or a negative n runs none.
		/// </summary>
		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

		static float F(string s) { return float.Parse(s, inv); }

		/// <summary>
		/// Command coordinates count y down from the top of the screen, and the mouse position
		/// counts up from the bottom; with a height of 600, y = 100 becomes 500.
		/// </summary>
		static void Mouse(float x, float y) { Input.SetMouse(new Vector3(x, Screen.height - y, 0)); }

		// Mouse0 and Mouse1 are the mouse buttons themselves (a slider drag), a KeyCode name (JoystickButton9) a key,
		// any other name a virtual button.
		static void Hold(string b, bool down)
		{
			KeyCode k;
			// "Mouse0" yields Substring(5) = "0", which is button 0. Any name beginning with
			// "Mouse" takes this branch, so it is never parsed as a KeyCode, and a suffix that is
			// not a number throws FormatException, which Run reports as a bad command.
			if (b.StartsWith("Mouse")) Input.SetMouseButton(int.Parse(b.Substring(5)), down);
			else if (System.Enum.TryParse(b, out k)) Input.SetKey(k, down);
			else Input.SetButton(b, down);
		}

		static void Do(string c, TextWriter w)
		{
			// A null separator array splits on whitespace. Because c is already trimmed, rest is
			// everything after the command word, inner spaces included, so names with spaces reach
			// the commands that use it.
			string[] a = c.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # produce no output and run no frames.
			if (a.Length == 0 || a[0].StartsWith("#")) return;
			string rest = c.Substring(a[0].Length).Trim();
			switch (a[0])
			{
				// Seconds are counted as frames at 60 per second: "wait 0.5" runs 30 frames.
				case "wait": Frames(Mathf.RoundToInt(F(a[1]) * 60)); break;
				case "mouse": Mouse(F(a[1]), F(a[2])); break;
				case "click":
					// Coordinates are used only when two follow the word; "click 10" is taken as a
					// click on a button named "10".
					if (a.Length > 2) Mouse(F(a[1]), F(a[2]));
					else
					{
						GUISpriteButton b = Button(rest);
						if (b == null) { w.WriteLine("no button " + rest); return; }
						Mouse(b.frame.center.x, b.frame.center.y);
					}
					// The down and the up fall on separate frames, so scripts see both a press and
					// a release.
					Input.SetMouseButton(0, true); Engine.Frame();
					Input.SetMouseButton(0, false); Engine.Frame();
					break;
				// Only the held state changes; no frame runs until a later command advances time.
				case "hold": Hold(a[1], true); break;
				case "release": Hold(a[1], false); break;
				case "press":
					Hold(a[1], true); Engine.Frame();
					Hold(a[1], false); Engine.Frame();
					break;
				case "axis": Input.SetAxis(a[1], F(a[2])); break;
				case "type": Input.AddText(rest); Engine.Frame(); break;
				case "page":
					// The split is capped at three parts (object, message, argument), so the
					// object name cannot contain spaces but the argument can. A missing message
					// leaves p too short, and the resulting IndexOutOfRangeException is reported
					// as a bad command.
					string[] p = rest.Split(new[] { ' ' }, 3, System.StringSplitOptions.RemoveEmptyEntries);
					GameObject g = GameObject.Find(p[0]);
					if (g) g.SendMessage(p[1], p.Length > 2 ? p[2] : null);
					else w.WriteLine("no object " + p[0]);
					break;
				case "other": // another player on the same in-process server creates the room if it is missing and joins it
					// The connect and join callbacks do nothing and errors are swallowed, so this
					// command prints nothing of its own.
					PlayerIOClient.PlayerIO.Connect("YOUR_GAME_ID", "public", "Other", null,
						client => client.Multiplayer.CreateJoinRoom(rest, "GameRoom", true, null, null, connection => { }, error => { }), error => { });
					break;
				case "screen": Print(w); break;
				case "where":
					Transform t = null;
					if (a.Length > 1) { GameObject o = GameObject.Find(rest); if (o) t = o.transform; }
					else if (PlayerData.Instance) t = PlayerData.Instance.activePlayerTransform;
					// Prints the name and then x, y and z to two decimals, e.g. "Jeep 250.00 1.20
					// 200.00".
					if (t) w.WriteLine(string.Format(inv, "{0} {1:F2} {2:F2} {3:F2}", t.name, t.position.x, t.position.y, t.position.z));
					else w.WriteLine("nowhere");
					break;
				default: w.WriteLine("unknown command: " + c); break;
			}
		}

		// The visible sprite buttons.
		static IEnumerable<GUISpriteButton> Buttons()
		{
			if (GUISpriteUI.instance)
				foreach (GUISprite s in GUISpriteUI.instance.elements)
				{
					var b = s as GUISpriteButton;
					// Hidden buttons are skipped, so "click <name>" cannot reach them and "screen"
					// does not list them.
					if (b != null && !b.hidden) yield return b;
				}
		}

		public static GUISpriteButton Button(string name)
		{
			// With duplicate names, the first visible one in element order wins.
			foreach (GUISpriteButton b in Buttons()) if (b.name == name) return b;
			return null;
		}

		static string P(float x, float y) { return Mathf.RoundToInt(x) + "," + Mathf.RoundToInt(y); }

		static void Print(TextWriter w)
		{
			foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)))
				if (t.enabled && t.text != "" && t.material.color.a > 0)
				{
					Rect r = t.GetScreenRect();
					// The y is flipped to a top-down value at the text's top edge: with a height
					// of 600, a rect at y = 500 with a height of 20 has yMax = 520 and prints as
					// 80. Escaping newlines keeps each item on a single output line.
					w.WriteLine("text " + P(r.x, Screen.height - r.yMax) + " " + t.text.Replace("\n", "\\n"));
				}
			foreach (var d in GUI.drawn)
				w.WriteLine(d.kind + " " + P(d.rect.x, d.rect.y) + " " + (d.text ?? d.value.ToString("0.##", inv)).Replace("\n", "\\n"));
			foreach (GUISpriteButton b in Buttons())
				w.WriteLine("button " + b.name + " " + P(b.frame.x, b.frame.y) + " " + P(b.frame.width, b.frame.height).Replace(',', 'x'));
		}
	}
}
