// Stand-in for UnityEngine's Animation: named states whose weights fade linearly over time and end exactly on the target; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Loop = 2 }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public float speed = 1;
		float from, to, t0, fade;

		public float weight { get { float k = fade > 0 ? (Time.time - t0) / fade : 1; return k >= 1 ? to : from + (to - from) * k; } }
		/// <summary>
		/// Ignored here, so the state is not limited to mix and its children as it is in Unity.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive = true) { }
		internal void Fade(float target, float length)
		{
			if (target == to) return;
			from = weight; to = target; t0 = Time.time; fade = length;
		}
	}

	public class Animation : Behaviour
	{
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(); }
		public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f)
		{
			AnimationState s = this[animation];
			if (s != null) s.Fade(targetWeight, fadeLength);
		}
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			foreach (AnimationState o in states.Values) if (o.layer == s.layer) o.Fade(o == s ? 1 : 0, fadeLength);
		}
	}
}
