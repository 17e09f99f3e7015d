// Stand-in for the Unity player's main loop: messages in order, coroutines, destroys, prefabs, level loads, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Plugins")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	internal sealed class TypeInfo
	{
		internal const int Awake = 0, Start = 1, FixedUpdate = 2, Update = 3, LateUpdate = 4, OnGUI = 5;
		static readonly string[] names = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal readonly MethodInfo[] msg = new MethodInfo[names.Length];
		internal readonly List<FieldInfo> fields = new List<FieldInfo>();
		readonly Type type;
		readonly Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();

		internal TypeInfo(Type t)
		{
			type = t;
			if (t.IsSubclassOf(typeof(MonoBehaviour))) for (int i = 0; i < names.Length; i++) msg[i] = Find(names[i]);
			for (Type b = t; b != null && b != typeof(Component); b = b.BaseType)
			{
				if (b == typeof(MonoBehaviour)) continue;
				bool eng = b.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in b.GetFields(all))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || eng && f.IsAssembly || f.IsDefined(typeof(SerializeField), false))) fields.Add(f);
			}
		}

		internal MethodInfo Find(string name)
		{
			MethodInfo m;
			if (found.TryGetValue(name, out m)) return m;
			for (Type b = type; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo x in b.GetMethods(all))
					if (x.Name == name && x.GetParameters().Length <= 1) { m = x; break; }
			return found[name] = m;
		}
	}

	internal static class Engine
	{
		internal static TextWriter Out = Console.Out;
		internal static bool PrefabMode;
		internal static Action<int> LevelBuilder;
		internal static readonly List<GameObject> objects = new List<GameObject>(), assets = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Action> posted = new List<Action>();
		static readonly Dictionary<Type, TypeInfo> infos = new Dictionary<Type, TypeInfo>();
		static bool loading;
		static int level = -1, frame;

		internal static TypeInfo Info(Type t)
		{
			TypeInfo i;
			if (!infos.TryGetValue(t, out i)) infos[t] = i = new TypeInfo(t);
			return i;
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects) Kill(g);
			foreach (GameObject g in assets) Kill(g);
			objects.Clear(); assets.Clear(); behaviours.Clear(); toStart.Clear(); routines.Clear(); destroys.Clear(); posted.Clear();
			loading = PrefabMode = false;
			level = -1; frame = 0;
			Time.Reset();
			Input.Reset();
			Screen.width = 960; Screen.height = 600; Screen.showCursor = true;
			Application.loadedLevel = 0;
			PlayerPrefs.Load();
			Random.seed = 1;
			Physics.ResetState();
			GUI.ResetState();
		}

		internal static void BeginLoad() { loading = true; }
		internal static void EndLoad()
		{
			loading = false;
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.awoken && !mb.dead && mb.gameObject.act) Wake(mb);
		}
		internal static void LoadLevel(int n) { level = n; }
		internal static void Post(Action a) { posted.Add(a); }
		internal static bool IsAsset(Object o)
		{
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			return !(g is null) && g.asset;
		}
		internal static IList<T> SceneObjects<T>() where T : Component { return (T[])Object.FindObjectsOfType(typeof(T)); }

		internal static void Frame(float dt = 1f / 60f)
		{
			frame++;
			Action[] p = posted.ToArray();
			posted.Clear();
			foreach (Action a in p) Try(a);
			Input.NextFrame();
			Time.NextFrame(dt);
			Starts();
			while (Time.fixedDeltaTime > 0 && Time.ft + Time.fixedDeltaTime <= Time.t + 1e-7)
			{
				Time.ft += Time.fixedDeltaTime;
				Time.inFixed = true;
				Starts();
				Pass(TypeInfo.FixedUpdate);
				Try(() => Physics.Simulate(Time.fixedDeltaTime));
				Time.inFixed = false;
			}
			Starts();
			Pass(TypeInfo.Update);
			for (int i = 0, n = routines.Count; i < n; i++)
			{
				Coroutine c = routines[i];
				if (c.done || c.wait is WaitForEndOfFrame || c.frame == frame) continue;
				if (c.wait is WaitForSeconds ? Time.time >= c.until : !(c.wait is Coroutine) || ((Coroutine)c.wait).done) Step(c);
			}
			Pass(TypeInfo.LateUpdate);
			Try(GUI.BeginFrame);
			Pass(TypeInfo.OnGUI);
			for (int i = 0, n = routines.Count; i < n; i++)
				if (!routines[i].done && routines[i].wait is WaitForEndOfFrame) Step(routines[i]);
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].Value <= Time.time) { Object o = destroys[i].Key; destroys.RemoveAt(i--); Kill(o); }
			if (level >= 0)
			{
				int n = level;
				level = -1;
				foreach (GameObject g in objects.ToArray()) if (!g.dead && !g.keep && g.transform.par is null) Kill(g);
				Application.loadedLevel = n;
				Time.lvl = Time.t;
				BeginLoad();
				if (LevelBuilder != null) Try(() => LevelBuilder(n));
				EndLoad();
			}
			objects.RemoveAll(g => g.dead);
			behaviours.RemoveAll(b => b.dead);
			routines.RemoveAll(c => c.done);
		}

		static void Starts()
		{
			for (int i = 0; i < toStart.Count; i++)
			{
				MonoBehaviour mb = toStart[i];
				if (!mb.dead && (!mb.en || !mb.gameObject.act)) continue;
				toStart.RemoveAt(i--);
				if (mb.dead) continue;
				mb.started = true;
				MethodInfo m = mb.info.msg[TypeInfo.Start];
				if (m != null) Start(mb, Call(mb, m, null) as IEnumerator);
			}
		}

		static void Pass(int k)
		{
			for (int i = 0, n = behaviours.Count; i < n; i++)
			{
				MonoBehaviour mb = behaviours[i];
				MethodInfo m = mb.info.msg[k];
				if (m != null && mb.started && mb.en && !mb.dead && mb.gameObject.act) Call(mb, m, null);
			}
		}

		internal static void Woke(GameObject go)
		{
			if (loading || go.asset || !go.act) return;
			for (int i = 0; i < go.comps.Count; i++)
			{
				var mb = go.comps[i] as MonoBehaviour;
				if (mb != null && !mb.awoken) Wake(mb);
			}
		}
		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			toStart.Add(mb);
			MethodInfo m = mb.info.msg[TypeInfo.Awake];
			if (m != null) Call(mb, m, null);
		}

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator e)
		{
			if (e == null) return null;
			var c = new Coroutine { owner = mb, e = e };
			Step(c);
			if (!c.done) routines.Add(c);
			return c;
		}
		internal static void Stop(MonoBehaviour mb, string method)
		{
			foreach (Coroutine c in routines) if (c.owner == mb && c.method == method) c.done = true;
		}
		static void Step(Coroutine c)
		{
			if (c.owner.dead) { c.done = true; return; }
			try
			{
				if (!c.e.MoveNext()) { c.done = true; return; }
			}
			catch (Exception ex) { Log(ex); c.done = true; return; }
			c.wait = c.e.Current;
			c.frame = frame;
			if (c.wait is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
		}

		internal static void Kill(Object o)
		{
			if (!o || o is Transform) return;
			o.dead = true;
			var go = o as GameObject;
			if (go is null)
			{
				if (o is Component) ((Component)o).gameObject.comps.Remove((Component)o);
				return;
			}
			foreach (Transform k in go.transform.kids.ToArray()) Kill(k.gameObject);
			foreach (Component c in go.comps) c.dead = true;
			Transform p = go.transform.par;
			if (!(p is null)) p.kids.Remove(go.transform);
		}

		internal static object Call(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Log(e.InnerException); }
			catch (Exception e) { Log(e); }
			return null;
		}
		static void Try(Action a)
		{
			try { a(); }
			catch (Exception e) { Log(e); }
		}
		internal static void Log(Exception e)
		{
			string at = "";
			foreach (StackFrame f in new StackTrace(e).GetFrames())
			{
				MethodBase m = f.GetMethod();
				if (m != null && m.DeclaringType != null && !m.DeclaringType.FullName.StartsWith("System"))
				{
					at = " (at " + m.DeclaringType.Name + "." + m.Name + ")";
					break;
				}
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + at);
		}
	}
}
