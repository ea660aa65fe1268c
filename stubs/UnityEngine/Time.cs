// Stand-in for the Unity engine (UnityEngine.Time): advanced by EngineLoop.RunFrame. deltaTime
// and time are scaled by timeScale; unscaledDeltaTime and realtimeSinceStartup are not.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		/// <summary>
		/// Plain deltaTime here; Unity returns a smoothed value.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }

		static float s_LevelLoadTime;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			if (dt < 0f)
				dt = 0f;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			unscaledTime += dt;
			// Unlike Unity, the scaled step is not capped at maximumDeltaTime.
			float scaled = dt * s_TimeScale;
			deltaTime = scaled;
			time += scaled;
			frameCount++;
		}

		internal static void OnLevelLoaded()
		{
			s_LevelLoadTime = time;
		}
	}
}
