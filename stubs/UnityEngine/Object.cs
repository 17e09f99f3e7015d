// Stand-in for UnityEngine's Object: Unity-style null, names, Destroy, Find and Instantiate with reference remapping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		internal string nm = "";

		public virtual string name { get { return nm; } set { nm = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.dead; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
			while (!(t.par is null)) t = t.par;
			t.gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var l = new List<Object>();
			foreach (GameObject go in Engine.objects)
				if (go.act && !go.dead) foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) l.Add(c);
			var a = (Object[])Array.CreateInstance(type, l.Count);
			l.CopyTo(a);
			return a;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] a = FindObjectsOfType(type);
			return a.Length > 0 ? a[0] : null;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var gos = new List<GameObject>();
			GameObject root = CloneTree(src.transform, null, map, gos);
			root.nm = src.nm + "(Clone)";
			root.transform.position = pos ?? src.transform.position;
			root.transform.rotation = pos.HasValue ? rot : src.transform.rotation;
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
			foreach (GameObject g in gos) Engine.Woke(g);
			return (Object)map[original];
		}

		static GameObject CloneTree(Transform st, Transform parent, Dictionary<object, object> map, List<GameObject> gos)
		{
			GameObject s = st.gameObject, g = new GameObject(s.nm);
			gos.Add(g);
			g.tag = s.tag; g.layer = s.layer; g.act = s.act;
			Transform t = g.transform;
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			if (!(parent is null)) { t.par = parent; parent.kids.Add(t); }
			map[s] = g; map[st] = t;
			foreach (Component c in s.comps)
				if (!(c is Transform)) map[c] = g.Add(c.GetType(), false);
			foreach (Transform k in st.kids) CloneTree(k, t, map, gos);
			return g;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Engine.Info(type).fields)
			{
				object v = Copy(f.GetValue(from), map, f.DeclaringType.Assembly == typeof(Object).Assembly);
				if (v != skip) f.SetValue(to, v);
			}
		}

		static readonly object skip = new object();
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object Copy(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object r;
			if (map.TryGetValue(v, out r)) return r;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array && ((Array)v).Rank > 1) return ((Array)v).Clone();
			if (v is Array || v is IList && t.IsGenericType)
			{
				var a = (IList)v;
				var b = v is Array ? Array.CreateInstance(t.GetElementType(), a.Count) : (IList)Activator.CreateInstance(t);
				map[v] = b;
				for (int i = 0; i < a.Count; i++)
				{
					object e = Copy(a[i], map, engine);
					if (e == skip) return skip;
					if (b is Array) b[i] = e; else b.Add(e);
				}
				return b;
			}
			if (engine && v is IDictionary)
			{
				var b = (IDictionary)Activator.CreateInstance(t);
				map[v] = b;
				foreach (DictionaryEntry e in (IDictionary)v) b[e.Key] = Copy(e.Value, map, engine);
				return b;
			}
			if (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object o = clone.Invoke(v, null);
				map[v] = o;
				CopyFields(v, o, t, map);
				return o;
			}
			return engine ? v : skip;
		}
	}
}
