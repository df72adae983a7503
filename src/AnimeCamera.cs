using UnityEngine;

/// <summary>
/// Fixes the frame rate at 30 for consistent animation preview timing.
/// </summary>
public class AnimeCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;		
	}
}
