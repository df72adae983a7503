/*
 * Lays out a base number, its unit sprite, a bonus number and its sprite left to right from the
 * origin, on Start and again whenever Reset is called.
 */
using UnityEngine;

public class ShopMenuOmakeComment : MonoBehaviour
{
	[SerializeField]
	private AtlasNumber m_BaseNum;

	[SerializeField]
	private UISprite m_BaseUnitChar;

	[SerializeField]
	private AtlasNumber m_OmakeNum;

	[SerializeField]
	private UISprite m_OmakeChar;

	private void Start()
	{
		this.Reset();
	}

	public void Reset()
	{
		Vector3 zero = Vector3.zero;
		zero.x += this.m_BaseNum.Width;
		this.m_BaseNum.transform.localPosition = zero;
		// Sprites are placed at their centre, numbers at the running edge: widths 40, 20, 30 and
		// 24 put them at x 40, 50, 90 and 102.
		float num = this.m_BaseUnitChar.width / 2;
		zero.x += num;
		this.m_BaseUnitChar.transform.localPosition = zero;
		zero.x += num;
		zero.x += this.m_OmakeNum.Width;
		this.m_OmakeNum.transform.localPosition = zero;
		float num2 = this.m_OmakeChar.width / 2;
		zero.x += num2;
		this.m_OmakeChar.transform.localPosition = zero;
		zero.x += num2;
	}
}
