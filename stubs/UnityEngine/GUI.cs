// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle) (the engine is not on this machine): nothing is drawn. The
// player loop runs each active behaviour's OnGUI once a frame, as one pass; the pass keeps what it drew (buttons, text
// areas numbered in drawing order, labels) for the host's "look". The host's press of a button text (the n-th one drawn
// with that text) makes that button return true in the next pass; a text entered for an area makes that area give it
// back in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		static readonly List<string> s_Drawn = new List<string>(), s_Buttons = new List<string>();
		static readonly Dictionary<int, string> s_Typed = new Dictionary<int, string>();
		static string s_Press;
		static int s_PressNumber, s_Areas;

		public static bool Button(Rect position, string text)
		{
			s_Buttons.Add(text);
			s_Drawn.Add("button " + text);
			if (text != s_Press || --s_PressNumber > 0) return false;
			s_Press = null;
			return true;
		}

		public static void Label(Rect position, string text) { s_Drawn.Add("label " + text); }

		public static string TextArea(Rect position, string text)
		{
			int area = s_Areas++;
			if (s_Typed.TryGetValue(area, out string typed)) text = typed;
			s_Drawn.Add("area " + area + ": " + text);
			return text;
		}

		// ---- host side ----

		/// <summary>What the last pass drew, in order.</summary>
		public static string[] Drawn { get { return s_Drawn.ToArray(); } }

		/// <summary>A tap on the n-th button drawn with that text in the last pass (false when it drew none), pressed in the next pass.</summary>
		public static bool Press(string text, int n)
		{
			if (s_Buttons.FindAll(b => b == text).Count < n) return false;
			s_Press = text;
			s_PressNumber = n;
			return true;
		}

		/// <summary>Text entered in the area of that number, given back in the next pass.</summary>
		public static void Type(int area, string text) { s_Typed[area] = text; }

		internal static void BeginPass() { s_Drawn.Clear(); s_Buttons.Clear(); s_Areas = 0; }

		// What the user did is taken by the pass after it.
		internal static void EndPass() { s_Press = null; s_Typed.Clear(); }
	}
}
