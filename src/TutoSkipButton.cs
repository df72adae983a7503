/*
 * Latches a skip request: false from Awake, set true by OnClick and never cleared, so IsSkip stays
 * true afterward.
 */
using UnityEngine;

public class TutoSkipButton : MonoBehaviour
{
	private bool mSkipFlag;      //!< スキップフラグ。

	private void Awake()
	{
        mSkipFlag = false;   
	}

	private void Update()
	{
	}
	
	private void OnClick()
	{
        mSkipFlag = true;
	}
	
	/// <summary>
	/// スキップフラグを取得する。
	/// </summary>
	/// <returns>スキップフラグを返す。</returns>
	public bool IsSkip()
	{
		return mSkipFlag;
	}
}
