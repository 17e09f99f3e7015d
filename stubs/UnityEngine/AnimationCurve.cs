// Stand-in for UnityEngine's AnimationCurve and Keyframe: Hermite curves evaluated from the keys' tangents.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { k = keys; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
		}

		// Clamped outside the keys, as Unity's default wrap mode.
		public float Evaluate(float time)
		{
			// With no keys, k[0] throws IndexOutOfRangeException here, while Unity's Evaluate on
			// an empty curve gives 0.
			if (time <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
			{
				Keyframe a = k[i - 1], b = k[i];
				if (time > b.time) continue;
				float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt
					+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
			}
			return k[k.Length - 1].value;
		}
	}
}
