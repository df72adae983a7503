/*
 * Marked ExecuteInEditMode, so its Unity callbacks also run in the editor outside play mode; it
 * holds a UILabel reference assigned through the inspector.
 */
using UnityEngine;

/*==========================================================================*/
/**
 * \file    ApplicationVersion.cs
 * \brief   バージョン表示TOP
 */
/*==========================================================================*/

/*==========================================================================*/
/**
 * \~english
 * \brief	ApplicationVersionクラス
 * \~japanese
 * \brief	ApplicationVersionクラス
 */
[ExecuteInEditMode]
public class ApplicationVersion : MonoBehaviour 
{
	[SerializeField] private		UILabel			labelVersion;

	public ApplicationVersion()
	{
	}

	void Update()
	{
	}
}
