// Stand-in for Unity's UnityEngine.Animator and AnimatorStateInfo (the engine is not on this machine): no clip data
// exists, so every state lasts one second. The current state's normalizedTime advances with Time.time (times speed,
// while the animator is enabled) and reaches 1 about a second after Play, so callers that poll for the end get there.
// What a state's clip holds besides its curves, the host gives through SetClip / AddClipEvent: whether it loops, and
// its animation events; each frame after Update (EngineHost calls UpdateAll) every animator whose state's
// normalizedTime passed an event's time sends the event's function to its GameObject, as Unity does for a clip's events.
// Triggers are only kept.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_FullPath;
		internal int m_Short;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal bool m_Loop;

		public int nameHash { get { return m_FullPath; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public bool loop { get { return m_Loop; } }

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == m_FullPath || h == m_Short;
		}
	}

	public class Animator : Behaviour
	{
		private const string BaseLayer = "Base Layer.";
		private const float StateLength = 1f;

		private int m_FullPath = StringToHash(BaseLayer + "Default");
		private int m_Short = StringToHash("Default");
		private float m_Normalized;
		private float m_LastTime = float.NaN;
		private float m_Speed = 1f;
		private readonly HashSet<int> m_Triggers = new HashSet<int>();
		private float m_EventFrom = -1f;
		private bool m_WasActive;

		// ---- host side: what the clips of the states hold ----

		private sealed class ClipEvent
		{
			public float Time;
			public string Function;
			public object Parameter;
		}

		private sealed class Clip
		{
			public bool Loop;
			public readonly List<ClipEvent> Events = new List<ClipEvent>();
		}

		private static readonly Dictionary<int, Clip> s_Clips = new Dictionary<int, Clip>();
		private static readonly List<Animator> s_Animators = new List<Animator>();

		public Animator()
		{
			lock (s_Animators) s_Animators.Add(this);
		}

		private static Clip ClipOf(string stateName)
		{
			int hash = StringToHash(stateName.Contains(".") ? stateName : BaseLayer + stateName);
			Clip c;
			lock (s_Clips)
			{
				if (!s_Clips.TryGetValue(hash, out c)) s_Clips[hash] = c = new Clip();
			}
			return c;
		}

		// The state's clip loops (its normalizedTime runs on past 1; its events come again each cycle).
		public static void SetClip(string stateName, bool loop)
		{
			ClipOf(stateName).Loop = loop;
		}

		// An animation event on the state's clip: at normalizedTime, functionName(parameter) is sent to the animator's GameObject.
		public static void AddClipEvent(string stateName, float normalizedTime, string functionName, object parameter = null)
		{
			ClipEvent e = new ClipEvent();
			e.Time = normalizedTime;
			e.Function = functionName;
			e.Parameter = parameter;
			ClipOf(stateName).Events.Add(e);
		}

		public static void ClearClips()
		{
			lock (s_Clips) s_Clips.Clear();
		}

		// The animation update of a frame: each live animator sends the events its state passed since the last frame.
		public static void UpdateAll()
		{
			Animator[] all;
			lock (s_Animators)
			{
				s_Animators.RemoveAll(a => a == null);
				all = s_Animators.ToArray();
			}
			foreach (Animator a in all)
			{
				if (a != null && a.gameObject != null) a.RaiseEvents();
			}
		}

		private void RaiseEvents()
		{
			// An animator whose object was deactivated goes back to its default state, as Unity's does.
			bool active = gameObject.activeInHierarchy;
			if (m_WasActive && !active) { m_FullPath = StringToHash(BaseLayer + "Default"); m_Short = StringToHash("Default"); m_Normalized = 0f; m_EventFrom = -1f; }
			m_WasActive = active;
			Advance();
			Clip clip;
			lock (s_Clips)
			{
				if (!s_Clips.TryGetValue(m_FullPath, out clip)) { m_EventFrom = m_Normalized; return; }
			}
			float from = m_EventFrom, to = m_Normalized;
			m_EventFrom = to;
			if (to <= from || !enabled || !gameObject.activeInHierarchy) return;
			int state = m_FullPath;
			var due = new List<KeyValuePair<float, ClipEvent>>();
			int first = clip.Loop ? (int)System.Math.Floor(from) : 0, last = clip.Loop ? (int)System.Math.Floor(to) : 0;
			for (int cycle = first; cycle <= last; cycle++)
			{
				foreach (ClipEvent e in clip.Events)
				{
					float at = cycle + e.Time;
					if (at > from && at <= to) due.Add(new KeyValuePair<float, ClipEvent>(at, e));
				}
			}
			due.Sort((x, y) => x.Key.CompareTo(y.Key));
			foreach (KeyValuePair<float, ClipEvent> d in due)
			{
				if (m_FullPath != state || gameObject == null) break;   // a receiver played another state
				EngineHost.SendMessage(gameObject, d.Value.Function, d.Value.Parameter, d.Value.Parameter != null, SendMessageOptions.DontRequireReceiver);
			}
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}

		// CRC-32 of the UTF-8 name, as Unity hashes state and parameter names.
		public static int StringToHash(string name)
		{
			if (name == null) name = string.Empty;
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		// Brings normalizedTime up to Time.time.
		private void Advance()
		{
			float now = Time.time;
			if (!float.IsNaN(m_LastTime) && enabled && gameObject != null && gameObject.activeInHierarchy)
			{
				m_Normalized += (now - m_LastTime) * m_Speed / StateLength;
			}
			m_LastTime = now;
		}

		private void Enter(int fullPath, int shortHash, float normalizedTime)
		{
			Advance();
			bool same = fullPath == m_FullPath;
			m_FullPath = fullPath;
			m_Short = shortHash;
			if (!float.IsNegativeInfinity(normalizedTime)) m_Normalized = normalizedTime;
			else if (!same) m_Normalized = 0f;
			if (!same || !float.IsNegativeInfinity(normalizedTime)) m_EventFrom = m_Normalized - 1e-6f;
		}

		private void Enter(string stateName, float normalizedTime)
		{
			if (stateName == null) stateName = string.Empty;
			int dot = stateName.LastIndexOf('.');
			if (dot >= 0) Enter(StringToHash(stateName), StringToHash(stateName.Substring(dot + 1)), normalizedTime);
			else Enter(StringToHash(BaseLayer + stateName), StringToHash(stateName), normalizedTime);
		}

		public void Play(string stateName) { Enter(stateName, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName, normalizedTime); }
		public void Play(int stateNameHash) { Enter(stateNameHash, stateNameHash, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Enter(stateNameHash, stateNameHash, normalizedTime); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_FullPath = m_FullPath;
			info.m_Short = m_Short;
			info.m_NormalizedTime = m_Normalized;
			info.m_Length = StateLength;
			Clip clip;
			lock (s_Clips) info.m_Loop = s_Clips.TryGetValue(m_FullPath, out clip) && clip.Loop;
			return info;
		}

		public void SetTrigger(string name) { m_Triggers.Add(StringToHash(name)); }
		public void ResetTrigger(string name) { m_Triggers.Remove(StringToHash(name)); }

	}
}
