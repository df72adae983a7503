/*
 * Adds a TileMap component, named by string, when this object starts.
 */
using UnityEngine;

public class LoadMaps_Script : MonoBehaviour {
	
	void Start ()
	{
		gameObject.AddComponent( "TileMap" );
	}
}
