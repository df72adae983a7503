using UnityEngine;

/// <summary>
/// Shortcuts on GameObject used across the menus.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Returns the component T of the object, adding one first when the object has none.
	/// </summary>
	public static T SafeGetComponent<T>(this GameObject obj) where T : Component
	{
		T component = obj.GetComponent<T>();
		if(component == null)
		{
			component = obj.AddComponent<T>();
		}

		return component;
	}

	/// <summary>
	/// SetActive only when the state changes, as Global.SetActiveCompletion does.
	/// </summary>
	public static void SetActiveCompletion(this GameObject obj, bool flg)
	{
		Global.SetActiveCompletion(obj, flg);
	}
}
