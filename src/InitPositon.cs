/*
 * Places its object at the serialized local position during Awake.
 */
using UnityEngine;

public class InitPositon:MonoBehaviour
{
	[SerializeField]
	private Vector3 m_InitPosition = Vector3.zero;

	private void Awake()
	{
		transform.localPosition = m_InitPosition;
	}
}
