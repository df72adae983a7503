/*
 * Shows a pulled card's texture on one rarity effect, and reports whether layer 0's current state
 * has reached its end or seeks it there.
 */
using UnityEngine;

public class GachaEffect : MonoBehaviour
{
	[SerializeField]
	private UITexture m_NewCardImage;

	[SerializeField]
	private Animator m_MainAnim;

	public void Set(Texture new_card)
	{
		gameObject.SetActive(true);
		m_NewCardImage.mainTexture = new_card;
	}

	public bool IsAnimEnd()
	{
		if (m_MainAnim.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f)
			return false;

		return true;
	}

	public void SetAnimLast()
	{
		// Replaying the current state at normalized time 1 jumps it to its last frame.
		int layerId = m_MainAnim.GetCurrentAnimatorStateInfo(0).nameHash;
		m_MainAnim.Play(layerId, -1, 1f); // layerIdと同じアニメーションを最後までシーク
	}
}
