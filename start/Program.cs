// The start: what Unity's player does for this game and no more. It registers the scene table, then runs the player
// loop from scene 0 until the program quits, or for GAME_FRAMES frames when that setting is given. Unless the setting
// GAME_SERVER_URL names a server, it starts the game-server stand-in on this machine for its run. Lines typed on
// standard input are the touch screen and the keys: "tap <object name or path, or a GUI button's text>", "type <input object,
// or a GUI text area's number> <text>", "drag <x> <y> <x2> <y2>" (a finger put down at x,y on the screen, moved to x2,y2 in
// the next frame, lifted in the one after; "drag <object> <x2> <y2>": put down on the object), "look" (the texts on the
// screen and what can be tapped), "back" (the Escape key), "quit".
using System;
using System.Threading;
using UnityEngine;

namespace Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", new GameServer.Server().Start());
			SceneTable.Register();
			string first = Environment.GetEnvironmentVariable("GAME_SCENE");
			if (!string.IsNullOrEmpty(first)) Application.LoadLevel(first);	// the scene played first, as the editor plays the open scene
			string frames = Environment.GetEnvironmentVariable("GAME_FRAMES");
			EngineHost.RealTime = string.IsNullOrEmpty(frames);
			new Thread(ReadInput) { IsBackground = true }.Start();
			EngineHost.Run(string.IsNullOrEmpty(frames) ? -1 : int.Parse(frames));
			return 0;
		}

		// The screen, written out: the texts on it, then what can be touched and where (a name that stands more than once gets "#n").
		static void Look()
		{
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
				if (!string.IsNullOrEmpty(label.text)) Debug.Log("text " + label.name + ": " + label.text.Replace("\n", " "));
			var seen = new System.Collections.Generic.Dictionary<string, int>();
			foreach (Transform t in Tappable()) { seen[t.name] = seen.TryGetValue(t.name, out int n) ? n + 1 : 1; Vector2 at = UICamera.ScreenPosition(t.gameObject); Debug.Log("tap " + t.name + (seen[t.name] > 1 ? "#" + seen[t.name] : "") + " at " + (int)at.x + " " + (int)at.y); }
			// then what the immediate-mode GUI drew (its buttons numbered the same way)
			seen.Clear();
			foreach (string drawn in GUI.Drawn) { seen[drawn] = seen.TryGetValue(drawn, out int n) ? n + 1 : 1; Debug.Log("gui " + drawn + (drawn.StartsWith("button ") && seen[drawn] > 1 ? "#" + seen[drawn] : "")); }
		}

		const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

		static System.Collections.Generic.IEnumerable<Transform> Tappable()
		{
			var done = new System.Collections.Generic.HashSet<GameObject>();
			foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
				if (!done.Contains(mb.gameObject) && System.Linq.Enumerable.Any(mb.gameObject.GetComponents<MonoBehaviour>(), c => c.GetType().GetMethod("OnClick", Any, null, Type.EmptyTypes, null) != null || c.GetType().GetMethod("OnPress", Any, null, new[] { typeof(bool) }, null) != null))
					{ done.Add(mb.gameObject); yield return mb.transform; }
			// then what a touch's raycast hits (a drag's start and end)
			foreach (Collider c in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
				if (done.Add(c.gameObject)) yield return c.transform;
		}

		// An object by name or path; "name#n" is the n-th tappable object of that name, as "look" numbers them.
		static GameObject Find(string target)
		{
			string[] numbered = target.Split('#');
			if (numbered.Length < 2) return GameObject.Find(target);
			int n = int.Parse(numbered[1]);
			foreach (Transform t in Tappable()) if (t.name == numbered[0] && --n == 0) return t.gameObject;
			return null;
		}

		// A finger on the object in the next frame, lifted in the frame after.
		public static void Tap(string target)
		{
			EngineHost.Post(() =>
			{
				GameObject go = Find(target);
				string[] numbered = target.Split('#');
				if (go == null && GUI.Press(numbered[0], numbered.Length > 1 && int.TryParse(numbered[1], out int n) ? n : 1)) return;	// a GUI button of that text
				if (go == null) Debug.Log("tap: no active object " + target);
				else if (UICamera.Press(go)) EngineHost.Post(() => UICamera.Release(go));
			});
		}

		// The text entered in that object's input field, then submitted, in the next frame; a number names a GUI text area.
		public static void Enter(string target, string text)
		{
			EngineHost.Post(() =>
			{
				if (int.TryParse(target, out int area)) { GUI.Type(area, text); return; }
				GameObject go = Find(target);
				UIInput input = go == null ? null : go.GetComponent<UIInput>();
				if (input == null) { Debug.Log("type: no active input " + target); return; }
				input.value = text;
				EventDelegate.Execute(input.onSubmit);
			});
		}

		// A finger put down at from in the next frame, moved to to in the frame after, lifted in the one after that.
		public static void Drag(Vector2 from, Vector2 to)
		{
			EngineHost.Post(() =>
			{
				int finger = Input.PressTouch(from);
				EngineHost.Post(() => { Input.MoveTouch(finger, to); EngineHost.Post(() => Input.ReleaseTouch(finger)); });
			});
		}

		// A finger put down on the object in the next frame, moved to a screen point in the frame after, lifted in the one after that.
		public static void Drag(string target, Vector2 to)
		{
			EngineHost.Post(() =>
			{
				GameObject go = Find(target);
				if (go == null) Debug.Log("drag: no active object " + target);
				else if (UICamera.Press(go)) EngineHost.Post(() => { UICamera.Drag(go, to); EngineHost.Post(() => UICamera.Release(go)); });
			});
		}

		static void ReadInput()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 2);
				switch (words[0])
				{
					case "tap": Tap(words.Length > 1 ? words[1] : ""); break;
					case "type":
						string[] entry = (words.Length > 1 ? words[1] : "").Split(' ', 2);
						Enter(entry[0], entry.Length > 1 ? entry[1] : "");
						break;
					case "drag":
						string[] dragged = (words.Length > 1 ? words[1] : "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
						float[] at = Array.ConvertAll(dragged, w => float.TryParse(w, out float f) ? f : float.NaN);
						if (at.Length == 4 && !Array.Exists(at, float.IsNaN)) Drag(new Vector2(at[0], at[1]), new Vector2(at[2], at[3]));
						else if (at.Length == 3 && float.IsNaN(at[0]) && !float.IsNaN(at[1]) && !float.IsNaN(at[2])) Drag(dragged[0], new Vector2(at[1], at[2]));	// from an object
						else Debug.Log("drag: <x> <y> <x2> <y2>, or <object> <x2> <y2>");
						break;
					case "look": EngineHost.Post(Look); break;
					case "back": EngineHost.Post(() => Input.PressKey(KeyCode.Escape)); break;
					case "quit": EngineHost.Post(Application.Quit); break;
				}
			}
		}
	}
}
