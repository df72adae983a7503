// Stand-in for Unity's UnityEngine.Camera (the engine is not on this machine): nothing is rendered; the camera keeps
// its settings and does the screen / viewport / world conversions with plain projection maths (orthographic or
// perspective, looking along its transform's forward axis, screen size from Screen).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private static readonly List<Camera> s_Cameras = new List<Camera>();

		public Camera()
		{
			lock (s_Cameras)
			{
				s_Cameras.Add(this);
			}
		}

		private static bool Usable(Camera c)
		{
			return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		// The enabled camera tagged "MainCamera" (Unity's rule), else the first enabled camera.
		public static Camera main
		{
			get
			{
				lock (s_Cameras)
				{
					s_Cameras.RemoveAll(c => c == null);
					Camera fallback = null;
					foreach (Camera c in s_Cameras)
					{
						if (!Usable(c)) continue;
						if (c.gameObject.tag == "MainCamera") return c;
						if (fallback == null) fallback = c;
					}
					return fallback;
				}
			}
		}

		// Settings a scene file holds, kept in fields of these names so that the start's scene table can set them.
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f, m_NearClipPlane = 0.3f, m_Depth;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		private float m_Aspect = -1f;

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
			set
			{
				rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
			}
		}

		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_Aspect = value; }
		}

		// Half extents of the view at a distance in front of the camera.
		private Vector2 HalfSize(float distance)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(h * aspect, h);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfSize(local.z);
			float vx = half.x != 0f ? local.x / half.x : 0f;
			float vy = half.y != 0f ? local.y / half.y : 0f;
			return new Vector3((vx + 1f) * 0.5f, (vy + 1f) * 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir;
			if (orthographic) dir = transform.rotation * Vector3.forward;
			else dir = origin - transform.position;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
