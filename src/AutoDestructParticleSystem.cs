/*
 * Destroys its own game object once the attached particle system's duration has elapsed.
 */
using UnityEngine;

public class AutoDestructParticleSystem : MonoBehaviour {
	
	void Start () {
		Destroy(this.gameObject,this.particleSystem.duration);
    }
	
}
