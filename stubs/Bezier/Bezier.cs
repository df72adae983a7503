// Stand-in for the small 2D "Bezier" helper class the battle scripts use (not on this machine): a cubic
// Bezier curve. SetData takes the two end points and two handles; the handles are directions measured
// from their own end point (the callers build them as bare direction vectors times a length, the end
// handle from the reversed line), so the control points are p0 + h1 and p3 + h2.
using UnityEngine;

public class Bezier
{
	Vector2 p0, p1, p2, p3;

	public void SetData(Vector2 p0, Vector2 h1, Vector2 h2, Vector2 p3)
	{
		this.p0 = p0;
		this.p1 = p0 + h1;
		this.p2 = p3 + h2;
		this.p3 = p3;
	}

	/// <summary>The point on the curve at t (0 = start point, 1 = end point).</summary>
	public Vector2 GetPointAtTime(float t)
	{
		float u = 1f - t;
		float a = u * u * u;
		float b = 3f * u * u * t;
		float c = 3f * u * t * t;
		float d = t * t * t;
		return new Vector2(
			a * p0.x + b * p1.x + c * p2.x + d * p3.x,
			a * p0.y + b * p1.y + c * p2.y + d * p3.y);
	}
}
