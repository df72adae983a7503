/*
 * Each frame places the yen sprite left of the price number: price at x 100 with width 60 and a
 * 20-wide sprite gives x 30.
 */
using UnityEngine;

public class ShopMenuPriseYenMark : MonoBehaviour
{
	[SerializeField]
	private AtlasNumber m_Prise;

	[SerializeField]
	private UISprite m_YenMark;

	private void Update()
	{
		Vector3 localPosition = this.m_Prise.transform.localPosition;
		float width = this.m_Prise.Width;
		float num = this.m_YenMark.width / 2;
		float x = localPosition.x - width - num;
		this.m_YenMark.transform.localPosition = new Vector3(x, localPosition.y, localPosition.z);
	}
}
