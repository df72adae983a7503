/*
 * Keeps a particle system's start rotation counter-rotated against a parent transform's Z
 * rotation. Awake records the inspector start rotation as the base value. Once SetParentTransform
 * supplies a parent, Start, ParticleStart and every FixedUpdate recompute the rotation from it.
 */
using UnityEngine;

public class ParticleRotate : MonoBehaviour {

	private Transform mParentTransform;
	private float mParticleStartRotation;

	void Awake() {
		mParticleStartRotation = particleSystem.startRotation;
	}

	public void SetParentTransform(Transform set) {
		mParentTransform = set;
	}

	public void ParticleStart() {
		if(mParentTransform) {
			// The parent's Z Euler angle is in degrees while startRotation is in radians, so it is
			// converted first; e.g. base 0 with the parent at 90 degrees gives about -1.571.
			float rotate = mParticleStartRotation - mParentTransform.localRotation.eulerAngles.z * Mathf.Deg2Rad;
			particleSystem.startRotation = rotate;
		}
	}

	public void ParticleClear() {
		particleSystem.Stop();
		particleSystem.Clear();
	}

	public void Start () {
		if(mParentTransform) {
			float rotate = mParticleStartRotation - mParentTransform.localRotation.eulerAngles.z * Mathf.Deg2Rad;
			particleSystem.startRotation = rotate;
		}
	}

	public void FixedUpdate () {
		if(mParentTransform) {
			float rotate = mParticleStartRotation - mParentTransform.localRotation.eulerAngles.z * Mathf.Deg2Rad;
			particleSystem.startRotation = rotate;
		}
	}
}
