// Stand-in for UnityEngine's GameObject: components, tag, layer, Unity 3 `active`, Find and SendMessage by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool act = true, asset, keep;
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			nm = name;
			asset = Engine.PrefabMode;
			(asset ? Engine.assets : Engine.objects).Add(this);
			transform = (Transform)Add(typeof(Transform), false);
			foreach (Type t in components) AddComponent(t);
		}

		public bool active
		{
			get { return act; }
			set { if (act != value && (act = value)) Engine.Woke(this); }
		}

		internal Component Add(Type t, bool awake)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour && !asset) Engine.behaviours.Add((MonoBehaviour)c);
			if (awake) Engine.Woke(this);
			return c;
		}
		public Component AddComponent(Type componentType) { return Add(componentType, true); }
		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T), true); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var l = new List<T>();
			Collect(transform, l);
			return l.ToArray();
		}
		static void Collect<T>(Transform t, List<T> l) where T : Component
		{
			if (!t.gameObject.act) return;
			foreach (Component c in t.gameObject.comps) if (c is T) l.Add((T)c);
			foreach (Transform k in t.kids) Collect(k, l);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects) if (g.act && !g.dead && g.nm == name) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (g.act && !g.dead && g.tag == tag) l.Add(g);
			return l.ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] a = FindGameObjectsWithTag(tag);
			return a.Length > 0 ? a[0] : null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			if (act && !dead)
				foreach (Component c in comps.ToArray())
				{
					var mb = c as MonoBehaviour;
					MethodInfo m = mb != null && !mb.dead ? mb.info.Find(methodName) : null;
					if (m == null) continue;
					got = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
					Engine.Call(c, m, args);
				}
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}
}
