// Stand-in for UnityEngine.Input (Unity engine is not here): there is no mouse; a key is down for
// one frame after the host calls Player.PressKey; one finger touches the screen between
// Player.Touch and Player.Release (Began on its first frame, then Stationary, Ended on the last).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		internal static bool touching, released;
		static Touch touch;
		static int touchFrames;

		internal static void Hold(Vector2 position) { touch.position = position; touching = true; released = false; touchFrames = 0; }

		internal static void BeginFrame()
		{
			down.Clear(); down.UnionWith(pending); pending.Clear();
			if (touching) touch.phase = released ? TouchPhase.Ended : touchFrames++ == 0 ? TouchPhase.Began : TouchPhase.Stationary;
		}

		internal static void EndFrame()
		{
			down.Clear();
			if (touching && released) touching = false;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return touch;
		}
	}
}
