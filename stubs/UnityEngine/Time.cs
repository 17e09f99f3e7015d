// Stand-in for UnityEngine's Time: scaled frame time, fixed steps, time since level load.
namespace UnityEngine
{
	public static class Time
	{
		internal static double t, ft, lvl;
		internal static bool inFixed;
		static float dt;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get; set; }
		public static float time { get { return (float)(inFixed ? ft : t); } }
		public static float timeSinceLevelLoad { get { return (float)(t - lvl); } }

		internal static void NextFrame(float unscaled)
		{
			// Unity caps deltaTime at maximumDeltaTime, but this stub scales any step as given,
			// with no cap.
			dt = unscaled * timeScale;
			t += dt;
		}
		internal static void Reset()
		{
			t = ft = lvl = 0;
			dt = 0;
			inFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
		}
		static Time() { Reset(); }
	}
}
