using UnityEngine;

/// <summary>
/// A list of GameObjects set in the inspector on a prefab, so code can reach the prefab's parts by
/// index; no logic of its own.
/// </summary>
public class GameObjectList : MonoBehaviour
{
	public GameObject[] ListData;
}
