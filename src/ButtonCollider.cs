using UnityEngine;

/// <summary>
/// Switches a button's collider, so a disabled button takes no taps. The sprite change that marks
/// a disabled button is left to the caller.
/// </summary>
public class ButtonCollider : MonoBehaviour
{
	public void Set(bool enable)
	{
		Collider col = GetComponent<Collider>();
		if(col != null)
		{
			col.enabled = enable;
		}
	}
}
