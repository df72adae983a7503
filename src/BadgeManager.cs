/*
 * Shows a badge with a number, and hides the whole badge object when the number is 0.
 */
using UnityEngine;

public class BadgeManager : MonoBehaviour
{
	/**バッジ数値設定用のAtlasNumber Prefab インスタンス */
	[SerializeField]
	private AtlasNumber MyNumber;

	//引数の数値をもとにバッジを表示する
	public void Set( int num )
	{
		//数値が0なら表示しない
		if(num == 0)
			this.gameObject.SetActive(false);
		else
		{
			//数値を設定
			this.gameObject.SetActive(true);
			MyNumber.m_Value = num;
		}
	}
}
