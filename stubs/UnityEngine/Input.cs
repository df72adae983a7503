// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode (the engine is not on this machine).
// No device is here: keys and touches come only from the host, through PressKey / Tap / PressTouch / ReleaseTouch.
// A pressed key reads as down and up for one frame; a tap is a Began frame then an Ended frame.
// EngineHost.Step calls Input.EndFrame() at the end of every frame to move them on.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		End = 279,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public static class Input
	{
		private static readonly object s_Lock = new object();
		private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
		private static readonly HashSet<int> s_HeldFingers = new HashSet<int>();
		private static readonly List<Touch> s_Touches = new List<Touch>();
		private static Vector3 s_MousePosition = Vector3.zero;
		private static int s_NextFingerId;

		// ---- host side ----

		// Makes GetKeyDown / GetKeyUp / GetKey true for the next frame.
		public static void PressKey(KeyCode key)
		{
			lock (s_Lock)
			{
				s_Pressed.Add(key);
			}
		}

		// A tap at a screen position (pixels, origin bottom-left): Began for the next frame, Ended for the one after.
		public static void Tap(Vector2 position)
		{
			lock (s_Lock)
			{
				Touch t = new Touch();
				t.fingerId = s_NextFingerId++;
				t.position = position;
				t.phase = TouchPhase.Began;
				s_Touches.Add(t);
				s_MousePosition = new Vector3(position.x, position.y, 0f);
			}
		}

		// Puts a finger down (Began) that stays down (Stationary / Moved) until ReleaseTouch.
		public static int PressTouch(Vector2 position)
		{
			lock (s_Lock)
			{
				Touch t = new Touch();
				t.fingerId = s_NextFingerId++;
				t.position = position;
				t.phase = TouchPhase.Began;
				s_Touches.Add(t);
				s_HeldFingers.Add(t.fingerId);
				s_MousePosition = new Vector3(position.x, position.y, 0f);
				return t.fingerId;
			}
		}

		public static void MoveTouch(int fingerId, Vector2 position)
		{
			lock (s_Lock)
			{
				for (int i = 0; i < s_Touches.Count; i++)
				{
					Touch t = s_Touches[i];
					if (t.fingerId != fingerId) continue;
					t.deltaPosition = position - t.position;
					t.position = position;
					if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
					s_Touches[i] = t;
					s_MousePosition = new Vector3(position.x, position.y, 0f);
				}
			}
		}

		public static void ReleaseTouch(int fingerId)
		{
			lock (s_Lock)
			{
				s_HeldFingers.Remove(fingerId);
				for (int i = 0; i < s_Touches.Count; i++)
				{
					Touch t = s_Touches[i];
					if (t.fingerId != fingerId) continue;
					t.phase = TouchPhase.Ended;
					t.deltaPosition = Vector2.zero;
					s_Touches[i] = t;
				}
			}
		}

		// Called by the player loop at the end of each frame.
		public static void EndFrame()
		{
			lock (s_Lock)
			{
				s_Pressed.Clear();
				for (int i = s_Touches.Count - 1; i >= 0; i--)
				{
					Touch t = s_Touches[i];
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					{
						s_Touches.RemoveAt(i);
						continue;
					}
					if (t.phase == TouchPhase.Began && !s_HeldFingers.Contains(t.fingerId))
					{
						t.phase = TouchPhase.Ended;
					}
					else
					{
						t.phase = TouchPhase.Stationary;
					}
					t.deltaPosition = Vector2.zero;
					s_Touches[i] = t;
				}
			}
		}

		// ---- game side ----

		public static bool GetKeyUp(KeyCode key) { lock (s_Lock) { return s_Pressed.Contains(key); } }

		public static int touchCount { get { lock (s_Lock) { return s_Touches.Count; } } }

		public static Touch GetTouch(int index) { lock (s_Lock) { return s_Touches[index]; } }

		public static Vector3 mousePosition { get { lock (s_Lock) { return s_MousePosition; } } }
	}
}
