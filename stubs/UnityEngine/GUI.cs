// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent) (the engine is not on this machine):
// nothing is drawn here, so buttons are never pressed and text areas give back the text they were given.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent() { text = string.Empty; }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }

		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) fontSize = other.fontSize; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static string TextArea(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
		public static void Label(string text) { }
	}
}
