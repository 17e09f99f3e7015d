// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: the shortcuts, enabled, coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.nm; } set { gameObject.nm = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return gameObject.light; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		public bool enabled { get { return en; } set { en = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		TypeInfo ti;
		internal TypeInfo info { get { return ti ?? (ti = Engine.Info(GetType())); } }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = info.Find(methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			Coroutine c = StartCoroutine((IEnumerator)Engine.Call(this, m, null));
			if (c != null) c.method = methodName;
			return c;
		}
		// Stops the coroutines of this behaviour that StartCoroutine(methodName) started.
		public void StopCoroutine(string methodName) { Engine.Stop(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
