// Stand-in for Unity's UnityEngine.ParticleSystem and ParticleSystemRenderer (the engine is not on this machine):
// no particle is drawn; the system keeps its start settings, and its clock runs from creation (when it plays on awake,
// or from Simulate) up to its duration, looping if asked, so callers that wait for the end get there.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		private bool m_Playing;
		private bool m_Paused;
		private float m_StartTime;
		private float m_Time;

		public ParticleSystem()
		{
			if (playOnAwake)
			{
				m_Playing = true;
				m_StartTime = Time.time;
			}
		}

		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startRotation { get; set; }

		// Unity always pairs a particle system with its renderer.
		public new Renderer renderer
		{
			get
			{
				ParticleSystemRenderer r = GetComponent<ParticleSystemRenderer>();
				if (r == null && gameObject != null) r = gameObject.AddComponent<ParticleSystemRenderer>();
				return r;
			}
		}

		private float Elapsed
		{
			get
			{
				float t = Time.time - m_StartTime;
				if (loop) return duration > 0f ? t % duration : 0f;
				return t < duration ? t : duration;
			}
		}

		public float time
		{
			get
			{
				if (m_Playing && !m_Paused) m_Time = Elapsed;
				return m_Time;
			}
			set
			{
				m_Time = value;
				m_StartTime = Time.time - value;
			}
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Clear() { }

		// Moves the clock on by t (from 0 when restart), and leaves the system paused there, as Unity does.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			float now = restart ? 0f : (m_Playing && !m_Paused ? Elapsed : m_Time);
			now += t;
			if (loop) now = duration > 0f ? now % duration : 0f;
			else if (now > duration) now = duration;
			m_Time = now;
			m_Playing = true;
			m_Paused = true;
		}
	}
}
