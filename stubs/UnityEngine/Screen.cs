// Stand-in for the Unity engine (UnityEngine.Screen, Input): a fixed 1280x720 screen, and input
// state that a host may set (mouse position, buttons and keys held or pressed this frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			// Fixed here; Unity reports the actual screen or window size.
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static float dpi
		{
			get { return 96f; }
		}

		public static int sleepTimeout { get; set; }

		public static bool fullScreen { get; set; }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }

		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1280, height = 720, refreshRate = 60 }; }
		}

		/// <summary>
		/// Empty here, so the fixed sizes never change; Unity applies the new resolution.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static int s_StateFrame = -1;

		// Set by the host; (0,0) is the bottom-left corner of the screen.
		public static Vector3 mousePosition { get; set; }

		public static bool multiTouchEnabled { get; set; }

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool anyKey
		{
			get { return s_Held.Count > 0; }
		}

		public static bool anyKeyDown
		{
			get { Sync(); return s_Down.Count > 0; }
		}

		public static string inputString
		{
			get { return ""; }
		}

		public static Touch GetTouch(int index)
		{
			throw new System.ArgumentException("Index out of bounds.");
		}

		public static Vector3 acceleration
		{
			get { return Vector3.zero; }
		}

		// "pressed this frame" flags hold for the frame in which the host set them.
		static void Sync()
		{
			if (Time.frameCount > s_StateFrame)
			{
				s_Down.Clear();
				s_Up.Clear();
				s_StateFrame = Time.frameCount;
			}
		}

		// Host side: press or release a key (or a mouse button as KeyCode.Mouse0..6) before the
		// next frame; GetKeyDown/GetKeyUp report it during that frame.
		public static void SetKey(KeyCode key, bool down)
		{
			s_StateFrame = Time.frameCount + 1;
			// Each call clears both sets, so only the latest call's key reads as down or up; Unity
			// reports every key that changed in a frame.
			s_Down.Clear();
			s_Up.Clear();
			if (down)
			{
				if (s_Held.Add(key))
					s_Down.Add(key);
			}
			else if (s_Held.Remove(key))
			{
				s_Up.Add(key);
			}
		}

		public static bool GetKey(KeyCode key)
		{
			return s_Held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			Sync();
			return s_Down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			Sync();
			return s_Up.Contains(key);
		}

		public static bool GetKey(string name)
		{
			return false;
		}

		public static bool GetKeyDown(string name)
		{
			return false;
		}

		public static bool GetKeyUp(string name)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static float GetAxis(string axisName)
		{
			// Always 0 here; Unity reads the configured axis and throws for a name that is not set
			// up.
			return 0f;
		}

		public static bool GetButton(string buttonName)
		{
			return false;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return false;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return false;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
