// Stand-in for Unity's UnityEngine.Collider family and Rigidbody (the engine is not on this machine): there is no
// physics engine; a box collider is its box (center and size in its transform's space), and a ray cast against it
// is the ray met with that box in world space, through the transform (position, rotation, scale of its parents).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// The nearest point where the ray enters the collider within maxDistance; a collider without a shape is hit nowhere.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
			return Hit(ray, ref hitInfo, maxDistance);
		}

		internal virtual bool Hit(Ray ray, ref RaycastHit hitInfo, float maxDistance) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		Vector3 m_Size = Vector3.one;	// a scene's or prefab's box (the start's table may give it)
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override bool Hit(Ray ray, ref RaycastHit hitInfo, float maxDistance)
		{
			// The ray in the box's space: there the box is center +- size / 2 and the slabs are axis-aligned.
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t0 = (min[i] - o[i]) / d[i], t1 = (max[i] - o[i]) / d[i];
				if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
				if (t0 > enter) { enter = t0; axis = i; }
				if (t1 < exit) exit = t1;
				if (enter > exit) return false;
			}
			if (exit < 0f) return false;
			// A ray that starts inside the box hits it where it starts.
			float at = Mathf.Max(enter, 0f);
			Vector3 point = transform.TransformPoint(o + d * at);
			float distance = (point - ray.origin).magnitude;
			if (distance > maxDistance) return false;
			Vector3 n = Vector3.zero;
			if (axis >= 0 && enter >= 0f) n[axis] = d[axis] > 0f ? -1f : 1f;
			hitInfo.point = point;
			hitInfo.normal = (transform.rotation * n).normalized;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
	}
}
