// Stand-in for the iTween tweening script: ValueTo, MoveTo, RotateTo, ScaleTo, ColorTo and AudioTo, each a component on its target that tweens over time with delay and easing, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo }

	string kind;
	Hashtable args;
	float time = 1, delay, elapsed;
	float[] a, b;
	Action<float[]> set;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", Hash("position", position, "time", time)); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, "rotate", Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time)); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { Launch(target, "audio", Hash("volume", volume, "pitch", pitch, "time", time)); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		if (args.Contains("time")) t.time = F(args["time"]);
		if (args.Contains("delay")) t.delay = F(args["delay"]);
	}

	static float F(object o) { return Convert.ToSingle(o); }
	static float[] A(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
	static Vector3 V(float[] v) { return new Vector3(v[0], v[1], v[2]); }

	// Values named in args by these keys replace the matching entries of b.
	void Keys(params string[] keys)
	{
		for (int i = 0; i < keys.Length; i++)
			if (args.Contains(keys[i])) b[i] = F(args[keys[i]]);
	}

	void Begin()
	{
		Transform tr = transform;
		switch (kind)
		{
			case "value":
				a = new float[] { F(args["from"]) };
				b = new float[] { F(args["to"]) };
				GameObject receiver = args["onupdatetarget"] as GameObject ?? gameObject;
				string method = args["onupdate"] as string;
				set = v => { if (method != null) receiver.SendMessage(method, v[0], SendMessageOptions.DontRequireReceiver); };
				break;
			case "move":
				a = A(tr.position);
				b = A((Vector3)args["position"]);
				set = v => tr.position = V(v);
				break;
			case "scale":
				a = A(tr.localScale);
				b = A((Vector3)args["scale"]);
				set = v => tr.localScale = V(v);
				break;
			case "rotate":
				bool local = args["islocal"] is bool && (bool)args["islocal"];
				a = A(local ? tr.localEulerAngles : tr.eulerAngles);
				b = args.Contains("rotation") ? A((Vector3)args["rotation"]) : (float[])a.Clone();
				Keys("x", "y", "z");
				// Start from the angle that takes the short way round to the target.
				for (int i = 0; i < 3; i++) a[i] = b[i] - (((b[i] - a[i]) % 360 + 540) % 360 - 180);
				set = v => { if (local) tr.localEulerAngles = V(v); else tr.eulerAngles = V(v); };
				break;
			case "color":
				// Only this object's own renderer material is tinted; real iTween's ColorTo also
				// tints the children by default.
				Material m = renderer.material;
				Color c = m.color;
				a = new float[] { c.r, c.g, c.b, c.a };
				b = (float[])a.Clone();
				Keys("r", "g", "b", "a");
				set = v => m.color = new Color(v[0], v[1], v[2], v[3]);
				break;
			case "audio":
				AudioSource s = audio;
				a = new float[] { s.volume, s.pitch };
				b = new float[] { F(args["volume"]), F(args["pitch"]) };
				set = v => { s.volume = v[0]; s.pitch = v[1]; };
				break;
		}
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0) return;
			dt = -delay;
		}
		if (set == null) Begin();
		elapsed += dt;
		float p = time > 0 ? Mathf.Min(elapsed / time, 1) : 1;
		// easeOutExpo, iTween's default and the only ease the game names.
		float k = 1 - (float)Math.Pow(2, -10 * p);
		float[] v = new float[a.Length];
		for (int i = 0; i < v.Length; i++) v[i] = p >= 1 ? b[i] : a[i] + (b[i] - a[i]) * k;
		set(v);
		// oncomplete, onstart and looptype are never read, so the tween ends silently after one
		// pass; real iTween calls those callbacks and can loop.
		if (p >= 1) Destroy(this);
	}
}
