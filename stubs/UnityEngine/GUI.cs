// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIStyleState) (Unity engine is
// not here). OnGUI is not sent here (nothing is drawn), so GUI.Label only keeps the last text.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		internal static string lastLabel;
		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}
}
