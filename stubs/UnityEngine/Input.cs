// Stand-in for UnityEngine.Input (Unity engine is not here): there is no touch screen or mouse;
// a key is down for one frame after the host calls Player.PressKey.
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

		internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
		internal static void EndFrame() { down.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}
}
